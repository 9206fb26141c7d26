/*
 * Settings for one leveled augmentation: a current min and max, outer min and max bounds,
 * frequency, level and noise intensity. None have defaults, so all start at zero.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class AugmentationLevelModel
    {
        public string Title { get; set; }
        public double CurrentMinValue { get; set; }
        public double CurrentMaxValue { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double Frequency { get; set; }
        public double LevelValue { get; set; }
        public double NoiseIntensity { get; set; }
    }
}
