/*
 * Builds tiled fill brushes: a two-layer patterned mask brush and a crosshatch over a
 * caller-chosen color. Each method builds a new brush on every call, and callers reach the class
 * through one lazily created instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PelvoNia.DrawingService.Helper
{
    public class BrushHelper
    {
        private static BrushHelper _instance;
        /// <summary>
        /// Created on first read and reused afterwards; the private constructor makes this property
        /// the only way to get an instance.
        /// </summary>
        public static BrushHelper Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new BrushHelper();
                return _instance;
            }
        }

        private BrushHelper()
        {

        }

        /// <summary>
        /// Tiles a 10x10 pattern in absolute units. Each tile draws two diagonal squares in white,
        /// then the same squares in grey at alpha 192 of 255 on top, so the grey is about 75
        /// percent opaque over the white.
        /// </summary>
        public Brush GetMaskBrush(bool flag)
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

            // The order of the children sets the painting order, so the first drawing lies beneath
            // the second.
            DrawingGroup drawingGroup = new DrawingGroup();
            drawingGroup.Children.Add(geometryDrawing1);
            drawingGroup.Children.Add(geometryDrawing2);
            backgroundBrush.Drawing = drawingGroup;

            return backgroundBrush;
        }

        /// <summary>
        /// Fills a grid with the given color and crosses it with two half-unit white diagonals,
        /// forming an X. Viewbox and Viewport both cover the same absolute 5x5 area, so the X
        /// repeats every 5 units as a crosshatch.
        /// </summary>
        public Brush GetResultBrush(string color)
        {
            VisualBrush _brush = new VisualBrush();
            Grid grid = new Grid();
            // If the converter cannot parse the color string, this line throws before any brush is
            // returned.
            grid.Background = new SolidColorBrush((Color) ColorConverter.ConvertFromString(color));
            Path path1 = new Path();
            path1.Data = new LineGeometry(new Point(0, 5), new Point(5, 0));
            path1.Stroke = Brushes.White;
            path1.StrokeThickness = 0.5;
            Path path2 = new Path();
            path2.Data = new LineGeometry(new Point(0, 0), new Point(5, 5));
            path2.StrokeThickness = 0.5;
            path2.Stroke = Brushes.White;
            grid.Children.Add(path1);
            grid.Children.Add(path2);
            _brush.Visual = grid;
            _brush.TileMode = TileMode.Tile;
            _brush.Viewport = new Rect(0, 0, 5, 5);
            _brush.Viewbox = new Rect(0, 0, 5, 5);
            _brush.ViewportUnits = BrushMappingMode.Absolute;
            _brush.ViewboxUnits = BrushMappingMode.Absolute;
            return _brush;
        }
    }
}
