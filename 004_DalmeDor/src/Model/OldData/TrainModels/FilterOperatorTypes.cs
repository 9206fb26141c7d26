/*
 * Filter combination operators in the older model: AND or OR.
 */
namespace DalmeDor.Model.OldData.TrainModels
{
    public enum FilterOperatorTypes
    {
        AND,
        OR
    }
}
