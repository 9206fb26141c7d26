/*
 * Holds the All, Train and Test filter check states for binding, starting with All checked.
 * Setters notify on every assignment and do not uncheck each other, so mutual exclusion is left to
 * callers.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Visibility
{
	public class FilterVisibleModel : ObservableObject
	{
		private bool _isAllChecked = true;
		private bool _isTrainChecked = false;
		private bool _isTestChecked = false;

		public bool IsAllChecked
		{
			get => _isAllChecked;
			set
			{
				_isAllChecked = value;
				RaisePropertyChanged(nameof(IsAllChecked));
			}
		}
		
		public bool IsTrainChecked
		{
			get => _isTrainChecked;
			set
			{
				_isTrainChecked = value;
				RaisePropertyChanged(nameof(IsTrainChecked));
			}
		}
		
		public bool IsTestChecked
		{
			get => _isTestChecked;
			set
			{
				_isTestChecked = value;
				RaisePropertyChanged(nameof(IsTestChecked));
			}
		}
	}
}
