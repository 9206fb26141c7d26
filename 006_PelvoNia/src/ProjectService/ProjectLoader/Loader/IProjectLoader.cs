namespace PelvoNia.ProjectService.ProjectLoader.Loader
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;

    /// <summary>
    /// 현재 프로젝트 로더 인터페이스
    /// </summary>
    public interface IProjectLoader
    {
        /// <summary>
        /// 프로젝트 폴더 경로
        /// </summary>
        string ProjectFolder { get; set; }

        /// <summary>
        /// 프로젝트 파일 명
        /// </summary>
        string ProjectFileName { get; set; }

        /// <summary>
        /// 프로젝트 명
        /// </summary>
        string ProjectName { get; set; }

        /// <summary>
        /// This is get-only, unlike ProjectFolder and ProjectFileName, which can also be set.
        /// </summary>
        string ProjectFullPath { get; }

        /// <summary>
        /// 프로젝트를 로딩한다.
        /// </summary>
        ProjectDataModel LoadProject();
    }
}
