namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    using System.Windows;
    using System.Windows.Ink;

    /// <summary>
    /// 도형 데이터 인터페이스
    /// </summary>
    public interface IShapeData
    {
        /// <summary>
        /// 클래스 인덱스
        /// </summary>
        int Num { get; set; }

        /// <summary>
        /// 도형
        /// </summary>
        ShapeType ToolType { get; set; }

        /// <summary>
        /// 포인트 리스트
        /// </summary>
        StrokeCollection PointList { get; set; }

        /// <summary>
        /// 라인 두께
        /// </summary>
        double LineWeight { get; set; }

        /// <summary>
        /// 포지션
        /// </summary>
        Point Position { get; set; }

        /// <summary>
        /// 크기
        /// </summary>
        Size Size { get; set; }

        /// <summary>
        /// 도형 모델
        /// </summary>
        ShapeModel Shape { get; set; }
    }
}
