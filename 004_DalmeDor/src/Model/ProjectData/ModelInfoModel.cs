/*
 * Pairs a trained model record with its loss graph and three open flags named for the confusion
 * matrix, the parameters and the graph. Each setter stores the value and raises a notice on every
 * assignment.
 */
using GalaSoft.MvvmLight;
using OxyPlot;
using System.Runtime.CompilerServices;

namespace DalmeDor.Model.ProjectData
{
    public class ModelInfoModel : ObservableObject
    {
        private TrainDataModel _model;
        public TrainDataModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                RaisePropertyChanged("Model");
            }
        }
        /// <summary>
        /// Holds an OxyPlot PlotModel. Replacing it raises a notice, but changes to series inside
        /// the same plot do not pass through this property.
        /// </summary>
        private PlotModel _lossGraph;
        public PlotModel LossGraph
        {
            get { return _lossGraph; }
            set
            {
                _lossGraph = value;
                RaisePropertyChanged("LossGraph");
            }
        }
        private bool _isOpenConfusionMatrix;
        public bool IsOpenConfusionMatrix
        {
            get { return _isOpenConfusionMatrix; }
            set
            {
                _isOpenConfusionMatrix = value;
                RaisePropertyChanged("IsOpenConfusionMatrix");
            }
        }
        private bool _isOpenParameter;
        public bool IsOpenParameter
        {
            get { return _isOpenParameter; }
            set
            {
                _isOpenParameter = value;
                RaisePropertyChanged("IsOpenParameter");
            }
        }
        private bool _isOpenGraph;
        public bool IsOpenGraph
        {
            get { return _isOpenGraph; }
            set
            {
                _isOpenGraph = value;
                RaisePropertyChanged("IsOpenGraph");
            }
        }
    }
}
