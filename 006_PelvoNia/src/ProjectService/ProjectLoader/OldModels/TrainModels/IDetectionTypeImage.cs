/*
 * Adds no members to ILabelTypeImage, so it serves only as a type tag.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public interface IDetectionTypeImage : ILabelTypeImage
    {
    }
}
