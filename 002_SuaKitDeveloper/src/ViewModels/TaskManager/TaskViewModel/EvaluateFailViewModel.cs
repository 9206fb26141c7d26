/*
 * Evaluate-fail status view model with nothing beyond what TaskBaseViewModel provides.
 */
using GalaSoft.MvvmLight;
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel
{
	public class EvaluateFailViewModel : TaskBaseViewModel
	{
		#region +++ft EvaluateFailViewModel
		public EvaluateFailViewModel()
		{
		}
		#endregion
	}
}
