/*
 * Enumerates learning types; Beginning comes first, so it is the default.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
	public enum LearningType
	{
		Beginning,
		Continuous
	}
}
