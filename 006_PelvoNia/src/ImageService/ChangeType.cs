namespace PelvoNia.ImageService
{
    /// <summary>
    /// 이미지 변경 유형
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// These have no explicit values, so they are 0, 1 and 2 in declaration order.
        /// </summary>
        ROI,
        CROP,
        RESIZE
    }
}
