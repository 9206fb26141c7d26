namespace PelvoNia.DrawingService.Shape
{
    /// <summary>
    /// 맵 유형을 설정하고 반환합니다.
    /// </summary>
    public enum MapType
    {
        /// <summary>
        /// 불확실성
        /// </summary>
        Uncertainty,

        /// <summary>
        /// 확률
        /// </summary>
        Probability,

        /// <summary>
        /// 디버깅 시각화
        /// </summary>
        VisualDebug,

        /// <summary>
        /// 불량 점수
        /// </summary>
        DefectScore
    }
}
