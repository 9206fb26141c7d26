/*
 * Describes a context menu entry by title, enabled state and order; only IsEnabled raises
 * PropertyChanged, so changes to the title or order after binding are not pushed to the view.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class ContextMenuModel : ObservableObject
    {
        private string _title;
        private bool _isEnabled;
        private MenuOrder _order;

        public string Title { get => _title; set => _title = value; }
        public bool IsEnabled { get => _isEnabled; set { _isEnabled = value; RaisePropertyChanged(nameof(this.IsEnabled)); } }
        public MenuOrder Order { get => _order; set => _order = value; }
    }
}
