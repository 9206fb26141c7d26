/*
 * Image menu commands: delete, export, and clearing set, mask, label, pixel-wise label or tag.
 */
namespace DalmeDor.Model.ProjectData
{
    public enum MenuOrder
    {
        DeleteImage,
        ExportImage,
        ClearSet,
        ClearMask,
        ClearLabel,
        ClearPixelWiseLabel,
        ClearTag
    }
}
