/*
 * Result graph kinds: Uncertainty or Probability.
 */
namespace DalmeDor
{
    public enum ResultGraphType
    {
        Uncertainty,
        Probability
    }
}
