/*
 * Bindable filter settings for a single class in evaluation. They hold the class's key, number,
 * name and colour text, an AND/OR operator, nullable probability and uncertainty values, and an
 * optional minimum width and height. Every setter raises PropertyChanged.
 */
using GalaSoft.MvvmLight;
using System;

namespace DalmeDor.Model.Evaluate
{
    public class EvaluateClassFilterModel : ObservableObject
    {
        #region Members
        /// <summary>
        /// Defaults before a class is assigned are an empty Guid, number −1 and empty strings.
        /// </summary>
        private Guid _PrimaryKey = Guid.Empty;
        private int _Num = -1;
        private string _ClassName = string.Empty;
        private string _ClassSolidColor = string.Empty;
        private EvaluateFilterOperatorTypes _FilterOperator;
        /// <summary>
        /// Nullable, starting at 0 for probability and 1 for uncertainty. The setters accept null
        /// and do no range check.
        /// </summary>
        private double? _Probability = 0;
        private double? _Uncertainty = 1;
        private bool _UseMinWidthAndHeight = false;
        private int? _MinWidth = 0;
        private int? _MinHeight = 0;
        #endregion

        #region Properties
        public Guid PrimaryKey { get => _PrimaryKey; set { _PrimaryKey = value; RaisePropertyChanged(nameof(PrimaryKey)); } }
        public int Num { get => _Num; set { _Num = value; RaisePropertyChanged(nameof(Num)); } }
        public string ClassName { get => _ClassName; set { _ClassName = value; RaisePropertyChanged(nameof(ClassName)); } }
        public string ClassSolidColor { get => _ClassSolidColor; set { _ClassSolidColor = value; RaisePropertyChanged(nameof(ClassSolidColor)); } }
        /// <summary>
        /// Returns a new two-element array of AND then OR on every read, which suits use as a list
        /// of choices. FilterOperator itself starts at the enum's default value.
        /// </summary>
        public EvaluateFilterOperatorTypes[] FilterOperators => new EvaluateFilterOperatorTypes[] { EvaluateFilterOperatorTypes.AND, EvaluateFilterOperatorTypes.OR };
        public EvaluateFilterOperatorTypes FilterOperator { get => _FilterOperator; set { _FilterOperator = value; RaisePropertyChanged(nameof(FilterOperator)); } }

        public double? Probability { get => _Probability; set { _Probability = value; RaisePropertyChanged(nameof(Probability)); } }
        public double? Uncertainty { get => _Uncertainty; set { _Uncertainty = value; RaisePropertyChanged(nameof(Uncertainty)); } }

        /// <summary>
        /// A separate switch. MinWidth and MinHeight keep their values while it is false.
        /// </summary>
        public bool UseMinWidthAndHeight { get => _UseMinWidthAndHeight; set { _UseMinWidthAndHeight = value; RaisePropertyChanged(nameof(UseMinWidthAndHeight)); } }
        public int? MinWidth { get => _MinWidth; set { _MinWidth = value; RaisePropertyChanged(nameof(MinWidth)); } }
        public int? MinHeight { get => _MinHeight; set { _MinHeight = value; RaisePropertyChanged(nameof(MinHeight)); } }
        #endregion
    }
}
