/*
 * Manages the model center's task queues and turns evaluation output into data for the view. Two
 * lazily built commands share the `_IsProcessingFocused` flag: one decides which task becomes
 * `SelectedTask` as focus moves between the processing and waiting lists, and the other moves
 * selected waiting tasks one step up or down inside `_WaitingTaskList`, re-checking CanExecute
 * after each move. The one-class routine reads each image's score, histogram and probability-map
 * path from a finished job. It sums the histograms, writes the min/max/average scores into the
 * model files and stores everything on the task's first train model. The helpers turn user labels
 * into ROI-relative `DetRectArrayOfArray` entries, turn detection or segmentation results back
 * into image-coordinate `LabelModel`s, and write map bytes beside a model file.
 */
using System;
using System.Windows.Controls;
using DalmeDor.Utility;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dragablz;
using System.IO;
using Microsoft.WindowsAPICodePack.Dialogs;
using Xceed.Wpf.Toolkit.Core;
using Xceed.Wpf.Toolkit.Core.Converters;
using OxyPlot;
using OxyPlot.Axes;
using System.Windows.Media;
using CyteVel.ViewModels.Base;
using GalaSoft.MvvmLight.Command;
using DalmeDor.Model.Task;
using DalmeDor;
using System.Collections.ObjectModel;
using DalmeDor.Model.ProjectData;
using Size = System.Windows.Size;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.Train;
using TalmeVo;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        public RelayCommand<object> CommandSelectedTaskFocus
        {
            get
            {
                // The command is created on the first get and cached in
                // `_CommandSelectedTaskFocus`, so every binding shares one instance.
                if (_CommandSelectedTaskFocus == null)
                {
                    _CommandSelectedTaskFocus = new RelayCommand<object>((m) =>
                    {
                        // Focus tokens switch the flag and select from the matching list.
                        // "PROCESSING" re-selects the processing task only while that list has
                        // focus. Any other value goes to the numeric branch below.
                        switch (m)
                        {
                            case "PROCESSING_FOCUS":
                                {
                                    _IsProcessingFocused = true;
                                    SelectedTask = SelectedProcessingTask;
                                }
                                break;
                            case "PROCESSING":
                                {
                                    if (_IsProcessingFocused)
                                    {
                                        SelectedTask = SelectedProcessingTask;
                                    }
                                }
                                break;
                            case "WAITING_FOCUS":
                                {
                                    _IsProcessingFocused = false;
                                    SelectedTask = SelectedWaitingTask;
                                }
                                break;
                            default:
                                {
                                    // A null or non-numeric argument does nothing. A value above 1
                                    // clears `SelectedTask`. A value of 1 or less (0 and negatives
                                    // included) selects the waiting task only while the waiting
                                    // list has focus; when the processing list has focus nothing
                                    // changes.
                                    if (m == null) return;

                                    int num = 0;
                                    if (!int.TryParse(m.ToString(), out num)) return;
                                    if (num > 1)
                                    {
                                        SelectedTask = null;
                                    }
                                    else
                                    {
                                        if (_IsProcessingFocused.Equals(false))
                                        {
                                            SelectedTask = SelectedWaitingTask;
                                            // The waiting selection just changed, so the up/down
                                            // buttons must re-query whether they can run.
                                            CommandWaitingUpAndDown.RaiseCanExecuteChanged();
                                        }

                                    }
                                }
                                break;
                        }

                    }, false);
                }

                return _CommandSelectedTaskFocus;
            }
        }

        public RelayCommand<object> CommandWaitingUpAndDown
        {
            get
            {
                if (_CommandWaitingUpAndDown == null)
                {
                    _CommandWaitingUpAndDown = new RelayCommand<object>((p) =>
                    {
                        // The argument must be an `IList` of exactly two entries: [0] the
                        // direction "UP" or "DOWN", and [1] the list of selected items. Any other
                        // shape is ignored here and makes CanExecute return false.
                        if (p == null) return;

                        IList paramValues = (IList)p;
                        if (paramValues.Count != 2) return;

                        string sortCmd = paramValues[0].ToString();
                        List<BaseTaskItemModel> selectedItemList = GetSelectedItems(paramValues[1]);

                        switch (sortCmd)
                        {
                            case "UP":
                                {
                                    // The loop runs forward so a run of neighbouring selected
                                    // items moves as a block. With selected items at 2 and 3, i=2
                                    // moves to 1 and pushes the old item 1 to index 2, then i=3
                                    // moves to 2, leaving the block at 1 and 2. Only selected
                                    // items whose header state is Waiting move; the state of the
                                    // neighbour they swap with is not checked.
                                    for (int i = 0; i < _WaitingTaskList.Count; i++)
                                    {
                                        if (_WaitingTaskList[i].Header != null && _WaitingTaskList[i].Header.State == TaskProcessStates.Waiting &&
                                            selectedItemList.Any(t => t == _WaitingTaskList[i]) && i != 0)
                                        {
                                            _WaitingTaskList.Move(i, i - 1);
                                        }
                                    }
                                }
                                break;

                            case "DOWN":
                                {
                                    // The loop runs backward for the same reason, so a selected
                                    // block at the end of its run is pushed down before the items
                                    // above it follow.
                                    for (int i = _WaitingTaskList.Count - 1; i >= 0; i--)
                                    {
                                        if (_WaitingTaskList[i].Header != null && _WaitingTaskList[i].Header.State == TaskProcessStates.Waiting &&
                                            selectedItemList.Any(t => t == _WaitingTaskList[i]) && i != _WaitingTaskList.Count - 1)
                                        {
                                            _WaitingTaskList.Move(i, i + 1);
                                        }
                                    }
                                }
                                break;

                            default:
                                break;
                        }

                        // After a move the block may now touch the top or bottom, so CanExecute is
                        // re-evaluated to enable or disable the buttons.
                        CommandWaitingUpAndDown.RaiseCanExecuteChanged();

                    }, (p) =>
                    {
                        if (p == null) return false;

                        IList paramValues = (IList)p;
                        if (paramValues.Count != 2) return false;

                        string sortCmd = paramValues[0].ToString();
                        List<BaseTaskItemModel> selectedItemList = GetSelectedItems(paramValues[1]);

                        switch (sortCmd)
                        {
                            case "UP":
                                // UP is enabled only when both lists are non-empty, at least one
                                // selected item is Waiting, and the first list item is not
                                // selected. A block that already touches the top therefore stays
                                // put.
                                return _WaitingTaskList != null && _WaitingTaskList.Count > 0 && selectedItemList != null && selectedItemList.Count > 0 &&
                                    selectedItemList.Any(t => t.Header.State == TaskProcessStates.Waiting) &&
                                    !selectedItemList.Contains(_WaitingTaskList.FirstOrDefault());

                            case "DOWN":
                                // DOWN mirrors UP but checks the last list item, so a block
                                // already at the bottom cannot move further.
                                return _WaitingTaskList != null && _WaitingTaskList.Count > 0 && selectedItemList != null && selectedItemList.Count > 0 &&
                                    selectedItemList.Any(t => t.Header.State == TaskProcessStates.Waiting) &&
                                    !selectedItemList.Contains(_WaitingTaskList.LastOrDefault());

                            default:
                                return false;
                        }

                    }, false);
                }

                return _CommandWaitingUpAndDown;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the argument is null or has no elements. Otherwise
        /// it casts each element, and LINQ `Cast` throws InvalidCastException if any element is not
        /// a `BaseTaskItemModel`.
        /// </summary>
        private List<BaseTaskItemModel> GetSelectedItems(object param)
        {
            List<BaseTaskItemModel> selectedItemList = null;
            if (param == null) return selectedItemList;
            IList paramValues = (IList)param;
            if (paramValues.Count == 0) return selectedItemList;

            selectedItemList = paramValues.Cast<BaseTaskItemModel>().ToList();

            return selectedItemList;
        }

        /// <summary>
        /// Builds the one-class evaluation result for `TaskItem` from `EvalJob`. Job results are
        /// read by image position, so their order must match `TaskItem.ImageInfoList`. The task
        /// must have at least one train model, because everything is stored on `TrainModels[0]`.
        /// </summary>
        void _OneClasslearningConfusionMatrix(TaskItemEvalModel TaskItem, Job EvalJob)
        {
            List<ImageModel> imageList = null;
            // The null-conditional calls leave `imageList` null when `ProjectUnits` is null or no
            // unit has the task's project key.
            ProjectUnitViewModel projectUnitVM = ProjectUnits?.FirstOrDefault(p => p != null && p.ProjectInfo != null && p.ProjectInfo.PrimaryKey.Equals(TaskItem.Header.ProjectKey));
            imageList = projectUnitVM?.ImageList;

            JobResults pResults = EvalJob.GetReults();

            ConfusionMatrixModel confusionMatTest = new ConfusionMatrixModel();
            ConfusionMatrixModel confusionMatTrainVal = new ConfusionMatrixModel();

            // Both matrices get one row and one column header per class plus one precision/recall
            // entry per class. They are built the same way and kept apart only by which property
            // they are assigned to at the end.
            int TaskItemclassCount = TaskItem.ClassList.Count;
            foreach (var item in TaskItem.ClassList)
            {
                confusionMatTest.ConfusionMatrixRowHeaders.Add(item.Name);
                confusionMatTest.ConfusionMatrixColumnHeaders.Add(item.Name);
                confusionMatTest.PrecisionRecalls.Add(new PrecisionRecallModel(item.Name));

                confusionMatTrainVal.ConfusionMatrixRowHeaders.Add(item.Name);
                confusionMatTrainVal.ConfusionMatrixColumnHeaders.Add(item.Name);
                confusionMatTrainVal.PrecisionRecalls.Add(new PrecisionRecallModel(item.Name));
            }

            // "Sum&Average" follows the per-class entries. "Unknown" is added to the columns only,
            // so the matrix is classCount rows by classCount+1 columns, e.g. 2 classes give a 2×3
            // grid.
            confusionMatTest.PrecisionRecalls.Add(new PrecisionRecallModel("Sum&Average"));
            confusionMatTest.ConfusionMatrixColumnHeaders.Add("Unknown");

            confusionMatTrainVal.PrecisionRecalls.Add(new PrecisionRecallModel("Sum&Average"));
            confusionMatTrainVal.ConfusionMatrixColumnHeaders.Add("Unknown");

            // Each row is filled with zeros up to the column count, which includes the "Unknown"
            // column.
            for (int i = 0; i < TaskItemclassCount; i++)
            {
                confusionMatTest.ConfusionMatrixValues.Add(new List<double>());
                confusionMatTrainVal.ConfusionMatrixValues.Add(new List<double>());

                for (int j = 0; j < confusionMatTest.ConfusionMatrixColumnHeaders.Count; j++)
                {
                    confusionMatTest.ConfusionMatrixValues[i].Add(0);
                    confusionMatTrainVal.ConfusionMatrixValues[i].Add(0);
                }
            }

            List<EvaluateDataModel> evalList = new List<EvaluateDataModel>();

            long testImageCount = TaskItem.ImageInfoList.Count;

            int testClassCount = TaskItem.ClassList.Count;
            List<ClassModel> testClassList = TaskItem.ClassList;

            List<TaskItemEvalModel.EvaluateImageInfo> testImageList = TaskItem.ImageInfoList;

            // The capacity is preset to the image count, the most scores that can be collected.
            List<float> oclmaxscoreList = new List<float>((int)testImageCount);

            // For each image, `s` is set to the index of its selected class in `ClassList`, or to
            // -1 when the image has no class, has an empty key, or its class is not in the list.
            int s = -1;
            double oneClassthreshold = 0.0;
            // The threshold comes from the after-evaluate filter setting when the task trains and
            // then evaluates, and from the evaluate filter setting otherwise.
            if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
            {
                oneClassthreshold = TaskItem.AfterEvaluateFilterSetting.Threshold;
            }
            else
            {
                oneClassthreshold = TaskItem.EvaluateFilterSetting.Threshold;
            }

            List<DataPoint> AllOCLDistributionList = new List<DataPoint>();
            for (int i = 0; i < testImageCount; i++)
            {
                EvaluateDataModel eval = new EvaluateDataModel();

                // Since i stays below the list count, this always takes the image's own set; the
                // `ImageSet.None` branch is a guard only.
                eval.EvaluatedSet = TaskItem.ImageInfoList.Count <= i ? ImageSet.None : TaskItem.ImageInfoList[i].Set;
                if (TaskItem.ImageInfoList[i].SelectedClass != null && TaskItem.ImageInfoList[i].SelectedClass.PrimaryKey != Guid.Empty)
                {
                    var find_cls = TaskItem.ClassList.FirstOrDefault(c => c.PrimaryKey == TaskItem.ImageInfoList[i].SelectedClass.PrimaryKey);

                    if (find_cls == null)
                    {
                        s = -1;
                    }
                    else
                    {
                        s = TaskItem.ClassList.IndexOf(TaskItem.ClassList.FirstOrDefault(c => c.PrimaryKey == TaskItem.ImageInfoList[i].SelectedClass.PrimaryKey));
                    }
                }
                else
                {
                    s = -1;
                }


                var strBuf = new WCharBuff();
                float evale = 0;
                FloatArray buf = new FloatArray();
                // For image i, this fills `strBuf` with the probability-map path, `evale` with the
                // image's score and `buf` with its histogram values.
                Status status = pResults.GetOneClassSegResult(i, strBuf, ref evale, buf);

                // Only Validation and Test images feed the min/max/average statistics, and their
                // score is collected before the status is checked.
                if (eval.EvaluatedSet == ImageSet.Validation || eval.EvaluatedSet == ImageSet.Test)
                    oclmaxscoreList.Add(evale);

                // A failed read is logged, but the image still gets an entry with an empty
                // distribution and no probability map. This keeps `evalList` one-to-one with
                // `ImageInfoList`.
                if (status != Status.SUCCESS)
                {
                    Console.WriteLine(this.GetConsoleOrLogFormatMessage("Evaluate Result", status.ToString()));
                }
                if (eval.OCL_Distributions == null)
                {
                    eval.OCL_Distributions = new List<DataPoint>();
                }

                eval.ImageKey = testImageList[i].ImageUniqueKey;
                eval.PredictedLabelList = new ObservableCollection<LabelModel>();
                // Each user label is copied through `Clone`. The list is null, not empty, when the
                // image has no user labels.
                eval.LabeledList = testImageList[i].UserLabels != null ? new ObservableCollection<LabelModel>(testImageList[i].UserLabels.Select(u => (LabelModel)u.Clone())) : null;
                eval.MaxScore = evale;

                if (status == Status.SUCCESS)
                {
                    for (UInt64 j = 0; j < buf.GetLength(); j++)
                    {
                        float value = buf.GetValue(j);
                        double binIdx = 0.0d;

                        // Bin j maps to x = j/256, e.g. j=64 gives 0.25 and j=256 gives 1.0; bin 0
                        // stays at 0.
                        if (j != 0)
                        {
                            binIdx = j / 256.0d;
                        }

                        eval.OCL_Distributions.Add(new DataPoint(binIdx, value));

                        // OxyPlot's `DataPoint` is an immutable struct, so a bin total is updated
                        // by removing the stored point and appending a new one. The aggregate list
                        // is therefore ordered by last update, not by x, and each bin lookup scans
                        // the whole list by exact x equality.
                        if (AllOCLDistributionList.Any(element => element.X == binIdx))
                        {
                            DataPoint stored = AllOCLDistributionList.First(element => element.X == binIdx);
                            double data = stored.Y;

                            double sum = data + value;
                            AllOCLDistributionList.Remove(stored);
                            AllOCLDistributionList.Add(new DataPoint(binIdx, sum));
                        }
                        else
                        {
                            AllOCLDistributionList.Add(new DataPoint(binIdx, value));
                        }
                    }

                    string probabilityMapPath = strBuf.GetData();

                    System.Console.WriteLine("Prob Map : " + probabilityMapPath);

                    // The map size is the ROI size when an ROI is set, because the result covers
                    // only that region; otherwise it is the full image size.
                    eval.ProbabilityMapData = new MapModel
                    {
                        MapPath = probabilityMapPath,
                        Width = testImageList[i].ROI == null || !testImageList[i].ROI.AlreadySet ? testImageList[i].Width : (int)testImageList[i].ROI.Data.Width,
                        Height = testImageList[i].ROI == null || !testImageList[i].ROI.AlreadySet ? testImageList[i].Height : (int)testImageList[i].ROI.Data.Height,
                    };
                }

                evalList.Add(eval);
            }

            // All three statistics stay 0 when no Validation or Test image exists. For scores 0.2,
            // 0.4 and 0.9 they become min 0.2, max 0.9 and average 0.5.
            float tempmin = 0, tempmax = 0, tempave = 0;
            if (oclmaxscoreList.Count > 0)
            {
                tempmin = oclmaxscoreList.Min();
                tempmax = oclmaxscoreList.Max();
                tempave = oclmaxscoreList.Average();
            }
            // Every write targets the header's `ModelDirPath`, one set of three properties for
            // each non-null train model.
            foreach (TrainDataModel m in TaskItem.TrainModels)
            {
                if (m != null)
                {
                    UnitFunction.SetCustomPropertyToModelFile_float(TaskItem.Header.ModelDirPath, "ScoreMin", tempmin);
                    UnitFunction.SetCustomPropertyToModelFile_float(TaskItem.Header.ModelDirPath, "ScoreMax", tempmax);
                    UnitFunction.SetCustomPropertyToModelFile_float(TaskItem.Header.ModelDirPath, "ScoreAvg", tempave);
                }
            }

            // Clearing the old `ObservableCollection` empties it for anything still holding that
            // instance before a new collection replaces it.
            TaskItem.TrainModels[0].EvaluateData.Clear();
            TaskItem.TrainModels[0].EvaluateData = new ObservableCollection<EvaluateDataModel>(evalList);

            TaskItem.TrainModels[0].OCL_AllDistributions = AllOCLDistributionList.ToList();
            TaskItem.TrainModels[0].TestCount = TaskItem.ImageInfoList.Count;
            TaskItem.TrainModels[0].ConfusionMatrixTest = confusionMatTrainVal;
            TaskItem.TrainModels[0].ConfusionMatrixTrainValid = confusionMatTest;

            // The model is marked evaluated, and its applied flag is reset because the new results
            // have not been applied yet.
            TaskItem.TrainModels[0].IsEvaluated = true;
            TaskItem.TrainModels[0].IsApplied = false;
        }

        /// <summary>
        /// Packs one image's user labels into a one-image batch of detection rects. `UserLabels`
        /// must be non-null.
        /// </summary>
        private DetRectArrayOfArray GetUserRect(TaskItemEvalModel.EvaluateImageInfo imageData, List<ClassModel> classList)
        {
            var userRectFDA = new DetRectArrayOfArray();
            userRectFDA.SetLength(1);  // userRetFDA batch size.
            userRectFDA.SetLength(0, (UInt64)imageData.UserLabels.Count);
            Console.WriteLine(@"GetUserRect " + (UInt64)imageData.UserLabels.Count);
            Console.WriteLine("userRects.GetLength(0): " + userRectFDA.GetLength(0));
            for (UInt64 i = 0; i < (ulong)imageData.UserLabels.Count; i++)
            {
                var curLabel = imageData.UserLabels[(int)i];
                // Positions are made relative to the ROI origin when an ROI is set: a label at
                // X=150 with ROI X=100 gives x=50. `classNumber` is the index of the label's class
                // in `classList`.
                var rect = new DetectionRect
                {
                    x = (ulong)curLabel.Position.X - (ulong)(imageData.ROI?.AlreadySet == true ? imageData.ROI.Data.X : 0),
                    y = (ulong)curLabel.Position.Y - (ulong)(imageData.ROI?.AlreadySet == true ? imageData.ROI.Data.Y : 0),
                    width = (ulong)curLabel.Size.Width,
                    height = (ulong)curLabel.Size.Height,
                    classNumber = (ulong)classList.IndexOf(classList.FirstOrDefault(c => c.PrimaryKey.Equals(curLabel.Class.PrimaryKey)))
                };
                userRectFDA.SetAt(0UL, i, rect);
            }

            return userRectFDA;
        }

        /// <summary>
        /// Converts one segmentation result shape into a `LabelModel` in full-image coordinates,
        /// appending its rounded score and uncertainty to the caller's lists.
        /// </summary>
        private LabelModel GetPredictedLabelSegmentation(TaskItemEvalModel.EvaluateImageInfo imageInfo, ShapeModel resultShape, ClassModel resultClass, List<double> maxScoreList, List<double> maxUncertaintyList, int labelIdx, RectArray resultRects)
        {
            ulong rect_x = 0, rect_y = 0, rect_w = 0, rect_h = 0;

            // When `labelIdx` is outside `resultRects`, the bounding box stays at 0,0 with zero
            // size instead of failing.
            if (resultRects.GetLength() > (ulong)labelIdx && labelIdx >= 0)
            {
                rect_x = resultRects.GetAt((ulong)labelIdx).x;
                rect_y = resultRects.GetAt((ulong)labelIdx).y;
                rect_w = resultRects.GetAt((ulong)labelIdx).width;
                rect_h = resultRects.GetAt((ulong)labelIdx).height;
            }

            // The caller's `resultShape` points are shifted in place from ROI to image
            // coordinates, so passing the same shape twice would shift it twice.
            for (int i = 0; i < resultShape.Points.Count(); i++)
            {
                resultShape.Points[i].X += imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.X : 0;
                resultShape.Points[i].Y += imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.Y : 0;
            }
            // Rounding goes to 2 decimals with halves away from zero, e.g. 0.125 becomes 0.13.
            double maxScore = Math.Round(resultShape.MaxScore, 2, MidpointRounding.AwayFromZero);
            maxScoreList.Add(maxScore);
            double maxUncertainty = Math.Round(resultShape.MaxUncertainty, 2, MidpointRounding.AwayFromZero);
            maxUncertaintyList.Add(maxUncertainty);

            // The new shape takes the rounded score but the unrounded uncertainty, while the label
            // below gets the rounded uncertainty. `Points` is assigned from `resultShape`, not
            // rebuilt.
            ShapeModel predictedShape = new ShapeModel();
            predictedShape.Shape = resultShape.Shape;
            predictedShape.Class = resultShape.Class;
            predictedShape.StrokeThickness = resultShape.StrokeThickness;
            predictedShape.MaxScore = maxScore;
            predictedShape.MaxUncertainty = resultShape.MaxUncertainty;
            predictedShape.Points = resultShape.Points;

            // ID -1 marks the shape as a prediction with no user-assigned shape id.
            predictedShape.ID = -1;
            predictedShape.ClassPromaryKey = resultClass.PrimaryKey;
            predictedShape.Color = resultClass.Color;

            LabelModel resultLabel = new LabelModel();
            resultLabel.Class = resultClass;
            // `Num` is 1-based, so `labelIdx` 0 is shown as label 1.
            resultLabel.Num = labelIdx + 1;
            resultLabel.MaxScore = predictedShape.MaxScore;
            resultLabel.MaxUncertainty = maxUncertainty;
            resultLabel.Shape = predictedShape;
            // With the ROI at (100,50) and rect x=20, y=30, the position becomes (120,80); the
            // size is the rect's width and height.
            resultLabel.Position = new Point((imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.X : 0) + (int)rect_x, (imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.Y : 0) + (int)rect_y);
            resultLabel.Size = new Size(rect_w, rect_h);

            return resultLabel;
        }

        /// <summary>
        /// Converts detection `labelIdx` of the first batch entry into a rectangle `LabelModel` in
        /// full-image coordinates.
        /// </summary>
        private LabelModel GetPredictedLabel(TaskItemEvalModel.EvaluateImageInfo imageInfo, DetRectArrayOfArray resultRects, ClassModel resultClass, List<double> maxScoreList, List<double> uncertaintyList, int labelIdx)
        {
            var det = resultRects.GetAt(0UL, (ulong)labelIdx);
            // `classNumber` is unsigned; its cast to int is compared with -1 below.
            int classNum = (int)det.classNumber;
            double det_x = (det.x);
            double det_y = (det.y);
            double det_w = (det.width);
            double det_h = (det.height);

            double maxScore = 0.0;
            // A score is rounded and recorded only when the class number is not -1; otherwise it
            // stays 0 and is not appended. `maxScoreList` can therefore be shorter than
            // `uncertaintyList`.
            if (classNum != -1)
            {
                maxScore = Math.Round(det.prob, 2, MidpointRounding.AwayFromZero);
                maxScoreList.Add(maxScore);
            }

            // Uncertainty is rounded to 3 decimals, not 2, and is always appended.
            double uncertainty = Math.Round(det.uncertainty, 3, MidpointRounding.AwayFromZero);
            uncertaintyList.Add(uncertainty);

            ShapeModel predictedShape = new ShapeModel();
            predictedShape.Shape = "rectangle";
            predictedShape.Class = classNum;
            predictedShape.StrokeThickness = 1;
            predictedShape.MaxScore = maxScore;
            predictedShape.MaxUncertainty = uncertainty;

            // The two points are the top-left and bottom-right corners shifted by the ROI origin.
            // Detection (10,20,30,40) with the ROI at (100,200) gives (110,220) and (140,260).
            predictedShape.Points = new Point[2] { new Point(det_x + (imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.X : 0), det_y + (imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.Y : 0)), new Point(det_x + det_w + (imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.X : 0), det_y + det_h + (imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.Y : 0)) };
            predictedShape.ID = -1;
            predictedShape.ClassPromaryKey = resultClass.PrimaryKey;
            predictedShape.Color = resultClass.Color;

            LabelModel resultLabel = new LabelModel();
            resultLabel.Class = resultClass;
            resultLabel.Num = labelIdx + 1;
            resultLabel.MaxScore = predictedShape.MaxScore;
            resultLabel.MaxUncertainty = uncertainty;
            resultLabel.Shape = predictedShape;

            // The position repeats the shifted top-left corner and the size keeps the raw width
            // and height, e.g. (110,220) with size 30×40.
            resultLabel.Position = new Point((imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.X : 0) + det_x, (imageInfo.ROI?.AlreadySet == true ? imageInfo.ROI.Data.Y : 0) + det_y);
            resultLabel.Size = new Size(det_w, det_h);

            return resultLabel;
        }

        /// <summary>
        /// Writes map bytes into the directory of `modelPath`, naming the file after `filename`
        /// without its extension. For "models/a.net" and "img01.png", `flag` true gives
        /// "models/img01.umap" and false gives "models/img01.pmap".
        /// </summary>
        private void SaveMap(string modelPath, string filename, bool flag, byte[] datas)
        {
            string path = string.Empty;
            // UMap.
            string folderPath = Path.GetDirectoryName(modelPath);
            if (flag)
            {
                path = Path.Combine(folderPath, Path.GetFileNameWithoutExtension(filename) + ".umap");
            }
            else    // PMap.
            {
                path = Path.Combine(folderPath, Path.GetFileNameWithoutExtension(filename) + ".pmap");
            }

            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    // `FileMode.Create` overwrites an existing map with the same name.
                    using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(datas, 0, datas.Length);
                    }
                }
                catch (Exception e)
                {
                    // A write failure is logged by message only and not rethrown, so the caller
                    // gets no sign that the map is missing.
                    DalmeDor.Utility.Logger.Error(e.Message, null);
                }
            }
        }

    }
}
