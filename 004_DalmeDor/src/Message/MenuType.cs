/*
 * Menu commands carried in messages: copy project, save all, close project.
 */
namespace DalmeDor.Message
{
    public enum MenuType
    {
        CopyProject,
        SaveAll,
        CloseProject,
    }
}
