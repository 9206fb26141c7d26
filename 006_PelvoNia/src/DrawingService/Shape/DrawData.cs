/*
 * Defines strokes for a WPF ink canvas that draw themselves as annotation shapes instead of
 * freehand ink. DrawData holds a shape kind as the description string of a DrawMode, plus a data
 * category. The constructor picks a pen and brush from the category. The pointer-driven Drawing
 * and DrawEnd calls reshape the stylus points while the user draws, and DrawCore renders from
 * those points on each repaint. SetScale and ReDraw reassign StylusPoints to itself to make the
 * stroke repaint, and DrawDataInfo carries the bounding box that GetInfo computes.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Generic;
using PelvoNia.DrawingService.Helper;
using DalmeDor.Model.ProjectData;


namespace PelvoNia.DrawingService.Shape
{
    /// <summary>
    /// Result of GetInfo: Position is the top-left corner and Size the width and height, in the
    /// same units as the stylus points.
    /// </summary>
    public class DrawDataInfo
    {
        public Point Position { get; set; }
        public Size Size { get; set; }
    }

    /// <summary>
    /// Overrides Stroke.DrawCore so the stylus points act as shape control points. Rectangles,
    /// ellipses, ROI and crop boxes use two corners, a line uses a start and an end, and polylines
    /// and polygons use a vertex list.
    /// </summary>
    public class DrawData : Stroke
    {
        /// <summary>
        /// Category of the annotation. It decides which pen and brush the constructor sets up and
        /// which branch DrawCore takes; None draws nothing.
        /// </summary>
        public enum Type
        {
            None,
            ROI,
            Crop,
            Mask,
            Label,
            Result
        }

        /// <summary>
        /// Only members with a Description attribute map to a ShapeType string for the switches in
        /// CommonDraw, Drawing, DrawEnd and GetInfo. Magic and None have none, so ShapeType becomes
        /// null and DrawCore returns early.
        /// </summary>
        public enum DrawMode
        {
            [Description("line")]
            Line,
            [Description("polyLine")]
            PolyLine,
            [Description("rectangle")]
            Rectangle,
            [Description("ellipse")]
            Ellipse,
            [Description("polygon")]
            Polygon,
            Magic,
            None
        }

        /// <summary>
        /// Finds the enum member by name through reflection and returns its DescriptionAttribute
        /// text, or null when the member has no such attribute; for example DrawMode.Rectangle
        /// yields "rectangle".
        /// </summary>
        private string GetDescription(Enum value)
        {
            var item = value.GetType().GetMember(value.ToString())
                .FirstOrDefault();

            return item?.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }
        
        /// <summary>
        /// Given a fresh value by CreateGUID.
        /// </summary>
        public Guid PrimaryKey;
       
        /// <summary>
        /// The switches compare against these exact lowercase strings, so a new DrawMode
        /// description needs matching cases in them.
        /// </summary>
        public string ShapeType { get; set; }

        /// <summary>
        /// Set by DrawComplete. It decides whether DrawPolygon closes the figure and fills it.
        /// </summary>
        public bool PolygonCompleted { get; set; } = false;
        /// <summary>
        /// Sends DrawRectangle into its detection branch, which forces thickness and opacity to 1
        /// and fills only Mask rectangles.
        /// </summary>
        public bool IsDetection { get; set; } = false;

        public double CopyWidth { get; set; }

        public double CopyHeight { get; set; }

        /// <summary>
        /// Stored from the constructor; drawing reads the pen's own thickness instead, which
        /// DrawRectangle, DrawEllipse and DrawPolygon set to 1.
        /// </summary>
        public int StrokeThickness { get; set; } = 0;

        /// <summary>
        /// Turned on by DrawEnd after a polygon release that does not close the shape. While it is
        /// on, Drawing moves the last vertex instead of appending one.
        /// </summary>
        public bool PolygonSectionMode { get; set; } = false;
        /// <summary>
        /// Makes Drawing keep rectangles and ellipses at equal width and height.
        /// </summary>
        public bool IsSquareMode { get; set; } = false;
        /// <summary>
        /// Passed to the mask pen and brush helpers in SettingMask.
        /// </summary>
        public bool IsAllApplied { get; set; } = false;

        Pen _pen;
        Brush _brush;
        /// <summary>
        /// Set once in the constructor; the Setting methods and DrawCore branch on it.
        /// </summary>
        public Type _dataType = Type.None;
        private ClassModel _drawClass;
        /// <summary>
        /// Divides the 5-unit ROI and crop pen width, so the dashed outline keeps the same
        /// on-screen width at any zoom; for example a scale of 2 gives a 2.5-unit pen.
        /// </summary>
        private double _zoomScale = 1;
        /// <summary>
        /// Copy of the points from before the last ChangeAndAddPoint shift, read by
        /// ResetPointsAfterPaste; null until ChangeAndAddPoint first runs.
        /// </summary>
        private List<StylusPoint> _beforePastePoints;

        /// <summary>
        /// IsAllApplied is assigned before the switch because SettingMask reads it. Label and
        /// Result read selectedClass.Color and Opacity, so those categories need a non-null
        /// selectedClass. ROI and Crop build their pens at draw time.
        /// </summary>
        public DrawData(StylusPointCollection pts, DrawMode mode, Type type, int thickness, bool isAll = false, ClassModel selectedClass = null) : base(pts)
        {
            StylusPoints = pts;
            ShapeType = GetDescription(mode);
            _dataType = type;
            StrokeThickness = thickness;
            _drawClass = selectedClass;
            IsAllApplied = isAll;

            switch (type)
            {
                case Type.ROI: break;
                case Type.Crop: break;
                case Type.Mask:
                    SettingMask(thickness);
                    break;
                case Type.Label:
                    SettingLabel(thickness, selectedClass.Color, selectedClass.Opacity);
                    break;
                case Type.Result:
                    SettingResult(thickness, selectedClass.Color, selectedClass.Opacity);
                    break;
            }
        }

        public ClassModel GetClass() => _drawClass;

        public void CreateGUID() => PrimaryKey = Guid.NewGuid();

        /// <summary>
        /// Even-odd ray casting. It walks every edge from vertex left to vertex right, and for each
        /// edge that straddles the click's Y it computes where the edge crosses that height; each
        /// crossing left of the click flips isInside, so an odd count means inside. One or two
        /// points enclose no area and return false.
        /// </summary>
        public bool IsContainPoint(Point clickPoint)
        {
            double clickY = clickPoint.Y;
            double clickX = clickPoint.X;
            // Starting left at the last vertex makes the first edge the closing edge from the last
            // point back to the first.
            int left = StylusPoints.Count - 1;
            bool isInside = false;

            for (int right = 0; right < StylusPoints.Count; right++)
            {
                var rightPoint = StylusPoints[right];
                var leftPoint = StylusPoints[left];

                // Half-open test: one end is strictly below clickY and the other at or above it,
                // so a vertex exactly at that height counts for only one of its two edges. It also
                // ensures the two Y values differ, so the division below never divides by zero.
                if ((rightPoint.Y < clickY && leftPoint.Y >= clickY) || (leftPoint.Y < clickY && rightPoint.Y >= clickY))
                {
                    // Example: right (0,0), left (10,10) and click (8,5) give a crossing at X = 0
                    // + 5/10*10 = 5, which is less than 8, so this edge flips the result.
                    if (rightPoint.X + (clickY - rightPoint.Y) / (leftPoint.Y - rightPoint.Y) *
                            (leftPoint.X - rightPoint.X) < clickX)
                    {
                        isInside = !isInside;
                    }
                }

                left = right;
            }

            return isInside;
        }

        /// <summary>
        /// Logs and returns if the category is not Label. Otherwise it builds a solid brush from
        /// the class color string; ColorConverter throws if that string cannot be parsed. The pen
        /// gets the same brush object, so outline and fill share color and opacity.
        /// </summary>
        void SettingLabel(int thickness,string color, double opacity)
        {
            if (_dataType != Type.Label)
            {
                Console.WriteLine("DrawData에서 DataType이 라벨로 설정되어있지 않습니다.");
                return;
            }
            SolidColorBrush brush = new SolidColorBrush();
            
            
            brush.Color = (Color)ColorConverter.ConvertFromString(color);

            _brush = brush;
            // 불투명도 설정
            _brush.Opacity = opacity; 

            // A pen is created only if none exists, so a repeat call updates the existing pen in
            // place.
            if (_pen == null)
                _pen = new Pen();
            _pen.Brush = _brush;
            _pen.Thickness = thickness;
        }

        /// <summary>
        /// Same setup as SettingLabel, but the brush comes from BrushHelper and the pen is dashed;
        /// this method does not check the category.
        /// </summary>
        void SettingResult(int thickness, string color, double opacity)
        {
            _brush = BrushHelper.Instance.GetResultBrush(color);
            // 불투명도 설정
            _brush.Opacity = opacity; 

            if (_pen == null)
                _pen = new Pen();
            _pen.Brush = _brush;
            _pen.DashStyle = DashStyles.Dash;
            _pen.Thickness = thickness;
        }


        /// <summary>
        /// Takes pen and brush from the helpers, both chosen by IsAllApplied.
        /// </summary>
        private void SettingMask(int thickness)
        {
            if (_dataType != Type.Mask)
            {
                Console.WriteLine("DrawData에서 DataType이 마스크로 설정되어있지 않습니다.");
                return;
            }

            _pen = PenHelper.Instance.GetMaskPen(thickness, IsAllApplied);
            _brush = BrushHelper.Instance.GetMaskBrush(IsAllApplied);
        }

        /// <summary>
        /// WPF calls this whenever the stroke renders, and nothing is drawn while ShapeType is
        /// null. ROI and Crop ignore the supplied attributes. The other categories set the
        /// attribute width and height to the pen thickness, with 0 or below becoming 1, and then
        /// dispatch on ShapeType through CommonDraw.
        /// </summary>
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            if (String.IsNullOrEmpty(ShapeType))
            {
                return;
            }

            switch (_dataType)
            {
                case Type.ROI:
                    DrawROI(drawingContext);
                    break;

                case Type.Crop:
                    DrawCROP(drawingContext);
                    break;

                case Type.Mask:
                    drawingAttributes.Height = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
                    drawingAttributes.Width = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
                    CommonDraw(drawingContext, drawingAttributes);
                    break;

                case Type.Label:
                    drawingAttributes.Height = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
                    drawingAttributes.Width = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
                    CommonDraw(drawingContext, drawingAttributes);
                    break;

                case Type.Result:
                    drawingAttributes.Height = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
                    drawingAttributes.Width = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
                    CommonDraw(drawingContext, drawingAttributes);
                    break;
            }
        }

        /// <summary>
        /// Draws the two-corner box as an unfilled, dashed red outline with round dash caps. Rect
        /// normalizes the corners, so either drag direction works, and any point count other than
        /// two draws nothing.
        /// </summary>
        void DrawCROP(DrawingContext context)
        {
            if (StylusPoints.Count != 2)
            {
                return;
            }

            Rect rectangle = new Rect((Point)StylusPoints[0], (Point)StylusPoints[1]);
            Pen customPen = new Pen(Brushes.Red, 5f / _zoomScale);

            customPen.DashStyle = DashStyles.Dash;

            customPen.DashCap = PenLineCap.Round;
            context.DrawRectangle(null, customPen, rectangle);
        }

        /// <summary>
        /// Same as DrawCROP except for the DarkTurquoise pen.
        /// </summary>
        void DrawROI(DrawingContext context)
        {
            if (StylusPoints.Count != 2)
            {
                return;
            }

            Rect rectangle = new Rect((Point)StylusPoints[0], (Point)StylusPoints[1]);
            Pen customPen = new Pen(Brushes.DarkTurquoise, 5f / _zoomScale);

            customPen.DashStyle = DashStyles.Dash;

            customPen.DashCap = PenLineCap.Round;
            context.DrawRectangle(null, customPen, rectangle);
        }

        /// <summary>
        /// Any ShapeType without a case draws nothing.
        /// </summary>
        void CommonDraw(DrawingContext context, DrawingAttributes attributes)
        {
            switch (ShapeType)
            {
                case "line":
                    DrawLine(context, attributes);
                    break;

                case "polyLine":
                    DrawPolyLine(context, attributes);
                    break;

                case "rectangle":
                    DrawRectangle(context, attributes);
                    break;

                case "ellipse":
                    DrawEllipse(context, attributes);
                    break;

                case "polygon":
                    DrawPolygon(context, attributes);
                    break;
            }
        }

        /// <summary>
        /// Reassigning StylusPoints to the same collection replaces the points and invalidates the
        /// stroke, so the canvas redraws with the new scale.
        /// </summary>
        public void SetScale(double scale)
        {
            _zoomScale = scale;
            StylusPoints = StylusPoints;
        }

        /// <summary>
        /// Returns when there is no pen. A single point draws a zero-length segment, which round
        /// caps show as a dot of pen thickness; otherwise only the first two points are used.
        /// </summary>
        void DrawLine(DrawingContext context, DrawingAttributes attributes)
        {
            if (_pen == null)
            {
                return;
            }

            _pen.LineJoin = PenLineJoin.Round;
            _pen.EndLineCap = PenLineCap.Round;
            _pen.StartLineCap = PenLineCap.Round;
            attributes.Height = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
            attributes.Width = _pen.Thickness <= 0 ? 1 : _pen.Thickness;

            if (StylusPoints.Count == 1)
            {
                context.DrawLine(_pen, (Point)StylusPoints[0], (Point)StylusPoints[0]);
                return;
            }

            context.DrawLine(_pen, (Point)StylusPoints[0], (Point)StylusPoints[1]);
        }

        /// <summary>
        /// Copies the points into a list and builds one figure that starts at the first point and
        /// runs straight segments through the rest.
        /// </summary>
        void DrawPolyLine(DrawingContext context, DrawingAttributes attributes)
        {
            var pntEnumerator = StylusPoints.GetEnumerator();
            var pnts = new List<Point>();

            while (pntEnumerator.MoveNext())
            {
                pnts.Add((Point)pntEnumerator.Current);
            }

            var geometry = new StreamGeometry();

            using (var ctx = geometry.Open())
            {
                // isFilled and isClosed are false, so the last point is not joined back to the
                // first and the brush passed to DrawGeometry paints no interior.
                ctx.BeginFigure(pnts[0], false, false);
                ctx.PolyLineTo(pnts.Skip(1).ToArray(), true, true);
            }

            attributes.Height = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
            attributes.Width = _pen.Thickness <= 0 ? 1 : _pen.Thickness;
            _pen.LineJoin = PenLineJoin.Round;
            _pen.EndLineCap = PenLineCap.Round;
            _pen.StartLineCap = PenLineCap.Round;
            context.DrawGeometry(_brush, _pen, geometry);
        }

        /// <summary>
        /// Needs at least two points and returns when the two corners coincide, as they do right
        /// after a click with no drag. In detection mode the pen is set to thickness 1 and full
        /// opacity, and Result gets dashes. Label and Result then draw only an outline, and Mask is
        /// also filled. For Label and Result the pen's brush is the same object as _brush, so the
        /// opacity change also reaches the fill. Outside detection mode the rectangle is outlined
        /// at thickness 1 and filled.
        /// </summary>
        void DrawRectangle(DrawingContext context, DrawingAttributes attributes)
        {
            if (StylusPoints[0] == StylusPoints[1])
            {
                return;
            }

            var rectangle = new Rect((Point)StylusPoints[0], (Point)StylusPoints[1]);

            if (IsDetection)
            {
                if (_dataType == Type.Result)
                {
                    _pen.DashStyle = DashStyles.Dash;
                }

                _pen.Thickness = 1;
                _pen.Brush.Opacity = 1;

                if (_dataType == Type.Label || _dataType == Type.Result)
                {
                    context.DrawRectangle(null, _pen, rectangle);
                }
                else if (_dataType == Type.Mask)
                {
                    context.DrawRectangle(_brush, _pen, rectangle);
                }
            }
            else
            {
                _pen.Thickness = 1;
                context.DrawRectangle(_brush, _pen, rectangle);
            }
        }

        /// <summary>
        /// Treats the two points as opposite corners of the bounding box. The center is their
        /// midpoint cut to whole units, and the radii are half the width and half the height.
        /// Example: (10,20) and (31,40) give center (20,30) with radii 10.5 and 10.
        /// </summary>
        void DrawEllipse(DrawingContext context, DrawingAttributes attributes)
        {
            if (StylusPoints[0] == StylusPoints[1])
            {
                return;
            }

            _pen.Thickness = 1;
            var radiusPoint = new Point
            {
                X = (int)((StylusPoints[0].X + StylusPoints[1].X) / 2.0),
                Y = (int)((StylusPoints[0].Y + StylusPoints[1].Y) / 2.0)
            };
            var widthRadius = Math.Abs(StylusPoints[0].X - StylusPoints[1].X) / 2.0;
            var heightRadius = Math.Abs(StylusPoints[0].Y - StylusPoints[1].Y) / 2.0;
            context.DrawEllipse(_brush, _pen, radiusPoint, widthRadius, heightRadius);
        }

        /// <summary>
        /// Until PolygonCompleted is set, the figure stays open and unfilled, so only the edges
        /// placed so far show. After that it is closed back to the first vertex and filled with the
        /// brush.
        /// </summary>
        void DrawPolygon(DrawingContext context, DrawingAttributes attributes)
        {
            var pntEnumerator = StylusPoints.GetEnumerator();
            var pnts = new List<Point>();

            while (pntEnumerator.MoveNext())
            {
                pnts.Add((Point)pntEnumerator.Current);
            }

            var geometry = new StreamGeometry();

            using (var ctx = geometry.Open())
            {
                // isFilled is true, but the open figure stays empty because DrawGeometry gets a
                // null brush below.
                ctx.BeginFigure(pnts[0], true, PolygonCompleted);
                ctx.PolyLineTo(pnts.Skip(1).ToArray(), true, true);
            }

            _pen.Thickness = 1;
            attributes.Height = _pen.Thickness;
            attributes.Width = _pen.Thickness;

            if (PolygonCompleted == false)
            {
                context.DrawGeometry(null, _pen, geometry);
            }
            else
            {
                context.DrawGeometry(_brush, _pen, geometry);
            }
        }

        /// <summary>
        /// Called with each pointer position while drawing. For two-point shapes it moves the last
        /// point, so point 0 stays the anchor. Polylines append every position, and polygons append
        /// until PolygonSectionMode is on, then drag the pending vertex instead.
        /// </summary>
        public void Drawing(Point movePoint)
        {
            var tempPoint = new StylusPoint(movePoint.X, movePoint.Y);

            switch (ShapeType)
            {
                case "line":
                    ChangeEndPoint(tempPoint);
                    break;

                case "polyLine":
                    AddPolyLinePoint(tempPoint);
                    break;

                case "rectangle":
                    if (!IsSquareMode)
                    {
                        ChangeEndPoint(tempPoint);
                    }
                    else
                    {
                        // Keeps the anchor and moves the end point by the larger drag distance on
                        // both axes, in each axis's drag direction. Example: anchor (10,10) and
                        // pointer (30,15) give lengths -20 and -5, so square is 20 and the end
                        // point becomes (30,30).
                        var pnts = GetStylusPoints();
                        var straightPoint = new Point(pnts[0].X, pnts[0].Y);
                        var xLength = straightPoint.X - movePoint.X;
                        var yLength = straightPoint.Y - movePoint.Y;
                        var square = Math.Max(Math.Abs(xLength), Math.Abs(yLength));
                        var newPoint = new StylusPoint(straightPoint.X - (xLength >= 0 ? square : -square), straightPoint.Y - (yLength >= 0 ? square : -square));
                        ChangeEndPoint(newPoint);
                    }
                    break;

                case "ellipse":
                    if (!IsSquareMode)
                    {
                        ChangeEndPoint(tempPoint);
                    }
                    else
                    {
                        // Same constraint as the square rectangle, so the ellipse becomes a
                        // circle.
                        var pnts = GetStylusPoints();
                        var straightPoint = new Point(pnts[0].X, pnts[0].Y);
                        var xLength = straightPoint.X - movePoint.X;
                        var yLength = straightPoint.Y - movePoint.Y;
                        var square = Math.Max(Math.Abs(xLength), Math.Abs(yLength));
                        var newPoint = new StylusPoint(straightPoint.X - (xLength >= 0 ? square : -square), straightPoint.Y - (yLength >= 0 ? square : -square));
                        ChangeEndPoint(newPoint);
                    }
                    break;

                case "polygon":
                    if (PolygonSectionMode)
                    {
                        ChangeEndPoint(tempPoint);
                    }
                    else
                    {
                        AddPolyLinePoint(tempPoint);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called on pointer release; returns whether the shape is finished. Lines and polylines
        /// always finish, and rectangles and ellipses finish only if their corners differ. A
        /// polygon finishes when its last vertex returns near the first, and DrawComplete then
        /// closes it. Otherwise section mode turns on so the next Drawing call moves the pending
        /// vertex. Any other ShapeType returns false.
        /// </summary>
        public bool DrawEnd()
        {
            var isComplete = false;

            switch (ShapeType)
            {
                case "line":
                    isComplete = true;
                    break;

                case "polyLine":
                    isComplete = true;
                    break;

                case "rectangle":
                    if (StylusPoints[0] == StylusPoints[1])
                    {
                        isComplete = false; 
                    }
                    else
                    {
                        isComplete = true;
                    }
                    break;

                case "ellipse":
                    if (StylusPoints[0] == StylusPoints[1])
                    {
                        isComplete = false;
                    }
                    else
                    {
                        isComplete = true;
                    }
                    break;

                case "polygon":
                    if (IsSectionModeEnd())
                    {
                        PolygonSectionMode = false;
                        DrawComplete();
                        isComplete = true;
                    }
                    else
                    {
                        PolygonSectionMode = true;
                        isComplete = false;
                    }
                    break;
            }

            return isComplete;
        }


        public StylusPointCollection GetStylusPoints() => StylusPoints;

        /// <summary>
        /// Builds a new array of plain Points from the stylus points, leaving out the other stylus
        /// point data.
        /// </summary>
        public Point[] GetAllPoints()
        {
            var pntEnumerator = StylusPoints.GetEnumerator();
            var pnts = new List<Point>();

            while (pntEnumerator.MoveNext())
            {
                var pnt = (Point)pntEnumerator.Current;
                pnts.Add(new Point(pnt.X, pnt.Y));
            }

            return pnts.ToArray();
        }

        /// <summary>
        /// Replaces the points with copies shifted by minus distance, for example (12,8) with
        /// distance (5,5) becomes (7,3). Only X and Y carry over, so other stylus point data such
        /// as pressure goes back to its default.
        /// </summary>
        public void DistanceInit(Point distance)
        {
            var newStylusPoints = new StylusPointCollection();

            foreach (var point in StylusPoints)
            {
                var stylusPoint = new StylusPoint(point.X - distance.X, point.Y - distance.Y);
                newStylusPoints.Add(stylusPoint);
            }

            StylusPoints = newStylusPoints;
        }

        /// <summary>
        /// Restores the points saved by the most recent ChangeAndAddPoint, so that call must come
        /// first.
        /// </summary>
        public void ResetPointsAfterPaste()
        {
            var resetPnts = new StylusPointCollection();

            _beforePastePoints.ForEach(element =>
            {
                resetPnts.Add(new StylusPoint(element.X, element.Y));
            });

            StylusPoints = resetPnts;
        }

        /// <summary>
        /// Shifts every point by newPoint and saves the unshifted coordinates, so
        /// ResetPointsAfterPaste can undo exactly one shift. Example: (2,3) shifted by (10,0)
        /// becomes (12,3), and (2,3) is saved. Each call clears the earlier copy.
        /// </summary>
        public void ChangeAndAddPoint(Point newPoint)
        {
            var dev = new StylusPointCollection();

            if (_beforePastePoints == null)
            {
                _beforePastePoints = new List<StylusPoint>();
            }

            _beforePastePoints.Clear();

            foreach (var point in StylusPoints)
            {
                var stylusPoint = new StylusPoint(point.X + newPoint.X, point.Y + newPoint.Y);
                dev.Add(stylusPoint);
                _beforePastePoints.Add(new StylusPoint(point.X, point.Y));
            }

            StylusPoints = dev;
        }

        /// <summary>
        /// Overwrites the last point in place; with two points this moves the drag corner while
        /// index 0 stays the anchor.
        /// </summary>
        public void ChangeEndPoint(StylusPoint newPoint)
        {
            var lastPoint = StylusPoints.Count - 1;
            StylusPoints[lastPoint] = newPoint;
        }

        public void AddPolyLinePoint(StylusPoint point)
        {
            StylusPoints.Add(point);
        }

        public void ChangeAllPoints(StylusPointCollection pts)
        {
            StylusPoints = pts;
        }

        public Point GetFirstPoint() => new Point(StylusPoints[0].X, StylusPoints[0].Y);

        /// <summary>
        /// Truncates the coordinates to int, takes min and max, and sets width and height to max
        /// minus min plus one, so a single point gives a 1x1 box. Example: (10,20) and (13,25) give
        /// Position (10,20) and Size (4,6). As a line with pen thickness 3, the box becomes (8,18)
        /// with Size 8x10.
        /// </summary>
        public DrawDataInfo GetInfo()
        {
            double minX = double.MaxValue, minY = double.MaxValue;
            double maxX = 0, maxY = 0;

            for (int element = 0; element < StylusPoints.Count(); element++)
            {
                minX = Math.Min(minX, (int)StylusPoints[element].X);
                minY = Math.Min(minY, (int)StylusPoints[element].Y);
                maxX = Math.Max(maxX, (int)StylusPoints[element].X);
                maxY = Math.Max(maxY, (int)StylusPoints[element].Y);
            }

            maxX = maxX - minX + 1;
            maxY = maxY - minY + 1;
            // Half the pen thickness rounded up, for example 3 gives 2.
            int t = (int)Math.Ceiling(_pen.Thickness / 2.0);

            switch (this.ShapeType)
            {
                case "line":
                    // Any thickness other than exactly 1 pads the box by t on each side.
                    if (maxX == 0)
                    {
                        maxX += t * 2;
                        minX -= t;
                    }
                    else if (_pen.Thickness != 1)
                    {
                        minX -= t;
                        maxX += t * 2;
                    }

                    if (maxY == 0)
                    {
                        maxY += t * 2;
                        minY -= t;
                    }
                    else if (_pen.Thickness != 1)
                    {
                        minY -= t;
                        maxY += t * 2;
                    }

                    break;

                case "polyLine":
                    if (maxX == 0)
                    {
                        maxX += t * 2;
                        minX -= t;
                    }
                    else if (_pen.Thickness != 1)
                    {
                        minX -= t;
                        maxX += t * 2;
                    }

                    if (maxY == 0)
                    {
                        maxY += t * 2;
                        minY -= t;
                    }
                    else if (_pen.Thickness != 1)
                    {
                        minY -= t;
                        maxY += t * 2;
                    }

                    break;
            }

            // A dimension below 1 becomes the pen thickness, or 1 when the thickness is 0.
            if (maxX >= 1 && maxY >= 1)
            {
                return new DrawDataInfo
                {
                    Position = new Point(minX, minY),
                    Size = new Size(maxX, maxY)
                };
            }
            else
            {
                if (maxX < 1)
                {
                    maxX = _pen.Thickness == 0 ? 1 : _pen.Thickness;
                }
                if (maxY < 1)
                {
                    maxY = _pen.Thickness == 0 ? 1 : _pen.Thickness;
                }
                return new DrawDataInfo
                {
                    Position = new Point(minX, minY),
                    Size = new Size(maxX, maxY)
                };
            }
        }

        /// <summary>
        /// True when the polygon has more than two points and its last point is on the first or
        /// within 5 units of it on both axes. Example: first (100,100) and last (104,97) return
        /// true, while last (106,100) returns false.
        /// </summary>
        public bool IsSectionModeEnd()
        {
            if (StylusPoints.Count > 2)
            {
                if (StylusPoints[0] == StylusPoints[StylusPoints.Count - 1])
                {
                    return true;
                }
                else
                {
                    StylusPoint firstPoint = StylusPoints[0];
                    StylusPoint lastPoint = StylusPoints[StylusPoints.Count - 1];

                    bool xCheck;
                    bool yCheck = false;

                    if (lastPoint.X <= firstPoint.X + 5 && lastPoint.X >= firstPoint.X - 5)
                    {
                        xCheck = true;
                    }
                    else
                    {
                        xCheck = false;
                    }

                    if (lastPoint.Y <= firstPoint.Y + 5 && lastPoint.Y >= firstPoint.Y - 5)
                    {
                        yCheck = true;
                    }
                    else
                    {
                        yCheck = false;
                    }

                    if (xCheck && yCheck) return true;
                    else return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same self-assignment as SetScale, used only to repaint.
        /// </summary>
        public void ReDraw()
        {
            StylusPoints = StylusPoints;
        }

        /// <summary>
        /// Needs more than two points; otherwise nothing changes, PolygonCompleted included. It
        /// marks the polygon completed and drops the last point. When called from DrawEnd, that
        /// point is the closing click near the first vertex, and the closed figure in DrawPolygon
        /// joins back to the first vertex instead.
        /// </summary>
        public void DrawComplete()
        {
            if (StylusPoints.Count > 2)
            {
                PolygonCompleted = true;
                var eleOrigin = StylusPoints;
                var resultPoints = new StylusPointCollection();

                for (int element = 0; element < eleOrigin.Count - 1; element++)
                {
                    resultPoints.Add(eleOrigin[element]);
                }

                if (resultPoints.Count > 0)
                {
                    StylusPoints = resultPoints;
                }
                else
                {
                    StylusPoints = eleOrigin;
                }
            }
        }
    }
}
