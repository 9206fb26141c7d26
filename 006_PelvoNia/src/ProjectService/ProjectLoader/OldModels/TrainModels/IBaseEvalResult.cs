namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// 평가 결과 데이터 인터페이스
    /// </summary>
    public interface IBaseEvalResult
    {
        /// <summary>
        /// 이미지 명
        /// </summary>
        string ImageName { get; set; }

        /// <summary>
        /// 이미지 경로
        /// </summary>
        string ImagePath { get; set; }

        /// <summary>
        /// 일괄 판정에 사용되는 최대 불량 점수
        /// </summary>
        double MaxScore { get; set; }

        /// <summary>
        /// 불확실성 최대값
        /// </summary>
        double MaxUncertainty { get; set; }
    }
}
