namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;
    using System.Collections.Generic;

    /// <summary>
    /// 라벨 값이 다수의 결과로 나오는 모드(Segmentation,OneClassSegmentaion)에서 이미지
    /// </summary>
    public interface ILabelTypeImage : IImageBase
    {
        /// <summary>
        /// 사용자가 정의한 라벨 값
        /// </summary>
        List<LabelModel> UserLabelList
        {
            get;
            set;
        }

        /// <summary>
        /// AI가 예측한 라벨 값
        /// </summary>
        List<LabelModel> PredictedLabelList
        {
            get;
            set;
        }

        /// <summary>
        /// 학습에 사용하지 않을 마스킹할 이미지 목록
        /// </summary>
        List<MaskModel> MaskList
        {
            get;
            set;
        }

        /// <summary>
        /// 이미지의 ROI 데이터
        /// </summary>
        ROIModel ROI
        {
            get;
            set;
        }

        /// <summary>
        /// 이미지의 Crop 데이터
        /// </summary>
        ROIModel CROP
        {
            // CROP uses the same ROIModel type as ROI but is a separate value.
            get;
            set;
        }

        /// <summary>
        /// ROI 설정 여부
        /// </summary>
        bool IsSetROI
        {
            // Whether an ROI applies is recorded by this flag, separately from the ROI property
            // itself.
            get;
            set;
        }
    }
}
