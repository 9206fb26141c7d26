namespace DalmeDor.Model.ProjectData
{
    /// <summary>
    /// Train is 0 and the default; Unknown, the error state, is last at 5.
    /// </summary>
    public enum ModeType
    {
        Train, 
        Eval,
        TrainAndEval_Train,
        TrainAndEval_Eval,
        LabelNoise,
        /// <summary>
        /// This is a error state
        /// </summary>
        Unknown
    }
}
