/*
 * Records a trained model's summary as bindable properties: name, creation date, train and test
 * counts, training time, best loss and best epoch. Each setter raises change notification under
 * its property's name. Clone copies all seven values into a new instance.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Model.ProjectData;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class TrainContinuousModel : ObservableObject

    {
        private string _modelName;
        /// <summary>
        /// Creation date and training time are kept as strings, so any parsing or formatting
        /// happens outside this class.
        /// </summary>
        private string _creationDate;
        private int _trainCount;
        private int _testCount;
        private string _trainTimeString;
        private double _bestLoss;
        private double _bestEpoch;
        public string ModelName
        {
            get { return _modelName; }
            set
            {
                _modelName = value;
                RaisePropertyChanged("ModelName");
            }
        }

        public string CreationDate
        {
            get { return _creationDate; }
            set
            {
                _creationDate = value;
                RaisePropertyChanged("CreationDate");
            }
        }

        public int TrainCount
        {
            get { return _trainCount; }
            set
            {
                _trainCount = value;
                RaisePropertyChanged("TrainCount");
            }
        }

        public int TestCount
        {
            get { return _testCount; }
            set
            {
                _testCount = value;
                RaisePropertyChanged("TestCount");
            }
        }

        public string TrainTimeString
        {
            get { return _trainTimeString; }
            set
            {
                _trainTimeString = value;
                RaisePropertyChanged("TrainTimeString");
            }
        }

        public double BestLoss
        {
            get { return _bestLoss; }
            set
            {
                _bestLoss = value;
                RaisePropertyChanged("BestLoss");
            }
        }

        public double BestEpoch
        {
            get { return _bestEpoch; }
            set
            {
                _bestEpoch = value;
                RaisePropertyChanged("BestEpoch");
            }
        }

        /// <summary>
        /// Returns the concrete type and does not implement ICloneable, unlike TestParameterModel.
        /// A property added to the class must also be added to this initializer, or the copy keeps
        /// its default.
        /// </summary>
        public TrainContinuousModel Clone()
        {
            return new TrainContinuousModel()
            {
                ModelName = ModelName,
                CreationDate = CreationDate,
                TrainCount = TrainCount,
                TestCount = TestCount,
                TrainTimeString = TrainTimeString,
                BestLoss = BestLoss,
                BestEpoch = BestEpoch,
            };
        }
    }
}
