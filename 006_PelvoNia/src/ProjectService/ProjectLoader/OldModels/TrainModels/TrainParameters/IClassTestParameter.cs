/*
 * Declares a single settable TrainContinuousModel property named TrainContinuous.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
	public interface IClassTestParameter
	{
		TrainContinuousModel TrainContinuous { get; set; }
	}
}
