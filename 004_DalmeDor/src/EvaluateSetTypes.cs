/*
 * Image set choices for evaluation: all, train, test, or train with validation.
 */
namespace DalmeDor
{
    public enum EvaluateSetTypes
    {
        ALL,
        Train,
        Test,
        TrainWithValidation
    }
}
