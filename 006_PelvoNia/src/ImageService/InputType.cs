namespace PelvoNia.ImageService
{
    /// <summary>
    /// 입력 유형
    /// </summary>
    public enum InputType
    {
        /// <summary>
        /// Single is 0 and Multi is 1, following declaration order.
        /// </summary>
        Single,
        Multi
    }
}
