namespace PelvoNia.ProjectService.ProjectLoader.Loader
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels;

    /// <summary>
    /// 이전버전의 프로젝트 로더 인터페이스
    /// </summary>
    public interface IOldProjectLoader
    {
        /// <summary>
        /// 프로젝트 전체 경로
        /// </summary>
        string ProjectFullPath { get; set; }

        /// <summary>
        /// 프로젝트 정보를 로드합니다.
        /// </summary>
        ProjectInfoModel LoadOldProjectInfo();
    }
}
