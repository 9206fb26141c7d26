/*
 * Groups tutorial entries under a title for display. Replacing GroupTitle or the whole Items
 * collection raises PropertyChanged, while items added to or removed from the collection are
 * reported by the ObservableCollection itself.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.ProjectData
{
    public class TutorialGroupModel : ObservableObject
    {
        private string _groupTitle;
        private ObservableCollection<TutorialItemModel> _items;

        public string GroupTitle
        {
            get
            {
                return this._groupTitle;
            }
            set
            {
                this._groupTitle = value;
                this.RaisePropertyChanged(nameof(this.GroupTitle));
            }
        }
        public ObservableCollection<TutorialItemModel> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
                this.RaisePropertyChanged(nameof(this.Items));
            }
        }
    }
}
