/*
 * Builds WPF pens from a color string, a thickness and a dash style, and builds mask pens whose
 * stroke is a tiled two-layer pattern. Callers reach the class through one lazily created
 * instance, and GetCustomizedPen keeps the latest custom dash pattern in a field of that shared
 * instance. Every call returns a new Pen.
 */
using System.Windows;
using System.Windows.Media;

namespace PelvoNia.DrawingService.Helper
{
    public class PenHelper
    {
        /// <summary>
        /// Selects the dash pattern in GetCustomizedPen; Custom takes effect only together with a
        /// dash array and the customized flag.
        /// </summary>
        public enum PenStyle
        {
            Dash,
            DashDot,
            DashDotDot,
            Dot,
            Solid,
            Custom
        }

        /// <summary>
        /// Holds the most recent custom dash pattern; each custom request replaces it with a new
        /// one.
        /// </summary>
        private DashStyle _dashStyle;

        #region GET Instance

        private static PenHelper _instance;

        public static PenHelper Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PenHelper();
                return _instance;
            }
        }

        private PenHelper()
        {
        }

        #endregion

        #region Custom Pen Method

        /// <summary>
        /// Maps the style to a predefined WPF dash style, then parses the color string into a solid
        /// brush. Enum values not listed fall back to solid lines.
        /// </summary>
        public Pen GetCustomizedPen(string color, double thickness, PenStyle style = PenStyle.Solid,
            double[] dashInfo = null, bool customized = false)
        {
            var tempPen = new Pen();
            tempPen.Thickness = thickness;
            switch (style)
            {
                case PenStyle.Dash:
                    tempPen.DashStyle = DashStyles.Dash;
                    break;
                case PenStyle.DashDot:
                    tempPen.DashStyle = DashStyles.DashDot;
                    break;
                case PenStyle.DashDotDot:
                    tempPen.DashStyle = DashStyles.DashDotDot;
                    break;
                case PenStyle.Dot:
                    tempPen.DashStyle = DashStyles.Dot;
                    break;
                case PenStyle.Solid:
                    tempPen.DashStyle = DashStyles.Solid;
                    break;
                case PenStyle.Custom:
                    // Both conditions must hold, so a Custom request without the flag or without
                    // the array draws solid. WPF measures dash entries in multiples of the pen
                    // thickness: dashInfo {4, 2} with thickness 2 gives 8-unit dashes and 4-unit
                    // gaps.
                    if (customized && dashInfo != null)
                    {
                        _dashStyle = new DashStyle();
                        _dashStyle.Dashes = new DoubleCollection(dashInfo);
                        tempPen.DashStyle = _dashStyle;
                    }
                    else
                    {
                        tempPen.DashStyle = DashStyles.Solid;
                    }

                    break;
                default:
                    tempPen.DashStyle = DashStyles.Solid;
                    break;
            }

            // A color string the converter cannot parse throws here, after the dash style has
            // already been set.
            var tempHex = (Color) ColorConverter.ConvertFromString(color);
            var tempBrush = new SolidColorBrush(tempHex);
            tempPen.Brush = tempBrush;

            return tempPen;
        }

        /// <summary>
        /// Wraps the patterned mask brush in a new pen of the given thickness, so the outline shows
        /// the same tiled pattern.
        /// </summary>
        public Pen GetMaskPen(double thickness, bool flag)
        {
            var tempPen = new Pen();
            tempPen.Thickness = thickness;
            tempPen.Brush = SetMaskBrush(flag);
            return tempPen;
        }

        /// <summary>
        /// Builds a new brush on each call: a 10x10 absolute tile with two diagonal squares painted
        /// white, then overpainted in grey at alpha 192.
        /// </summary>
        private Brush SetMaskBrush(bool flag)
        {
            DrawingBrush backgroundBrush = new DrawingBrush
            {
                Viewport = new Rect(0, 0, 10, 10),
                ViewportUnits = BrushMappingMode.Absolute,
                Stretch = Stretch.None,
                TileMode = TileMode.Tile
            };

            GeometryDrawing geometryDrawing1 = new GeometryDrawing();
            if (flag)
                geometryDrawing1.Brush = Brushes.White;
            else
                geometryDrawing1.Brush = Brushes.White;
            GeometryGroup aGeometryGroup1 = new GeometryGroup();
            aGeometryGroup1.Children.Add(new RectangleGeometry(new Rect(0, 0, 80, 80)));
            aGeometryGroup1.Children.Add(new RectangleGeometry(new Rect(80, 80, 80, 80)));
            geometryDrawing1.Geometry = aGeometryGroup1;

            GeometryDrawing geometryDrawing2 = new GeometryDrawing();
            geometryDrawing2.Brush = new SolidColorBrush(Color.FromArgb(192, 80, 80, 80));
            GeometryGroup aGeometryGroup2 = new GeometryGroup();
            aGeometryGroup2.Children.Add(new RectangleGeometry(new Rect(0, 0, 80, 80)));
            aGeometryGroup2.Children.Add(new RectangleGeometry(new Rect(80, 80, 80, 80)));
            geometryDrawing2.Geometry = aGeometryGroup2;

            DrawingGroup drawingGroup = new DrawingGroup();
            drawingGroup.Children.Add(geometryDrawing1);
            drawingGroup.Children.Add(geometryDrawing2);
            backgroundBrush.Drawing = drawingGroup;
            return backgroundBrush;
        }

        #endregion
    }
}
