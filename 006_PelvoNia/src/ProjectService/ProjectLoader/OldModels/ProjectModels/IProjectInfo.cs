namespace PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels
{
    using System;

    /// <summary>
    /// 프로젝트 정보
    /// </summary>
    public interface IProjectInfo
    {
        /// <summary>
        /// 리비전 정보
        /// </summary>
        string Version { get; set; }

        /// <summary>
        /// 프로젝트 유형
        /// </summary>
        ProjectType ProjectType { get; set; }
        /// <summary>
        /// This is the inspection type of the project, alongside its ProjectType.
        /// </summary>
        InspectionType InspectionType { get; set; }
        /// <summary>
        /// One, Two and Multi match the One, Two and Multi prefixes of the ProjectType names.
        /// </summary>
        InputImageType InputImageType { get; set; }

        /// <summary>
        /// 프로젝트 명
        /// </summary>
        string ProjectName { get; set; }

        /// <summary>
        /// 프로젝트 파일 경로
        /// </summary>
        string ProjectFolder { get; set; }

        /// <summary>
        /// 프로젝트 파일명
        /// </summary>
        string ProjectFileName { get; set; }

        /// <summary>
        /// 최신 수정일
        /// </summary>
        DateTime LatestDate { get; set; }
    }
}
