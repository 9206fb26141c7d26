using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// OneClassification TwoClassification MultiClassification 모드에서 평가 결과 이미지모델
    /// </summary>
    public interface IClassificationTypeEvalResult
    {
        /// <summary>
        /// 확률맵
        /// </summary>
        List<double> ProbMap { get; set; }

        /// <summary>
        /// 사용자가 지정한 라벨
        /// </summary>
        ClassBaseModel LabeledClass { get; set; }

        /// <summary>
        /// AI가 예측한 라벨
        /// </summary>
        ClassBaseModel PredictedClass { get; set; }

        /// <summary>
        /// 불확실성 맵
        /// </summary>
        List<double> UncertaintyMap { get; set; }

    }
}
