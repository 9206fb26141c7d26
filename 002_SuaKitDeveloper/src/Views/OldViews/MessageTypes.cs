/*
 * Collects the enums for messages passed between views, and for inspection, input image and train
 * states.
 */
namespace CyteVel.Views.OldViews
{
    public enum BaseTabMessageType
    {
        ClassPopup,
        GetSelectedItems
    }
    public enum FilterMessageType
    {
        OnAddFilter,
    }

    public enum InspectionType
    {
        Segmentation,
        Classification,
        Detection,
    }

    public enum InputImageType {  One, Two , Multi }

    public enum TabMessageType
    {
        OnChangedTab
    }

    public enum TestMessageType
    {
        TestCompleted
    }

    public enum TestTabMessageType
    {
        ReportPopup,
        ModelPopup,
        ChangeTab,
        ModelDeleted
    }

    public enum TrainMessageType
    {
        StartTrain,
        TrainCompleted,
        NotifyTrainCompleted,
        ShowTrainWindow
    }
    /// <summary>
    /// Shares START through COMPLETED with TestStateType in the evaluator file, but inserts two
    /// image-load states after START. The shared names therefore have different numbers: RUN is 1
    /// in TestStateType and 3 here, and COMPLETED is 6 there and 8 here, so cast by name, not by
    /// value.
    /// </summary>
    public enum TrainStateType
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
        RUN_TSNE,
    }

    public enum TrainTabMessageType
    {
        ModelDeleted
    }
}
