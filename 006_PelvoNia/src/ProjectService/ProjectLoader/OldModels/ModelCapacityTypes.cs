namespace PelvoNia.ProjectService.ProjectLoader.OldModels
{
    /// <summary>
    /// 모델 용량 형
    /// </summary>
    public enum ModelCapacityTypes
    {
        /// <summary>
        /// SMALL
        /// </summary>
        Small,

        /// <summary>
        /// Normal
        /// </summary>
        Normal,

        /// <summary>
        /// Large
        /// </summary>
        Large,

        /// <summary>
        /// Extra Large
        /// </summary>
        Extra_Large
    }
}
