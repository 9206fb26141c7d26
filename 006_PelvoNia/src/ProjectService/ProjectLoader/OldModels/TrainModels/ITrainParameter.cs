/*
 * Bundles three settable model objects (augmentation, training parameters and trained info) so
 * that one implementing object carries them all.
 */
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters;
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainModels;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
	public interface ITrainParameter
	{
		AugmentationModel Augmentation { get; set; }
		TrainParameterModel TrainParameter { get; set; }
		TrainedInfoModel TrainedInfo { get; set; }
	}
}
