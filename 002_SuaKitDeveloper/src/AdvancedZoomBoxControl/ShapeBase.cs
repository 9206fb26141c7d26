/*
 * Shapes for the zoom box are built as immutable records. Each subclass turns its own coordinates
 * into a WPF Geometry in image pixels and passes it to the ShapeBase constructor, together with
 * type, stroke, fill and thickness; the constructor only stores them. Shapes made of straight
 * lines share PathOf to turn a point list into one path figure. Line, polyline, rectangle and
 * ellipse shapes pass a null fill, so only PolygonShape and RectangleProperty can be filled. The
 * type argument is stored as given and is not checked against the subclass.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace AdvancedZoomBoxControl
{
    public abstract class ShapeBase : IShape
    {
        public ShapeTypes ShapeType { get; }
        public Geometry Geometry { get; }
        public Brush Stroke { get; }
        public Brush Fill { get; }
        public double StrokeThickness { get; }

        protected ShapeBase(ShapeTypes type, double strokeThickness, Brush stroke, Brush fill, Geometry geometry)
        {
            ShapeType = type;
            StrokeThickness = strokeThickness;
            Stroke = stroke;
            Fill = fill;
            Geometry = geometry;
        }

        /// <summary>
        /// Builds one figure that starts at the first point and adds a stroked line segment to each
        /// later point. With closed set to true, the last point is joined back to the first, so
        /// three points give a triangle. The list needs at least one point.
        /// </summary>
        protected static Geometry PathOf(IList<Point> points, bool closed)
        {
            var figure = new PathFigure(points[0], points.Skip(1).Select(p => (PathSegment)new LineSegment(p, true)), closed);
            return new PathGeometry(new[] { figure });
        }
    }

    public class LineShape : ShapeBase
    {
        public LineShape(ShapeTypes type, double strokeThickness, Brush stroke, double x1, double y1, double x2, double y2)
            : base(type, strokeThickness, stroke, null, new LineGeometry(new Point(x1, y1), new Point(x2, y2))) { }
    }

    public class PolylineShape : ShapeBase
    {
        public PolylineShape(ShapeTypes type, double strokeThickness, Brush stroke, List<Point> points)
            : base(type, strokeThickness, stroke, null, PathOf(points, false)) { }
    }

    public class RectangleShape : ShapeBase
    {
        public RectangleShape(ShapeTypes type, double strokeThickness, Brush stroke, List<Point> points, double x, double y, double width, double height)
            : base(type, strokeThickness, stroke, null, new RectangleGeometry(new Rect(x, y, width, height))) { }
    }

    /// <summary>(x, y) is the centre, width/height the radii.</summary>
    public class EllipseShape : ShapeBase
    {
        public EllipseShape(ShapeTypes type, double strokeThickness, Brush stroke, double x, double y, double radiusX, double radiusY)
            : base(type, strokeThickness, stroke, null, new EllipseGeometry(new Point(x, y), radiusX, radiusY)) { }
    }

    public class PolygonShape : ShapeBase
    {
        /// <summary>
        /// Every point is shifted by the offset before the closed path is built, e.g. (10, 5) with
        /// offset (100, 50) becomes (110, 55).
        /// </summary>
        public PolygonShape(ShapeTypes type, double strokeThickness, Brush stroke, Brush fill, double offsetX, double offsetY, List<Point> points)
            : base(type, strokeThickness, stroke, fill,
                   PathOf(points.Select(p => new Point(p.X + offsetX, p.Y + offsetY)).ToList(), true)) { }
    }

    /// <summary>A rectangle (crop area) drawn over the image.</summary>
    public class RectangleProperty : ShapeBase
    {
        /// <summary>
        /// The type is always Rectangle and the stroke thickness is fixed at 1.0; only the brushes
        /// and the rectangle come from the caller.
        /// </summary>
        public RectangleProperty(double x, double y, double width, double height, Brush stroke, Brush fill)
            : base(ShapeTypes.Rectangle, 1.0, stroke, fill, new RectangleGeometry(new Rect(x, y, width, height))) { }
    }

    public class EllipseProperty { }

    public class PolygonProperty { }

    public class LineProperty { }

    public class PolylineProperty { }
}
