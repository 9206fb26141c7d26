/*
 * Declares one integer Perplexity setting for the feature visualizer.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
	public interface IFeatureVisualizerParameter
	{
		int Perplexity { get; set; }
	}
}
