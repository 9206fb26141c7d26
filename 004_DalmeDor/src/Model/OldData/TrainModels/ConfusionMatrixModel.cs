/*
 * Holds evaluation results for display as four tables, each stored as row headers, column headers
 * and a matrix of doubles. It also holds per-class precision and recall, two total counts and an
 * accuracy figure. The tables are the main confusion matrix and three variants named CmLabel,
 * CmWideLabel and CmImage; they share one shape, and nothing in this class fills them. Each table
 * property is replaced as a whole, and its setter raises change notification under the property
 * name. The constructor starts every collection empty so callers can add to them without null
 * checks.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class ConfusionMatrixModel : ObservableObject
    {
        /// <summary>
        /// Nothing here ties a matrix's size to its header counts; keeping the three lists of a
        /// table consistent rests with the code that fills them.
        /// </summary>
        private List<string> _confusionMatrixRowHeaders;
        private List<string> _confusionMatirxColumnHeaders;
        private List<List<double>> _confusionMatrixValues;

        private List<string> _cmLabelRowHeaders;
        private List<string> _cmLabelColumnHeaders;
        private List<List<double>> _cmLabelMatrixValues;

        private List<string> _cmWideLabelRowHeaders;
        private List<string> _cmWideLabelColumnHeaders;
        private List<List<double>> _cmWideLabelMatrixValues;

        private List<string> _cmImageRowHeaders;
        private List<string> _cmImageColumnHeaders;
        private List<List<double>> _cmImageMatrixValues;

        /// <summary>
        /// Unlike the List-based tables, this ObservableCollection reports added and removed items
        /// to bound views without the property being replaced.
        /// </summary>
        private ObservableCollection<PrecisionRecall> _precisionRecalls;
        private int _actualClassTotalCount;
        private int _predictedClassTotalCount;

        /// <summary>
        /// These are plain Lists, so adding to or editing an existing list raises no notification.
        /// Assigning a new list through the setter is what signals a bound view.
        /// </summary>
        public List<string> ConfusionMatrixRowHeaders
        {
            get { return _confusionMatrixRowHeaders; }
            set
            {
                _confusionMatrixRowHeaders = value;
                RaisePropertyChanged("ConfusionMatrixRowHeaders");
            }
        }
        public List<string> ConfusionMatrixColumnHeaders
        {
            get { return _confusionMatirxColumnHeaders; }
            set
            {
                _confusionMatirxColumnHeaders = value;
                RaisePropertyChanged("ConfusionMatrixColumnHeaders");
            }
        }

        public List<List<double>> ConfusionMatrixValues
        {
            get { return _confusionMatrixValues; }
            set
            {
                _confusionMatrixValues = value;
                RaisePropertyChanged("ConfusionMatrixValues");
            }
        }

        public List<string> CmLabelRowHeaders
        {
            get { return _cmLabelRowHeaders; }
            set
            {
                _cmLabelRowHeaders = value;
                RaisePropertyChanged("CmLabelRowHeaders");
            }
        }
        public List<string> CmLabelColumnHeaders
        {
            get { return _cmLabelColumnHeaders; }
            set
            {
                _cmLabelColumnHeaders = value;
                RaisePropertyChanged("CmLabelColumnHeaders");
            }
        }

        public List<List<double>> CmLabelMatrixValues
        {
            get { return _cmLabelMatrixValues; }
            set
            {
                _cmLabelMatrixValues = value;
                RaisePropertyChanged("CmLabelMatrixValues");
            }
        }

        public List<string> CmWideLabelRowHeaders
        {
            get { return _cmWideLabelRowHeaders; }
            set
            {
                _cmWideLabelRowHeaders = value;
                RaisePropertyChanged("CmWideLabelRowHeaders");
            }
        }
        public List<string> CmWideLabelColumnHeaders
        {
            get { return _cmWideLabelColumnHeaders; }
            set
            {
                _cmWideLabelColumnHeaders = value;
                RaisePropertyChanged("CmWideLabelColumnHeaders");
            }
        }

        public List<List<double>> CmWideLabelMatrixValues
        {
            get { return _cmWideLabelMatrixValues; }
            set
            {
                _cmWideLabelMatrixValues = value;
                RaisePropertyChanged("CmWideLabelMatrixValues");
            }
        }

        public List<string> CmImageRowHeaders
        {
            get { return _cmImageRowHeaders; }
            set
            {
                _cmImageRowHeaders = value;
                RaisePropertyChanged("CmImageRowHeaders");
            }
        }
        public List<string> CmImageColumnHeaders
        {
            get { return _cmImageColumnHeaders; }
            set
            {
                _cmImageColumnHeaders = value;
                RaisePropertyChanged("CmImageColumnHeaders");
            }
        }

        public List<List<double>> CmImageMatrixValues
        {
            get { return _cmImageMatrixValues; }
            set
            {
                _cmImageMatrixValues = value;
                RaisePropertyChanged("CmImageMatrixValues");
            }
        }

        public ObservableCollection<PrecisionRecall> PrecisionRecalls
        {
            get { return _precisionRecalls; }
            set
            {
                _precisionRecalls = value;
                RaisePropertyChanged("PrecisionRecalls");
            }
        }

        /// <summary>
        /// Set from outside; nothing in this class derives it from the matrix values.
        /// </summary>
        public int ActualClassTotalCount
        {
            get
            {
                return _actualClassTotalCount;
            }
            set
            {
                _actualClassTotalCount = value;
                RaisePropertyChanged("ActualClassTotalCount");
            }
        }
        public int PredictedClassTotalCount
        {
            get
            {
                return _predictedClassTotalCount;
            }
            set
            {
                _predictedClassTotalCount = value;
                RaisePropertyChanged("PredictedClassTotalCount");
            }
        }
        /// <summary>
        /// This is an auto-property. Unlike every other member here, setting Accuracy raises no
        /// change notification, so a bound view is not told when it changes.
        /// </summary>
        public double Accuracy { get; set; }

        /// <summary>
        /// Each setter runs once, so every property raises one change notification during
        /// construction. The two counts are set to 0, which is also their default.
        /// </summary>
        public ConfusionMatrixModel()
        {
            ConfusionMatrixRowHeaders = new List<string>();
            ConfusionMatrixColumnHeaders = new List<string>();
            ConfusionMatrixValues = new List<List<double>>();


            // The three variant tables assign column headers before row headers, the reverse of
            // the main table. The order has no effect because each setter is independent.
            CmLabelColumnHeaders = new List<string>();
            CmLabelRowHeaders = new List<string>();
            CmLabelMatrixValues = new List<List<double>>();

            CmWideLabelColumnHeaders = new List<string>();
            CmWideLabelRowHeaders = new List<string>();
            CmWideLabelMatrixValues = new List<List<double>>();

            CmImageColumnHeaders = new List<string>();
            CmImageRowHeaders = new List<string>();
            CmImageMatrixValues = new List<List<double>>();

            PrecisionRecalls = new ObservableCollection<PrecisionRecall>();

            ActualClassTotalCount = 0;
            PredictedClassTotalCount = 0;
        }
    }
}
