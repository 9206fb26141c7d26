/*
 * Evaluates a classification job image by image and turns the results into display rows and two
 * confusion matrices on the task's first trained model. For each image in the task, it finds the
 * labeled class and reads the predicted class, score map, uncertainty and visual map path from the
 * job results. It stores these in an EvaluateDataModel. Labeled images are tallied into either a
 * train/validation matrix or a test matrix, depending on the evaluate filter and the image's own
 * set. After the loop, each matrix is either finalized with MakeConfusionMatrixOfClassification or
 * replaced by an empty one, and the model is marked as evaluated.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using TalmeVo;
using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.Task;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using DalmeDor.Model.ProjectData;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Both matrices are built with the same shape so a result can go to either one. The
        /// routing rule is repeated at each tally below and must match in all three places, or one
        /// image's counts would be split across the two matrices.
        /// </summary>
        private void _ClassficationConfusionMatrix(TaskItemEvalModel TaskItem, Job EvalJob)
        {
            JobResults EvalResults = EvalJob.GetReults();
            ConfusionMatrixModel confusionMatrixModel = new ConfusionMatrixModel();
            ConfusionMatrixModel dataGridConfusionMatrixModel = new ConfusionMatrixModel();
            int ClassCount = TaskItem.ClassList.Count;
            // Each class gets a row header, a column header and a precision/recall entry in both
            // models, in ClassList order. So the class at index i in ClassList is row i, column i
            // and PrecisionRecalls[i].
            foreach(ClassModel classModel in TaskItem.ClassList)
            {
                confusionMatrixModel.ConfusionMatrixRowHeaders.Add(classModel.Name);
                confusionMatrixModel.ConfusionMatrixColumnHeaders.Add(classModel.Name);
                confusionMatrixModel.PrecisionRecalls.Add(new PrecisionRecallModel(classModel.Name));
                dataGridConfusionMatrixModel.ConfusionMatrixRowHeaders.Add(classModel.Name);
                dataGridConfusionMatrixModel.ConfusionMatrixColumnHeaders.Add(classModel.Name);
                dataGridConfusionMatrixModel.PrecisionRecalls.Add(new PrecisionRecallModel(classModel.Name));
            }
            // A "Sum&Average" entry follows the per-class entries, and only the columns get an
            // extra "Unknown" header. The matrix is therefore ClassCount rows by ClassCount + 1
            // columns.
            confusionMatrixModel.PrecisionRecalls.Add(new PrecisionRecallModel("Sum&Average"));
            confusionMatrixModel.ConfusionMatrixColumnHeaders.Add("Unknown");
            dataGridConfusionMatrixModel.PrecisionRecalls.Add(new PrecisionRecallModel("Sum&Average"));
            dataGridConfusionMatrixModel.ConfusionMatrixColumnHeaders.Add("Unknown");
            // Zero-fills every cell; with 3 classes that is 3 rows of 4 zeros, where the last
            // column counts images whose prediction came back as -1. The column count is read from
            // the first model, which also fits the second because both got the same headers.
            for (int i = 0; i < ClassCount; i++)
            {
                confusionMatrixModel.ConfusionMatrixValues.Add(new List<double>());
                dataGridConfusionMatrixModel.ConfusionMatrixValues.Add(new List<double>());
                for (int j = 0; j < confusionMatrixModel.ConfusionMatrixColumnHeaders.Count; j++)
                {
                    confusionMatrixModel.ConfusionMatrixValues[i].Add(0);
                    dataGridConfusionMatrixModel.ConfusionMatrixValues[i].Add(0);
                }
            }

            long imageCount = TaskItem.ImageInfoList.Count;
            long resultClass = 0;
            int ValidClassIdx = -1;
            // Unknown equals ClassCount, which is the index of the extra column; for 3 classes it
            // is 3.
            int Unknown = TaskItem.ClassList.Count;
            // These buffers, together with resultClass and uncertainty, are reused for every image
            // and refilled by GetClassificationResult. Each iteration must finish reading them
            // before the next call.
            FloatArray probMap = new FloatArray();
            float uncertainty = 0;
            WCharBuff VisualMapPath = new WCharBuff();
            System.Collections.Generic.List<EvaluateDataModel> evalList = new List<EvaluateDataModel>();
            for (int Count = 0; Count < imageCount; ++Count)
            {
                EvaluateDataModel dataModel = new EvaluateDataModel();
                // An image is tallied only if its labeled class has a non-empty key that also
                // matches a class in ClassList. Otherwise ValidClassIdx is -1, and the image still
                // gets a display row but adds nothing to either matrix.
                if (null != TaskItem.ImageInfoList[Count].SelectedClass
                    && TaskItem.ImageInfoList[Count].SelectedClass.PrimaryKey != Guid.Empty)
                {
                    var SelectedClass = TaskItem.ClassList.FirstOrDefault(c => c.PrimaryKey == TaskItem.ImageInfoList[Count].SelectedClass.PrimaryKey);
                    if(null == SelectedClass)
                    {
                        ValidClassIdx = -1;
                    }
                    else
                    {
                        // IndexOf on the matched instance gives its position in ClassList, which
                        // is the matrix row used below.
                        ValidClassIdx = TaskItem.ClassList.IndexOf(TaskItem.ClassList.FirstOrDefault<ClassModel>(
                            (ClassModel c) => (c.PrimaryKey == TaskItem.ImageInfoList[Count].SelectedClass.PrimaryKey)));
                    }
                }
                else
                {
                    ValidClassIdx = -1;
                }

                // The result is requested by the image's position in ImageInfoList, so the job
                // results are read in the same order as the task's images.
                Status status = EvalResults.GetClassificationResult((long)Count, ref resultClass, probMap, ref uncertainty, VisualMapPath);

                Console.WriteLine("\r\n----------------------------------------------------------------------");
                Console.WriteLine(string.Format("Current Count Index : {0}", Count));
                Console.WriteLine("----------------------------------------------------------------------\r\n");

                // A failed read is treated like an unknown prediction: resultClass becomes -1, so
                // a labeled image lands in the Unknown column. The display row keeps its default
                // fields because the next block is skipped.
                if (status != Status.SUCCESS)
                {
                    resultClass = -1;
                    Console.WriteLine(GetConsoleOrLogFormatMessage("Evaluate Result", status.ToString()));
                }

                if (status == Status.SUCCESS)
                {
                    dataModel.ImageKey = TaskItem.ImageInfoList[Count].ImageUniqueKey;
                    dataModel.EvalFilterSet = TaskItem.EvaluateFilterSetting.EvaluateSet;
                    dataModel.EvaluatedSet = TaskItem.ImageInfoList.Count <= Count ? ImageSet.None : TaskItem.ImageInfoList[Count].Set;
                    dataModel.LabeledClass = TaskItem.ImageInfoList.Count <= Count ? null
                        : (TaskItem.ImageInfoList[Count] != null) ? TaskItem.ImageInfoList[Count].SelectedClass?.Clone() as ClassModel : null;
                    // A resultClass of -1 means no class was predicted. The first class is cloned
                    // as a template and renamed "Unknown" with a white color, so ClassList must
                    // hold at least one class here.
                    if (resultClass != -1)
                    {
                        dataModel.PredictedClass = TaskItem.ClassList[(int)resultClass].Clone() as ClassModel;
                    }
                    else
                    {
                        dataModel.PredictedClass = TaskItem.ClassList[0].Clone() as ClassModel;
                        dataModel.PredictedClass.Name = "Unknown";
                        dataModel.PredictedClass.Color = "#FFFFFF";
                    }

                    double MaxScore = 0;
                    // When a ROI is set, the visual map is sized to the ROI rather than to the
                    // full image.
                    dataModel.VisualDebugData = new MapModel()
                    {
                        MapPath = VisualMapPath.GetData(),
                        Width = TaskItem.ImageInfoList[Count].ROI.AlreadySet ? (int)TaskItem.ImageInfoList[Count].ROI.Data.Width : TaskItem.ImageInfoList[Count].Width,
                        Height = TaskItem.ImageInfoList[Count].ROI.AlreadySet ? (int)TaskItem.ImageInfoList[Count].ROI.Data.Height : TaskItem.ImageInfoList[Count].Height
                    };

                    // MaxScore is the score at the predicted index, not the largest value in the
                    // map; for resultClass -1 no index matches, so it stays 0. It is then rounded
                    // to two decimals with ties away from zero, so 0.876 becomes 0.88.
                    for (ulong sIdx = 0; sIdx < probMap.GetLength(); ++sIdx)
                    {
                        float score = probMap.GetValue(sIdx);
                        dataModel.ProbMap.Add(score);
                        if ((int)resultClass == (int)sIdx)
                        {
                            MaxScore = score;
                        }
                    }

                    MaxScore = Math.Round(MaxScore, 2, MidpointRounding.AwayFromZero);
                    dataModel.MaxScore = MaxScore;
                    // A NaN uncertainty is stored as 0.
                    dataModel.MaxUncertainty = (double)(float.IsNaN(uncertainty) ? 0 : uncertainty);
                }

                Console.WriteLine("\r\n----------------------------------------------------------------------");
                Console.WriteLine(string.Format("ResultClass : {0}, MaxScore : {1}, MaxUnc : {2}", resultClass, dataModel.MaxScore, dataModel.MaxUncertainty));
                Console.WriteLine("----------------------------------------------------------------------\r\n");

                if (ValidClassIdx >= 0)
                {
                    if (resultClass == -1)
                    {
                        // An image goes to the train/validation matrix only when the filter is
                        // ALL, TrainWithValidation or Train and the image's set is Train or
                        // Validation. Every other labeled image goes to the test matrix, including
                        // train images evaluated under the Test filter.
                        if ((EvaluateSetTypes.ALL == TaskItem.EvaluateFilterSetting.EvaluateSet
                            || EvaluateSetTypes.TrainWithValidation == TaskItem.EvaluateFilterSetting.EvaluateSet
                            || EvaluateSetTypes.Train == TaskItem.EvaluateFilterSetting.EvaluateSet)
                            && (TaskItem.ImageInfoList[Count].Set == ImageSet.Train || TaskItem.ImageInfoList[Count].Set == ImageSet.Validation))
                        {
                            // An unknown prediction adds to the Unknown column only. No
                            // precision/recall counter changes except the actual counts below.
                            confusionMatrixModel.ConfusionMatrixValues[ValidClassIdx][Unknown] += 1;
                        }
                        else
                            dataGridConfusionMatrixModel.ConfusionMatrixValues[ValidClassIdx][Unknown] += 1;
                    }
                    else
                    {
                        if ((EvaluateSetTypes.ALL == TaskItem.EvaluateFilterSetting.EvaluateSet
                            || EvaluateSetTypes.TrainWithValidation == TaskItem.EvaluateFilterSetting.EvaluateSet
                            || EvaluateSetTypes.Train == TaskItem.EvaluateFilterSetting.EvaluateSet)
                            && (TaskItem.ImageInfoList[Count].Set == ImageSet.Train || TaskItem.ImageInfoList[Count].Set == ImageSet.Validation))
                        {
                            // A known prediction fills cell [labeled][predicted], raises the
                            // labeled class's classified count and the predicted class's predicted
                            // count, and on the diagonal also raises the correct count. For
                            // example, label 1 with prediction 2 adds to cell [1][2] and to class
                            // 2's PredictedClassCount.
                            confusionMatrixModel.ConfusionMatrixValues[ValidClassIdx][(int)resultClass] += 1;
                            confusionMatrixModel.PrecisionRecalls[ValidClassIdx].ClassifiedAndLabeledCount += 1;
                            confusionMatrixModel.PrecisionRecalls[(int)resultClass].PredictedClassCount += 1;
                            if ((int)resultClass == ValidClassIdx)
                            {
                                confusionMatrixModel.PrecisionRecalls[ValidClassIdx].CorrectClassCount += 1;
                            }
                        }
                        else
                        {
                            dataGridConfusionMatrixModel.ConfusionMatrixValues[ValidClassIdx][(int)resultClass] += 1;
                            dataGridConfusionMatrixModel.PrecisionRecalls[ValidClassIdx].ClassifiedAndLabeledCount += 1;
                            dataGridConfusionMatrixModel.PrecisionRecalls[(int)resultClass].PredictedClassCount += 1;
                            if ((int)resultClass == ValidClassIdx)
                            {
                                dataGridConfusionMatrixModel.PrecisionRecalls[ValidClassIdx].CorrectClassCount += 1;
                            }
                        }
                    }
                    // ActualClassCount and both totals rise for every labeled image, including
                    // unknown predictions. So PredictedClassTotalCount also counts images that
                    // landed in the Unknown column.
                    if ((EvaluateSetTypes.ALL == TaskItem.EvaluateFilterSetting.EvaluateSet
                        || EvaluateSetTypes.TrainWithValidation == TaskItem.EvaluateFilterSetting.EvaluateSet
                        || EvaluateSetTypes.Train == TaskItem.EvaluateFilterSetting.EvaluateSet)
                        && (TaskItem.ImageInfoList[Count].Set == ImageSet.Train || TaskItem.ImageInfoList[Count].Set == ImageSet.Validation))
                    {
                        confusionMatrixModel.PrecisionRecalls[ValidClassIdx].ActualClassCount += 1;
                        confusionMatrixModel.ActualClassTotalCount += 1;
                        confusionMatrixModel.PredictedClassTotalCount += 1;
                    }
                    else
                    {
                        dataGridConfusionMatrixModel.PrecisionRecalls[ValidClassIdx].ActualClassCount += 1;
                        dataGridConfusionMatrixModel.ActualClassTotalCount += 1;
                        dataGridConfusionMatrixModel.PredictedClassTotalCount += 1;
                    }
                }
                evalList.Add(dataModel);
            }
            // The old rows are cleared, then replaced with this run's rows, one per image in
            // ImageInfoList order, including images without a label.
            TaskItem.TrainModels[0].EvaluateData.Clear();
            TaskItem.TrainModels[0].EvaluateData = new ObservableCollection<EvaluateDataModel>(evalList);
            // The test matrix is finalized only for the Test and ALL filters; any other filter
            // stores an empty model.
            if (EvaluateSetTypes.Test == TaskItem.EvaluateFilterSetting.EvaluateSet
                || EvaluateSetTypes.ALL == TaskItem.EvaluateFilterSetting.EvaluateSet)
            {
                dataGridConfusionMatrixModel.MakeConfusionMatrixOfClassification(TaskItem.ClassList);
                TaskItem.TrainModels[0].ConfusionMatrixTest = dataGridConfusionMatrixModel;
            }
            else
            {
                TaskItem.TrainModels[0].ConfusionMatrixTest = new ConfusionMatrixModel();
            }

            // By De Morgan's law, this condition holds when the filter is ALL, TrainWithValidation
            // or Train, matching the routing rule above. With ALL, both matrices are finalized.
            if (!(EvaluateSetTypes.ALL != TaskItem.EvaluateFilterSetting.EvaluateSet
                && EvaluateSetTypes.TrainWithValidation != TaskItem.EvaluateFilterSetting.EvaluateSet)
                || EvaluateSetTypes.Train == TaskItem.EvaluateFilterSetting.EvaluateSet)
            {
                confusionMatrixModel.MakeConfusionMatrixOfClassification(TaskItem.ClassList);
                TaskItem.TrainModels[0].ConfusionMatrixTrainValid = confusionMatrixModel;
            }
            else
            {
                TaskItem.TrainModels[0].ConfusionMatrixTrainValid = new ConfusionMatrixModel();
            }
            // TestCount is the number of images in the task, whether or not they were labeled or
            // their result was read successfully.
            TaskItem.TrainModels[0].TestCount = TaskItem.ImageInfoList.Count();
            TaskItem.TrainModels[0].IsEvaluated = true;
        }

    }
}
