/*
 * Status view model that, when constructed, creates a GraphService, asks it for the initial loss
 * graph plot and exposes that plot through LossGraph for binding.
 */
using GalaSoft.MvvmLight;
using OxyPlot;
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;
using PelvoNia.ProjectService;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel
{
	public class TrainSuccessViewModel : TaskBaseViewModel
	{
		#region ### Property ###
		private PlotModel _lossGraph;
		private GraphService _graphService;
		public PlotModel LossGraph
		{
			get
			{
				return _lossGraph;
			}
			set
			{
				_lossGraph = value;
				RaisePropertyChanged("LossGraph");
			}
		}
		#endregion
		#region +++ft TrainSuccessViewModel
		public TrainSuccessViewModel()
		{
			InitData();
			InitCommand();
		}
		#endregion
		/**************************************/
		#region ### Private Function ###
		void InitData()
		{
			_graphService = new GraphService();

			// Assigning through LossGraph rather than the field raises change notification, so a
			// bound plot view refreshes.
			LossGraph = _graphService.InitLossGraph(null);
		}

		void InitCommand()
		{
		}

		#endregion
	}
}
