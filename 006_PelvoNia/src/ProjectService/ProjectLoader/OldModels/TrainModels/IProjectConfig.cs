namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels;

    /// <summary>
    /// 프로젝트 설정 인터페이스
    /// </summary>
    public interface IProjectConfig {
        /// <summary>
        /// Multi 모드에서 그룹의 수
        /// </summary>
        int ImageGroupCount { get; set; }
        /// <summary>
        /// 이미지 최대 사이즈
        /// </summary>
        int ImageMaxWidth { get; set; }
        /// <summary>
        /// This is the maximum height and pairs with ImageMaxWidth, whose summary covers both.
        /// </summary>
        int ImageMaxHeight { get; set; }

        /// <summary>
        /// 이미지의 채널
        /// </summary>
        int ImageChannel { get; set; }

        /// <summary>
        /// 모델 용량 여부를 사용
        /// </summary>
        bool IsModelCapacitySelected { get; set; }

        /// <summary>
        /// 모델 용량 형
        /// </summary>
        ModelCapacityTypes ModelCapacityType { get; set; }

        
    }
}
