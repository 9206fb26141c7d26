/*
 * Per-class statistics: correct, missed and false counts, actual and predicted counts, and the
 * recall, precision and detection ratios. Nothing is computed here.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class PrecisionRecall
    {
        public string ClassName { get; set; }
        public int ClassifiedAndLabeledCount { get; set; }
        public int ActualClassCount { get; set; }
        public int PredictedClassCount { get; set; }
        public double Recall { get; set; }
        public double Precision { get; set; }
        public int CorrectClassCount { get; set; }
        public int MissClassCount { get; set; }
        public int FalseClassCount { get; set; }
        public double MissDetectionRatio { get; set; }
        public double FalseDetectionRatio { get; set; }
    }
}
