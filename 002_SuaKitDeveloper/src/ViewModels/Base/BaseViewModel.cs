/*
 * Shared MVVM Light base for the view models, adding a CurrentCulture string that raises change
 * notification.
 */
using GalaSoft.MvvmLight;

namespace CyteVel.ViewModels.Base
{
	public class BaseViewModel : ViewModelBase
	{
		#region ### Propery ###
		private string _currentCulture;
		public string CurrentCulture
		{
			get
			{
				// An unset culture reads as empty, never null.
				if (_currentCulture == null)
					return string.Empty;

				return _currentCulture;
			}
			set
			{
				_currentCulture = value;
				RaisePropertyChanged("CurrentCulture");
			}
		}
		#endregion


		public BaseViewModel()
		{
		}


	}
}
