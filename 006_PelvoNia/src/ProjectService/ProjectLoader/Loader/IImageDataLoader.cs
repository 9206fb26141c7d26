namespace PelvoNia.ProjectService.ProjectLoader.Loader
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;
    using System.Collections.Generic;

    /// <summary>
    /// 프로젝트 이미지에 대한 로더 인터페이스
    /// </summary>
    public interface IImageDataLoader
    {
        /// <summary>
        /// This is the folder that holds the project's image files.
        /// </summary>
        string ParentImageFolder { get; set; }

        /// <summary>
        /// This is the temporary image location used by SyncTempImages.
        /// </summary>
        string TempImagePath { get; set; }

        /// <summary>
        /// 클래스 모델 리스트
        /// </summary>
        IList<ClassBaseModel> ClassList { get; set; }

        /// <summary>
        /// 프로젝트 이미지 마이그레이션 
        /// </summary>
        void MigrationImages();

        /// <summary>
        /// 이미지 리스토어
        /// </summary>
        /// <param name="groupCount">이미지 그룹 수</param>
        void RestoreGroupImages(int groupCount);

        /// <summary>
        /// 임시이미지 동기화
        /// </summary>
        void SyncTempImages();
    }
}
