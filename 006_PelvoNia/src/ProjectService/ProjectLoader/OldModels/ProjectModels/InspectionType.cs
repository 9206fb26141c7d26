namespace PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels
{
    /// <summary>
    /// 모델 검사 유형
    /// </summary>
    public enum InspectionType
    {
        /// <summary>
        /// 분할
        /// </summary>
        Segmentation,

        /// <summary>
        /// 분류
        /// </summary>
        Classification,

        /// <summary>
        /// 객체 검출
        /// </summary>
        Detection,

        /// <summary>
        /// ModelDataLoader corrects the model type only for projects of this inspection type.
        /// </summary>
        Sensitivity
    }
}
