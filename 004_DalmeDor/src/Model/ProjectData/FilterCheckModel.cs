/*
 * Holds three filter checkboxes for all, train and test sets. The all flag starts checked and the
 * other two start unchecked.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class FilterCheckModel : ObservableObject
    {
        private bool _isAllChecked = true;
        private bool _isTrainChecked;
        private bool _isTestChecked;

        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            // Setting one flag does not clear or set the others, so keeping them consistent is
            // left to the caller. Each set raises a notice even if the value is unchanged.
            set
            {
                _isAllChecked = value;
                RaisePropertyChanged("IsAllChecked");
            }
        }
        public bool IsTrainChecked
        {
            get { return _isTrainChecked; }
            set
            {
                _isTrainChecked = value;
                RaisePropertyChanged("IsTrainChecked");
            }
        }
        public bool IsTestChecked
        {
            get { return _isTestChecked; }
            set
            {
                _isTestChecked = value;
                RaisePropertyChanged("IsTestChecked");
            }
        }
    }
}
