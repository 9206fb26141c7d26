/*
 * Image sets for label noise detection: none, all, train-validation, or test.
 */
namespace DalmeDor
{
    public enum LabelNoisySetTypes
    {
        None,
        All,
        TrainVal,
        Test
    }
}
