namespace DalmeDor
{
    /// <summary>
    /// The header converter tests only Train; every other member yields an evaluate label.
    /// </summary>
    public enum TaskAfterEvaluateProcessingTypes
    {
        None,
        Train,
        Evaluate,//If there are any images after training has been completed   
        TrainAndInstantEvaluate//즉시 평가
    }
}
