namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    using System.Windows;

    /// <summary>
    /// 도형의 인터페이스
    /// </summary>
    public interface IShape
    {
        /// <summary>
        /// 클래스 식별자
        /// </summary>
        string ClassUUID { get; set; }

        /// <summary>
        /// 색상
        /// </summary>
        string Color { get; set; }

        /// <summary>
        /// 도형 명
        /// </summary>
        string Shape { get; set; }

        /// <summary>
        /// 클래스 명
        /// </summary>
        int Class { get; set; }

        /// <summary>
        /// 도형 라인을 그리는 두께
        /// </summary>
        double StrokeThickness { get; set; }

        /// <summary>
        /// 다각형을 그리는 꼭짓점 좌표들
        /// </summary>
        Point[] Points { get; set; }
    }
}
