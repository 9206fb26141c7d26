/*
 * Holds one row of a tag breakdown, a tag name and its count; each setter raises PropertyChanged,
 * so a bound list entry refreshes when either value changes.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class ResultTagInfoModel : ObservableObject
    {
        private string _tagName;
        public string TagName
        {
            get { return _tagName; }
            set { _tagName = value; RaisePropertyChanged(nameof(TagName)); }
        }

        private int _tagCount;
        public int TagCount
        {
            get { return _tagCount; }
            set { _tagCount = value; RaisePropertyChanged(nameof(TagCount)); }
        }
    }
}
