/*
 * Defines an ink stroke that draws a dashed dark-orange rectangle between its first two stylus
 * points; moving its last point resizes the rectangle.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace PelvoNia.DrawingService.Shape
{
    public class SelectRect : Stroke
    {
        private Pen pen;
        public SelectRect(StylusPointCollection pts) : base(pts)
        {
            StylusPoints = pts;
            pen = new Pen();
            pen.Brush = Brushes.DarkOrange;
            pen.DashStyle = DashStyles.Dash;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            // Rect accepts opposite corners in either order; at least two points are needed.
            Rect rect = new Rect((Point) StylusPoints[0], (Point) StylusPoints[1]);
            drawingContext.DrawRectangle(null, pen, rect);
        }

        /// <summary>
        /// With exactly two points, this moves the corner opposite the first.
        /// </summary>
        public void ChangedEndPoint(StylusPoint newPoint)
        {
            StylusPoints[StylusPoints.Count - 1] = newPoint;
        }
    }
}
