namespace PelvoNia.ProjectService
{
    using DalmeDor.Model.ProjectData;
    using System.Collections.Generic;

    /// <summary>
    /// 프로젝트 무결성 확인 
    /// </summary>
    public interface IProjectIntegrityService
    {
        /// <summary>
        /// 학습 모델 폴더 경로
        /// </summary>
        #region Properties
         string ModelFolder { get; set; }

        /// <summary>
        /// 프로젝트 이미지 리스트
        /// </summary>
        IList<ImageModel> Images { get; set; }

        /// <summary>
        /// 프로젝트 학습 모델 리스트
        /// </summary>
        IList<TrainDataModel> TrainDataModels { get; set; }

        /// <summary>
        /// 프로젝트 정보 데이터 모델
        /// </summary>
        ProjectInfoModel ProjectInfo { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// 무결성 체크
        /// </summary>
        /// <returns>무결성 정보 모델</returns>
        InvalidIntegrityModel CheckUp();
        #endregion
    }
}
