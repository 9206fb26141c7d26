/*
 * Evaluate-success status view model adding nothing beyond what TaskBaseViewModel provides.
 */
using GalaSoft.MvvmLight;
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel
{
	public class EvaluateSuccessViewModel : TaskBaseViewModel
	{
		#region +++ft EvaluateSuccessViewModel
		public EvaluateSuccessViewModel()
		{
		}
		#endregion
	}
}
