/*
 * Commands of a further menu, from column editing, automatic and file-name set assignment, mask
 * and label import, to export, project copy or change, and settings.
 */
namespace DalmeDor.Model.ProjectData
{
    public enum MoreMenuType
    {
        EditColumn,
        AutoSet,
        SetByFileName,
        ImportMask,
        ImportLabel,
        LabelingByFileName,
        ExportAll,
        ExportCsv,
        VisualLabeler,
        CopyProject,
        ChangeProject,
        AdvancedSettings,
    }
}
