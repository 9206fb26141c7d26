/*
 * Summary of a continued training run: model name, creation date, counts, time text and best loss
 * and epoch.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class TrainContinuousModel : ITrainContinuous
    {
        public string ModelName { get; set; }
        public string CreationDate { get; set; }
        public int TrainCount { get; set; } = 0;
        public int TestCount { get; set; } = 0;
        public string TrainTimeString { get; set; }
        /// <summary>
        /// Starts at double.MaxValue, above any finite loss value.
        /// </summary>
        public double BestLoss { get; set; } = double.MaxValue;
        public double BestEpoch { get; set; } = 0;
    }
}
