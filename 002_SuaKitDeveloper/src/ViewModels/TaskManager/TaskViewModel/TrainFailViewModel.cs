/*
 * Train-fail status view model with nothing beyond what TaskBaseViewModel provides.
 */
using GalaSoft.MvvmLight;
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel
{
	public class TrainFailViewModel : TaskBaseViewModel
	{
		#region +++ft TrainFailViewModel
		public TrainFailViewModel()
		{
		}
		#endregion
	}
}
