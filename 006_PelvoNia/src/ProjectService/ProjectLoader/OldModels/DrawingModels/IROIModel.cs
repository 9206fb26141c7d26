namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    using System.Windows;

    /// <summary>
    /// ROI 데이터 인터페이스
    /// </summary>
    public interface IROIModel
    {
        /// <summary>
        /// 크기
        /// </summary>
        Size Size { get; set; }

        /// <summary>
        /// 위치
        /// </summary>
        Point Position { get; set; }
    }
}
