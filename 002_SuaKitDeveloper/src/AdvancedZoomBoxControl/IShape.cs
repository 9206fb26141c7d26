using System.Windows.Media;

namespace AdvancedZoomBoxControl
{
    /// <summary>
    /// ShapeType travels with each shape as given by its constructor, so callers can switch on it
    /// without testing the concrete class.
    /// </summary>
    public enum ShapeTypes
    {
        Line,
        Polyline,
        Rectangle,
        Ellipse,
        Polygon
    }

    /// <summary>
    /// A shape drawn over the zoom box image: its outline as a geometry in image pixels.
    /// </summary>
    public interface IShape
    {
        ShapeTypes ShapeType { get; }
        Geometry Geometry { get; }
        Brush Stroke { get; }
        /// <summary>
        /// Null for the line, polyline, rectangle and ellipse shapes built here; only polygons and
        /// RectangleProperty pass a fill.
        /// </summary>
        Brush Fill { get; }
        double StrokeThickness { get; }
    }
}
