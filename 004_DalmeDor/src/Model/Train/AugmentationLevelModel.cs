/*
 * Keeps one augmentation setting: a chosen range, RangeMinValue to RangeMaxValue, that must stay
 * inside fixed bounds, LimitMinValue to LimitMaxValue, plus a title and three further values.
 * Every setter stores its value and raises a change notification for its own name only. The
 * IDataErrorInfo indexer checks just the two range properties, through ValidateMin or ValidateMax,
 * and passes back the first message found. Clone gives a field-by-field copy.
 */
namespace DalmeDor.Model.Train
{
    using GalaSoft.MvvmLight;
    using System;
    using System.ComponentModel;

    public class AugmentationLevelModel : ObservableObject, IDataErrorInfo, ICloneable
    {
        /// <summary>
        /// Title starts empty and the doubles start at zero, so an untouched instance passes every
        /// range check, since 0 is neither below 0 nor above 0. Title, Frequency, LevelValue and
        /// NoiseIntensity take part in no validation.
        /// </summary>
        private string _Title = string.Empty;
        private double _RangeMinValue;
        private double _RangeMaxValue;
        private double _LimitMinValue;
        private double _LimitMaxValue;
        private double _Frequency;
        private double _LevelValue;
        private double _NoiseIntensity;

        public string Title
        {
            get
            {
                return _Title;
            }

            set
            {
                _Title = value;
                RaisePropertyChanged("Title");
            }
        }

        public double RangeMinValue
        {
            get
            {
                return _RangeMinValue;
            }

            set
            {
                _RangeMinValue = value;
                RaisePropertyChanged("RangeMinValue");
            }
        }

        public double RangeMaxValue
        {
            get
            {
                return _RangeMaxValue;
            }

            set
            {
                _RangeMaxValue = value;
                RaisePropertyChanged("RangeMaxValue");
            }
        }

        public double LimitMinValue
        {
            get
            {
                return _LimitMinValue;
            }

            set
            {
                _LimitMinValue = value;
                RaisePropertyChanged("LimitMinValue");
            }
        }

        public double LimitMaxValue
        {
            get
            {
                return _LimitMaxValue;
            }

            set
            {
                _LimitMaxValue = value;
                RaisePropertyChanged("LimitMaxValue");
            }
        }

        public double Frequency
        {
            get
            {
                return _Frequency;
            }

            set
            {
                _Frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        public double LevelValue
        {
            get
            {
                return _LevelValue;
            }

            set
            {
                _LevelValue = value;
                RaisePropertyChanged("LevelValue");
            }
        }

        public double NoiseIntensity
        {
            get
            {
                return _NoiseIntensity;
            }

            set
            {
                _NoiseIntensity = value;
                RaisePropertyChanged("NoiseIntensity");
            }
        }

        public AugmentationLevelModel()
            : base()
        {
        }

        #region -Interface IDataErrorInfo-
        /// <summary>
        /// IDataErrorInfo.Error
        /// </summary>
        public string Error
        {
            // Always empty: this class reports no object-level error, only per-property errors
            // through the indexer.
            get { return string.Empty; }
        }

        /// <summary>
        /// IDataErrorInfo.this
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // A null or empty name, or any name other than the two range properties, yields an
                // empty string, which means no error.
                if (string.IsNullOrEmpty(columnName) == false)
                {
                    string result = string.Empty;
                    if (columnName.Equals("RangeMinValue"))
                    {
                        result = ValidateMin();
                        if (string.IsNullOrEmpty(result) == false)
                        {
                            return result;
                        }
                    }
                    if (columnName.Equals("RangeMaxValue"))
                    {
                        result = ValidateMax();
                        if (string.IsNullOrEmpty(result) == false)
                        {
                            return result;
                        }
                    }
                }
                return string.Empty;
            }
        }

        private string ValidateMin()
        {
            // The bounds check runs first, so when both rules fail the limit message wins. With
            // LimitMinValue 0, RangeMinValue -5 and RangeMaxValue -10 the result is "MinValue
            // cannot be less than 0".
            if (RangeMinValue < LimitMinValue)
            {
                return string.Format("MinValue cannot be less than {0}", LimitMinValue);
            }
            // Equal min and max pass, and only a strictly inverted range is an error. ValidateMax
            // runs the same inversion test, so an inverted range is reported on both properties.
            if (RangeMinValue > RangeMaxValue)
            {
                return "MinValue cannot be greater than MaxValue";
            }
            return string.Empty;
        }

        private string ValidateMax()
        {
            // This mirrors ValidateMin. With LimitMaxValue 10 and RangeMaxValue 12 it returns
            // "MaxValue cannot be greater than 10", even if the range is also inverted.
            if (RangeMaxValue > LimitMaxValue)
            {
                return string.Format("MaxValue cannot be greater than {0}", LimitMaxValue);
            }
            if (RangeMinValue > RangeMaxValue)
            {
                return "MaxValue cannot be less than MinValue";
            }
            return string.Empty;
        }

        /// <summary>
        /// MemberwiseClone
        /// </summary>
        public object Clone()
        {
            // A shallow copy. Every field is a double or an immutable string, so setting a value
            // on the copy writes only the copy's own field.
            return this.MemberwiseClone();
        }

        #endregion
    }

}
