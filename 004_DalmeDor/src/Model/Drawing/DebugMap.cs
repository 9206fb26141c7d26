/*
 * Draws a stored image in place of ink. When the stroke has exactly two stylus points and
 * GetImageData has supplied an image, DrawCore stretches that image over the rectangle spanned by
 * the two points at 30% opacity; otherwise it renders nothing.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;

namespace DalmeDor.Model.Drawing
{
    public class DebugMap : Stroke
    {
        // Methods
        public DebugMap(StylusPointCollection pts) : base(pts)
        {
            this.StylusPoints = pts;
        }
        private ImageSource debugData = null;

        public void GetImageData(ImageSource data)
        {
            this.debugData = data;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            if (this.StylusPoints.Count == 2 && this.debugData != null)
            {
                // The two points can be any pair of opposite corners, because Rect(Point, Point)
                // builds the smallest rectangle that holds both.
                Rect rect = new Rect((Point)this.StylusPoints[0], (Point)this.StylusPoints[1]);
                drawingContext.PushOpacity(0.3);
                drawingContext.DrawImage(this.debugData, rect);
            }
        }
    }
}
