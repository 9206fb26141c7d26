namespace DalmeDor.Model.ProjectData
{
    /// <summary>
    /// Image의 TaskRun 상태 Type
    /// </summary>
    public enum RunType
    {
        /// <summary>
        /// 대기
        /// </summary>
        Wait,
        /// <summary>
        /// 시작전 대기
        /// </summary>
        Start,
        /// <summary>
        /// 데이터 프로레싱 중
        /// </summary>
        Processing,
        /// <summary>
        /// 완료
        /// </summary>
        Done,
    }
}
