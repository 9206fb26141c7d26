namespace PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// 프로젝트 유형
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ProjectType
    {
        /// <summary>
        /// 싱글 입력 분할 모드
        /// </summary>
        OneSegmentation,

        /// <summary>
        /// 싱글 입력 분류 모드
        /// </summary>
        OneClassification,
        /// <summary>
        /// ProjectType is serialized by name through StringEnumConverter, so renaming a member
        /// breaks reading JSON that holds the old name.
        /// </summary>
        OneDetection,

        /// <summary>
        /// 더블 입력 분할 모드
        /// </summary>
        TwoSegmentation,

        /// <summary>
        /// 더블 입력 분류 모드
        /// </summary>
        TwoClassification,

        /// <summary>
        /// 멀티 입력 분할 모드
        /// </summary>
        MultiSegmentation,

        /// <summary>
        /// 멀티 입력 분류 모드
        /// </summary>
        MultiClassification,
        /// <summary>
        /// These are the one-class modes that IOneClassLearningTrainParameter's thresholds apply
        /// to.
        /// </summary>
        OneClassSegmentation,
        OneClassClassification
    }
}
