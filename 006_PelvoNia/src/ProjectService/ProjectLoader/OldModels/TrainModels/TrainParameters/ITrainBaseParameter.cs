/*
 * Declares the base training settings, mostly integers: validation ratio, stride, iteration,
 * epoch, capacity index, selection count and patience.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
	public interface ITrainBaseParameter
	{
		ModelType ModelType { get; set; }
		int ValidationRatio { get; set; }
		int Stride { get; set; }
		int Iteration { get; set; }
		LearningType LearningType { get; set; }
		int Epoch { get; set; }
		int SelectedNetworkCapacityIndex { get; set; }
		int ModelSelectionCount { get; set; }
		int Patience { get; set; }
		/// <summary>
		/// Typed double, unlike the integer Epoch above.
		/// </summary>
		double MinEpoch { get; set; }
	}
}
