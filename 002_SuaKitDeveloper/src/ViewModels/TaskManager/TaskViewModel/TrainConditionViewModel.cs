/*
 * Train condition status view model adding nothing to TaskBaseViewModel.
 */
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel
{
	public class TrainConditionViewModel : TaskBaseViewModel
	{
		public TrainConditionViewModel()
		{
		}
	}
}
