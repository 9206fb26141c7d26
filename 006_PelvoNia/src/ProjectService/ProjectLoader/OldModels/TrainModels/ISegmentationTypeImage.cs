/*
 * Declares nothing beyond ILabelTypeImage; implementing it only marks a type.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public interface ISegmentationTypeImage : ILabelTypeImage
    {
    }
}
