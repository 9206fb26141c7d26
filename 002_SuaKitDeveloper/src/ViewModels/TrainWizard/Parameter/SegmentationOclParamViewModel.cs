/*
 * Train wizard parameters over a SegmentationOclParamModel, with no model type or patch list
 * handling. Init only moves PatchSizeIndex back to 0 and resets the other fields, using a stride
 * of 50 where the other segmentation parameter models use 25.
 */
using GalaSoft.MvvmLight;
using DalmeDor;
using DalmeDor.Model.Core;
using DalmeDor.Model.Train;
using CyteVel.ViewModels.Base;

namespace CyteVel.ViewModels.TrainWizard.Parameter
{
	public class SegmentationOclParamViewModel : BaseViewModel, ITrainWizardParameter
	{
		public SegmentationOclParamModel DataModel { set { _DataModel = value; RaisePropertyChanged(nameof(DataModel)); } get { return _DataModel; } }
		private SegmentationOclParamModel _DataModel = new SegmentationOclParamModel();

		public SegmentationOclParamViewModel()
		{
		}

		#region ### Method ###
		public void Init()
		{
			if (DataModel == null)
				return;

			// Basic //
			DataModel.PatchSizeIndex = 0;
			DataModel.Stride = 50;
			DataModel.Epochs = 100;
			// ValidSetRatio is reset to 20 only when the model enables it.
			if (DataModel.IsEnableValidSetRatio)
				DataModel.ValidSetRatio = 20;

			// Detail //
			DataModel.ModelSelection = 1;
			DataModel.MinEpochs = 0;
			DataModel.Patience = 0;
			DataModel.ModelCapacity = ModelCapacityTypes.Normal;
		}
		#endregion
	}
}
