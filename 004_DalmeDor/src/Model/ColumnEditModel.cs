/*
 * Holds one column's display state for data binding; a new instance starts enabled and not shown.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model
{
	public class ColumnEditModel : ObservableObject
	{
		private int _index;
		private bool _isShow;
		private bool _isEnabled = true;
		private string _title;
		
		/// <summary>
		/// Unlike IsShow and IsEnabled, the Index and Title setters raise no change event.
		/// </summary>
		public int Index
		{
			get => _index;
			set => _index = value;
		}

		public bool IsShow
		{
			get => _isShow;
			set
			{
				_isShow = value;
				RaisePropertyChanged(nameof(IsShow));
			}
		}

		public bool IsEnabled
		{
			get => _isEnabled;
			set
			{
				_isEnabled = value;
				RaisePropertyChanged(nameof(IsEnabled));
			}
		}

		public string Title
		{
			get => _title;
			set => _title = value;
		}
	}
}
