/*
 * Describes one augmentation for display: its name, whether it carries min/max detail values, and
 * a summary string. The setters use MvvmLight's Set, which stores the value and raises a
 * notification only when the value changes. FullSettingString is not updated by the other setters,
 * so SetFullSettingString must be called after changing the name, the flag or the bounds.
 */
namespace DalmeDor.Model.Train
{
    using GalaSoft.MvvmLight;

    public class TrainAugDescriptionModel : ObservableObject
    {
        private string _AugmentationName = string.Empty;
        private bool _HasDetail;
        private double _DetailMinValue;
        private double _DetailMaxValue;

        private string _FullSettingString = string.Empty;
        public string AugmentationName
        {
            get
            {
                return _AugmentationName;
            }

            set
            {
                Set(ref _AugmentationName, value);
            }
        }

        public bool HasDetail
        {
            get
            {
                return _HasDetail;
            }

            set
            {
                Set(ref _HasDetail, value);
            }
        }

        public double DetailMinValue
        {
            get
            {
                return _DetailMinValue;
            }

            set
            {
                Set(ref _DetailMinValue, value);
            }
        }

        public double DetailMaxValue
        {
            get
            {
                return _DetailMaxValue;
            }

            set
            {
                Set(ref _DetailMaxValue, value);
            }
        }

        public string FullSettingString
        {
            get
            {
                return _FullSettingString;
            }

            set
            {
                Set(ref _FullSettingString, value);
            }
        }

        /// <summary>
        /// The detail bounds start at zero and FullSettingString stays empty until
        /// SetFullSettingString runs.
        /// </summary>
        public TrainAugDescriptionModel(string AugmentationName, bool HasDetail)
        {
            this.AugmentationName = AugmentationName;
            this.HasDetail = HasDetail;
        }

        public void SetFullSettingString()
        {
            if (HasDetail)
            {
                // For example, "Blur" with 0.5 and 2 gives "Blur (0.5/2)". The numbers are
                // formatted in the current culture, so some cultures show "0,5".
                FullSettingString = string.Format("{0} ({1}/{2})", AugmentationName, DetailMinValue, DetailMaxValue);
            }
            else
            {
                // Without detail, the bounds are ignored and the summary is just the name.
                FullSettingString = AugmentationName;
            }
        }

    }
}
