/*
 * Evaluate-task status view model with nothing beyond what TaskBaseViewModel provides.
 */
using GalaSoft.MvvmLight;
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel
{
	public class EvaluateTaskViewModel : TaskBaseViewModel
	{
		#region +++ft EvaluateTaskViewModel
		public EvaluateTaskViewModel()
		{
		}
		#endregion
	}
}
