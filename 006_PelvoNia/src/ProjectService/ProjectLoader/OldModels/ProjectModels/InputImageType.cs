namespace PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels
{
    /// <summary>
    /// 이미지 입력 형식
    /// </summary>
    public enum InputImageType
    {
        /// <summary>
        /// 싱글 모드
        /// </summary>
        One,

        /// <summary>
        /// 더블 모드
        /// </summary>
        Two,

        /// <summary>
        /// 멀티 모드
        /// </summary>
        Multi
    }
}
