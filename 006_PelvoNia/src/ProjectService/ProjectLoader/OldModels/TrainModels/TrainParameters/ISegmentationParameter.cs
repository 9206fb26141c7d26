/*
 * Holds the chosen patch size as an integer index, not the size itself.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
	public interface ISegmentationParameter
	{
		int SelectedPatchSizeIndex { get; set; }
	}
}
