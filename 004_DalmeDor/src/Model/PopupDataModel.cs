/*
 * Holds a popup's title and body text for binding; each setter stores the value and raises a
 * change notice, even when the value is unchanged.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model
{
    public class PopupDataModel : ObservableObject
    {
        private string _title;
        private string _content;

        public string Title
		{
			get => _title;
			set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        
        public string Content
		{
			get => _content;
			set
            {
                _content = value;
                RaisePropertyChanged(nameof(Content));
            }
        }
    }
}
