using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.ProjectData
{
    public class TagInfoModel : ObservableObject
    {
        private ObservableCollection<TagModel> _tagList;
        public ObservableCollection<TagModel> TagList
        {
            get { return _tagList; }
            set { _tagList = value; RaisePropertyChanged(nameof(TagList)); }
        }

        private TagModel _selectedTag;
        /// <summary>
        /// UI상에 활성화된 태그, ClassModel에서 해당 Object를 메모리에 의존하여 사용하고 있음
        /// 같은 Object를 사용하면 태그 변경때 Class 목록도 온전히 변경됨 (Key가 없어도)
        /// </summary>
        [JsonIgnore]
        public TagModel SelectedTag
        {
            get { return _selectedTag; }
            set { _selectedTag = value; RaisePropertyChanged(nameof(SelectedTag)); }
        }

        public TagInfoModel()
        {
            // TagList is never null after construction. Replacing the whole collection raises a
            // change notification.
            TagList = new ObservableCollection<TagModel>();
        }
    }
}
