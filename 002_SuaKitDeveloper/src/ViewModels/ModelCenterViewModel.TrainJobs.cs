/*
 * Builds a training Job for one project by branching on its project type: segmentation,
 * classification, detection or one-class learning. Each branch runs the same steps in order. It
 * builds a training config from the project's images and wizard models, then builds the train and
 * validation data sets, then resolves the model directory and a base weights path, and finally
 * passes everything to the matching Job factory. A failure at any step is logged, any data already
 * created is released, and the method returns null. Failures before job construction also fill the
 * two message outputs with localized text. Network size values come from the config builders, and
 * the capacity output is set only on the classification path.
 */
using TalmeVo.Localization;
using TalmeVo;
using CyteVel.ViewModels.Base;
using CyteVel.ViewModels.TrainWizard;
using DalmeDor.Utility;
using System;
using System.Linq;
using DalmeDor;
using DalmeDor.Model.Train;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Core;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region Public
        #region UI
        #endregion
        #endregion

        #region Private Method
        /// <summary>
        /// Returns a ready Job, or null on any failure. ParamModel is read only in the one-class
        /// learning branch, where it replaces Prj.WizardParamDataModel for both the config and the
        /// capacity. Every other branch ignores it.
        /// </summary>
        private Job _CreateTrainJob(ProjectUnitViewModel Prj, out string ShowErrorMessage, out string ErrorMessage, out NetworkSizeModes NetSizeMode, out string NetSizeString, out ModelCapacityTypes ModelCapaTypes, BaseTrainParamModel ParamModel = null)
        {
            // All out parameters are assigned first because C# requires each one to be set on
            // every return path, and several early returns follow. The config builders overwrite
            // NetSizeMode and NetSizeString. ModelCapaTypes keeps Large unless the classification
            // config builder sets it.
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;
            NetSizeMode = NetworkSizeModes.None;
            NetSizeString = string.Empty;
            ModelCapaTypes = ModelCapacityTypes.Large;

            // Stops before anything reads ProjectInfo or the image list, so nothing has been
            // allocated yet and there is nothing to release.
            if (Prj == null || Prj.ProjectInfo == null)
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2277");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2278");
                return null;
            }

            // Bit depth is taken from the first image only, so that image stands for the whole
            // list. A value of 8 maps to _8U and any other value, for example 12 or 16, maps to
            // _16U. ImageList must hold at least one image here, or indexing throws before any
            // branch runs.
            var DepthType = Prj.ImageList[0].ImageBit == 8 ? global::TalmeVo.DepthType._8U : global::TalmeVo.DepthType._16U;
            var InputType = global::TalmeVo.InputDataType.SINGLE;
            // Converts the project's input type to the engine's input enum. An input type not
            // listed in these cases keeps the SINGLE value set just above.
            switch (Prj.ProjectInfo.InputType)
            {
                case ImageInputType.Single:
                    InputType = global::TalmeVo.InputDataType.SINGLE;
                    break;
                case ImageInputType.Comparison:
                    InputType = global::TalmeVo.InputDataType.COMPARISON;
                    break;
                case ImageInputType.Multi:
                    InputType = global::TalmeVo.InputDataType.MULTIMG;
                    break;
            }

            // Each case returns from inside its own block. Only a project type with no case here
            // reaches the final return null.
            switch (Prj.ProjectInfo.ProjectType)
            {
                case ProjectType.Segmentation:
                    {
                        #region 최종 학습에 필요한 Config 파일 생성
                        // Segmentation takes its class list from the TrainClassWeights member, not
                        // from Prj.ClassInfo as classification and detection do. The builder also
                        // fills NetSizeMode and NetSizeString.
                        var TrainConfig = _CreateTrainConfigForSegmentation(Prj.ProjectInfo, Prj.ImageList.ToList(), Prj.WizardAugDataModel, Prj.WizardParamDataModel, TrainClassWeights.Classes.ToList(), DepthType, out NetSizeMode, out NetSizeString);
                        // A null config ends this branch before any train data is created, so no
                        // cleanup is needed.
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        // Both data holders are declared outside the try block so that the catch
                        // blocks can release whichever of them was created before the failure.
                        SegmentationTrainData TrainData = null;
                        SegmentationTrainData ValidationData = null;
                        try
                        {
                            // The train set is built before the validation set. If building
                            // validation throws, the train set already exists and is released in
                            // the catch. The mask type and pixel value outputs are discarded.
                            TrainData = _CreateTrainDataForSegmentation(Prj, ImageSet.Train, out string MaskType, out string MaskPixVal);
                            ValidationData = _CreateTrainDataForSegmentation(Prj, ImageSet.Validation, out MaskType, out MaskPixVal);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-SegmentationCore", ex.Message));

                            if (TrainData != null)
                            {
                                // Destroy is called before Dispose on each data set, and the local
                                // is set to null afterwards so that the object is not touched
                                // again.
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2280");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2280");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Segmentation", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2281");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2282");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        // The Large default is always overwritten by the switch below. Each case
                        // casts the param model's capacity value to TrainModelCapacities.
                        var ModelCapacityType = TrainModelCapacities.Large;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;
                        // The wizard's param model class depends on the input type. If the stored
                        // model has a different class, the cast throws InvalidCastException. That
                        // throw happens outside any try here, so it leaves this method, and the
                        // train data created above is not released.
                        switch (Prj.ProjectInfo.InputType)
                        {
                            case ImageInputType.Comparison:
                                var _paramModel_IC = (SegmentationICParamModel)Prj.WizardParamDataModel;
                                ModelCapacityType = (TrainModelCapacities)_paramModel_IC.ModelCapacity;
                                break;
                            case ImageInputType.Multi:
                                var _paramModel_MI = (SegmentationMultiParamModel)Prj.WizardParamDataModel;
                                ModelCapacityType = (TrainModelCapacities)_paramModel_MI.ModelCapacity;
                                break;
                            default:
                                var _paramModel = (SegmentationParamModel)Prj.WizardParamDataModel;
                                ModelCapacityType = (TrainModelCapacities)_paramModel.ModelCapacity;
                                break;
                        }
                        // A fresh-training base weights path is built from the project type, the
                        // chosen capacity and the "weights" name. Segmentation has no
                        // continue-training path.
                        BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.Segmentation, ModelCapacityType, @"weights");
                        #endregion

                        #region Job 만들기
                        // On success the train and validation data stay alive for the job to use,
                        // and this method does not release them. Only the Job is returned to the
                        // caller.
                        Job NewJob = null;
                        try
                        {

                            NewJob = Job.Make_SegmentationTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                BaseMoelPath,
                                TrainData,
                                ValidationData,
                                InputType
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Segmentation-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Segmentation-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }
                case ProjectType.Classification:
                    {
                        // This path is passed only to the config builder, and it is separate from
                        // BaseMoelPath, which goes to the Job factory below. It is filled only for
                        // single-input projects in Continue mode whose chosen model is found. In
                        // every other case the config receives an empty string.
                        var BaseModelPath = "";
                        if (InputType == global::TalmeVo.InputDataType.SINGLE)
                        {
                            var _cpm = (ClassficationParamModel)Prj.WizardParamDataModel;
                            if (Prj.ProjectInfo.InputType.Equals(ImageInputType.Single) && _cpm.LearningMethod.Equals(LearningMethods.Continue))
                            {
                                // Finds the model to continue from by GUID. If no model matches,
                                // the path stays empty here, and the same lookup further down
                                // rejects the request with an error message.
                                var mm = Prj.ModelList.FirstOrDefault(m => m.Guid == _cpm.ContinueModelGUID);
                                if (mm != null)
                                {
                                    BaseModelPath = Prj.GetContinueTrainBaseModelPath(mm.ModelName);
                                }
                            }
                        }

                        #region 최종 학습에 필요한 Config 파일 생성
                        // Classification passes the project's own class list and the
                        // continue-training base path into the config. It is also the only builder
                        // that fills ModelCapaTypes.
                        var TrainConfig = _CreateTrainConfigForClassfication(Prj.ProjectInfo, Prj.ImageList.ToList(), Prj.WizardAugDataModel, Prj.WizardParamDataModel, Prj.ClassInfo.ClassList.ToList(), BaseModelPath, DepthType, out NetSizeMode, out NetSizeString, out ModelCapaTypes);
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        ClassificationTrainData TrainData = null;
                        ClassificationTrainData ValidationData = null;
                        try
                        {
                            // Label bounds are returned by the data builder but discarded here,
                            // the same as the mask outputs in the other branches.
                            TrainData = _CreateTrainDataForClassfication(Prj, ImageSet.Train, out string LabelLo, out string LabelHi);
                            ValidationData = _CreateTrainDataForClassfication(Prj, ImageSet.Validation, out LabelLo, out LabelHi);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-ClassificationCore", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2280");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2280");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Classification", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2281");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2281");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        // The capacity is read from the param model only for single-input
                        // classification. Comparison and multi-image projects keep Large, so for
                        // those projects the path below always points at the Large fresh-training
                        // weights.
                        var ModelCapacityType = TrainModelCapacities.Large;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;

                        if (Prj.ProjectInfo.InputType.Equals(ImageInputType.Single))
                        {
                            var _classficationParamModel = (ClassficationParamModel)Prj.WizardParamDataModel;
                            ModelCapacityType = (TrainModelCapacities)_classficationParamModel.ModelCapacity;

                            // New mode starts from the base weights for the chosen capacity. Any
                            // other learning method is handled as continue training from an
                            // existing project model.
                            if (_classficationParamModel.LearningMethod.Equals(LearningMethods.New))
                            {
                                BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.Classification, ModelCapacityType, @"weights");
                            }
                            else
                            {
                                // The continue model is looked up again by GUID. If it is missing,
                                // the method returns null here. By this point the train and
                                // validation data have already been created and are not released
                                // on this return.
                                var TargetModel = Prj.ModelList.FirstOrDefault(m => m.Guid == _classficationParamModel.ContinueModelGUID);
                                if (TargetModel == null)
                                {
                                    ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2283");
                                    ErrorMessage = LocalizationLib.GetLocalizaionString("String2284");
                                    return null;
                                }

                                // Continue training starts from the weights of the named existing
                                // model instead of the capacity-based base weights.
                                BaseMoelPath = Prj.GetContinueTrainBaseModelPath(TargetModel.ModelName);
                            }
                        }
                        else
                        {
                            // Non-single inputs always start fresh. ModelCapacityType is still the
                            // Large default at this point.
                            BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.Classification, ModelCapacityType, @"weights");
                        }
                        #endregion

                        #region Job 만들기
                        Job NewJob = null;
                        try
                        {

                            // This call receives the same six arguments as the segmentation and
                            // detection factories, including the engine input type mapped at the
                            // top of the method.
                            NewJob = Job.Make_ClassificationTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                BaseMoelPath,
                                TrainData,
                                ValidationData,
                                InputType
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Classification-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Classification-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }
                case ProjectType.Detection:
                    {
                        #region 최종 학습에 필요한 Config 파일 생성
                        // Detection builds its config from the project class list. If the config
                        // is null, it reports the same localized string in both message outputs.
                        var TrainConfig = _CreateTrainConfigForDetection(Prj.ProjectInfo, Prj.ImageList.ToList(), Prj.WizardAugDataModel, Prj.WizardParamDataModel, Prj.ClassInfo.ClassList.ToList(), DepthType, out NetSizeMode, out NetSizeString);
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2284");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2284");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        DetectionTrainData TrainData = null;
                        DetectionTrainData ValidationData = null;
                        try
                        {
                            // The outputs named MaskType and MaskPixVal are discarded here as
                            // well. Train data is built before validation data, so a validation
                            // failure releases the train set in the catch.
                            TrainData = _CreateTrainDataForDetection(Prj, ImageSet.Train, out string MaskType, out string MaskPixVal);
                            ValidationData = _CreateTrainDataForDetection(Prj, ImageSet.Validation, out MaskType, out MaskPixVal);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-DetectionCore", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2280");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2280");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Detection", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2281");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2281");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        var ModelCapacityType = TrainModelCapacities.Large;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;

                        // Detection always casts to DetectionParamModel, whatever the input type.
                        // A mismatched class throws InvalidCastException out of the method.
                        var _paramModel = (DetectionParamModel)Prj.WizardParamDataModel;
                        ModelCapacityType = (TrainModelCapacities)_paramModel.ModelCapacity;

                        BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.Detection, ModelCapacityType, @"weights");
                        #endregion

                        #region Job 만들기
                        Job NewJob = null;
                        try
                        {
                            // This factory also takes the base path and the input type, so
                            // detection can start from capacity-specific weights.
                            NewJob = Job.Make_DetectionTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                BaseMoelPath,
                                TrainData,
                                ValidationData,
                                InputType
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Detection-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Detection-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }


                case ProjectType.OneClassLearning:
                    {
                        #region 최종 학습에 필요한 Config 파일 생성
                        // One-class learning skips the augmentation model and the class list. Its
                        // config uses ParamModel when one is passed and otherwise falls back to
                        // the wizard's param model.
                        var TrainConfig = _CreateTrainConfigForOneClassSegmentation(Prj.ProjectInfo, Prj.ImageList.ToList(), ParamModel ?? Prj.WizardParamDataModel, DepthType, out NetSizeMode, out NetSizeString);
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        OneClassSegmentationTrainData TrainData = null;
                        OneClassSegmentationTrainData ValidationData = null;
                        try
                        {
                            // This branch uses its own localized strings for data failures,
                            // different from those used by the other three project types.
                            TrainData = _CreateTrainDataForOneClassSegmentation(Prj, ImageSet.Train, out string MaskType, out string MaskPixVal);
                            ValidationData = _CreateTrainDataForOneClassSegmentation(Prj, ImageSet.Validation, out MaskType, out MaskPixVal);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentationCore", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2285");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2285");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentation", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2286");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2286");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        // The Small default is replaced by the capacity read from the param model
                        // just below.
                        var ModelCapacityType = TrainModelCapacities.Small;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;

                        var _paramModel = (SegmentationOclParamModel)(ParamModel ?? Prj.WizardParamDataModel); // the task's own patch size and capacity (train every OCL patch size and capacity)
                        ModelCapacityType = (TrainModelCapacities)_paramModel.ModelCapacity;

                        BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.OneClassLearning, ModelCapacityType, @"weights");
                        #endregion

                        #region Job 만들기
                        Job NewJob = null;
                        try
                        {
                            // Unlike the other factories, this one takes neither a base weights
                            // path nor an input type. The job is built from the config, the model
                            // directory and the two data sets only.
                            NewJob = Job.Make_OneClassSegmentationTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                TrainData,
                                ValidationData
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentation-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentation-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }
            }

            // Reached only for a project type with no case above. It returns null while both
            // message outputs are still empty.
            return null;
        }
        #endregion

    }
}
