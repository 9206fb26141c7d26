/*
 * One row of evaluation statistics for a class, with every setter raising PropertyChanged.
 * MakeConfusionMatrixOfClassification reads the counts set on it, writes the missed and false
 * counts and the percentage ratios, and overwrites the last row of the list with totals and
 * averages.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Evaluate
{
    public class PrecisionRecallModel : ObservableObject
    {
        #region Members
        private string _className;
        /// <summary>
        /// The denominator for Recall in the classification pass.
        /// </summary>
        private int _classifiedAndLabeledCount;
        /// <summary>
        /// The denominator for the miss ratio and the base for the missed count. In the other
        /// classes' rows, it also makes up the false-detection denominator.
        /// </summary>
        private int _actualClassCount;
        /// <summary>
        /// The denominator for Precision and the base for the false count.
        /// </summary>
        private int _predictedClassCount;
        /// <summary>
        /// Stored as a percentage from 0 to 100, and left at 0 when its denominator is zero.
        /// </summary>
        private double _recall;
        private double _precision;
        private int _correctClassCount;
        /// <summary>
        /// Set by the classification pass to actual minus correct.
        /// </summary>
        private int _missClassCount;
        /// <summary>
        /// Set by the classification pass to predicted minus correct.
        /// </summary>
        private int _falseClassCount;
        private double _missDetectionRatio;
        /// <summary>
        /// This class's false count as a percentage of the actual labels of all other classes.
        /// </summary>
        private double _falseDetectionRatio;
        #endregion

        #region Properties
        public string ClassName { get => _className; set { _className = value; RaisePropertyChanged(nameof(ClassName)); } }
        public int ClassifiedAndLabeledCount { get => _classifiedAndLabeledCount; set { _classifiedAndLabeledCount = value; RaisePropertyChanged(nameof(ClassifiedAndLabeledCount)); } }
        public int ActualClassCount { get => _actualClassCount; set { _actualClassCount = value; RaisePropertyChanged(nameof(ActualClassCount)); } }
        public int PredictedClassCount { get => _predictedClassCount; set { _predictedClassCount = value; RaisePropertyChanged(nameof(PredictedClassCount)); } }
        public double Recall { get => _recall; set { _recall = value; RaisePropertyChanged(nameof(Recall)); } }
        public double Precision { get => _precision; set { _precision = value; RaisePropertyChanged(nameof(Precision)); } }
        public int CorrectClassCount { get => _correctClassCount; set { _correctClassCount = value; RaisePropertyChanged(nameof(CorrectClassCount)); } }
        public int MissClassCount { get => _missClassCount; set { _missClassCount = value; RaisePropertyChanged(nameof(MissClassCount)); } }
        public int FalseClassCount { get => _falseClassCount; set { _falseClassCount = value; RaisePropertyChanged(nameof(FalseClassCount)); } }
        public double MissDetectionRatio { get => _missDetectionRatio; set { _missDetectionRatio = value; RaisePropertyChanged(nameof(MissDetectionRatio)); } }
        public double FalseDetectionRatio { get => _falseDetectionRatio; set { _falseDetectionRatio = value; RaisePropertyChanged(nameof(FalseDetectionRatio)); } }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every count and ratio at 0 and ClassName null.
        /// </summary>
        public PrecisionRecallModel()
        {

        }

        /// <summary>
        /// Sets only the name and leaves the rest at their defaults.
        /// </summary>
        public PrecisionRecallModel(string className)
        {
            ClassName = className;
        }
        #endregion
    }
}
