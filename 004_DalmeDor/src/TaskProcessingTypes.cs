/*
 * Task kinds, labelled by TaskItemHeaderProcessingTypeStringConverter: train, evaluate,
 * train-then-evaluate, noise detection.
 */
namespace DalmeDor
{
    public enum TaskProcessingTypes
    {
        Train,
        Evaluate,
        TrainAndAfterEvaluate,
        LabelNoiseDetection,
    }
}
