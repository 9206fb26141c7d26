namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    /// <summary>
    /// 도형 유형
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// 직선
        /// </summary>
        Line,

        /// <summary>
        /// 펜
        /// </summary>
        Pen,

        /// <summary>
        /// 사각형
        /// </summary>
        Rect,

        /// <summary>
        /// 타원
        /// </summary>
        Ellipse,

        /// <summary>
        /// 다각형
        /// </summary>
        Poligon
    }
}
