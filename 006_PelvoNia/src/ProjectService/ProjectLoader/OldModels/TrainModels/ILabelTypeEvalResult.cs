namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;
    using System.Collections.Generic;

    /// <summary>
    /// Segmentation, OneClassSegmentaion 모드의 평가 결과
    /// </summary>
    public interface ILabelTypeEvalResult
    {
        /// <summary>
        /// 사용자가 정의한 라벨 값
        /// </summary>
        List<LabelModel> LabeledList
        {
            // User labels and predicted labels share the LabelModel type, so they can be compared
            // item by item.
            get;
            set;
        }

        /// <summary>
        /// 모델이 예측한 라벨 값
        /// </summary>
        List<LabelModel> PredictedLabelList
        {
            get;
            set;
        }
    }
}
