/*
 * Declares properties describing a training run: model name, creation date and train time as
 * strings, image counts, and best loss and epoch.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
	public interface ITrainContinuous
	{
		string ModelName { get; set; }
		string CreationDate { get; set; }
		int TrainCount { get; set; }
		int TestCount { get; set; }
		string TrainTimeString { get; set; }
		double BestLoss { get; set; }
		double BestEpoch { get; set; }
	}
}
