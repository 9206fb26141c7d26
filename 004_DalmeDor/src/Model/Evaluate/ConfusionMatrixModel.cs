/*
 * Holds evaluation results as header lists plus row-by-column double matrices for four views (the
 * main matrix, per-label, wide per-label and per-image), along with per-class precision/recall
 * rows. Each property raises change notifications. The three Make methods do not count anything
 * into empty matrices. They read counts that other code has already stored in these collections,
 * turn them into percentages and averages, and write a summary row or entry. Classification works
 * from the diagonal of ConfusionMatrixValues and from PrecisionRecalls. Detection and segmentation
 * work from CmLabelMatrixValues and user labels, then fill CmWideLabelMatrixValues and
 * CmImageMatrixValues. Any exception is caught and logged, which leaves the values partly updated.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Utility;

namespace DalmeDor.Model.Evaluate
{
    public class ConfusionMatrixModel: ObservableObject
    {
        #region Members
        private List<string> _confusionMatrixRowHeaders;
        private List<string> _confusionMatirxColumnHeaders;
        /// <summary>
        /// The classification pass reads cell [i][i] as the correct count of the i-th entry in
        /// PrecisionRecalls, so rows and columns must follow that order.
        /// </summary>
        private List<List<double>> _confusionMatrixValues;
        private List<string> _cmLabelRowHeaders;
        private List<string> _cmLabelColumnHeaders;
        /// <summary>
        /// Per-class rows. Column 0 is overwritten with the user-label count, and the ratio
        /// formulas use column 1 as correct, column 2 as wrongly predicted and column 3 as missed.
        /// Column 4 is divided by the sum of columns 1 and 2.
        /// </summary>
        private List<List<double>> _cmLabelMatrixValues;
        private List<string> _cmWideLabelRowHeaders;
        private List<string> _cmWideLabelColumnHeaders;
        /// <summary>
        /// Copies of the label rows, extended with percentage columns 5 to 8. Rows must be long
        /// enough to hold them.
        /// </summary>
        private List<List<double>> _cmWideLabelMatrixValues;
        private List<string> _cmImageRowHeaders;
        private List<string> _cmImageColumnHeaders;
        /// <summary>
        /// Indexed as rows 0 to 2 with columns 0 to 2. Row 2 is the combination of rows 0 and 1.
        /// </summary>
        private List<List<double>> _cmImageMatrixValues;
        private ObservableCollection<PrecisionRecallModel> _precisionRecalls;
        /// <summary>
        /// Used as the accuracy denominator and copied into the summary entry's ActualClassCount.
        /// </summary>
        private int _actualClassTotalCount;
        private int _predictedClassTotalCount;
        #endregion

        #region Properties
        public List<string> ConfusionMatrixRowHeaders { get => _confusionMatrixRowHeaders; set { _confusionMatrixRowHeaders = value; RaisePropertyChanged(nameof(ConfusionMatrixRowHeaders)); } }
        public List<string> ConfusionMatrixColumnHeaders { get => _confusionMatirxColumnHeaders; set { _confusionMatirxColumnHeaders = value; RaisePropertyChanged(nameof(ConfusionMatrixColumnHeaders)); } }
        public List<List<double>> ConfusionMatrixValues { get => _confusionMatrixValues; set { _confusionMatrixValues = value; RaisePropertyChanged(nameof(ConfusionMatrixValues)); } }
        public List<string> CmLabelRowHeaders { get => _cmLabelRowHeaders; set { _cmLabelRowHeaders = value; RaisePropertyChanged(nameof(CmLabelRowHeaders)); } }
        public List<string> CmLabelColumnHeaders { get => _cmLabelColumnHeaders; set { _cmLabelColumnHeaders = value; RaisePropertyChanged(nameof(CmLabelColumnHeaders)); } }
        public List<List<double>> CmLabelMatrixValues { get => _cmLabelMatrixValues; set { _cmLabelMatrixValues = value; RaisePropertyChanged(nameof(CmLabelMatrixValues)); } }
        public List<string> CmWideLabelRowHeaders { get => _cmWideLabelRowHeaders; set { _cmWideLabelRowHeaders = value; RaisePropertyChanged(nameof(CmWideLabelRowHeaders)); } }
        public List<string> CmWideLabelColumnHeaders { get => _cmWideLabelColumnHeaders; set { _cmWideLabelColumnHeaders = value; RaisePropertyChanged(nameof(CmWideLabelColumnHeaders)); } }
        public List<List<double>> CmWideLabelMatrixValues { get => _cmWideLabelMatrixValues; set { _cmWideLabelMatrixValues = value; RaisePropertyChanged(nameof(CmWideLabelMatrixValues)); } }
        public List<string> CmImageRowHeaders { get => _cmImageRowHeaders; set { _cmImageRowHeaders = value; RaisePropertyChanged(nameof(CmImageRowHeaders)); } }
        public List<string> CmImageColumnHeaders { get => _cmImageColumnHeaders; set { _cmImageColumnHeaders = value; RaisePropertyChanged(nameof(CmImageColumnHeaders)); } }
        public List<List<double>> CmImageMatrixValues { get => _cmImageMatrixValues; set { _cmImageMatrixValues = value; RaisePropertyChanged(nameof(CmImageMatrixValues)); } }
        public ObservableCollection<PrecisionRecallModel> PrecisionRecalls { get => _precisionRecalls; set { _precisionRecalls = value; RaisePropertyChanged(nameof(PrecisionRecalls)); } }
        public int ActualClassTotalCount { get => _actualClassTotalCount; set { _actualClassTotalCount = value; RaisePropertyChanged(nameof(ActualClassTotalCount)); } }
        public int PredictedClassTotalCount { get => _predictedClassTotalCount; set { _predictedClassTotalCount = value; RaisePropertyChanged(nameof(PredictedClassTotalCount)); } }
        /// <summary>
        /// A plain auto-property that raises no change notification. It is set only by the
        /// classification pass.
        /// </summary>
        public double Accuracy { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// All collections start empty. The Make methods index straight into rows and cells, so
        /// those must be populated before any of them is called.
        /// </summary>
        public ConfusionMatrixModel()
        {
            ConfusionMatrixRowHeaders = new List<string>();
            ConfusionMatrixColumnHeaders = new List<string>();
            ConfusionMatrixValues = new List<List<double>>();
            CmLabelColumnHeaders = new List<string>();
            CmLabelRowHeaders = new List<string>();
            CmLabelMatrixValues = new List<List<double>>();
            CmWideLabelColumnHeaders = new List<string>();
            CmWideLabelRowHeaders = new List<string>();
            CmWideLabelMatrixValues = new List<List<double>>();
            CmImageColumnHeaders = new List<string>();
            CmImageRowHeaders = new List<string>();
            CmImageMatrixValues = new List<List<double>>();
            PrecisionRecalls = new ObservableCollection<PrecisionRecallModel>();
            ActualClassTotalCount = 0;
            PredictedClassTotalCount = 0;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Turns the counts in the first classList.Count entries of PrecisionRecalls into per-class
        /// ratios. It then overwrites the last entry of PrecisionRecalls with totals and averages,
        /// and sets Accuracy.
        /// </summary>
        public void MakeConfusionMatrixOfClassification(IList<ClassModel> classList)
        {
            try
            {
                int i = 0, sumCorrectCount = 0, sumTotalClassifiedCount = 0, sumActualLabelCount = 0, sumMissClassCount = 0, sumFalseClassCount = 0;
                double sumRecall = 0.0, sumPrecision = 0.0, sumCorrectValue = 0.0, sumMissDetectionRatio = 0.0, sumFalseDetectionRatio = 0.0;
                foreach (var item in PrecisionRecalls)
                {
                    // Only as many entries as classList holds are processed. Any later entry, such
                    // as the summary row, is skipped here.
                    if (i > classList.Count - 1)
                        break;

                    // Reset so that a class whose denominator is zero shows 0 and not a value left
                    // over from an earlier run.
                    item.Recall = item.Precision = 0.0;
                    // Example: actual 10 and correct 7 give 3 missed, so the miss ratio below is 3
                    // / 10 × 100 = 30.
                    item.MissClassCount = item.ActualClassCount - item.CorrectClassCount; // 누락값
                    if (item.ActualClassCount > 0)
                    {
                        item.MissDetectionRatio = item.MissClassCount / (double)item.ActualClassCount * 100; // 누락율
                        sumMissDetectionRatio += item.MissDetectionRatio;
                    }

                    // Example: predicted 9 and correct 7 give 2 false results.
                    item.FalseClassCount = item.PredictedClassCount - item.CorrectClassCount;   // Negative 누락값

                    sumActualLabelCount += item.ActualClassCount;
                    sumTotalClassifiedCount += item.PredictedClassCount;

                    // Recall divides by ClassifiedAndLabeledCount, not by ActualClassCount.
                    // Example: diagonal 7 and classified-and-labeled 8 give 87.5.
                    if (item.ClassifiedAndLabeledCount > 0)
                    {
                        sumRecall += item.Recall = ConfusionMatrixValues[i][i] / item.ClassifiedAndLabeledCount * 100;  // 재현율(매치율) = 맞은 값 / 예측했는데 Label도 존재했던 갯수
                    }

                    if (item.PredictedClassCount > 0)
                    {
                        // Example: diagonal 7 over 9 predictions gives about 77.8. The matrix
                        // holds doubles, so this is floating-point division.
                        sumPrecision += item.Precision = ConfusionMatrixValues[i][i] / item.PredictedClassCount * 100;  // 정밀도 = 맞은 값 / 예측된 갯수
                    }

                    // Accuracy is built from the diagonal, but the summary's CorrectClassCount is
                    // built from each entry's CorrectClassCount. These are two separate sources.
                    sumCorrectValue += ConfusionMatrixValues[i][i];
                    ++i;

                    sumCorrectCount += item.CorrectClassCount;
                    sumMissClassCount += item.MissClassCount;
                    sumFalseClassCount += item.FalseClassCount;
                }

                // This needs a second pass because the denominator uses the actual count over all
                // classes, which is known only once the first loop has finished. Unlike the first
                // loop, it visits every entry.
                foreach (var item in PrecisionRecalls)
                {
                    // Example: a total of 50 actual labels with 10 in this class leaves 40. Two
                    // false results then give 2 / 40 × 100 = 5.
                    int total = sumActualLabelCount - item.ActualClassCount;
                    if (total > 0)
                    {
                        item.FalseDetectionRatio = item.FalseClassCount / (double)total * 100;    // False Positive 율
                        sumFalseDetectionRatio += item.FalseDetectionRatio;
                    }
                }

                // If PrecisionRecalls is empty this index throws, and the catch logs it.
                var last = PrecisionRecalls[PrecisionRecalls.Count - 1];
                last.CorrectClassCount = sumCorrectCount;
                last.MissClassCount = sumMissClassCount;
                last.FalseClassCount = sumFalseClassCount;
                // Taken from ActualClassTotalCount, not from the sum built in the first loop.
                last.ActualClassCount = ActualClassTotalCount;
                last.PredictedClassCount = sumTotalClassifiedCount;
                // These are unweighted means over classList.Count, and classes left at 0 count
                // toward them. An empty classList gives NaN, because the division is done in
                // double.
                last.Recall = sumRecall / classList.Count;
                last.Precision = sumPrecision / classList.Count;
                last.FalseDetectionRatio = sumFalseDetectionRatio / classList.Count; // 전체 false positive 율
                last.MissDetectionRatio = sumMissDetectionRatio / classList.Count;

                // Example: a diagonal sum of 35 over 50 gives 70. A total of zero gives Infinity
                // or NaN, not an exception.
                Accuracy = sumCorrectValue / ActualClassTotalCount * 100;
            }
            catch(Exception e)
            {
                // Only the message is logged, and values written before the failure stay as they
                // are.
                Logger.Error(e.Message);
            }
        }

        /// <summary>
        /// Finalizes the detection matrices. It counts user labels per class, normalizes label
        /// column 4, derives the wide percentage columns, writes a summary row at index
        /// classList.Count, and combines the image rows.
        /// </summary>
        public void MakeConfusionMatrixOfDetection(IEnumerable<TaskItemEvalModel.EvaluateImageInfo> imageModels, IList<ClassModel> classList)
        {
            try
            {
                int sumOfCountForClassification = 0;
                // Holds one count per class. A label is counted at the index of the first class
                // whose PrimaryKey matches its own, and labels that match no class are skipped.
                var classificationCounts = new int[classList.Count];

                // Calcaulte collect count fo classification
                foreach (var imageModel in imageModels)
                {
                    foreach (var labelItem in imageModel.UserLabels)
                    {
                        ClassModel find = classList.FirstOrDefault(c => c.PrimaryKey.Equals(labelItem.Class?.PrimaryKey));
                        if (find != null)
                            ++classificationCounts[classList.IndexOf(find)];
                    }
                }

                int sumCorrectCountOfLabelMatrix = 0, sumCorrectRatioOfLabelMatirx = 0, sumTotalCountOfLabelMatirx = 0, sumActualCountOfLabelMatrix = 0;
                double sumFalsePositiveOfLabelMatrix = 0.0, sumMissRatioOfLabelMatirx = 0.0, sumPrecisionOfLabelMatrix = 0.0
                    , sumRecallOfLabelMatrix = 0.0, sumFalseDetectionOfLabelMatrix = 0.0;

                for (int i = 0; i < classList.Count; ++i)
                {
                    // The number of predictions for the class, truncated to int. Example: column 1
                    // = 6 and column 2 = 2 give 8, and a column 4 of 6.4 becomes 0.8.
                    int recallForLabelModel = (int)(CmLabelMatrixValues[i][1] + CmLabelMatrixValues[i][2]);
                    if (recallForLabelModel > 0)
                    {
                        // Divides in place, so running the method twice on the same matrix divides
                        // column 4 again.
                        CmLabelMatrixValues[i][4] /= recallForLabelModel;
                        sumOfCountForClassification += recallForLabelModel;
                    }                        
                    else
                        CmLabelMatrixValues[i][4] = 0.0;

                    // Replaces column 0 with the user-label count for this class.
                    CmLabelMatrixValues[i][0] = classificationCounts[i];
                    sumCorrectCountOfLabelMatrix += classificationCounts[i];

                    // Copies every label column into the wide row before the wide-only columns 5
                    // to 8 are computed.
                    for (int j = 0; j < CmLabelMatrixValues[i].Count; ++j)
                    {
                        CmWideLabelMatrixValues[i][j] = CmLabelMatrixValues[i][j];
                    }

                    // Example: correct 6 and missed 4 give 60. When the denominator is zero the
                    // column keeps its earlier value.
                    if ((CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) > 0)  // recall = 정답 / (정답 + 누락)
                        CmWideLabelMatrixValues[i][5] = CmWideLabelMatrixValues[i][1] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) * 100;

                    // Example: correct 6 and wrong 2 give 75.
                    if ((CmWideLabelMatrixValues[i][1]+ CmWideLabelMatrixValues[i][2]) > 0)
                        CmWideLabelMatrixValues[i][6] = CmWideLabelMatrixValues[i][1] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][2]) * 100;    // precision

                    // Example: 2 / 8 × 100 = 25. Whenever the denominator is positive, this column
                    // and column 6 add up to 100.
                    if ((CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][2]) > 0)
                        CmWideLabelMatrixValues[i][7] = CmWideLabelMatrixValues[i][2] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][2]) * 100;   // FP 율

                    // Example: 4 / 10 × 100 = 40, which is the complement of column 5.
                    if ((CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) > 0)
                        CmWideLabelMatrixValues[i][8] = CmWideLabelMatrixValues[i][3] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) * 100;   // Miss 율(라벨 없이 분류된)


                    // Counts in columns 1 to 3 are totalled as ints. Columns 4 to 8 are summed so
                    // they can be averaged per class below.
                    sumCorrectRatioOfLabelMatirx += (int)CmWideLabelMatrixValues[i][1];
                    sumTotalCountOfLabelMatirx += (int)CmWideLabelMatrixValues[i][2];
                    sumActualCountOfLabelMatrix += (int)CmWideLabelMatrixValues[i][3];
                    sumFalsePositiveOfLabelMatrix += CmWideLabelMatrixValues[i][4];
                    sumPrecisionOfLabelMatrix += CmWideLabelMatrixValues[i][5];
                    sumRecallOfLabelMatrix += CmWideLabelMatrixValues[i][6];
                    sumFalseDetectionOfLabelMatrix += CmWideLabelMatrixValues[i][7];
                    sumMissRatioOfLabelMatirx += CmWideLabelMatrixValues[i][8];
                }
                // Turns image cell [0][2] into a per-prediction value using the predictions
                // totalled over all classes, or 0 when there were none.
                if (sumOfCountForClassification > 0)
                    CmImageMatrixValues[0][2] /= sumOfCountForClassification;
                else
                    CmImageMatrixValues[0][2] = 0.0;

                // The summary row sits at index classList.Count, so the label and wide matrices
                // need one more row than there are classes.
                CmLabelMatrixValues[classList.Count][0] = CmWideLabelMatrixValues[classList.Count][0] = sumCorrectCountOfLabelMatrix;
                CmLabelMatrixValues[classList.Count][1] = CmWideLabelMatrixValues[classList.Count][1] = sumCorrectRatioOfLabelMatirx;
                CmLabelMatrixValues[classList.Count][2] = CmWideLabelMatrixValues[classList.Count][2] = sumTotalCountOfLabelMatirx;
                CmLabelMatrixValues[classList.Count][3] = CmWideLabelMatrixValues[classList.Count][3] = sumActualCountOfLabelMatrix;

                // These are unweighted per-class means. Column 4 is written to both matrices, but
                // columns 5 to 8 only to the wide one.
                if (classList.Count > 0)
                {
                    CmLabelMatrixValues[classList.Count][4] = CmWideLabelMatrixValues[classList.Count][4] = sumFalsePositiveOfLabelMatrix / classList.Count;
                    CmWideLabelMatrixValues[classList.Count][5] = sumPrecisionOfLabelMatrix / classList.Count;
                    CmWideLabelMatrixValues[classList.Count][6] = sumRecallOfLabelMatrix / classList.Count;
                    CmWideLabelMatrixValues[classList.Count][7] = sumFalseDetectionOfLabelMatrix / classList.Count;
                    CmWideLabelMatrixValues[classList.Count][8] = sumMissRatioOfLabelMatirx / classList.Count;
                }

                // Row 2 adds rows 0 and 1 in columns 0 and 1. Column 2 is the plain mean of the
                // two rows, whatever their counts.
                CmImageMatrixValues[2][0] = CmImageMatrixValues[0][0] + CmImageMatrixValues[1][0];
                CmImageMatrixValues[2][1] = CmImageMatrixValues[0][1] + CmImageMatrixValues[1][1];
                CmImageMatrixValues[2][2] = (CmImageMatrixValues[0][2] + CmImageMatrixValues[1][2]) / 2;
            }
            catch(Exception e)
            {
                // Failures here are logged at info level, not at error level as in the
                // classification pass.
                Logger.Info(e.Message);
            }
        }

        /// <summary>
        /// Follows the detection steps but leaves out the last entry of classList. Counts,
        /// per-class rows and averages cover the first Count − 1 classes, and the summary row goes
        /// at index Count − 1.
        /// </summary>
        public void MakeConfusionMatrixOfSegmentation(IEnumerable<TaskItemEvalModel.EvaluateImageInfo> imageModels, IList<ClassModel> classList)
        {
            try
            {
                int sumOfCountForClassification = 0;
                // With an empty classList the size is −1, which throws, and the catch below ends
                // the method.
                var classificationCounts = new int[classList.Count - 1];    // Classification

                // Calcaulte collect count fo classification
                foreach (var imageModel in imageModels)
                {
                    foreach (var labelItem in imageModel.UserLabels)
                    {
                        ClassModel find = classList.FirstOrDefault(c => c.PrimaryKey.Equals(labelItem.Class?.PrimaryKey));
                        if (find != null)
                            classificationCounts[classList.IndexOf(find)]++;
                    }
                }

                int sumCorrectCountOfLabelMatrix = 0, sumCorrectRatioOfLabelMatirx = 0, sumTotalCountOfLabelMatirx = 0, sumActualCountOfLabelMatrix = 0;
                double sumFalsePositiveOfLabelMatrix = 0.0, sumMissRatioOfLabelMatirx = 0.0, sumPrecisionOfLabelMatrix = 0.0
                    , sumRecallOfLabelMatrix = 0.0, sumFalseDetectionOfLabelMatrix = 0.0;

                // Row handling matches the detection pass: column 4 is normalized, column 0 is
                // replaced, and the row is copied and extended with columns 5 to 8.
                for (int i = 0; i < classList.Count - 1; ++i)
                {
                    int recallForLabelModel = (int)(CmLabelMatrixValues[i][1] + CmLabelMatrixValues[i][2]);
                    if (recallForLabelModel > 0)
                    {
                        CmLabelMatrixValues[i][4] /= recallForLabelModel;
                        sumOfCountForClassification += recallForLabelModel;
                    }
                    else
                        CmLabelMatrixValues[i][4] = 0.0;

                    CmLabelMatrixValues[i][0] = classificationCounts[i];
                    sumCorrectCountOfLabelMatrix += classificationCounts[i];

                    for (int j = 0; j < CmLabelMatrixValues[i].Count; ++j)
                    {
                        CmWideLabelMatrixValues[i][j] = CmLabelMatrixValues[i][j];
                    }

                    if ((CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) > 0)  // recall = 정답 / (정답 + 누락)
                        CmWideLabelMatrixValues[i][5] = CmWideLabelMatrixValues[i][1] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) * 100;

                    if ((CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][2]) > 0)
                        CmWideLabelMatrixValues[i][6] = CmWideLabelMatrixValues[i][1] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][2]) * 100;    // precision

                    if ((CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][2]) > 0)
                        CmWideLabelMatrixValues[i][7] = CmWideLabelMatrixValues[i][2] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][2]) * 100;   // FP 율

                    if ((CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) > 0)
                        CmWideLabelMatrixValues[i][8] = CmWideLabelMatrixValues[i][3] / (CmWideLabelMatrixValues[i][1] + CmWideLabelMatrixValues[i][3]) * 100;   // Miss 율(라벨 없이 분류된)

                    sumCorrectRatioOfLabelMatirx += (int)CmWideLabelMatrixValues[i][1];
                    sumTotalCountOfLabelMatirx += (int)CmWideLabelMatrixValues[i][2];
                    sumActualCountOfLabelMatrix += (int)CmWideLabelMatrixValues[i][3];
                    sumFalsePositiveOfLabelMatrix += CmWideLabelMatrixValues[i][4];
                    sumPrecisionOfLabelMatrix += CmWideLabelMatrixValues[i][5];
                    sumRecallOfLabelMatrix += CmWideLabelMatrixValues[i][6];
                    sumFalseDetectionOfLabelMatrix += CmWideLabelMatrixValues[i][7];
                    sumMissRatioOfLabelMatirx += CmWideLabelMatrixValues[i][8];
                }

                if (sumOfCountForClassification > 0)
                    CmImageMatrixValues[0][2] /= sumOfCountForClassification;
                else
                    CmImageMatrixValues[0][2] = 0.0;
                // The summary row sits at index Count − 1, so the label and wide matrices need
                // exactly Count rows.
                CmLabelMatrixValues[classList.Count - 1][0] = CmWideLabelMatrixValues[classList.Count - 1][0] = sumCorrectCountOfLabelMatrix;
                CmLabelMatrixValues[classList.Count - 1][1] = CmWideLabelMatrixValues[classList.Count - 1][1] = sumCorrectRatioOfLabelMatirx;
                CmLabelMatrixValues[classList.Count - 1][2] = CmWideLabelMatrixValues[classList.Count - 1][2] = sumTotalCountOfLabelMatirx;
                CmLabelMatrixValues[classList.Count - 1][3] = CmWideLabelMatrixValues[classList.Count - 1][3] = sumActualCountOfLabelMatrix;

                // Only column 8 of the summary row is averaged here. Columns 4 to 7 of that row
                // are not written.
                if (classList.Count - 1 > 0)
                    CmWideLabelMatrixValues[classList.Count - 1][8] = sumMissRatioOfLabelMatirx / (classList.Count - 1);

                // Image row 2 is built the same way as in the detection pass.
                CmImageMatrixValues[2][0] = CmImageMatrixValues[0][0] + CmImageMatrixValues[1][0];
                CmImageMatrixValues[2][1] = CmImageMatrixValues[0][1] + CmImageMatrixValues[1][1];
                CmImageMatrixValues[2][2] = (CmImageMatrixValues[0][2] + CmImageMatrixValues[1][2]) / 2;
            }
            catch (Exception e)
            {
                Logger.Info(e.Message);
            }
        }
        #endregion
    }
}
