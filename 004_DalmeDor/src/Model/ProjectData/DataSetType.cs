/*
 * Data set selections: TrainVal, Test or All.
 */
namespace DalmeDor.Model.ProjectData
{
    public enum DataSetType
    {
        TrainVal, Test, All
    }
}
