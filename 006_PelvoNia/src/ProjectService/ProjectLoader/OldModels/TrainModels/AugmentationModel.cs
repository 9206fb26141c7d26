/*
 * Augmentation switches for training, one bool per operation, all false by default.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class AugmentationModel
    {
        public bool LRflip { get; set; }
        public bool UDflip { get; set; }
        public bool Rot90 { get; set; }
        /// <summary>
        /// Rotation, Rot90 and Occlusion each have a separate IsEnabled flag beside the on/off
        /// flag.
        /// </summary>
        public bool Rot90IsEnabled { get; set; }
        public bool ZoomIn { get; set; }
        public bool Colorwise { get; set; }
        public bool Gradation { get; set; }
        public bool Distortion { get; set; }
        public bool Rotation { get; set; }
        public bool RotationIsEnabled { get; set; }
        public bool Occlusion { get; set; }
        public bool OcclusionIsEnabled { get; set; }
        public bool Blur { get; set; }
        /// <summary>
        /// Blur, Sharpen, Brightness, Contrast and Noise each pair their flag with an
        /// AugmentationLevelModel. These stay null until assigned.
        /// </summary>
        public AugmentationLevelModel BlurAugLevel { get; set; }
        public bool Sharpen { get; set; }
        public AugmentationLevelModel SharpenAugLevel { get; set; }
        public bool Brightness { get; set; }
        public AugmentationLevelModel BrightnessAugLevel { get; set; }
        public bool Contrast { get; set; }
        public AugmentationLevelModel ContrastAugLevel { get; set; }
        public bool Noise { get; set; }
        public AugmentationLevelModel NoiseAugLevel { get; set; }
    }
}
