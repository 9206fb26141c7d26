namespace PelvoNia.ImageService
{
    /// <summary>
    /// 뷰 유형
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// These have no explicit values, so they are 0, 1 and 2 in declaration order.
        /// </summary>
        Main,
        VL,
        FV
    }
}
