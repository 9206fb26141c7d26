/*
 * Builds the detection evaluation tables for one evaluated task by walking every image's detection
 * results and sorting the counts into two sets of matrices. One set is for train and validation
 * images, the other for test images. Each set has a narrow per-class table, a wide per-class table
 * with four ratio columns, and a per-image labeled/unlabeled table. For each image index, the code
 * reads ground truths and per-class counts from the job results, pairs them with the user's
 * labels, and stores per-image predictions and scores. When all images are done, the matrices are
 * finished according to the evaluate filter and written into the task's first trained model.
 */
namespace CyteVel.ViewModels
{
    #region available functions
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using GalaSoft.MvvmLight.CommandWpf;

    using OpenCvSharp;
    using Microsoft.WindowsAPICodePack.Dialogs;

    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using OxyPlot.Wpf;

    using TalmeVo;

    using TalmeVo.Localization;

    using CyteVel.ViewModels.Base;

    using DalmeDor;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Utility;
    using DalmeDor.Model.Task;
    using DalmeDor.Model.Evaluate;

    #endregion

    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Fills TaskItem.TrainModels[0] with per-image evaluate data and two confusion matrices
        /// built from EvalJob's results. TaskItem.TrainModels must hold at least one entry, because
        /// element 0 is both cleared and replaced.
        /// </summary>
        private void _DetectionConfusionMatrix(TaskItemEvalModel TaskItem, Job EvalJob)
        {
            List<ImageModel> UserKnowledgeList = null;
            // The project whose primary key matches the task header's project key supplies the
            // image list. If no project matches, UserKnowledgeList stays null and the IOU
            // write-back further down is skipped.
            ProjectUnitViewModel CurrentProject = this.ProjectUnits?.FirstOrDefault(p => p != null && p.ProjectInfo != null && p.ProjectInfo.PrimaryKey.Equals(TaskItem.Header.ProjectKey));
            UserKnowledgeList = CurrentProject?.ImageList;
            // The results are read image by image with the same index used for
            // TaskItem.ImageInfoList, so the job's image order must match that list.
            JobResults JobResult = EvalJob.GetReults();

            // The first model collects Train and Validation images. The second collects everything
            // routed elsewhere, which in practice means Test images or a Test-only filter.
            ConfusionMatrixModel confusionMatrixEvaluatedSet = new ConfusionMatrixModel();
            ConfusionMatrixModel confusionMatrixTestSet = new ConfusionMatrixModel();

            // Headers and rows are built through these locals, but the accumulation loop indexes
            // the model properties directly. Both must therefore refer to the same list instances.
            List<string> confusionMatrixRowHeaders = confusionMatrixEvaluatedSet.CmLabelRowHeaders;
            List<string> confusionMatrixColumnHeaders = confusionMatrixEvaluatedSet.CmLabelColumnHeaders;
            List<List<double>> confusionMatrixValues = confusionMatrixEvaluatedSet.CmLabelMatrixValues;

            List<string> cmImageRowHeaders = confusionMatrixEvaluatedSet.CmImageRowHeaders;
            List<string> cmImageColumnHeaders = confusionMatrixEvaluatedSet.CmImageColumnHeaders;
            List<List<double>> cmImageMatrixValues = confusionMatrixEvaluatedSet.CmImageMatrixValues;

            List<string> cmWideLabelRowHeaders = confusionMatrixEvaluatedSet.CmWideLabelRowHeaders;
            List<string> cmWideLabelColumnHeaders = confusionMatrixEvaluatedSet.CmWideLabelColumnHeaders;
            List<List<double>> cmWideLabelMatrixValues = confusionMatrixEvaluatedSet.CmWideLabelMatrixValues;

            List<string> confusionMatrixRowHeadersTestSet = confusionMatrixTestSet.CmLabelRowHeaders;
            List<string> confusionMatrixColumnHeadersTestSet = confusionMatrixTestSet.CmLabelColumnHeaders;
            List<List<double>> confusionMatrixValuesTestSet = confusionMatrixTestSet.CmLabelMatrixValues;

            List<string> cmImageRowHeadersTestSet = confusionMatrixTestSet.CmImageRowHeaders;
            List<string> cmImageColumnHeadersTestSet = confusionMatrixTestSet.CmImageColumnHeaders;
            List<List<double>> cmImageMatrixValuesTestSet = confusionMatrixTestSet.CmImageMatrixValues;

            List<string> cmWideLabelRowHeadersTestSet = confusionMatrixTestSet.CmWideLabelRowHeaders;
            List<string> cmWideLabelColumnHeadersTestSet = confusionMatrixTestSet.CmWideLabelColumnHeaders;
            List<List<double>> cmWideLabelMatrixValuesTestSet = confusionMatrixTestSet.CmWideLabelMatrixValues;

            #region confusion matrix only for detection(label)

            // Only Normal classes get a row, so the row order matches the order of Normal classes
            // in ClassList. Classes of other types are skipped here and again when counting.
            foreach (ClassModel classModel in TaskItem.ClassList.Where(c => c.ClassType == ClassType.Normal))
            {
                confusionMatrixRowHeaders.Add(classModel.Name);
                cmWideLabelRowHeaders.Add(classModel.Name);

                confusionMatrixRowHeadersTestSet.Add(classModel.Name);
                cmWideLabelRowHeadersTestSet.Add(classModel.Name);
            }

            // Each label table ends with a Sum row, so the row count is the number of Normal
            // classes plus one.
            confusionMatrixRowHeaders.Add("Sum");
            cmWideLabelRowHeaders.Add("Sum");

            confusionMatrixRowHeadersTestSet.Add("Sum");
            cmWideLabelRowHeadersTestSet.Add("Sum");

            // The narrow table has five columns. The wide table repeats them and appends
            // Precision, Recall and the two ratio columns, giving nine.
            confusionMatrixColumnHeaders.Add("Actual");
            confusionMatrixColumnHeaders.Add("Correct");
            confusionMatrixColumnHeaders.Add("Missed detection");
            confusionMatrixColumnHeaders.Add("False detection");
            confusionMatrixColumnHeaders.Add("Avg．IOU");

            confusionMatrixColumnHeadersTestSet.Add("Actual");
            confusionMatrixColumnHeadersTestSet.Add("Correct");
            confusionMatrixColumnHeadersTestSet.Add("Missed detection");
            confusionMatrixColumnHeadersTestSet.Add("False detection");
            confusionMatrixColumnHeadersTestSet.Add("Avg．IOU");

            cmWideLabelColumnHeaders.Add("Actual");
            cmWideLabelColumnHeaders.Add("Correct");
            cmWideLabelColumnHeaders.Add("Missed detection");
            cmWideLabelColumnHeaders.Add("False detection");
            cmWideLabelColumnHeaders.Add("Avg．IOU");
            cmWideLabelColumnHeaders.Add("Precision");
            cmWideLabelColumnHeaders.Add("Recall");
            cmWideLabelColumnHeaders.Add("Missed detection ratio");
            cmWideLabelColumnHeaders.Add("False detection ratio");

            cmWideLabelColumnHeadersTestSet.Add("Actual");
            cmWideLabelColumnHeadersTestSet.Add("Correct");
            cmWideLabelColumnHeadersTestSet.Add("Missed detection");
            cmWideLabelColumnHeadersTestSet.Add("False detection");
            cmWideLabelColumnHeadersTestSet.Add("Avg．IOU");
            cmWideLabelColumnHeadersTestSet.Add("Precision");
            cmWideLabelColumnHeadersTestSet.Add("Recall");
            cmWideLabelColumnHeadersTestSet.Add("Missed detection ratio");
            cmWideLabelColumnHeadersTestSet.Add("False detection ratio");

            // Creates zero-filled grids for the label tables. For example, three Normal classes
            // give 4 rows by 5 columns in the narrow table and 4 by 9 in the wide one. The
            // test-set grids reuse the evaluated set's counts, so both sets always have the same
            // shape.
            for (int i = 0; i < confusionMatrixRowHeaders.Count; i++)
            {
                confusionMatrixValues.Add(new List<Double> { });
                cmWideLabelMatrixValues.Add(new List<double> { });

                confusionMatrixValuesTestSet.Add(new List<double> { });
                cmWideLabelMatrixValuesTestSet.Add(new List<double> { });

                for (int j = 0; j < confusionMatrixColumnHeaders.Count; j++)
                {
                    confusionMatrixValues[i].Add(0);

                    confusionMatrixValuesTestSet[i].Add(0);
                }

                for (int k = 0; k < cmWideLabelColumnHeaders.Count; k++)
                {
                    cmWideLabelMatrixValues[i].Add(0);

                    cmWideLabelMatrixValuesTestSet[i].Add(0);
                }
            }

            #endregion confusion matrix only for detection

            #region confusion matrix for scene_validation

            // The image table is 3 by 3. Rows split images by whether the user labeled them,
            // columns by whether the results returned ground-truth boxes, and the third column
            // holds IOU sums.
            cmImageRowHeaders.Add("Labeled");
            cmImageRowHeaders.Add("Unlabeled");
            cmImageRowHeaders.Add("Sum");

            cmImageColumnHeaders.Add("Labeled");
            cmImageColumnHeaders.Add("Unlabeled");
            cmImageColumnHeaders.Add("Avg．IOU");

            cmImageRowHeadersTestSet.Add("Labeled");
            cmImageRowHeadersTestSet.Add("Unlabeled");
            cmImageRowHeadersTestSet.Add("Sum");

            cmImageColumnHeadersTestSet.Add("Labeled");
            cmImageColumnHeadersTestSet.Add("Unlabeled");
            cmImageColumnHeadersTestSet.Add("Avg．IOU");

            for (int i = 0; i < cmImageRowHeaders.Count; i++)
            {
                cmImageMatrixValues.Add(new List<double> { });
                cmImageMatrixValuesTestSet.Add(new List<double> { });
                for (int j = 0; j < cmImageColumnHeaders.Count; j++)
                {
                    cmImageMatrixValues[i].Add(0);
                    cmImageMatrixValuesTestSet[i].Add(0);
                }
            }

            #endregion confusion matrix for scene_validation

            #region compute and compare matrix base on user/model data
            List<EvaluateDataModel> EvaluateDataModels = new List<EvaluateDataModel>();

            // Every image in ImageInfoList is visited regardless of its set. The set only decides
            // which matrix receives the image's numbers.
            ulong ClassListLength = (ulong)TaskItem.ImageInfoList.Count;

            int NumberOfClasses = TaskItem.ClassList.Count;
            List<ClassModel> ClassList = TaskItem.ClassList;
            List<TaskItemEvalModel.EvaluateImageInfo> ImageInfoList = TaskItem.ImageInfoList;
            for (int idx = 0; (long)idx < (long)ClassListLength; idx++)
            {
                EvaluateDataModel evaluateDataModel = new EvaluateDataModel();
                evaluateDataModel.EvaluatedSet = TaskItem.ImageInfoList.Count <= idx ? ImageSet.None : TaskItem.ImageInfoList[idx].Set;

                #region data with ground truth base on each image  
                // These empty containers are output parameters that GetDetectionResultAndConfMat
                // fills for the current image.
                DetRectArrayOfArray GroundTruths = new DetRectArrayOfArray();
                Int32Array NumTruthBoxesPerClassPerImage = new Int32Array();
                FloatArray MaxIOUsForGtBoxesPerClassPerImage = new FloatArray();
                Int32Array NumPredBoxesPerClassPerImage = new Int32Array();
                FloatArray ConfidencePerClassPerImage = new FloatArray();

                // Boxes built from the user's labels for this image. Their order is used below to
                // find the class of each max-IOU value.
                DetRectArrayOfArray GenGroundTruths = GetUserRect(ImageInfoList[idx], ClassList);

                Status status = JobResult.GetDetectionResultAndConfMat(idx, GroundTruths, NumTruthBoxesPerClassPerImage, MaxIOUsForGtBoxesPerClassPerImage, NumPredBoxesPerClassPerImage, ConfidencePerClassPerImage);

                // The per-class IOU sums are sized by the full ClassList, not just Normal classes,
                // so they are indexed by class position rather than by row.
                double[] ImageSumOfBoundingBoxIOUs = new double[NumberOfClasses];
                double SumOfMaxIOU = 0;
                ulong NumberOfBoxesInGroundTruthsAtIndex = 0;
                // On failure no EvaluateDataModel is added for this image, but the count loop
                // below still runs using fallback values.
                if (status == Status.SUCCESS)
                {
                    List<double> Scores = new List<double>();
                    List<double> Uncertainties = new List<double>();
                    List<LabelModel> PredictedLabels = new List<LabelModel>();

                    // Images for which the results hold no ground-truth boxes add nothing to the
                    // evaluate data list.
                    if (GroundTruths.GetLength() != 0)
                    {
                        // Only the first inner array is read, both for the box count and for every
                        // GetAt(0, ...) call below.
                        NumberOfBoxesInGroundTruthsAtIndex = GroundTruths.GetLength(0);
                        for (ulong detectionIdx = 0; detectionIdx < NumberOfBoxesInGroundTruthsAtIndex; detectionIdx++)
                        {
                            DetectionRect CurrentGroundTruth = GroundTruths.GetAt(0, detectionIdx);
                            int number = (int)CurrentGroundTruth.classNumber;
                            // A class number of -1 has no entry in ClassList, so a clone of the
                            // first class is renamed "Unknown" and colored white. The clone keeps
                            // the shared first class unchanged.
                            ClassModel classModel = number != -1 ? ClassList[number] : (ClassModel)ClassList[0].Clone();
                            if (number == -1)
                            {
                                classModel.Name = "Unknown";
                                classModel.Color = "#FFFFFF";
                            }

                            // GetPredictedLabel also appends to Scores and Uncertainties, which
                            // later supply the image's maximum values.
                            LabelModel label = GetPredictedLabel(ImageInfoList[idx], GroundTruths, classModel, Scores, Uncertainties, (int)detectionIdx);
                            PredictedLabels.Add(label);
                        }

                        if (UserKnowledgeList != null)
                        {
                            // Position i in the max-IOU array is paired with user label i and with
                            // generated box i. The IOU is stored on that label and added both to
                            // its class's sum and to the image total.
                            for (int i = 0; i < (int)MaxIOUsForGtBoxesPerClassPerImage.GetLength(); i++)
                            {
                                float IOU = MaxIOUsForGtBoxesPerClassPerImage.GetAt((ulong)i);
                                ImageInfoList[idx].UserLabels[i].MaxIOU = IOU;

                                ImageSumOfBoundingBoxIOUs[GenGroundTruths.GetAt(0, (ulong)i).classNumber] += IOU;
                                SumOfMaxIOU += IOU;
                            }
                        }

                        evaluateDataModel.ImageKey = ImageInfoList[idx].ImageUniqueKey;
                        evaluateDataModel.PredictedLabelList = new ObservableCollection<LabelModel>();
                        // The user labels are cloned into the evaluate data, so later edits to the
                        // evaluate data do not touch the image info's own label objects.
                        evaluateDataModel.LabeledList = ImageInfoList[idx].UserLabels != null ? new ObservableCollection<LabelModel>(ImageInfoList[idx].UserLabels.Select(u => (LabelModel)u.Clone())) : null;
                        try
                        {
                            evaluateDataModel.PredictedLabelList = new ObservableCollection<LabelModel>(PredictedLabels);
                            // Max would throw on an empty list, so an image with no scores or
                            // uncertainties gets 0.
                            evaluateDataModel.MaxScore = Scores.Count == 0 ? 0 : Scores.Max();
                            evaluateDataModel.MaxUncertainty = Uncertainties.Count == 0 ? 0 : Uncertainties.Max();
                        }
                        catch (Exception ex)
                        {
                            // If building the collections fails, the error is logged and the model
                            // is still added, keeping whatever was assigned before the failure.
                            Logger.Error(ex.Message);
                        }

                        EvaluateDataModels.Add(evaluateDataModel);
                    }
                }
                #endregion

                #region compare each image and save to confusionMatrix
                #region detection label
                // Prints a separator to the console before each image's per-class counts.
                Console.WriteLine("\r\n----------------------------------------------------------------------");
                Console.WriteLine("----------------------------------------------------------------------\r\n");
                for (int detectionIdx = 0; detectionIdx < NumberOfClasses; detectionIdx++)
                {
                    if (ClassList[detectionIdx].ClassType != ClassType.Normal)
                        continue;
                    // Converts a ClassList position into a table row by counting the Normal
                    // classes before it. For example, with classes [Normal A, Other B, Normal C],
                    // C is at detectionIdx 2 and gets rowIdx 1.
                    int rowIdx = ClassList.Take(detectionIdx).Count(c => c.ClassType == ClassType.Normal);
                    List<double> imageComponent = new List<double>();

                    // The result array holds three counts per class, laid out by position in the
                    // full ClassList. Class position 2 therefore reads entries 6, 7 and 8.
                    int startingIndex = detectionIdx * 3;
                    if (status == Status.SUCCESS)
                    {
                        for (int numberIdx = startingIndex; numberIdx < startingIndex + 3; numberIdx++)
                        {
                            imageComponent.Add((double)NumPredBoxesPerClassPerImage.GetAt((ulong)numberIdx));
                        }
                    }
                    else
                    {
                        // Without results, the image contributes zeros in the first and third
                        // slots and its user label count in the second slot.
                        imageComponent.Add(0);
                        imageComponent.Add(ImageInfoList[idx].UserLabels.Count);
                        imageComponent.Add(0);
                    }

                    double actual = imageComponent[0];
                    double correct = imageComponent[1];
                    double miss_detection = imageComponent[2];
                    // A fourth value, the class's IOU sum for this image, follows the three
                    // counts.
                    imageComponent.Add(ImageSumOfBoundingBoxIOUs[detectionIdx]);

                    for (int compareIdx = 0; compareIdx < imageComponent.Count; compareIdx++)
                    {
                        double compare = imageComponent[compareIdx];
                        // An image goes to the evaluated-set matrix only when the filter is All,
                        // TrainWithValidation or Train and the image itself is in Train or
                        // Validation. Every other combination adds to the test-set matrix.
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) 
                            && (TaskItem.ImageInfoList[idx].Set == ImageSet.Train || TaskItem.ImageInfoList[idx].Set == ImageSet.Validation))
                        {
                            // The +1 offset writes the four values into columns 1 to 4, from
                            // Correct through Avg. IOU. Column 0 is never written in this loop.
                            confusionMatrixEvaluatedSet.CmLabelMatrixValues[rowIdx][compareIdx + 1] += compare;
                        }
                        else
                        {
                            confusionMatrixTestSet.CmLabelMatrixValues[rowIdx][compareIdx + 1] += compare;
                        }
                    }
                }
                #endregion detection label

                #region scene validation
                // Row 0 counts images the user labeled. Column 0 or 1 is chosen by whether the
                // results returned any boxes for the image.
                if (ImageInfoList[idx].UserLabels != null && ImageInfoList[idx].UserLabels.Count > 0)
                {
                    if (NumberOfBoxesInGroundTruthsAtIndex != 0)
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) 
                            && (TaskItem.ImageInfoList[idx].Set == ImageSet.Train || TaskItem.ImageInfoList[idx].Set == ImageSet.Validation))
                        {
                            // For example, a labeled image with two returned boxes whose IOUs are
                            // 0.8 and 0.6 adds 1 to [0][0] and 1.4 to [0][2].
                            confusionMatrixEvaluatedSet.CmImageMatrixValues[0][0] += 1;

                            confusionMatrixEvaluatedSet.CmImageMatrixValues[0][2] += SumOfMaxIOU;
                        }
                        else
                        {
                            confusionMatrixTestSet.CmImageMatrixValues[0][0] += 1;

                            confusionMatrixTestSet.CmImageMatrixValues[0][2] += SumOfMaxIOU;
                        }
                    }
                    else
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) 
                            && (TaskItem.ImageInfoList[idx].Set == ImageSet.Train || TaskItem.ImageInfoList[idx].Set == ImageSet.Validation))
                        {
                            // Labeled images with no returned boxes still add their IOU total,
                            // which stays 0 because no boxes were read.
                            confusionMatrixEvaluatedSet.CmImageMatrixValues[0][1] += 1;

                            confusionMatrixEvaluatedSet.CmImageMatrixValues[0][2] += SumOfMaxIOU;
                        }
                        else
                        {
                            confusionMatrixTestSet.CmImageMatrixValues[0][1] += 1;

                            confusionMatrixTestSet.CmImageMatrixValues[0][2] += SumOfMaxIOU;
                        }
                    }
                }
                else
                {
                    // Row 1 counts images without user labels, split the same way by returned
                    // boxes.
                    if (NumberOfBoxesInGroundTruthsAtIndex != 0)
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) 
                            && (TaskItem.ImageInfoList[idx].Set == ImageSet.Train || TaskItem.ImageInfoList[idx].Set == ImageSet.Validation))
                        {
                            confusionMatrixEvaluatedSet.CmImageMatrixValues[1][0] += 1;

                            // For unlabeled images the IOU cell of row 1 is reset to zero rather
                            // than accumulated.
                            confusionMatrixEvaluatedSet.CmImageMatrixValues[1][2] = 0;
                        }
                        else
                        {
                            confusionMatrixTestSet.CmImageMatrixValues[1][0] += 1;

                            confusionMatrixTestSet.CmImageMatrixValues[1][2] = 0;
                        }
                    }
                    else
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation
                            || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) 
                            && (TaskItem.ImageInfoList[idx].Set == ImageSet.Train || TaskItem.ImageInfoList[idx].Set == ImageSet.Validation))
                        {
                            confusionMatrixEvaluatedSet.CmImageMatrixValues[1][1] += 1;

                            confusionMatrixEvaluatedSet.CmImageMatrixValues[1][2] = 0;
                        }
                        else
                        {
                            confusionMatrixTestSet.CmImageMatrixValues[1][1] += 1;

                            confusionMatrixTestSet.CmImageMatrixValues[1][2] = 0;
                        }
                    }
                }
                #endregion scene validation
                #endregion

            }
            #endregion

            // The old evaluate data is cleared and then replaced by a new collection holding this
            // run's per-image models.
            TaskItem.TrainModels[0].EvaluateData.Clear();
            TaskItem.TrainModels[0].EvaluateData = new ObservableCollection<EvaluateDataModel>(EvaluateDataModels);

            // The test matrix is finished only for the All or Test filter. Otherwise an empty
            // model replaces it and the test counts gathered above are discarded.
            if (TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL
                || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Test)
            {
                IEnumerable<TaskItemEvalModel.EvaluateImageInfo> testSetImageInfo = ImageInfoList.Where(image => image.Set == ImageSet.Test);
                // Only Test images and Normal classes are handed over, matching the rows built at
                // the start.
                confusionMatrixTestSet.MakeConfusionMatrixOfDetection(testSetImageInfo, TaskItem.ClassList.Where(c => c.ClassType == ClassType.Normal).ToList());
                TaskItem.TrainModels[0].ConfusionMatrixTest = confusionMatrixTestSet;
            }
            else
            {
                TaskItem.TrainModels[0].ConfusionMatrixTest = new ConfusionMatrixModel();
            }

            // The condition reduces to a filter of All, TrainWithValidation or Train. For Test,
            // both inequalities hold, the negation gives false, Train does not match, and the else
            // branch stores an empty model.
            if (!(TaskItem.EvaluateFilterSetting.EvaluateSet != EvaluateSetTypes.ALL
                && TaskItem.EvaluateFilterSetting.EvaluateSet != EvaluateSetTypes.TrainWithValidation)
                || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train)
            {
                // Train and Validation images are handed over together, matching the routing used
                // during accumulation.
                IEnumerable<TaskItemEvalModel.EvaluateImageInfo> trainValidationSetImageInfo = ImageInfoList.Where(image => image.Set == ImageSet.Train || image.Set == ImageSet.Validation);
                confusionMatrixEvaluatedSet.MakeConfusionMatrixOfDetection(trainValidationSetImageInfo, TaskItem.ClassList.Where(c => c.ClassType == ClassType.Normal).ToList());
                TaskItem.TrainModels[0].ConfusionMatrixTrainValid = confusionMatrixEvaluatedSet;
            }
            else
            {
                TaskItem.TrainModels[0].ConfusionMatrixTrainValid = new ConfusionMatrixModel();
            }

            // TestCount is the total number of images in the task, whichever set they belong to.
            TaskItem.TrainModels[0].TestCount = TaskItem.ImageInfoList.Count();

            // The model is marked as evaluated only after both matrices and the evaluate data have
            // been assigned.
            TaskItem.TrainModels[0].IsEvaluated = true;
        }
    }
}
