/*
 * Defines an ink stroke that renders its stylus points as one closed polygon in one of three
 * looks: a hatch-filled shape with no outline, or a one-unit orange or yellow outline with no
 * fill. The mode is fixed in the constructor, and DrawCore picks the look each time WPF renders
 * the stroke. IsContainPoint tests whether a point lies inside the same polygon, and PrimaryKey
 * lets callers match the stroke to other data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using PelvoNia.DrawingService.Helper;

namespace PelvoNia.DrawingService.Shape
{
    public class OclData : Stroke
    {
        public enum OclType
        {
            Contour,
            First,
            Second
        }

        private OclType _drawMode;
        /// <summary>
        /// One pen shared by both outline modes; each draw sets its thickness and brush before
        /// using it.
        /// </summary>
        private Pen _pen;

        #region Backing Members

        private Brush _brush;
        private Guid _primaryKey;

        #endregion

        #region Public Properties

        public Guid PrimaryKey
        {
            get { return _primaryKey; }
            set { _primaryKey = value; }
        }

        #endregion

        #region Constructor

        public OclData(StylusPointCollection pts, OclType mode) : base(pts)
        {
            StylusPoints = pts;
            _drawMode = mode;
            _pen = new Pen();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Even-odd ray test: for each edge from point j to point i that straddles the click's Y,
        /// it finds where the edge meets that horizontal line and flips the result when the
        /// crossing lies left of the click. For the square (0,0),(10,0),(10,10),(0,10) and the
        /// click (5,5), only the left edge crosses, at x=0, so the result is true. With no points
        /// the result is false.
        /// </summary>
        public bool IsContainPoint(Point clickPoint)
        {
            var pY = clickPoint.Y;
            var pX = clickPoint.X;
            var j = StylusPoints.Count - 1;
            var oddNodes = false;
            for (var i = 0; i < StylusPoints.Count; ++i)
            {
                var nodePoint = StylusPoints[i];
                var node1 = StylusPoints[j];
                // One endpoint lies strictly below pY and the other at or above it, so the two Y
                // values differ and the division below never divides by zero. Horizontal edges are
                // never counted.
                if ((nodePoint.Y < pY && node1.Y >= pY) || (node1.Y < pY && nodePoint.Y >= pY))
                {
                    if (nodePoint.X + (pY - nodePoint.Y) / (node1.Y - nodePoint.Y) * (node1.X - nodePoint.X) < pX)
                    {
                        oddNodes = !oddNodes;
                    }
                }

                // j trails i by one and starts at the last point, so the closing edge from the
                // last point to the first is tested too.
                j = i;
            }

            return oddNodes;
        }

        #endregion

        #region Protected Methods

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            switch (_drawMode)
            {
                case OclType.Contour:
                    DrawContour(drawingContext, drawingAttributes);
                    break;
                case OclType.First:
                    DrawFirst(drawingContext, drawingAttributes);
                    break;
                case OclType.Second:
                    DrawSecond(drawingContext, drawingAttributes);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a closed, filled polygon; indexing localPoints[0] needs at least one point. The
        /// fill is a new hatch brush from BrushHelper, and the pen is null, so no outline is drawn.
        /// </summary>
        private void DrawContour(DrawingContext context, DrawingAttributes attributes)
        {
            var pointEnum = StylusPoints.GetEnumerator();
            var localPoints = new List<Point>();
            while (pointEnum.MoveNext())
            {
                localPoints.Add((Point) pointEnum.Current);
            }

            var streamGeometry = new StreamGeometry();
            using (var geometryContext = streamGeometry.Open())
            {
                geometryContext.BeginFigure(localPoints[0], true /* is filled */, true /* is closed */);
                geometryContext.PolyLineTo(localPoints.Skip(1).ToArray(), true /* is stroked */,
                    true /* is smooth join */);
            }

            var tempHex = (Color) ColorConverter.ConvertFromString("#2b87e0");
            _brush = BrushHelper.Instance.GetResultBrush("#2b87e0");
            context.DrawGeometry(_brush, null /* pen */, streamGeometry);
        }

        /// <summary>
        /// Builds the same polygon unfilled and draws only a one-unit orange outline, closed back
        /// to the first point.
        /// </summary>
        private void DrawFirst(DrawingContext context, DrawingAttributes attributes)
        {
            var pointEnum = StylusPoints.GetEnumerator();
            var localPoints = new List<Point>();
            while (pointEnum.MoveNext())
            {
                localPoints.Add((Point) pointEnum.Current);
            }

            var streamGeometry = new StreamGeometry();
            using (var geometryContext = streamGeometry.Open())
            {
                geometryContext.BeginFigure(localPoints[0], false /* is filled */, true /* is closed */);
                geometryContext.PolyLineTo(localPoints.Skip(1).ToArray(), true /* is stroked */,
                    true /* is smooth join */);
            }

            _pen.Thickness = 1;
            _pen.Brush = Brushes.Orange;
            attributes.Height = _pen.Thickness;
            attributes.Width = _pen.Thickness;
            context.DrawGeometry(null /* brush */, _pen, streamGeometry);
        }

        /// <summary>
        /// Identical to DrawFirst except for the yellow brush.
        /// </summary>
        private void DrawSecond(DrawingContext context, DrawingAttributes attributes)
        {
            var pointEnum = StylusPoints.GetEnumerator();
            var localPoints = new List<Point>();
            while (pointEnum.MoveNext())
            {
                localPoints.Add((Point) pointEnum.Current);
            }

            var streamGeometry = new StreamGeometry();
            using (var geometryContext = streamGeometry.Open())
            {
                geometryContext.BeginFigure(localPoints[0], false /* is filled */, true /* is closed */);
                geometryContext.PolyLineTo(localPoints.Skip(1).ToArray(), true /* is stroked */,
                    true /* is smooth join */);
            }

            _pen.Thickness = 1;
            _pen.Brush = Brushes.Yellow;
            attributes.Height = _pen.Thickness;
            attributes.Width = _pen.Thickness;
            context.DrawGeometry(null /* brush */, _pen, streamGeometry);
        }

        #endregion
    }
}
