/*
 * Describes one entry of a more-menu with a title, a string number, a menu type and an enabled
 * flag. Each raises a change notice when set.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class MoreMenuItemModel : ObservableObject
    {
        private string _title;
        public string Title { get { return _title; } set { _title = value; RaisePropertyChanged("Title"); } }
        private int _stringNum;
        public int StringNum { get { return _stringNum; } set { _stringNum = value; RaisePropertyChanged("StringNum"); } }
        private MoreMenuType _menu;
        public MoreMenuType Menu { get { return _menu; } set { _menu = value; RaisePropertyChanged("Menu"); } }
        /// <summary>
        /// Starts true, so items are usable unless turned off.
        /// </summary>
        private bool _enabled = true;
        public bool Enabled { get { return _enabled; } set { _enabled = value; RaisePropertyChanged("Enabled"); } }
    }
}
