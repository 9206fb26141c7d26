/*
 * Two ways to combine evaluation filters: AND or OR.
 */
namespace DalmeDor
{
    public enum EvaluateFilterOperatorTypes
    {
        AND,
        OR
    }
}
