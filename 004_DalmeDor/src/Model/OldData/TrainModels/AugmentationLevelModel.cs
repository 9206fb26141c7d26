/*
 * Holds one adjustable augmentation range for a view to bind to. It has a fixed outer range
 * (MinValue to MaxValue) and a user-chosen inner range (CurrentMinValue to CurrentMaxValue), plus
 * a level, a frequency and a noise intensity. Every setter stores the value and then raises change
 * notification under the property's name. Validation runs through IDataErrorInfo: the indexer
 * sends the two current bounds to ValidateMin and ValidateMax, which check the inner range against
 * the outer range and against each other. Clone gives a field-by-field copy that can be edited or
 * thrown away without touching the original.
 */
using GalaSoft.MvvmLight;
using System;
using System.ComponentModel;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class AugmentationLevelModel : ObservableObject, IDataErrorInfo, ICloneable
    {
        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }
        private double _currentMinValue;
        public double CurrentMinValue
        {
            get { return _currentMinValue; }
            set
            {
                _currentMinValue = value;
                RaisePropertyChanged("CurrentMinValue");
            }
        }

        private double _currentMaxValue;
        public double CurrentMaxValue
        {
            get { return _currentMaxValue; }
            set
            {
                _currentMaxValue = value;
                RaisePropertyChanged("CurrentMaxValue");
            }
        }

        private double _minValue;
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        private double _maxValue;
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        private double _frequency;
        public double Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        private double _levelValue;
        public double LevelValue
        {
            get
            {
                return _levelValue;
            }
            set
            {
                _levelValue = value;
                RaisePropertyChanged("LevelValue");
            }
        }

        private double _noiseIntensity;
        public double NoiseIntensity
        {
            get
            {
                return _noiseIntensity;
            }
            set
            {
                _noiseIntensity = value;
                RaisePropertyChanged("NoiseIntensity");
            }
        }

        /// <summary>
        /// The object-level error is always empty; every message comes from the per-property
        /// indexer below.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only CurrentMinValue and CurrentMaxValue can produce an error; any other name returns an
        /// empty string. Example: with MinValue -255, MaxValue 255 and an inner range of -300..100,
        /// asking for CurrentMinValue returns "MinValue cannot be less than -255", while
        /// CurrentMaxValue returns empty. A null columnName throws, because Equals is called on it.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var message = string.Empty;
                if (columnName.Equals("CurrentMinValue"))
                {
                    message = ValidateMin();
                    if (!string.IsNullOrEmpty(message))
                    {
                        return message;
                    }
                }
                if (columnName.Equals("CurrentMaxValue"))
                {
                    message = ValidateMax();
                    if (!string.IsNullOrEmpty(message))
                    {
                        return message;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The outer bound is checked first. A value that is both below MinValue and above
        /// CurrentMaxValue reports only the outer-bound message.
        /// </summary>
        private string ValidateMin()
        {
            if (CurrentMinValue < MinValue)
            {
                return $"MinValue cannot be less than {MinValue}";
            }
            if (CurrentMinValue > CurrentMaxValue)
            {
                return $"MinValue cannot be greater than MaxValue";
            }
            return string.Empty;
        }

        /// <summary>
        /// Mirrors ValidateMin: the MaxValue ceiling is checked before the ordering against
        /// CurrentMinValue.
        /// </summary>
        private string ValidateMax()
        {
            if (CurrentMaxValue > MaxValue)
            {
                return $"MaxValue cannot be greater than {MaxValue}";
            }
            if (CurrentMinValue > CurrentMaxValue)
            {
                return $"MaxValue cannot be less than MinValue";
            }
            return string.Empty;
        }

        /// <summary>
        /// MemberwiseClone copies every field. The fields declared here are doubles and a string,
        /// so changing a property on the copy leaves the source's values unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
