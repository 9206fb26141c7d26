namespace PelvoNia.Interfaces
{
    /// <summary>
    /// 리사이즈 비율 지정 값
    /// </summary>
    public enum ResizeRatioTarget
    {
        /// <summary>
        /// These have no explicit values, so they are 0, 1 and 2 in declaration order.
        /// </summary>
        Equal,
        Width,
        Height
    }
}
