/*
 * Enumerates model types; Unknown is last, so the default value is Dolphin.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
	public enum ModelType
	{
		Dolphin,
		Dragon,
		Sensitive,
		Contextual,
		Unknown
	}
}
