/*
 * Common base type for the status view models that StatusView can hold.
 */
using CyteVel.ViewModels.Base;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel.Base
{
	public class TaskBaseViewModel : BaseViewModel
	{
		#region +++ft TaskBaseViewModel
		public TaskBaseViewModel()
		{
		}
		#endregion
	}
}
