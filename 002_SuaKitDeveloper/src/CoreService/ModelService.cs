/*
 * Imports a trained model file into the project. It reads the model's stored training info, copies
 * the file to a destination and rebuilds a TrainDataModel from that info. ImportModel drives the
 * flow and hands the info to MigrateTrainModel, which relies on small helpers to map model types,
 * patch indexes, augmentation settings and elapsed time. ProjectInfo must be set before
 * ImportModel, because the migration reads its project type and input type. A failure anywhere on
 * the import path ends in a null result rather than an exception.
 */
using System;
using System.Collections.Generic;
using TalmeVo;
using System.Collections.ObjectModel;
using DalmeDor;
using DalmeDor.Utility;
using System.IO;
using DalmeDor.Model.Train;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Evaluate;
using System.Globalization;
using DalmeDor.Model.Core;

namespace CyteVel.CoreService
{
    public class ModelService
    {
        /// <summary>
        /// Holds the project whose type and input type drive MigrateTrainModel; it stays null until
        /// something assigns it.
        /// </summary>
        private ProjectInfoModel _projectInfo;

        public ProjectInfoModel ProjectInfo
        {
            get
            {
                return this._projectInfo;
            }
            set
            {
                this._projectInfo = value;
            }
        }

        public ModelService()
        {

        }

        /// <summary>
        /// Returns null when reading the model info reports anything but SUCCESS, when the copy
        /// fails, or when migration throws. A ProjectInfo left unset also ends here as an exception
        /// from migration. The info is read from modelPath before the copy is made.
        /// </summary>
        public TrainDataModel ImportModel(List<ClassModel> classList, string modelPath, string destPath)
        {
            try
            {
                TrainedModelInfo importedModel = new TrainedModelInfo();
                Status status = UnitFunction.GetTrainedModelInfo(importedModel, modelPath);
                if (status != Status.SUCCESS) return null;

                // Copy model file to destPath
                try
                {
                    // Overwrites any existing file at destPath; a copy error is logged and stops
                    // the import before any model data is built.
                    File.Copy(modelPath, destPath, true);
                }
                catch (System.Exception ex)
                {
                    Logger.Error(ex.Message);
                    return null;
                }

                TrainDataModel importedTrainModelData = this.MigrateTrainModel(importedModel, modelPath, classList);
                return importedTrainModelData;
            }
            catch(System.Exception ex)
            {
                // Catches every other failure, including ones inside MigrateTrainModel such as a
                // missing ProjectInfo or more data ratios than classes.
                Logger.Error($"ImportModel Error __ Message is {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Maps the project kind to the API's general model type, with one-class learning mapping
        /// to ONECLASS_SEGMENTATION. Any kind other than the four handled here falls to
        /// UNKNOWN_MODEL_TYPE.
        /// </summary>
        public ModelType GetProjectType(ProjectType projectType)
        {
            ModelType result = ModelType.UNKNOWN_MODEL_TYPE;
            if (projectType == ProjectType.Classification)
            {
                result = ModelType.CLASSIFICATION;
            }
            else if (projectType == ProjectType.Segmentation)
            {
                result = ModelType.SEGMENTATION;
            }
            else if (projectType == ProjectType.Detection)
            {
                result = ModelType.DETECTION;
            }
            else if (projectType == ProjectType.OneClassLearning)
            {
                result = ModelType.ONECLASS_SEGMENTATION;
            }
            return result;
        }

        /// <summary>
        /// Maps the API detection variant back to the app enum. Any value other than
        /// DETECTION_DRAGON, including the general DETECTION value, yields Dolphin.
        /// </summary>
        private DetectionModelTypes GetDetectionModelType(ModelType apiModelType)
        {
            DetectionModelTypes result = DetectionModelTypes.Dolphin;
            switch (apiModelType)
            {
                case ModelType.DETECTION_DOLPHIN: result = DetectionModelTypes.Dolphin; break;
                case ModelType.DETECTION_DRAGON: result = DetectionModelTypes.Dragon; break;
            }
            return result;
        }

        /// <summary>
        /// Maps the API segmentation variant to the app enum, and any value other than
        /// SEGMENTATION_CONTEXTUAL yields Sensitive.
        /// </summary>
        private SegmentationModelTypes GetSegmentationModelType(ModelType apiModelType)
        {
            SegmentationModelTypes result = SegmentationModelTypes.Sensitive;
            switch (apiModelType)
            {
                case ModelType.SEGMENTATION_SENSITIVE: result = SegmentationModelTypes.Sensitive; break;
                case ModelType.SEGMENTATION_CONTEXTUAL: result = SegmentationModelTypes.Contextual; break;
            }
            return result;
        }

        /// <summary>
        /// The index is 0 when the width equals the variant's base size (128 for sensitive, 256 for
        /// contextual) and 1 for any other width. For example, a contextual model with width 512
        /// gets index 1. Model types other than these two segmentation variants get 0.
        /// </summary>
        private int GetSegmentationPatchIndex(ModelType apiModelType, int patchSize)
        {
            int result = 0;
            switch (apiModelType)
            {
                case ModelType.SEGMENTATION_SENSITIVE:
                    result = (patchSize == 128 ? 0 : 1);
                    break;
                case ModelType.SEGMENTATION_CONTEXTUAL:
                    result = (patchSize == 256 ? 0 : 1);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps the four supported widths 32, 64, 96 and 128 to indexes 0 to 3. Any other width,
        /// such as 48, also returns 0, so it looks the same as 32.
        /// </summary>
        private int GetOneClassLearningPatchIndex(int patchSize)
        {
            int result = 0;
            switch (patchSize)
            {
                case 32 : result = 0; break;
                case 64: result = 1; break;
                case 96: result = 2; break;
                case 128: result = 3; break;
            }
            return result;
        }

        /// <summary>
        /// Builds a square patch label from one side only, so 128 becomes "128x128".
        /// </summary>
        private string ConvertPatchSize(int networkW)
        {
            string size = networkW.ToString();
            return $"{size}x{size}"; 
        }


        /// <summary>
        /// Copies each augmentation flag from the API config into the app model. Blur, brightness,
        /// contrast and sharpen also carry a min/max range, noise carries only an intensity, and
        /// the remaining flags are copied without any level.
        /// </summary>
        private AugDataModel GetAugmentation(AugmentationConfig aug)
        {
            AugDataModel augModel = new AugDataModel()
            {
                Blur = aug.m_blur,

                BlurLevel = new AugmentationLevelModel()
                {
                    LimitMinValue = aug.m_gaussianBlurSigmaMin,
                    LimitMaxValue = aug.m_gaussianBlurSigmaMax
                },

                Brightness = aug.m_brightness,
                BrightnessLevel = new AugmentationLevelModel()
                {
                    LimitMinValue = aug.m_brightnessMin,
                    LimitMaxValue = aug.m_brightnessMax
                },

                ColorWise = aug.m_colorwise,
                Contrast = aug.m_contrast,
                ContrastLevel = new AugmentationLevelModel()
                {
                    LimitMinValue = aug.m_constrastMin,
                    LimitMaxValue = aug.m_constrastMax
                },

                Distortion = aug.m_distortion,
                Gradation = aug.m_gradation,
                HorizontalFlip = aug.m_lrFlip,
                VerticalFlip = aug.m_udFlip,
                Noise = aug.m_noise,
                NoiseLevel = new AugmentationLevelModel()
                {
                    NoiseIntensity = aug.m_noiseIntensity
                },
                Occlusion = aug.m_occlusion,
                Rotation = aug.m_rotation,
                Rotation90 = aug.m_rotation90,

                Sharpen = aug.m_sharpen,
                SharpenLevel = new AugmentationLevelModel()
                {
                    LimitMinValue = aug.m_sharpenKernelMin,
                    LimitMaxValue = aug.m_sharpenKernelMax
                },
                ZoomIn = aug.m_zoomIn,
            };
            return augModel;
        }
        
        /// <summary>
        /// Builds the app-side record of an imported model. ProjectInfo must already be set, since
        /// its project type and input type choose the shape of the class list and the kind of
        /// parameter model. The class list is made from the Clone() result of each caller entry,
        /// not from the caller's own instances. Statistics, the loss curve, dates and training
        /// parameters are copied in next, and the record is marked as imported and not evaluated.
        /// </summary>
        private TrainDataModel MigrateTrainModel(TrainedModelInfo importedModel, string modelPath, List<ClassModel> classList)
        {
            TrainDataModel trainModel = new TrainDataModel(this.ProjectInfo.ProjectType, this.ProjectInfo.InputType);
            ObservableCollection<ClassModel> refClassList = new ObservableCollection<ClassModel>();
            foreach (ClassModel model in classList)
            {
                refClassList.Add(model.Clone() as ClassModel);
            }

            // Segmentation projects get one extra unlabeled class after the caller's classes. With
            // three classes it becomes Num 4, with a fresh key and a white color.
            if (this.ProjectInfo.ProjectType == ProjectType.Segmentation)
            {
                refClassList.Add(new ClassModel()
                {
                    Num = refClassList.Count + 1,
                    PrimaryKey = System.Guid.NewGuid(),
                    ClassType = ClassType.Unlabeled,
                    Name = "unlabeled",
                    Color = "#FFFFFF"
                });
            }
            trainModel.RefenceClassList = refClassList;

            // Augmentation
            trainModel.TrainAugmentation = this.GetAugmentation(importedModel.augmentationConfig);
            // Used Ratio
            for (ulong i = 0; i < importedModel.dataRatio.GetLength(); i++)
            {
                // Ratio i becomes the weight of class i in list order, counting the appended
                // unlabeled class. If there are more ratios than classes, the collection indexer
                // throws ArgumentOutOfRangeException, which aborts the whole import.
                int ratio = (int)importedModel.dataRatio.GetAt(i);
                trainModel.RefenceClassList[(int)i].Weight = ratio;
            }
            // Loss
            trainModel.BestEpoch = importedModel.savedModelEpoch;
            trainModel.BestLoss = importedModel.minLoss;

            // The loss graph is rebuilt as two parallel lists in which point i pairs loss i with
            // epoch i. The loop length follows the loss array, so the epoch array is read up to
            // that same length.
            trainModel.LossData = new ObservableCollection<double>();
            trainModel.EpochData = new ObservableCollection<double>();
            for (ulong i = 0; i < importedModel.lossForLossGraph.GetLength(); i++)
            {
                double loss = importedModel.lossForLossGraph.GetAt(i);
                double epoch = importedModel.epochForLossGraph.GetAt(i);
                trainModel.LossData.Add(loss);
                trainModel.EpochData.Add(epoch);
            }

            // Save Date
            DateTime date = DateTime.Now;
            try
            {
                // The stored time is read in the "MM-dd-yyyy HH:mm" shape. Text of any other
                // shape, or null, throws, and the catch falls back to the current time.
                date = DateTime.ParseExact(importedModel.modelSavedTime, "MM-dd-yyyy HH:mm", CultureInfo.CurrentCulture);
            }
            catch
            {
                date = DateTime.Now;
            }
            // The date is written back year first, so month-day-year source text is reordered to
            // "yyyy-MM-dd HH:mm".
            trainModel.CreationDate = date.ToString("yyyy-MM-dd HH:mm");
            trainModel.TrainTimeString = importedModel.trainElapsedTime;
            // The same elapsed text is also parsed into a TimeSpan, which falls back to zero when
            // the text does not match the expected shape.
            trainModel.TrainTime = ParseTrainTime(importedModel.trainElapsedTime);
            // Only the parameter block differs by project type. Each branch copies the same epoch,
            // capacity, selection, patience and validation fields. A project type or input type
            // not handled here leaves TrainParameter unassigned by this method.
            switch (this.ProjectInfo.ProjectType)
            {
                case ProjectType.Classification:
                    if (this.ProjectInfo.InputType == ImageInputType.Single)
                    {
                        // A patience of long.MaxValue is stored as 0, here and in every later
                        // branch.
                        trainModel.TrainParameter = new ClassficationParamModel()
                        {
                            Epochs = (int)importedModel.epochs,
                            MinEpochs = (double)importedModel.minimumEpoch,
                            ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity,
                            ModelSelection = (int)importedModel.numModelSelection,
                            Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience,
                            ValidSetRatio = (int)importedModel.validationRatio
                        };
                    }
                    else if(this.ProjectInfo.InputType == ImageInputType.Comparison)
                    {
                        trainModel.TrainParameter = new ClassficationICParamModel()
                        {
                            Epochs = (int)importedModel.epochs,
                            MinEpochs = (double)importedModel.minimumEpoch,
                            ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity,
                            ModelSelection = (int)importedModel.numModelSelection,
                            Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience,
                            ValidSetRatio = (int)importedModel.validationRatio
                        };
                    }
                    else if (this.ProjectInfo.InputType == ImageInputType.Multi)
                    {
                        trainModel.TrainParameter = new ClassficationMultiParamModel()
                        {
                            Epochs = (int)importedModel.epochs,
                            MinEpochs = (double)importedModel.minimumEpoch,
                            ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity,
                            ModelSelection = (int)importedModel.numModelSelection,
                            Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience,
                            ValidSetRatio = (int)importedModel.validationRatio
                        };
                    }
                    break;
                case ProjectType.Detection:
                    DetectionParamModel detectionParam = new DetectionParamModel();
                    ulong anchorCount = importedModel.anchors.GetLength();
                    
                    detectionParam.Anchors = new ObservableCollection<AnchorBoxSizeModel>();
                    // The anchor array is read as all widths first, then all heights, so pair i
                    // takes entries i and i + count/2, each scaled by 100 and rounded to one
                    // decimal. For example, four entries 0.1, 0.25, 0.2, 0.5 give anchors (10, 20)
                    // and (25, 50). With zero or one entry no anchors are added, and an odd count
                    // leaves its last entry unread.
                    if (anchorCount > 1)
                    {
                        for (ulong i = 0; i < anchorCount / 2; i++)
                        {
                            float width = importedModel.anchors.GetAt(i);
                            float height = importedModel.anchors.GetAt(i + anchorCount / 2);
                            detectionParam.Anchors.Add(new AnchorBoxSizeModel(System.Math.Round((width * 100), 1), System.Math.Round((height * 100), 1)));
                        }
                    }

                    detectionParam.Epochs = (int)importedModel.epochs;
                    detectionParam.MinEpochs = (double)importedModel.minimumEpoch;
                    detectionParam.ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity;
                    detectionParam.ModelSelection = (int)importedModel.numModelSelection;
                    detectionParam.Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience;
                    detectionParam.ValidSetRatio = (int)importedModel.validationRatio;
                    detectionParam.ModelType = this.GetDetectionModelType(importedModel.modelType);

                    trainModel.TrainParameter = detectionParam;
                    break;
                case ProjectType.OneClassLearning:
                    SegmentationOclParamModel oclParam = new SegmentationOclParamModel();

                    // The one-class patch size uses only the network width to build both the label
                    // and the index, so 96 gives "96x96" and index 2. The stride ratio is cast to
                    // int.
                    oclParam.PatchSize = ConvertPatchSize((int)importedModel.networkWidth);
                    oclParam.PatchSizeIndex = this.GetOneClassLearningPatchIndex((int)importedModel.networkWidth);
                    oclParam.Stride = (int)importedModel.strideRatio;

                    oclParam.Epochs = (int)importedModel.epochs;
                    oclParam.MinEpochs = (double)importedModel.minimumEpoch;
                    oclParam.ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity;
                    oclParam.ModelSelection = (int)importedModel.numModelSelection;
                    oclParam.Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience;
                    oclParam.ValidSetRatio = (int)importedModel.validationRatio;
                    trainModel.TrainParameter = oclParam;
                    break;
                    
                case ProjectType.Segmentation:
                    // Segmentation picks one of three parameter models by input type and fills
                    // each one the same way: the model variant, the patch label and index from the
                    // width, the stride, and the shared training fields. An input type other than
                    // single, comparison or multi assigns no parameters.
                    if (this.ProjectInfo.InputType == ImageInputType.Single)
                    {
                        SegmentationParamModel segmentationParam = new SegmentationParamModel();
                        segmentationParam.ModelType = this.GetSegmentationModelType(importedModel.modelType);
                        segmentationParam.PatchSize = ConvertPatchSize((int)importedModel.networkWidth);
                        // For example, a sensitive model with width 128 gets the label "128x128"
                        // and index 0.
                        segmentationParam.PatchSizeIndex = this.GetSegmentationPatchIndex(importedModel.modelType, (int)importedModel.networkWidth);
                        segmentationParam.Stride = (int)importedModel.strideRatio;

                        segmentationParam.Epochs = (int)importedModel.epochs;
                        segmentationParam.MinEpochs = (double)importedModel.minimumEpoch;
                        segmentationParam.ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity;
                        segmentationParam.ModelSelection = (int)importedModel.numModelSelection;
                        segmentationParam.Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience;
                        segmentationParam.ValidSetRatio = (int)importedModel.validationRatio;
                        trainModel.TrainParameter = segmentationParam;
                    }
                    else if(this.ProjectInfo.InputType == ImageInputType.Comparison)
                    {
                        SegmentationICParamModel segmentationParam = new SegmentationICParamModel();
                        segmentationParam.ModelType = this.GetSegmentationModelType(importedModel.modelType);
                        segmentationParam.PatchSize = ConvertPatchSize((int)importedModel.networkWidth);
                        segmentationParam.PatchSizeIndex = this.GetSegmentationPatchIndex(importedModel.modelType, (int)importedModel.networkWidth);
                        segmentationParam.Stride = (int)importedModel.strideRatio;

                        segmentationParam.Epochs = (int)importedModel.epochs;
                        segmentationParam.MinEpochs = (double)importedModel.minimumEpoch;
                        segmentationParam.ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity;
                        segmentationParam.ModelSelection = (int)importedModel.numModelSelection;
                        segmentationParam.Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience;
                        segmentationParam.ValidSetRatio = (int)importedModel.validationRatio;
                        trainModel.TrainParameter = segmentationParam;
                    }
                    else if(this.ProjectInfo.InputType == ImageInputType.Multi)
                    {
                        SegmentationMultiParamModel segmentationParam = new SegmentationMultiParamModel();
                        segmentationParam.ModelType = this.GetSegmentationModelType(importedModel.modelType);
                        segmentationParam.PatchSize = ConvertPatchSize((int)importedModel.networkWidth);
                        segmentationParam.PatchSizeIndex = this.GetSegmentationPatchIndex(importedModel.modelType, (int)importedModel.networkWidth);
                        segmentationParam.Stride = (int)importedModel.strideRatio;

                        segmentationParam.Epochs = (int)importedModel.epochs;
                        segmentationParam.MinEpochs = (double)importedModel.minimumEpoch;
                        segmentationParam.ModelCapacity = (ModelCapacityTypes)importedModel.modelCapacity;
                        segmentationParam.ModelSelection = (int)importedModel.numModelSelection;
                        segmentationParam.Patience = (importedModel.patience == long.MaxValue) ? 0 : importedModel.patience;
                        segmentationParam.ValidSetRatio = (int)importedModel.validationRatio;
                        trainModel.TrainParameter = segmentationParam;
                    }
                    
                    break;
            }

            // The train count is the sum of training and validation images, each cast to int
            // before they are added.
            trainModel.TrainCount = (int)importedModel.numTrainImage + (int)importedModel.numValidationImage;
            // The model is named after the source file at modelPath, not after the copy at
            // destPath.
            trainModel.ModelName = Path.GetFileName(modelPath);
            trainModel.Guid = System.Guid.NewGuid().ToString();
            trainModel.IsImported = true;

            // Imported models start with empty confusion matrices and IsEvaluated set to false, so
            // they carry no evaluation results yet.
            trainModel.ConfusionMatrixTrainValid = new ConfusionMatrixModel();
            trainModel.ConfusionMatrixTest = new ConfusionMatrixModel();
            // The net size label uses a spaced format such as "256 x 256", unlike the unspaced
            // patch label.
            trainModel.TrainNetSizeString = string.Format("{0} x {1}", importedModel.networkWidth, importedModel.networkHeight);
            trainModel.TrainTimeString = importedModel.trainElapsedTime;
            trainModel.IsEvaluated = false;
            trainModel.Guid = System.Guid.NewGuid().ToString();
            return trainModel;
        }


        /// <summary>
        /// Parses elapsed text shaped "days, hours:minutes:seconds", so "2, 03:15:40" becomes 2
        /// days, 3 hours, 15 minutes and 40 seconds. Null or empty text, anything but exactly one
        /// comma, or anything but three colon-separated parts returns a zero TimeSpan without
        /// logging. A part that is not an integer makes int.Parse throw, which is logged and also
        /// yields zero.
        /// </summary>
        System.TimeSpan ParseTrainTime(string timeStr)
        {
            try
            {
                if(string.IsNullOrEmpty(timeStr))
                {
                    return default(TimeSpan);
                }

                string[] s1 = timeStr.Split(',');
                if(s1.Length != 2)
                {
                    return default(TimeSpan);
                }

                string dayStr = s1[0].Trim();
                string[] s2 = s1[1].Trim().Split(':');
                if(s2.Length != 3)
                {
                    return default(TimeSpan);
                }

                TimeSpan ts = new TimeSpan(int.Parse(dayStr), int.Parse(s2[0]), int.Parse(s2[1]), int.Parse(s2[2]));
                return ts;
            }
            catch(Exception e)
            {
                Logger.Error(e.Message);
            }
            return default(TimeSpan);
        }
    }
}
