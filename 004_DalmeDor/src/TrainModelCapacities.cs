/*
 * Training model capacity choices: Small, Normal, Large, ExtraLarge or Advanced.
 */
namespace DalmeDor
{
    public enum TrainModelCapacities
    {
        Small,
        Normal,
        Large,
        ExtraLarge,
        Advanced,
    }
}
