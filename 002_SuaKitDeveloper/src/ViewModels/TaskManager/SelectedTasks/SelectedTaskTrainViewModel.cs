/*
 * View model with no members of its own, so it has only the CurrentCulture property and change
 * notification it inherits.
 */
using GalaSoft.MvvmLight;
using DalmeDor;
using DalmeDor.Model.Task;
using CyteVel.ViewModels.Base;

namespace CyteVel.ViewModels.TaskManager.SelectedTasks
{
	public class SelectedTaskTrainViewModel : BaseViewModel
	{
		#region +++ft SelectedTaskTrainViewModel
		public SelectedTaskTrainViewModel()
		{
		}
		#endregion
	}
}
