/*
 * Draws a square outline around one point on an ink canvas with a multicolor gradient pen 3 units
 * wide. The square reaches threshold units each way from the point, so its side is twice the
 * threshold. ChangeCenterPoint moves the point in place, and ChangeThreshold resizes the square
 * and reassigns the points to repaint.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;


namespace PelvoNia.DrawingService.Shape
{
    public class MagicRect : Stroke
    {
        double threshold;
        Pen pen;

        /// <summary>
        /// Builds the gradient pen once here.
        /// </summary>
        public MagicRect(StylusPointCollection pts, double sizeThreshold) : base(pts)
        {
            threshold = sizeThreshold;
            pen = new Pen(GetPenBrush(), 3);
            StylusPoints = pts;
        }

        /// <summary>
        /// Draws only with exactly one point. Example: point (50,40) with threshold 10 gives a
        /// square from (40,30) to (60,50).
        /// </summary>
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            if (StylusPoints.Count != 1)
            {
                return;
            }

            var leftPoint = new Point(StylusPoints[0].X - threshold, StylusPoints[0].Y - threshold);
            var rightPoint = new Point(StylusPoints[0].X + threshold, StylusPoints[0].Y + threshold);
            Rect rectangle = new Rect(leftPoint, rightPoint);
            drawingContext.DrawRectangle(null, pen, rectangle);
        }

        /// <summary>
        /// Six stops spaced 0.2 apart. With the default start and end points of a
        /// LinearGradientBrush, the colors run diagonally across the outline's bounds.
        /// </summary>
        Brush GetPenBrush()
        {
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.GradientStops = new GradientStopCollection();
            GradientStop gradientStop01 = new GradientStop((Color)ColorConverter.ConvertFromString("#FF5555"), 0.0);
            GradientStop gradientStop02 = new GradientStop((Color)ColorConverter.ConvertFromString("#FFFF55"), 0.2);
            GradientStop gradientStop03 = new GradientStop((Color)ColorConverter.ConvertFromString("#55FFFF"), 0.4);
            GradientStop gradientStop04 = new GradientStop((Color)ColorConverter.ConvertFromString("#FF55FF"), 0.6);
            GradientStop gradientStop05 = new GradientStop((Color)ColorConverter.ConvertFromString("#5555FF"), 0.8);
            GradientStop gradientStop06 = new GradientStop((Color)ColorConverter.ConvertFromString("#55FF55"), 1.0);
            brush.GradientStops.Add(gradientStop01);
            brush.GradientStops.Add(gradientStop02);
            brush.GradientStops.Add(gradientStop03);
            brush.GradientStops.Add(gradientStop04);
            brush.GradientStops.Add(gradientStop05);
            brush.GradientStops.Add(gradientStop06);
            return brush;
        }

        public void ChangeCenterPoint(StylusPoint pnt)
        {
            StylusPoints[0] = pnt;
        }

        /// <summary>
        /// Reassigning StylusPoints to itself invalidates the stroke, so it repaints with the new
        /// size.
        /// </summary>
        public void ChangeThreshold(double val)
        {
            threshold = val;
            StylusPoints = StylusPoints;
        }
    }
}
