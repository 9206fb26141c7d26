// Stand-in for OxyPlot.Wpf's renderer: draws what an OxyPlot.Core PlotModel renders (lines, polygons, text, clips)
// onto a WPF DrawingContext; ellipses and rectangles come through the base class as polygons.
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    internal class RenderContext : RenderContextBase
    {
        private readonly DrawingContext _dc;
        private int _clipCount;

        public RenderContext(DrawingContext dc)
        {
            _dc = dc;
        }

        public override int ClipCount => _clipCount;

        internal static Brush ToBrush(OxyColor c) => c.IsInvisible() ? null : new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B));

        private static Pen ToPen(OxyColor c, double thickness, double[] dashArray)
        {
            if (c.IsInvisible() || thickness <= 0)
                return null;
            var pen = new Pen(ToBrush(c), thickness);
            if (dashArray != null)
                pen.DashStyle = new DashStyle(dashArray, 0);
            return pen;
        }

        private void DrawPoints(IList<ScreenPoint> points, bool closed, Brush fill, Pen pen)
        {
            if (points.Count < 2 || (fill == null && pen == null))
                return;
            var geometry = new StreamGeometry();
            using (var g = geometry.Open())
            {
                g.BeginFigure(new Point(points[0].X, points[0].Y), fill != null, closed);
                for (int i = 1; i < points.Count; i++)
                    g.LineTo(new Point(points[i].X, points[i].Y), true, false);
            }
            _dc.DrawGeometry(fill, pen, geometry);
        }

        /// <summary>
        /// edgeRenderingMode and lineJoin are ignored, so lines keep WPF's default anti-aliasing
        /// and miter joins; OxyPlot's WPF renderer applies both.
        /// </summary>
        public override void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin)
        {
            DrawPoints(points, false, null, ToPen(stroke, thickness, dashArray));
        }

        /// <summary>
        /// Polygons drop edge mode and line join in the same way.
        /// </summary>
        public override void DrawPolygon(IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin)
        {
            DrawPoints(points, true, ToBrush(fill), ToPen(stroke, thickness, dashArray));
        }

        private static FormattedText Format(string text, string fontFamily, double fontSize, double fontWeight, Brush brush)
        {
            var weight = fontWeight >= 1 && fontWeight <= 999 ? FontWeight.FromOpenTypeWeight((int)fontWeight) : System.Windows.FontWeights.Normal;
            var typeface = new Typeface(new FontFamily(fontFamily ?? "Segoe UI"), FontStyles.Normal, weight, FontStretches.Normal);
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface,
                fontSize > 0 ? fontSize : 12, brush ?? Brushes.Black, 1.0);
        }

        public override void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight, double rotation,
            HorizontalAlignment halign, VerticalAlignment valign, OxySize? maxSize)
        {
            var brush = ToBrush(fill);
            if (brush == null || string.IsNullOrEmpty(text))
                return;
            var ft = Format(text, fontFamily, fontSize, fontWeight, brush);
            if (maxSize.HasValue)
            {
                ft.MaxTextWidth = maxSize.Value.Width;
                ft.MaxTextHeight = maxSize.Value.Height;
            }
            double dx = halign == HorizontalAlignment.Center ? -ft.Width / 2 : halign == HorizontalAlignment.Right ? -ft.Width : 0;
            double dy = valign == VerticalAlignment.Middle ? -ft.Height / 2 : valign == VerticalAlignment.Bottom ? -ft.Height : 0;
            _dc.PushTransform(new TranslateTransform(p.X, p.Y));
            _dc.PushTransform(new RotateTransform(rotation));
            _dc.DrawText(ft, new Point(dx, dy));
            _dc.Pop();
            _dc.Pop();
        }

        public override OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight)
        {
            if (string.IsNullOrEmpty(text))
                return OxySize.Empty;
            var ft = Format(text, fontFamily, fontSize, fontWeight, null);
            return new OxySize(ft.Width, ft.Height);
        }

        public override void PushClip(OxyRect clippingRectangle)
        {
            _dc.PushClip(new RectangleGeometry(new Rect(clippingRectangle.Left, clippingRectangle.Top, clippingRectangle.Width, clippingRectangle.Height)));
            _clipCount++;
        }

        public override void PopClip()
        {
            _dc.Pop();
            _clipCount--;
        }
    }
}
