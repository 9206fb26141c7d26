/*
 * Two task manager view models, each exposing a StatusView slot that holds any TaskBaseViewModel
 * for the view to show. The done model starts with a TrainSuccessViewModel and the run model with
 * a TrainTaskViewModel, and building either status model also builds its loss graph.
 */
using GalaSoft.MvvmLight;
using CyteVel.ViewModels.Base;
using CyteVel.ViewModels.TaskManager.TaskViewModel;
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;

namespace CyteVel.ViewModels.TaskManager
{
	public class TaskManagerDoneViewModel : BaseViewModel
	{
		#region ### Property ###
		private TaskBaseViewModel _statusView;
		public TaskBaseViewModel StatusView
		{
			get
			{
				return _statusView;
			}
			set
			{
				_statusView = value;
				// Replacing the status model raises StatusView so a bound view switches to the new
				// one.
				RaisePropertyChanged("StatusView");
			}
		}

		#endregion
		#region +++ft TaskManagerDoneViewModel
		public TaskManagerDoneViewModel()
		{
			StatusView = new TrainSuccessViewModel();
		}
		#endregion
	}
	public class TaskManagerRunViewModel : BaseViewModel
	{
		#region ### Property ###
		private TaskBaseViewModel _statusView;
		public TaskBaseViewModel StatusView
		{
			get
			{
				return _statusView;
			}
			set
			{
				_statusView = value;
				RaisePropertyChanged("StatusView");
			}
		}

		#endregion
		#region +++ft TaskManagerRunViewModel
		public TaskManagerRunViewModel()
		{
			StatusView = new TrainTaskViewModel();
		}
		#endregion
	}
}
