namespace DalmeDor
{
    /// <summary>
    /// COMPLETE is 0, so a default value reads as completed, not running.
    /// </summary>
    public enum EvaluateStateTypes
    {
        /// <summary>
        /// No processing.
        /// </summary>
        COMPLETE,

        /// <summary>
        /// 현재 작업 수행중.
        /// </summary>
        RUN,

        /// <summary>
        /// 작업이 잘못 되었을때 표시
        /// </summary>
        ERROR
    }
}
