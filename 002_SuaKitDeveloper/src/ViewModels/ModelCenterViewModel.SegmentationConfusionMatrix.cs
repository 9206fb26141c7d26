/*
 * Turns a finished segmentation evaluation job into confusion-matrix and per-image evaluation data
 * for a task. For each image, one call on the job results returns the predicted shapes, the map
 * paths, the IOU of each user label and flat per-class counts. These are spread into two temporary
 * ConfusionMatrixModel objects: one for train/validation images and one for everything else. The
 * method also rebuilds 101-bucket histograms of per-class maximum confidence and uncertainty on
 * the first trained model's reference classes. Headers and zero cells must exist before the image
 * loop, which adds into cells by position. The results are then stored on TaskItem.TrainModels[0].
 */
using System;
using System.Linq;
using DalmeDor;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalmeDor.Model.Task;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Evaluate;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using DalmeDor.Utility;
using TalmeVo.Localization;
using System.Collections.Concurrent;
using CyteVel.ViewModels.Base;
using System.Windows;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Class indexes from the job (s.Class, the j loops) are used directly as positions in
        /// TaskItem.ClassList. The per-class arrays hold ClassCount - 1 slots, indexed 0 to
        /// ClassCount - 2 in ClassList order.
        /// </summary>
        private void _SegmentationConfusionMatrix(TaskItemEvalModel TaskItem, TalmeVo.Job EvalJob)
        {
            List<ImageModel> ImageList = null;

            // Finds the image list of the project whose key matches the task header. It is null
            // when ProjectUnits is null or no project matches. It is used only to decide whether
            // user-label IOU is recorded.
            ImageList = ProjectUnits?.FirstOrDefault(p => p != null && p.ProjectInfo != null && p.ProjectInfo.PrimaryKey.Equals(TaskItem.Header.ProjectKey))?.ImageList;

            // The results are later read one image at a time by index n, so their order must match
            // TaskItem.ImageInfoList.
            TalmeVo.JobResults results = EvalJob.GetReults();
            ConfusionMatrixModel ThisTrainValidCM = new ConfusionMatrixModel(); // 這是一個「暫存」的 modal，他會被放到 TaskItem 的「指定位置」去。(訓練、驗證)
            ConfusionMatrixModel ThisTestCM = new ConfusionMatrixModel(); // 這是一個「暫存」的 modal，他會被放到 TaskItem 的「指定位置」去。(測試)

            // Headers and cells are added through these locals. The image loop later reaches the
            // same cells through ThisTrainValidCM and ThisTestCM again.
            List<string> LabelRH = ThisTrainValidCM.CmLabelRowHeaders;
            List<string> LabelCH = ThisTrainValidCM.CmLabelColumnHeaders;
            List<List<double>> LabelM = ThisTrainValidCM.CmLabelMatrixValues;

            List<string> ImageRH = ThisTrainValidCM.CmImageRowHeaders;
            List<string> ImageCH = ThisTrainValidCM.CmImageColumnHeaders;
            List<List<double>> ImageM = ThisTrainValidCM.CmImageMatrixValues;

            List<string> WideLabelRH = ThisTrainValidCM.CmWideLabelRowHeaders;
            List<string> WideLabelCH = ThisTrainValidCM.CmWideLabelColumnHeaders;
            List<List<double>> WideLabelM = ThisTrainValidCM.CmWideLabelMatrixValues;
            
            List<string> TestLabelRH = ThisTestCM.CmLabelRowHeaders;
            List<string> TestLabelCH = ThisTestCM.CmLabelColumnHeaders;
            List<List<double>> TestLabelM = ThisTestCM.CmLabelMatrixValues;

            List<string> TestImageRH = ThisTestCM.CmImageRowHeaders;
            List<string> TestImageCH = ThisTestCM.CmImageColumnHeaders;
            List<List<double>> TestImageM = ThisTestCM.CmImageMatrixValues;

            List<string> TestWideLabelRH = ThisTestCM.CmWideLabelRowHeaders;
            List<string> TestWideLabelCH = ThisTestCM.CmWideLabelColumnHeaders;
            List<List<double>> TestWideLabelM = ThisTestCM.CmWideLabelMatrixValues;

            // Rows are one per Normal class, in ClassList order, then a Sum row. For example,
            // classes A, B, C give rows A, B, C, Sum: four rows in every label matrix.
            foreach (ClassModel c in TaskItem.ClassList.Where(c => c.ClassType == ClassType.Normal))
            {
                LabelRH.Add(c.Name);
                WideLabelRH.Add(c.Name);

                TestLabelRH.Add(c.Name);
                TestWideLabelRH.Add(c.Name);
            }
            LabelRH.Add("Sum");
            WideLabelRH.Add("Sum");

            TestLabelRH.Add("Sum");
            TestWideLabelRH.Add("Sum");


            // The basic label matrix has five columns. Column 0 (Actual) is never added to by the
            // image loop below, which writes columns 1 to 4.
            LabelCH.Add("Actual");
            LabelCH.Add("Correct");
            LabelCH.Add("Missed detection");
            LabelCH.Add("False detection");
            LabelCH.Add("Avg．IOU");

            TestLabelCH.Add("Actual");
            TestLabelCH.Add("Correct");
            TestLabelCH.Add("Missed detection");
            TestLabelCH.Add("False detection");
            TestLabelCH.Add("Avg．IOU");

            // The wide variant repeats the five basic columns and adds four ratio columns, nine in
            // all. This method only zero-fills the ratio columns and writes no value into them.
            WideLabelCH.Add("Actual");
            WideLabelCH.Add("Correct");
            WideLabelCH.Add("Missed detection");
            WideLabelCH.Add("False detection");
            WideLabelCH.Add("Avg．IOU");
            WideLabelCH.Add("Precision");
            WideLabelCH.Add("Recall");
            WideLabelCH.Add("Missed detection ratio");
            WideLabelCH.Add("False detection ratio");

            TestWideLabelCH.Add("Actual");
            TestWideLabelCH.Add("Correct");
            TestWideLabelCH.Add("Missed detection");
            TestWideLabelCH.Add("False detection");
            TestWideLabelCH.Add("Avg．IOU");
            TestWideLabelCH.Add("Precision");
            TestWideLabelCH.Add("Recall");
            TestWideLabelCH.Add("Missed detection ratio");
            TestWideLabelCH.Add("False detection ratio");

            // All four label matrices share the row count of LabelRH, since each got the same
            // class names plus Sum. With three classes, this gives 4×5 zero cells for the basic
            // matrices and 4×9 for the wide ones.
            for (int i = 0; i < LabelRH.Count; i++)
            {
                LabelM.Add(new List<double>());
                WideLabelM.Add(new List<double>());
                TestLabelM.Add(new List<double>());
                TestWideLabelM.Add(new List<double>());
                for (int j = 0; j < LabelCH.Count; j++)
                {
                    LabelM[i].Add(0);
                    TestLabelM[i].Add(0);
                }

                for (int j = 0; j < WideLabelCH.Count; j++)
                {
                    WideLabelM[i].Add(0);
                    TestWideLabelM[i].Add(0);
                }
            }

            // The image matrix is 3×3. Row 0 counts images that have user labels and row 1 images
            // without them. Column 0 counts images with predictions, column 1 images without, and
            // column 2 collects IOU. The Sum row is only zero-filled here.
            ImageRH.Add("Labeled");
            ImageRH.Add("Unlabeled");
            ImageRH.Add("Sum");

            ImageCH.Add("Labeled");
            ImageCH.Add("Unlabeled");
            ImageCH.Add("Avg．IOU");

            TestImageRH.Add("Labeled");
            TestImageRH.Add("Unlabeled");
            TestImageRH.Add("Sum");

            TestImageCH.Add("Labeled");
            TestImageCH.Add("Unlabeled");
            TestImageCH.Add("Avg．IOU");

            for (int i = 0; i < ImageRH.Count; i++)
            {
                ImageM.Add(new List<double>());
                TestImageM.Add(new List<double>());
                for (int j = 0; j < ImageCH.Count; j++)
                {
                    ImageM[i].Add(0);
                    TestImageM[i].Add(0);
                }
            }

            // 為所有類別建立雙細緻排序表
            // 其中，陣列長度為 101
            foreach (ClassModel item in TaskItem.ClassList)
            {
                // Unlabeled and null classes get no histograms.
                if (item == null || item.ClassType == ClassType.Unlabeled)
                    continue;

                // get class statistic data list from trained model: posRankList, negRankList, ...
                ClassModel itemTrainModel = TaskItem.TrainModels[0]?.RefenceClassList?.FirstOrDefault(a => a.PrimaryKey == item.PrimaryKey);
                // Classes with no matching reference class in the first trained model are skipped,
                // so no histogram is created for them.
                if (itemTrainModel == null)
                    continue;
                // Fresh lists of 101 zeros, one bucket per hundredth from 0.00 to 1.00. Replacing
                // the lists means each evaluation starts the counts again rather than adding to a
                // previous run.
                itemTrainModel.posRankList = new List<double>();
                itemTrainModel.negRankList = new List<double>();
                for (int i = 0; i < 101; ++i)
                {
                    itemTrainModel.posRankList.Add(0);
                    itemTrainModel.negRankList.Add(0);
                }
                // The uncertainty histogram uses the same 101-bucket layout as the confidence one.
                itemTrainModel.uncerRankList = new List<double>();
                for (int i = 0; i < 101; ++i)
                {
                    itemTrainModel.uncerRankList.Add(0);
                }
            }

            List<EvaluateDataModel> EvaluatedInfo = new List<EvaluateDataModel>();

            // n is both the job result index and the ImageInfoList index for the whole loop.
            long ImageCount = TaskItem.ImageInfoList.Count;
            int ClassCount = TaskItem.ClassList.Count;

            List<ClassModel> _classList = TaskItem.ClassList;
            // When the first trained model is null, this is null and both histogram updates in the
            // loop are skipped.
            ObservableCollection<ClassModel> ref_classList = TaskItem.TrainModels[0]?.RefenceClassList;
            List<TaskItemEvalModel.EvaluateImageInfo> _imgInfoList = TaskItem.ImageInfoList;

            for (int n = 0; n < ImageCount; n++)
            {
                #region InferenceSegmentation in job result

                // New output buffers for each image; GetSegmentationResultAndConfMat fills them.
                TalmeVo.WCharBuff dirResult = new TalmeVo.WCharBuff();
                TalmeVo.RectArray roiRect = new TalmeVo.RectArray();
                TalmeVo.WCharBuff seg_full_path = new TalmeVo.WCharBuff();
                TalmeVo.WCharBuff probmap_full_path = new TalmeVo.WCharBuff();
                TalmeVo.WCharBuff uncertmap_full_path = new TalmeVo.WCharBuff();
                TalmeVo.WCharBuff uncerttable_full_path = new TalmeVo.WCharBuff();
                TalmeVo.Int32Array ConfusionMatrix = new TalmeVo.Int32Array();
                TalmeVo.FloatArray Iou = new TalmeVo.FloatArray();
                TalmeVo.Int32Array segCmByClass = new TalmeVo.Int32Array();
                TalmeVo.FloatArray segIouByClass = new TalmeVo.FloatArray();
                TalmeVo.Message segMessageData = new TalmeVo.Message();
                // One call gives, for image n: ROI rects, probability, segmentation and
                // uncertainty map paths, an IOU per user label, per-class counts (three per class)
                // and a JSON message of predicted shapes. Only SUCCESS is treated as a usable
                // result.
                TalmeVo.Status status = results.GetSegmentationResultAndConfMat(n, dirResult, roiRect, probmap_full_path, 
                    seg_full_path, uncertmap_full_path, uncerttable_full_path, ConfusionMatrix, Iou, segCmByClass, segIouByClass, segMessageData);
                var evaluateDataModel = new EvaluateDataModel();
                // classIOU sums user-label IOU per class and imgSumIOU sums it for the whole
                // image. Both stay 0 when the call fails.
                double[] classIOU = new double[ClassCount - 1];
                double imgSumIOU = 0;
                // This stays false on failure, so a failed image is counted in the image matrix as
                // having no prediction.
                bool havePredictedLabel = false;
                if (status == TalmeVo.Status.SUCCESS)
                {
                    // On failure, none of this block runs. The image still gets an
                    // EvaluateDataModel with default fields, added at the end of the loop.
                    string fullPath = uncertmap_full_path.GetData();
                    string probofMapFullPath = probmap_full_path.GetData();
                    string jsonRetSeg = segMessageData.GetData();

                    // An empty string under "Array" would not cast to JArray on the next lines.
                    // Rewriting it as an empty JSON array makes messageSeg an empty array instead.
                    if (jsonRetSeg.Equals("{\"Array\":\"\"}\n")) { jsonRetSeg = "{\"Array\":[]}"; } // 處理沒有標記的圖片的 predicted label
                    var valuesSeg = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonRetSeg);
                    JArray jarraySeg = (JArray)valuesSeg["Array"];

                    ShapeModel[] messageSeg = JsonConvert.DeserializeObject<ShapeModel[]>(jarraySeg.ToString());

                    // These lists are passed to GetPredictedLabelSegmentation for every shape.
                    // Their maxima become the image's MaxScore and MaxUncertainty, or 0 when a
                    // list is empty.
                    List<double> allConfi = new List<double>();
                    // This holds the highest MaxScore per class index seen among this image's
                    // shapes. Classes with no shape stay at 0.
                    double[] classConfis = new double[ClassCount - 1];

                    List<double> allUncer = new List<double>();
                    double[] classUncers = new double[ClassCount - 1];
                    
                    List<LabelModel> lList = new List<LabelModel>();
                    // predLabelCnt is the position of the next ROI rect. Shapes beyond the number
                    // of rects are skipped: with five shapes and three rects, only the first three
                    // become labels.
                    int predLabelCnt = 0;
                    // Set Predicted Label and MaxCoefficientOfConfidence, MaxCoefficientOfQuality
                    foreach (ShapeModel s in messageSeg)
                    {
                        if (roiRect.GetLength() <= (ulong)predLabelCnt || predLabelCnt < 0)
                            continue;

                        ClassModel classModel;
                        // Indexes below 254 map straight to ClassList. Any index of 254 or more
                        // becomes a copy of class 0 renamed "Unknown" in white, and such shapes do
                        // not feed the per-class maxima below.
                        if (s.Class < 254)
                        {
                            classModel = _classList[s.Class];
                        }
                        else
                        {
                            classModel = (ClassModel)_classList[0].Clone();
                            classModel.Name = "Unknown";
                            classModel.Color = "#FFFFFF";
                        }
                        // Builds the displayed predicted label from the image info, the shape, the
                        // chosen class, the label's position and the ROI rects.
                        LabelModel l = GetPredictedLabelSegmentation(_imgInfoList[n], s,
                            classModel,
                            allConfi, allUncer, predLabelCnt, roiRect);
                        lList.Add(l);
                        ++predLabelCnt;

                        if (s.Class < 254)
                        {
                            // Keeps the per-class maximum over all shapes in the image, for the
                            // histograms filled after the labels are built.
                            if (classConfis[s.Class] < s.MaxScore)
                                classConfis[s.Class] = s.MaxScore;

                            if (classUncers[s.Class] < s.MaxUncertainty)
                                classUncers[s.Class] = s.MaxUncertainty;
                        }
                    }

                    // Calculate IOU and set User Label IOU
                    if (ImageList != null)
                    {
                        // The job's IOU array has one entry per user label, in the same order i.
                        // Each value is stored on the label and added to both its class total and
                        // the image total.
                        for (int i = 0; i < _imgInfoList[n].UserLabels.Count; i++)
                        {
                            // The class is matched by primary key so that its ClassList position
                            // can index classIOU.
                            ClassModel tmpCls = _classList.FirstOrDefault(cls => cls.PrimaryKey.Equals(_imgInfoList[n].UserLabels[i].Class.PrimaryKey));

                            int clsIdx = _classList.IndexOf(tmpCls);
                            float value = Iou.GetAt((ulong)i);

                            _imgInfoList[n].UserLabels[i].IOU = value;
                            classIOU[clsIdx] += value;
                            imgSumIOU += value;
                        }
                    }

                    // Records which image set this result belongs to, and the image key, for the
                    // per-image evaluation entry.
                    evaluateDataModel.EvaluatedSet = TaskItem.ImageInfoList.Count <= n ? ImageSet.None : TaskItem.ImageInfoList[n].Set;
                    evaluateDataModel.ImageKey = _imgInfoList[n].ImageUniqueKey;
                    evaluateDataModel.PredictedLabelList = new ObservableCollection<LabelModel>();
                    // Both map models take the ROI size when an ROI is set on the image, and the
                    // full image size otherwise.
                    evaluateDataModel.UncertaintyMapData = new MapModel()
                    {
                        MapPath = fullPath,
                        Width = _imgInfoList[n].ROI != null && _imgInfoList[n].ROI.AlreadySet ? (int)_imgInfoList[n].ROI.Data.Width : _imgInfoList[n].Width,
                        Height = _imgInfoList[n].ROI != null && _imgInfoList[n].ROI.AlreadySet ? (int)_imgInfoList[n].ROI.Data.Height : _imgInfoList[n].Height
                    };
                    evaluateDataModel.ProbabilityMapData = new MapModel()
                    {
                        MapPath = probofMapFullPath,
                        Width = _imgInfoList[n].ROI != null && _imgInfoList[n].ROI.AlreadySet ? (int)_imgInfoList[n].ROI.Data.Width : _imgInfoList[n].Width,
                        Height = _imgInfoList[n].ROI != null && _imgInfoList[n].ROI.AlreadySet ? (int)_imgInfoList[n].ROI.Data.Height : _imgInfoList[n].Height
                    };
                    // LabeledList holds clones of the user labels, or is null when the image has
                    // no UserLabels list.
                    evaluateDataModel.LabeledList = _imgInfoList[n].UserLabels != null ? new ObservableCollection<LabelModel>(_imgInfoList[n].UserLabels.Select(u => (LabelModel)u.Clone())) : null;

                    // An exception here is only logged. The image keeps whatever fields were set
                    // before it and is still added to the results.
                    try
                    {
                        evaluateDataModel.PredictedLabelList = new ObservableCollection<LabelModel>(lList);
                        evaluateDataModel.MaxScore = allConfi.Count == 0 ? 0 : allConfi.Max();
                        evaluateDataModel.MaxUncertainty = allUncer.Count == 0 ? 0 : allUncer.Max();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.Message);
                    }
                    // Confidence bucket: round to two decimals, multiply by 100 and truncate. For
                    // example, 0.876 rounds to 0.88, goes to bucket 88 and adds 1 to
                    // posRankList[88]. Classes whose maximum is 0 are not counted.
                    for (int j = 0; j < ClassCount - 1; j++)
                    {
                        double maxConfi = classConfis[j];
                        if (maxConfi > 0)
                        {
                            int maxConfi_Pos100 = (int)((Math.Round(maxConfi, 2)) * 100);
                            if (ref_classList != null)
                            {
                                ClassModel cm = ref_classList.FirstOrDefault(a => a.PrimaryKey == _classList[j].PrimaryKey);
                                if (cm != null)
                                    cm.posRankList[maxConfi_Pos100]++;
                            }
                        }
                    }
                    {
                        // Unlike confidence, every class is counted here. A class with no shape in
                        // the image has uncertainty 0 and adds to uncerRankList[0].
                        for (int j = 0; j < ClassCount - 1; j++)
                        {
                            double maxUncer = classUncers[j];
                            int maxUncer_Pos100 = (int)((Math.Round(maxUncer, 2)) * 100);
                            if (ref_classList != null)
                            {
                                ClassModel cm = ref_classList.FirstOrDefault(a => a.PrimaryKey == _classList[j].PrimaryKey);
                                if (cm != null)
                                    cm.uncerRankList[maxUncer_Pos100]++;
                            }
                        }
                    }
                    // This is true when any shape was parsed, even if every shape was skipped for
                    // lack of an ROI rect.
                    havePredictedLabel = messageSeg.Length > 0;
                }

                // Per class, values holds four numbers: three counts from segCmByClass at j*3 to
                // j*3+2, then the class IOU total. For j = 2, the counts come from indexes 6, 7
                // and 8.
                for (int j = 0; j < ClassCount - 1; j++)
                {
                    List<double> values = new List<double>();
                    int j3 = j * 3;

                    if (status == TalmeVo.Status.SUCCESS)
                    {
                        for (int k3 = j3; k3 < (j3 + 3); k3++)
                        {
                            double test = segCmByClass.GetAt((ulong)k3);
                            values.Add(test);
                        }
                    }
                    else
                    {
                        // On failure, each class row gets 0, the image's total user-label count,
                        // 0, and an IOU of 0.
                        values.Add(0);
                        values.Add(_imgInfoList[n].UserLabels.Count);
                        values.Add(0);
                    }

                    if (status == TalmeVo.Status.SUCCESS)
                    {
                        values.Add(classIOU[j]);
                    }
                    else
                    {
                        values.Add(0);
                    }

                    // values[k] is added to column k + 1, which skips Actual. For example, [4, 1,
                    // 2, 0.7] adds 4 to Correct, 1 to Missed detection, 2 to False detection and
                    // 0.7 to Avg．IOU.
                    for (int k = 0; k < values.Count; k++)
                    {
                        double v = values[k];
                        List<double> _labelM;
                        // 包含 Train/Valid
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) &&
                            (TaskItem.ImageInfoList[n].Set == ImageSet.Train || TaskItem.ImageInfoList[n].Set == ImageSet.Validation))
                        {
                            // The train/valid matrix gets an image only when the filter is ALL,
                            // TrainWithValidation or Train and the image is in Train or
                            // Validation. Every other image, such as a Train image under a Test
                            // filter, goes to the test matrix.
                            _labelM = ThisTrainValidCM.CmLabelMatrixValues[j];
                            _labelM[k + 1] += v;
                        }
                        else
                        { // 包含 Test
                            _labelM = ThisTestCM.CmLabelMatrixValues[j];
                            _labelM[k + 1] += v;
                        }
                    }
                }

                // Labeled images land in image-matrix row 0. Column 0 counts images with a
                // prediction and column 1 images without, and column 2 collects imgSumIOU.
                if (_imgInfoList[n].UserLabels != null && _imgInfoList[n].UserLabels.Count > 0)
                {
                    if (havePredictedLabel)
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) &&
                            (TaskItem.ImageInfoList[n].Set == ImageSet.Train || TaskItem.ImageInfoList[n].Set == ImageSet.Validation))
                        {
                            ThisTrainValidCM.CmImageMatrixValues[0][0] += 1;
                            ThisTrainValidCM.CmImageMatrixValues[0][2] += imgSumIOU;
                        }
                        else
                        {
                            ThisTestCM.CmImageMatrixValues[0][0] += 1;
                            ThisTestCM.CmImageMatrixValues[0][2] += imgSumIOU;
                        }
                    }
                    else
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) &&
                            (TaskItem.ImageInfoList[n].Set == ImageSet.Train || TaskItem.ImageInfoList[n].Set == ImageSet.Validation))
                        {
                            ThisTrainValidCM.CmImageMatrixValues[0][1] += 1;
                            ThisTrainValidCM.CmImageMatrixValues[0][2] += imgSumIOU;
                        }
                        else
                        {
                            ThisTestCM.CmImageMatrixValues[0][1] += 1;
                            ThisTestCM.CmImageMatrixValues[0][2] += imgSumIOU;
                        }
                    }
                }
                else
                {
                    // Images without user labels land in row 1. Here column 2 is set to 0 each
                    // time rather than accumulated.
                    if (havePredictedLabel)
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) &&
                            (TaskItem.ImageInfoList[n].Set == ImageSet.Train || TaskItem.ImageInfoList[n].Set == ImageSet.Validation))
                        {
                            ThisTrainValidCM.CmImageMatrixValues[1][0] += 1;
                            ThisTrainValidCM.CmImageMatrixValues[1][2] = 0;
                        }
                        else
                        {
                            ThisTestCM.CmImageMatrixValues[1][0] += 1;
                            ThisTestCM.CmImageMatrixValues[1][2] = 0;
                        }
                    }
                    else
                    {
                        if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) &&
                            (TaskItem.ImageInfoList[n].Set == ImageSet.Train || TaskItem.ImageInfoList[n].Set == ImageSet.Validation))
                        {
                            ThisTrainValidCM.CmImageMatrixValues[1][1] += 1;
                            ThisTrainValidCM.CmImageMatrixValues[1][2] = 0;
                        }
                        else
                        {
                            ThisTestCM.CmImageMatrixValues[1][1] += 1;
                            ThisTestCM.CmImageMatrixValues[1][2] = 0;
                        }
                    }
                }

                // One entry is added for every image, whatever the job status, so EvaluatedInfo
                // keeps ImageInfoList order.
                EvaluatedInfo.Add(evaluateDataModel);
                #endregion
            }

            // re-assign computed list of "EvaluatedInfo" to "TaskItem.TrainModels[0].EvaluateData"
            TaskItem.TrainModels[0].EvaluateData.Clear();
            // The collection is replaced rather than refilled, so the first trained model ends up
            // holding exactly this run's entries.
            TaskItem.TrainModels[0].EvaluateData = new ObservableCollection<EvaluateDataModel>(EvaluatedInfo);

            // 測試集的暫存 CM 也要轉換 (困難的地方是 wideCm 是在一次轉換中被完成，因此在 TrainValid 完成時，要先讓 Test 也轉換好)
            if (TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Test)
            {
                // The test matrix is finished only for the ALL or Test filter, using Test-set
                // images. Otherwise an empty model replaces it, even though test cells may have
                // been filled above.
                var imgThisSet = _imgInfoList.Where(image => image.Set == ImageSet.Test);
                ThisTestCM.MakeConfusionMatrixOfSegmentation(imgThisSet, TaskItem.ClassList);
                TaskItem.TrainModels[0].ConfusionMatrixTest = ThisTestCM;
            }
            else
            {
                TaskItem.TrainModels[0].ConfusionMatrixTest = new ConfusionMatrixModel();
            }
            

            if ((TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.ALL || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation || TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.Train) || (TaskItem.EvaluateFilterSetting.EvaluateSet == EvaluateSetTypes.TrainWithValidation))
            {
                var imgThisSet = _imgInfoList.Where(image => image.Set == ImageSet.Train || image.Set == ImageSet.Validation);
                // This is finished with the Train and Validation images, following the same filter
                // rule as the per-image routing above.
                ThisTrainValidCM.MakeConfusionMatrixOfSegmentation(imgThisSet, TaskItem.ClassList);
                TaskItem.TrainModels[0].ConfusionMatrixTrainValid = ThisTrainValidCM;
            }
            else
            {
                TaskItem.TrainModels[0].ConfusionMatrixTrainValid = new ConfusionMatrixModel();
            }

            // TestCount is the total number of images evaluated, across all sets, and IsEvaluated
            // marks the model as having results.
            TaskItem.TrainModels[0].TestCount = TaskItem.ImageInfoList.Count();
            TaskItem.TrainModels[0].IsEvaluated = true;
        }
    }
}
