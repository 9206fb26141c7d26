/*
 * Image augmentation kinds in the older training model, covering flips, rotations, tone changes,
 * crop, sharpen, blur, noise, distortion and occlusion.
 */
namespace DalmeDor.Model.OldData.TrainModels
{
    public enum AugmentationType
    {
        LRflip,
        UDflip,
        Rot90,
        Contrast,        
        Brightness,
        Crop,                
        Sharpen,         
        Blur,
        Colorwise,
        Gradation,
        Distortion,
        Rotation,
        Noise,
        Occlusion
    }
}
