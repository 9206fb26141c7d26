/*
 * Backs the train wizard's multi segmentation parameters by wrapping a
 * SegmentationMultiParamModel. SetPatchSizeUpdate swaps the patch size choices to match a model
 * type and selects the first entry. Init puts the fields back to their defaults, including the
 * Sensitive patch list. The constructor loads only that list, leaving the other fields as the
 * model creates them.
 */
using GalaSoft.MvvmLight;
using DalmeDor;
using DalmeDor.Model.Core;
using DalmeDor.Model.Train;
using CyteVel.ViewModels.Base;
using System.Collections.Generic;

namespace CyteVel.ViewModels.TrainWizard.Parameter
{
	public class SegmentationMultiParamViewModel : BaseViewModel, ITrainWizardParameter
	{
		#region ### Propery ###
		public SegmentationMultiParamModel DataModel { set { _DataModel = value; RaisePropertyChanged(nameof(DataModel)); } get { return _DataModel; } }
		private SegmentationMultiParamModel _DataModel = new SegmentationMultiParamModel();

		#endregion


		public SegmentationMultiParamViewModel()
		{
			SetPatchSizeUpdate(SegmentationModelTypes.Sensitive);
		}

        #region ### Method ###
        public void SetPatchSizeUpdate(SegmentationModelTypes modelType)
        {
            // Sensitive gives 128x128 and 256x256, Contextual gives 256x256 and 512x512; other
            // types change nothing.
            if (modelType == SegmentationModelTypes.Sensitive)
            {
                DataModel.PatchSizeList = new List<string>() { "128x128", "256x256" };
                DataModel.RaisePropertyChanged(nameof(DataModel.PatchSizeList));
                // Set after the new list so index 0 is its first entry.
                DataModel.PatchSizeIndex = 0;
            }
            else if (modelType == SegmentationModelTypes.Contextual)
            {
                DataModel.PatchSizeList = new List<string>() { "256x256", "512x512" };
                DataModel.RaisePropertyChanged(nameof(DataModel.PatchSizeList));
                DataModel.PatchSizeIndex = 0;
            }
        }

        public void Init()
		{
			// The public setter can store null, in which case Init does nothing.
			if (DataModel == null)
				return;

			// Basic //
			DataModel.ModelType = SegmentationModelTypes.Sensitive;
			// Reloading the list for the type just set also puts PatchSizeIndex back to 0.
			SetPatchSizeUpdate(SegmentationModelTypes.Sensitive);
			DataModel.Stride = 25;
			DataModel.Epochs = 100;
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
