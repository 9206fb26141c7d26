/*
 * Enumerates an image's use; None comes first, so it is the default value.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
	public enum ImageUseType
	{
		None,
		Train,
		Test,
		Validation,
	}
}
