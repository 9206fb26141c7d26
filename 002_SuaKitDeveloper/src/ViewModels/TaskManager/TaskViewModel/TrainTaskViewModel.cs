/*
 * Status view model that, when constructed, creates a GraphService and keeps the initial loss
 * graph plot it returns in LossGraph, the same setup as TrainSuccessViewModel.
 */
using GalaSoft.MvvmLight;
using CyteVel.ViewModels.TaskManager.TaskViewModel.Base;
using OxyPlot;
using OxyPlot.Series;
using System.Windows;
using OxyPlot.Axes;
using PelvoNia.ProjectService;

namespace CyteVel.ViewModels.TaskManager.TaskViewModel
{
	public class TrainTaskViewModel : TaskBaseViewModel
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
		#region +++ft TrainTaskViewModel
		public TrainTaskViewModel()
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

			// Going through the LossGraph setter raises change notification, so a plot view bound
			// to it picks up the new model.
			LossGraph = _graphService.InitLossGraph(null);
		}

		void InitCommand()
		{
		}

		#endregion
	}
}
