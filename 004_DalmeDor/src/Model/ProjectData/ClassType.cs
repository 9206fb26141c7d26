/*
 * Class kinds in project data: Normal or Unlabeled.
 */
namespace DalmeDor.Model.ProjectData
{
    public enum ClassType
    {
        Normal,
        Unlabeled
    }
}
