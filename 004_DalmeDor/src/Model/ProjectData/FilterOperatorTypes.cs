/*
 * Filter combination operators for project data: AND or OR.
 */
namespace DalmeDor.Model.ProjectData
{
    public enum FilterOperatorTypes
    {
        AND,
        OR
    }
}
