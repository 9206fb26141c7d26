/*
 * Training progress states: start, image loading, run, checkpoint, model save, end, error,
 * completion, info and Tsne runs.
 */
namespace DalmeDor
{
    public enum TrainStateTypes
    {
        START,
        TRAIN_IMAGELOAD,
        VALIDATION_IMAGELOAD,
        RUN,
        CHECKPOINT,
        MODELSAVE,
        END,
        ERROR,
        COMPLETED,
        INFO,
        RUN_TSNE
    }
}
