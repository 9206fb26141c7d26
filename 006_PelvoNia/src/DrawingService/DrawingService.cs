/*
 * Turns an image's stored annotations (masks, user labels, detection results, OCL guides and
 * contours, crop and ROI) into WPF ink strokes, and turns interactive drawing back into those
 * models. A drawing gesture runs DrawStart, then Drawing on each move, then DrawEnd, or EndMagic
 * for magic-wand shapes. The shape in progress is held in _guide. A finished shape becomes a
 * LabelModel in CurrentImage.Masks or CurrentImage.UserLabels, is recorded in the undo helper, and
 * may be announced with a ProjectMessage. The selection methods find strokes by primary key, by
 * click point or by the rubber-band rectangle _selectRect, and attach Data_StylusPointsChanged,
 * which writes later edits back into CurrentImage. The magic wand flood-fills around a click in
 * the image file with OpenCV and turns the outer contours into polygon strokes.
 */
using GalaSoft.MvvmLight.Messaging;
using OpenCvSharp;
using PelvoNia.DrawingService.Helper;
using PelvoNia.DrawingService.Shape;
using DalmeDor.Message;
using DalmeDor.Model.Drawing;
using DalmeDor.Model.ProjectData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Ink;
using Point = System.Windows.Point;
using Rect = OpenCvSharp.Rect;

namespace PelvoNia.DrawingService
{
    /// <summary>
    /// One instance keeps the gesture state between mouse events: the guide, the selection
    /// rectangle, the last wand crop and the move flag. All calls for one gesture must therefore go
    /// to the same instance.
    /// </summary>
    public class DrawingService
    {
        #region Variable
        /// <summary>
        /// This is the model that DrawEnd, EndMagic, the Delete methods and the point-change
        /// handler write into, and that GetMasks, GetLabels, GetResults, GetCrop and GetROI read.
        /// Several write paths use it without a null check, so it has to be set before those calls.
        /// </summary>
        public ImageModel CurrentImage { get; set; }

        /// <summary>
        /// This is the shape currently being drawn. DrawStart sets it, and so does each polygon
        /// built by the magic wand. DrawEnd, EndMagic and DrawInit clear it. Drawing and
        /// PolygonSection do nothing while it is null.
        /// </summary>
        private DrawData _guide;

        /// <summary>
        /// DrawSelectRange creates this rubber-band rectangle and DrawingSelectRange stretches it.
        /// Each Select…InSelectRange method reads its bounds, removes it from the stroke collection
        /// and sets it back to null.
        /// </summary>
        private SelectRect _selectRect;

        private UndoRedoHelper _undoRedoHelper;

        /// <summary>
        /// This is the clamped crop rectangle from the last GetArea call. MagicMethod adds its
        /// origin to every contour point, because OpenCV reports contours relative to the crop.
        /// </summary>
        private Rect _magicROI;

        /// <summary>
        /// DrawStart copies this flag onto each new guide; it is read nowhere else in this class.
        /// </summary>
        public bool IsSquareMode;

        /// <summary>
        /// This flag is copied onto new guides and onto every label and result stroke rebuilt from
        /// the model. Mask strokes do not receive it.
        /// </summary>
        public bool IsDetection;

        /// <summary>
        /// While this flag is true, the point-change handler updates Position and Points but keeps
        /// the stored Size. The flag is set through SetMoveFlag.
        /// </summary>
        private bool _isMoveStroke;

        #endregion

        public DrawingService()
        {
            _undoRedoHelper = new UndoRedoHelper();
        }

        #region Get Shapes

        /// <summary>
        /// Builds guide strokes from image.OclGuides. Each point is moved from ROI-relative to
        /// image coordinates by adding ROI.PosX and ROI.PosY. The method returns null rather than
        /// an empty collection when the image has no guide list.
        /// </summary>
        public StrokeCollection GetOclGuides(ImageModel image)
        {
            var oclGuides = image.OclGuides;

            if (oclGuides == null) return null;

            var container = new StrokeCollection();

            foreach (var oclGuide in oclGuides)
            {
                var temp = new StylusPointCollection();
                foreach (var point in oclGuide.Shape.Points)
                {
                    var posX = point.X + image.ROI.PosX;
                    var posY = point.Y + image.ROI.PosY;

                    // Points at or past the ROI's right or bottom edge are dropped. For example,
                    // with the ROI at X 100 and width 200, a point at X 210 becomes 310, which is
                    // at least 300, so it is skipped. There is no lower-bound check, so negative
                    // source coordinates pass through.
                    if (posX >= image.ROI.PosX + image.ROI.Width || posY >= image.ROI.PosY + image.ROI.Height) continue;

                    temp.Add(new StylusPoint(posX, posY));
                }

                // Only shape IDs 0 and 1 are drawn, as the First and Second guide types. Guides
                // with any other ID, or with no points left after clipping, produce no stroke.
                if (oclGuide.Shape.ID == 0 && temp.Count > 0)
                {
                    var shape = new OclData(temp, OclData.OclType.First);

                    container.Add(shape);
                }
                else if (oclGuide.Shape.ID == 1 && temp.Count > 0)
                {
                    var shape = new OclData(temp, OclData.OclType.Second);

                    container.Add(shape);
                }
            }

            return container;
        }

        /// <summary>
        /// Uses the same offset and clipping as GetOclGuides. Every contour that keeps at least one
        /// point becomes a Contour stroke, whatever its ID. The method returns null when the image
        /// has no contour list.
        /// </summary>
        public StrokeCollection GetOclContours(ImageModel image)
        {
            var oclContours = image.OclContours;

            if (oclContours == null) return null;

            var container = new StrokeCollection();

            foreach (var oclContour in oclContours)
            {
                var temp = new StylusPointCollection();

                foreach (var point in oclContour.Shape.Points)
                {
                    var posX = point.X + image.ROI.PosX;
                    var posY = point.Y + image.ROI.PosY;

                    if (posX >= image.ROI.PosX + image.ROI.Width || posY >= image.ROI.PosY + image.ROI.Height) continue;

                    temp.Add(new StylusPoint(posX, posY));
                }

                if (temp.Count > 0)
                {
                    var shape = new OclData(temp, OclData.OclType.Contour);
                    // The contour's key is copied onto the stroke so that GetOclDetect and
                    // SelectOclDatasFromData can match the stroke back to its entry in
                    // OclContours.
                    shape.PrimaryKey = oclContour.PrimaryKey;

                    container.Add(shape);
                }
            }

            return container;
        }

        /// <summary>
        /// Builds a fresh set of strokes from CurrentImage, including masks, labels and results
        /// according to the three visibility flags. The model argument only supplies the flags.
        /// </summary>
        public StrokeCollection GetStrokesFromDataVisible(DataVisibleModel model)
        {
            return GetStrokesFromImage(model.IsContainMask, model.IsContainLabel, model.IsContainResult);
        }

        public StrokeCollection GetMapsFromDataVisible(DataVisibleModel model)
        {
            var container = new StrokeCollection();

            return container;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The collection starts with two identical points, so the shape already has a start point
        /// and an end point that the first Drawing call can move. IsSquareMode and IsDetection are
        /// copied at this moment; changing them later does not affect this guide.
        /// </summary>
        public DrawData DrawStart(Point start, DrawData.DrawMode mode, DrawData.Type dataType, ClassModel selectedClass, int thickness)
        {
            var stylus = new StylusPointCollection();
            stylus.Add(new StylusPoint(start.X, start.Y));
            stylus.Add(new StylusPoint(start.X, start.Y));

            _guide = new DrawData(stylus, mode, dataType, thickness, false, selectedClass);
            _guide.IsSquareMode = IsSquareMode;
            _guide.IsDetection = IsDetection;
            _guide.CreateGUID();

            // The caller adds the returned guide to the canvas. It stays in _guide until DrawEnd,
            // EndMagic or DrawInit releases it.
            return _guide;
        }

        /// <summary>
        /// Switches PolygonSectionMode off on the current guide. If no shape is being drawn, the
        /// call does nothing.
        /// </summary>
        public void PolygonSection()
        {
            if (_guide == null) return;

            _guide.PolygonSectionMode = false;
        }

        /// <summary>
        /// Forwards each pointer position to the guide, which updates its own points. Without an
        /// active guide the move is ignored.
        /// </summary>
        public void Drawing(Point movePoint)
        {
            if (_guide == null) return;

            _guide.Drawing(movePoint);
        }

        /// <summary>
        /// Returns whatever entries the helper pops. The caller is responsible for applying them to
        /// the canvas and to the model.
        /// </summary>
        public List<UndoRedoModel> Undo()
        {
            return _undoRedoHelper.Undo();
        }

        public List<UndoRedoModel> Redo()
        {
            return _undoRedoHelper.Redo();
        }

        /// <summary>
        /// A new rectangle is created only when none exists. Later calls during the same drag
        /// return the existing rectangle and ignore the new start point, until a
        /// Select…InSelectRange method clears it.
        /// </summary>
        public SelectRect DrawSelectRange(Point start)
        {
            if (_selectRect == null)
            {
                var stylus = new StylusPointCollection();
                stylus.Add(new StylusPoint(start.X, start.Y));
                stylus.Add(new StylusPoint(start.X, start.Y));

                _selectRect = new SelectRect(stylus);
            }

            return _selectRect;
        }

        #region MagicWand

        /// <summary>
        /// Before a new fill, the previous wand result is removed from the canvas and the list is
        /// emptied, so each click replaces the earlier result instead of adding to it. magicList is
        /// then refilled by MagicMethod.
        /// </summary>
        public void MagicProcess(List<DrawData> magicList, string filePath, Point startPoint, int magicRange, int magicColorRange, StrokeCollection strokes, DrawData.Type mode, ClassModel selectedClass)
        {
            if (magicList.Count > 0)
            {
                magicList.ForEach(element => { strokes.Remove(element); });
                magicList.Clear();
            }

            MagicMethod(magicList, startPoint, filePath, magicRange, magicColorRange, strokes, mode, selectedClass);
        }

        /// <summary>
        /// Each external contour becomes a completed polygon with a new GUID as its key and
        /// thickness 0, and is added to both magicList and the canvas. _guide ends up pointing at
        /// the last polygon, and EndMagic later records that polygon in the undo entry. If no area
        /// is found, nothing changes.
        /// </summary>
        private void MagicMethod(List<DrawData> magicList, Point start, string path, int magicRange, int magicColorRange, StrokeCollection strokes, DrawData.Type mode, ClassModel selectedClass)
        {
            OpenCvSharp.Point[][] arrs = GetArea(path, start, magicRange, magicColorRange);

            if (arrs == null || arrs.Length == 0) return;

            foreach (var arr in arrs)
            {
                var point = new StylusPointCollection();
                for (var i = 0; i < arr.Length; i++)
                {
                    // This converts a crop-relative point to image coordinates. For example, with
                    // _magicROI at (40,60), the contour point (5,7) becomes (45,67). Any result
                    // below zero is raised to zero.
                    var pointX = _magicROI.X + arr[i].X;
                    var pointY = _magicROI.Y + arr[i].Y;
                    if (pointX < 0) pointX = 0;
                    if (pointY < 0) pointY = 0;

                    var newPoint = new StylusPoint(pointX, pointY);
                    point.Add(newPoint);
                }

                var data = new DrawData(point, DrawData.DrawMode.Polygon, mode, 0, false, selectedClass);
                var id = Guid.NewGuid();
                data.PrimaryKey = id;
                data.PolygonCompleted = true;
                magicList.Add(data);
                strokes.Add(data);
                _guide = data;
            }
        }

        /// <summary>
        /// Clips the requested rectangle to the image bounds. For a 640×480 image and a rect of
        /// (-10,470,40,40): X below 0 gives width 30 at X 0, and Y plus H is 510, past 480, so H
        /// becomes 10. The result is (0,470,30,10). A rect lying wholly outside can come out with
        /// zero or negative size, which GetArea checks for.
        /// </summary>
        private Rect ROI_Setting(Rect rect, Mat src)
        {
            Rect newRect = new Rect();
            newRect.X = rect.X;
            newRect.Y = rect.Y;
            newRect.Width = rect.Width;
            newRect.Height = rect.Height;

            if (rect.X < 0)
            {
                newRect.Width = newRect.Width + rect.X;
                newRect.X = 0;
            }
            if (rect.Y < 0)
            {
                newRect.Height = newRect.Height + rect.Y;
                newRect.Y = 0;
            }
            if (newRect.Width + newRect.X > src.Cols)
            {
                int _num = newRect.Width + newRect.X - src.Cols;
                newRect.Width = newRect.Width - _num;
            }
            if (newRect.Height + newRect.Y > src.Rows)
            {
                int _num = newRect.Height + newRect.Y - src.Rows;
                newRect.Height = newRect.Height - _num;
            }
            // The clamped rectangle is written to the console on every wand click.
            Console.WriteLine(string.Format("Magic Rect is X : {0} / Y : {1} / W : {2} / H : {3}", newRect.X, newRect.Y, newRect.Width, newRect.Height));
            return newRect;
        }

        /// <summary>
        /// Reads the image file in color on every call. It then takes a square of side
        /// 2×sizeThreshold centred on the click, clamps it to the image, and flood-fills from the
        /// click inside that square. It returns the outer contours of the filled region, or null
        /// when the clamped square is empty.
        /// </summary>
        private OpenCvSharp.Point[][] GetArea(string filepath, Point startPoint, int sizeThreshold, int colorThreshold)
        {
            Mat src = new Mat(filepath, ImreadModes.Color);

            Point rectPoint = new Point(startPoint.X - sizeThreshold, startPoint.Y - sizeThreshold);

            // For a click at (100,80) with sizeThreshold 20, the rect is (80,60,40,40).
            // Coordinates are truncated to whole pixels.
            Rect rect = new Rect((int)rectPoint.X, (int)rectPoint.Y, sizeThreshold * 2, sizeThreshold * 2);
            var _rect = ROI_Setting(rect, src);

            // This is stored before the size check, so an empty rectangle also replaces the
            // previous value.
            _magicROI = _rect;

            if (_rect.Width > 0 && _rect.Height > 0)
            {
                // The crop is a view sharing pixels with src, so blurring it also changes that
                // part of src. src is discarded afterwards.
                Mat CROP = new Mat(src, _rect);

                // FloodFill requires a mask two pixels larger than the image in each dimension.
                // The mask is zeroed so that only pixels the fill reaches become nonzero.
                Mat mask = new Mat(_rect.Height + 2, _rect.Width + 2, MatType.CV_8UC1);
                mask.SetTo(0);

                // A 3×3 median blur evens out pixel noise, so the fill is less likely to stop at
                // single stray pixels.
                Cv2.MedianBlur(CROP, CROP, 3);

                Rect floodRect;
                // The seed is the click moved into crop coordinates and clamped to the crop. For
                // example, a click at (100,80) with the crop at (80,60) gives the seed (20,20).
                // FixedRange compares each pixel with the seed color, within ±colorThreshold per
                // channel. Link8 spreads the fill diagonally as well. MaskOnly writes only to the
                // mask, leaving the image and the new color unused.
                Cv2.FloodFill(CROP, mask, new OpenCvSharp.Point(Math.Min(Math.Max((int)startPoint.X - _rect.X, 0), _rect.Width - 1), Math.Min(Math.Max((int)startPoint.Y - _rect.Y, 0), _rect.Height - 1)), new Scalar(255, 255, 255), out floodRect, new Scalar(colorThreshold, colorThreshold, colorThreshold), new Scalar(colorThreshold, colorThreshold, colorThreshold), FloodFillFlags.Link8 | FloodFillFlags.FixedRange | FloodFillFlags.MaskOnly);

                // Dropping the one-pixel border aligns mask pixels with crop pixels, so contour
                // coordinates are crop-relative.
                mask = new Mat(mask, new Rect(1, 1, _rect.Width, _rect.Height));

                HierarchyIndex[] resultHierarchy;
                OpenCvSharp.Point[][] resultSeedPoints;
                // External retrieval keeps only outer boundaries, so holes inside the filled
                // region produce no contour. ApproxSimple reduces straight runs to their end
                // points.
                Cv2.FindContours(mask, out resultSeedPoints, out resultHierarchy, RetrievalModes.External, ContourApproximationModes.ApproxSimple);

                // The native OpenCV buffers are freed here instead of waiting for the garbage
                // collector.
                mask.Release();
                mask.Dispose();

                CROP.Release();
                CROP.Dispose();

                src.Release();
                src.Dispose();

                return resultSeedPoints;
            }

            // A null result tells MagicMethod that nothing was found.
            return null;
        }
        #endregion

        /// <summary>
        /// For each selected model, finds the first Result stroke with the same key and collects
        /// it. Returns null when none match. Each returned stroke gets the point-change handler.
        /// </summary>
        public StrokeCollection SelectResultsFromData(List<LabelModel> selectedLabels, StrokeCollection strokes)
        {
            var filter = new StrokeCollection();
            // The exact type comparison skips OclData, SelectRect and any other subclass of
            // Stroke. The query is lazy and is re-run by every Any and First call below.
            var shapes = strokes.Where(shape => shape.GetType() == typeof(DrawData)).Select(shape => (DrawData)shape);

            foreach (var model in selectedLabels)
            {
                if (shapes.Any(element => (element._dataType == DrawData.Type.Result) && element.PrimaryKey == model.PrimaryKey))
                {
                    var temp = shapes.First(element => element._dataType == DrawData.Type.Result && element.PrimaryKey == model.PrimaryKey);

                    if (temp != null)
                    {
                        filter.Add(temp);
                    }
                }
            }

            if (filter.Count == 0) return null;

            foreach (var data in filter)
            {
                // Removing the handler before adding it keeps a single subscription even when the
                // same stroke is selected many times.
                data.StylusPointsChanged -= Data_StylusPointsChanged;
                data.StylusPointsChanged += Data_StylusPointsChanged;
            }

            return filter;
        }

        /// <summary>
        /// Matches OclData strokes to the models by key, taking the first match. Unlike the other
        /// selectors, it returns an empty collection rather than null, and it attaches no edit
        /// handler, so edits to these strokes are not written back.
        /// </summary>
        public StrokeCollection SelectOclDatasFromData(List<LabelModel> oclDatas, StrokeCollection strokes)
        {
            var filter = new StrokeCollection();
            var shapes = strokes.Where(shape => shape.GetType() == typeof(OclData)).Select(shape => (OclData)shape);

            foreach (var data in oclDatas)
            {
                if (shapes.Any(element => element.PrimaryKey == data.PrimaryKey))
                {
                    var temp = shapes.First(element => element.PrimaryKey == data.PrimaryKey);

                    filter.Add(temp);
                }
            }

            return filter;
        }

        /// <summary>
        /// flag chooses what is matched: Label strokes when true, Result strokes when false. Keys
        /// that repeat are added only once.
        /// </summary>
        public StrokeCollection SelectLabelsFromData(List<LabelModel> selectedLabels, StrokeCollection strokes, bool flag)
        {
            var filter = new StrokeCollection();
            var shapes = strokes.Where(shape => shape.GetType() == typeof(DrawData)).Select(shape => (DrawData)shape);

            foreach (var model in selectedLabels)
            {
                if (flag)
                {
                    if (shapes.Any(element => (element._dataType == DrawData.Type.Label) && element.PrimaryKey == model.PrimaryKey))
                    {
                        var temp = shapes.First(element => (element._dataType == DrawData.Type.Label) && element.PrimaryKey == model.PrimaryKey);
                        if (temp != null && !filter.Contains(temp))
                        {
                            filter.Add(temp);
                        }

                    }
                }
                else
                {
                    if (shapes.Any(element => (element._dataType == DrawData.Type.Result) && element.PrimaryKey == model.PrimaryKey))
                    {
                        var temp = shapes.First(element => (element._dataType == DrawData.Type.Result) && element.PrimaryKey == model.PrimaryKey);

                        if (temp != null && !filter.Contains(temp))
                        {
                            filter.Add(temp);
                        }
                    }
                }
            }


            if (filter.Count == 0) return null;

            // Only label selections get the edit handler. Results selected here are not written
            // back to the model when moved.
            if (flag)
            {
                foreach (var data in filter)
                {
                    data.StylusPointsChanged -= Data_StylusPointsChanged;
                    data.StylusPointsChanged += Data_StylusPointsChanged;
                }
            }

            return filter;
        }

        /// <summary>
        /// Picks every Label stroke whose whole bounding box lies inside the rubber-band rectangle,
        /// then attaches the edit handler to each. For example, with a selection of
        /// (0,0)–(100,100), a label spanning X 90–110 is left out because it only overlaps. Returns
        /// null when nothing qualifies.
        /// </summary>
        public StrokeCollection SelectLabelsInSelectRange(StrokeCollection strokes)
        {
            if (_selectRect == null) return null;

            StrokeCollection selectRectArea = new StrokeCollection();
            System.Windows.Rect rect = _selectRect.GetBounds();
            // The rectangle is taken off the canvas and forgotten before the scan, so it can never
            // select itself, and the next drag starts a new one.
            strokes.Remove(_selectRect);
            _selectRect = null;

            foreach (var shape in strokes)
            {
                if (shape.GetType() == typeof(DrawData))
                {
                    var temp = (DrawData)shape;

                    if (temp._dataType == DrawData.Type.Label)
                    {
                        var tempRect = temp.GetBounds();
                        if (rect.Contains(tempRect))
                        {
                            selectRectArea.Add(temp);
                        }
                    }
                }
            }

            if (selectRectArea.Count > 0)
            {
                foreach (var data in selectRectArea)
                {
                    data.StylusPointsChanged -= Data_StylusPointsChanged;
                    data.StylusPointsChanged += Data_StylusPointsChanged;
                }

                return selectRectArea;
            }

            return null;
        }

        /// <summary>
        /// Works like SelectResultsFromData but for Mask strokes: the first stroke per key, the
        /// edit handler attached, and null when nothing matches.
        /// </summary>
        public StrokeCollection SelectMasksFromData(List<LabelModel> selectedLabels, StrokeCollection strokes)
        {
            var filter = new StrokeCollection();
            var shapes = strokes.Where(shape => shape.GetType() == typeof(DrawData)).Select(shape => (DrawData)shape);

            foreach (var model in selectedLabels)
            {
                if (shapes.Any(element => (element._dataType == DrawData.Type.Mask) && element.PrimaryKey == model.PrimaryKey))
                {
                    var temp = shapes.First(element => (element._dataType == DrawData.Type.Mask) && element.PrimaryKey == model.PrimaryKey);

                    if (temp != null)
                    {
                        filter.Add(temp);
                    }
                }
            }

            if (filter.Count == 0) return null;

            foreach (var data in filter)
            {
                data.StylusPointsChanged -= Data_StylusPointsChanged;
                data.StylusPointsChanged += Data_StylusPointsChanged;
            }

            return filter;
        }

        /// <summary>
        /// Works like SelectLabelsInSelectRange but selects Mask strokes fully enclosed by the
        /// rubber band.
        /// </summary>
        public StrokeCollection SelectMasksInSelectRange(StrokeCollection strokes)
        {
            if (_selectRect == null) return null;

            StrokeCollection selectRectArea = new StrokeCollection();
            System.Windows.Rect rect = _selectRect.GetBounds();
            strokes.Remove(_selectRect);
            _selectRect = null;

            foreach (var shape in strokes)
            {
                if (shape.GetType() == typeof(DrawData))
                {
                    var temp = (DrawData)shape;

                    if (temp._dataType == DrawData.Type.Mask)
                    {
                        var tempRect = temp.GetBounds();
                        if (rect.Contains(tempRect))
                        {
                            selectRectArea.Add(temp);
                        }
                    }
                }
            }

            if (selectRectArea.Count > 0)
            {
                foreach (var data in selectRectArea)
                {
                    data.StylusPointsChanged -= Data_StylusPointsChanged;
                    data.StylusPointsChanged += Data_StylusPointsChanged;
                }
                return selectRectArea;
            }

            return null;
        }

        /// <summary>
        /// Selects both Mask and Label strokes whose bounds lie fully inside the rubber band,
        /// consuming the rectangle in the same way as the other range selectors.
        /// </summary>
        public StrokeCollection SelectDataInSelectRange(StrokeCollection strokes)
        {
            if (_selectRect == null) return null;

            StrokeCollection selectRectArea = new StrokeCollection();
            System.Windows.Rect rect = _selectRect.GetBounds();
            strokes.Remove(_selectRect);
            _selectRect = null;

            foreach (var shape in strokes)
            {
                if (shape.GetType() == typeof(DrawData))
                {
                    var temp = shape as DrawData;

                    if (temp._dataType == DrawData.Type.Mask || temp._dataType == DrawData.Type.Label)
                    {
                        var tempRect = temp.GetBounds();
                        if (rect.Contains(tempRect))
                        {
                            selectRectArea.Add(temp);
                        }
                    }
                }
            }

            if (selectRectArea.Count > 0)
            {
                foreach (var data in selectRectArea)
                {
                    data.StylusPointsChanged -= Data_StylusPointsChanged;
                    data.StylusPointsChanged += Data_StylusPointsChanged;
                }
                return selectRectArea;
            }

            return null;
        }

        /// <summary>
        /// The caller sets this before moving strokes, so the handler keeps the stored Size, and
        /// clears it before resizing, so Size is updated.
        /// </summary>
        public void SetMoveFlag(bool flag)
        {
            _isMoveStroke = flag;
        }

        /// <summary>
        /// Runs after a selected stroke's points change. It does nothing when there is no
        /// CurrentImage or when the sender is not exactly a DrawData.
        /// </summary>
        private void Data_StylusPointsChanged(object sender, EventArgs e)
        {
            if (sender.GetType() != typeof(DrawData) || CurrentImage == null) return;

            var temp = sender as DrawData;

            if (temp == null || temp.StylusPoints == null) return;

            var filter = new StylusPointCollection();

            for (var i = 0; i < temp.StylusPoints.Count; i++)
            {
                var point = temp.StylusPoints[i];
                // Adding 0.5 and truncating rounds to the nearest pixel for positive values: 12.4
                // becomes 12 and 12.5 becomes 13. Because truncation goes toward zero, -0.7
                // becomes -0.2 and then 0.
                var x = (int)(point.X + 0.5);
                point = temp.StylusPoints[i];
                var y = (int)(point.Y + 0.5);
                filter.Add(new StylusPoint(x, y));
            }

            // The stroke's points are replaced with the rounded copy, so the stroke on screen and
            // the stored points stay equal.
            temp.StylusPoints = filter;

            var info = temp.GetInfo();

            // Only Mask and Label strokes are written back. The model entry with the same key gets
            // the stroke's current position and points, and its size unless a move is in progress.
            // Other types keep only the rounding.
            switch (temp._dataType)
            {
                case DrawData.Type.Mask:
                    if (CurrentImage.Masks == null || CurrentImage.Masks.Count == 0) return;

                    foreach (var mask in CurrentImage.Masks)
                    {
                        if (mask.PrimaryKey == temp.PrimaryKey)
                        {
                            mask.Position = info.Position;
                            if (!_isMoveStroke)
                            {
                                mask.Size = info.Size;
                            }
                            mask.Shape.Points = temp.GetAllPoints();
                        }
                    }
                    break;
                case DrawData.Type.Label:
                    if (CurrentImage.UserLabels == null || CurrentImage.UserLabels.Count == 0) return;

                    foreach (var label in CurrentImage.UserLabels)
                    {
                        if (label.PrimaryKey == temp.PrimaryKey)
                        {
                            label.Position = info.Position;
                            if (!_isMoveStroke)
                            {
                                label.Size = info.Size;
                            }
                            label.Shape.Points = temp.GetAllPoints();
                        }
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Removes only the first stroke of the given type, which is enough when the canvas holds
        /// at most one crop or ROI.
        /// </summary>
        public void RemoveROIorCROP(StrokeCollection strokes, DrawData.Type mode)
        {
            var shapes = strokes.Where(shape => shape.GetType() == typeof(DrawData)).Select(shape => (DrawData)shape);

            if (shapes.Any(element => element._dataType == mode))
            {
                var temp = shapes.First(element => element._dataType == mode);
                strokes.Remove(temp);
            }
        }

        /// <summary>
        /// Moves the rubber band's end point while the start stays fixed. The call is ignored when
        /// no selection is in progress.
        /// </summary>
        public void DrawingSelectRange(Point move)
        {
            if (_selectRect == null) return;

            _selectRect.ChangedEndPoint(new StylusPoint(move.X, move.Y));
        }

        /// <summary>
        /// Only the first Crop stroke is considered. It is returned when the click falls within its
        /// bounding box; otherwise the method returns null.
        /// </summary>
        public DrawData GetCROP(Point clickPoint, StrokeCollection strokes)
        {
            DrawData out_Crop = null;
            foreach (var shape in strokes)
            {
                if (shape.GetType() == typeof(DrawData))
                {
                    var tempData = (DrawData)shape;

                    if (tempData._dataType == DrawData.Type.Crop)
                    {
                        out_Crop = tempData;
                        break;
                    }
                }
            }

            if (out_Crop != null)
            {
                if (out_Crop.GetBounds().Contains(clickPoint))
                {
                    return out_Crop;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first Crop stroke on the canvas, or null when there is none.
        /// </summary>
        public DrawData GetCurrentCROP(StrokeCollection strokes)
        {
            DrawData out_Crop = null;
            foreach (var shape in strokes)
            {
                if (shape.GetType() == typeof(DrawData))
                {
                    var tempData = (DrawData)shape;

                    if (tempData._dataType == DrawData.Type.Crop)
                    {
                        out_Crop = tempData;
                        break;
                    }
                }
            }

            if (out_Crop != null)
            {
                return out_Crop;
            }

            return null;
        }

        /// <summary>
        /// Returns the first ROI stroke on the canvas, or null when there is none.
        /// </summary>
        public DrawData GetCurrentROI(StrokeCollection strokes)
        {
            DrawData out_Crop = null;
            foreach (var shape in strokes)
            {
                if (shape.GetType() == typeof(DrawData))
                {
                    var tempData = (DrawData)shape;

                    if (tempData._dataType == DrawData.Type.ROI)
                    {
                        out_Crop = tempData;
                        break;
                    }
                }
            }

            if (out_Crop != null)
            {
                return out_Crop;
            }

            return null;
        }

        /// <summary>
        /// Checks the first ROI stroke against the click, using its bounding box as in GetCROP.
        /// </summary>
        public DrawData GetROI(Point clickPoint, StrokeCollection strokes)
        {
            DrawData out_Crop = null;
            foreach (var shape in strokes)
            {
                if (shape.GetType() == typeof(DrawData))
                {
                    var tempData = (DrawData)shape;

                    if (tempData._dataType == DrawData.Type.ROI)
                    {
                        out_Crop = tempData;
                        break;
                    }
                }
            }

            if (out_Crop != null)
            {
                if (out_Crop.GetBounds().Contains(clickPoint))
                {
                    return out_Crop;
                }
            }

            return null;
        }

        /// <summary>
        /// Scans every contour stroke with a key, and a later hit overwrites an earlier one, so the
        /// last match in stroke order wins. Each stroke must have a matching entry in
        /// CurrentImage.OclContours, since that entry's size is read.
        /// </summary>
        public OclData GetOclDetect(Point clickPoint, StrokeCollection strokes)
        {
            OclData target = null;
            foreach (var shape in strokes)
            {
                if (shape != null && shape.GetType() == typeof(OclData))
                {
                    OclData data = (OclData)shape;

                    if (data != null && CurrentImage != null && CurrentImage.OclContours != null && data.PrimaryKey != Guid.Empty)
                    {
                        var it = CurrentImage.OclContours.FirstOrDefault(element => element.PrimaryKey == data.PrimaryKey);
                        // A large contour, with more than 10 points and larger than 10×10, must
                        // contain the click inside its actual outline. A miss skips the
                        // bounding-box test as well. Smaller contours are hit-tested by bounding
                        // box only, so a thin or tiny shape stays clickable.
                        if (data.StylusPoints.Count > 10 && it.Size.Width > 10 && it.Size.Height > 10)
                        {
                            if (data.IsContainPoint(clickPoint) == false) continue;

                            target = data;
                        }

                        if (data.GetBounds().Contains(clickPoint))
                        {
                            target = data;
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Uses the same last-hit-wins rule and the same two-level test as GetOclDetect, applied to
        /// Result strokes. First throws if a result stroke's key is missing from
        /// CurrentImage.DetectedLabels.
        /// </summary>
        public DrawData GetResult(Point clickPoint, StrokeCollection strokes)
        {
            DrawData target = null;
            foreach (var shape in strokes)
            {
                if (shape != null && shape.GetType() == typeof(DrawData))
                {
                    DrawData data = (DrawData)shape;

                    if (data != null && data._dataType == DrawData.Type.Result)
                    {
                        var it = CurrentImage.DetectedLabels.First(element => element.PrimaryKey == data.PrimaryKey);
                        if (data.StylusPoints.Count > 10 && it.Size.Width > 10 && it.Size.Height > 10)
                        {
                            if (data.IsContainPoint(clickPoint) == false) continue;

                            target = data;
                        }

                        if (data.GetBounds().Contains(clickPoint))
                        {
                            target = data;
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Collects every stroke of the requested type whose bounding box contains the click,
        /// including overlapping ones. The edit handler is attached to each. Returns null when
        /// there is no hit.
        /// </summary>
        public StrokeCollection GetDrawDatas(Point clickPoint, StrokeCollection strokes, DrawData.Type mode)
        {
            StrokeCollection target = new StrokeCollection();
            foreach (var shape in strokes)
            {
                if (shape != null && shape.GetType() == typeof(DrawData))
                {
                    var data = (DrawData)shape;

                    if (data != null && data._dataType == mode)
                    {
                        if (data.GetBounds().Contains(clickPoint))
                        {
                            target.Add(data);
                        }
                    }
                }
            }

            if (target.Count > 0)
            {
                foreach (var data in target)
                {
                    data.StylusPointsChanged -= Data_StylusPointsChanged;
                    data.StylusPointsChanged += Data_StylusPointsChanged;
                }

                return target;
            }

            return null;
        }

        /// <summary>
        /// Removes the model entry behind each Mask or Label stroke, then renumbers both lists from
        /// 1. For example, if masks numbered 1, 2 and 3 lose number 2, the rest become 1 and 2.
        /// Each stroke's key must exist in its list, because First throws otherwise. The strokes
        /// themselves are not taken off the canvas here.
        /// </summary>
        public void DeleteStrokes(StrokeCollection strokes)
        {
            foreach (var stroke in strokes)
            {
                if (stroke.GetType() == typeof(DrawData))
                {
                    var tempData = (DrawData)stroke;

                    if (tempData._dataType == DrawData.Type.Mask)
                    {
                        var mask = CurrentImage.Masks.First(element => element.PrimaryKey == tempData.PrimaryKey);

                        CurrentImage.Masks.Remove(mask);
                    }
                    else if (tempData._dataType == DrawData.Type.Label)
                    {
                        var label = CurrentImage.UserLabels.First(element => element.PrimaryKey == tempData.PrimaryKey);
                        CurrentImage.UserLabels.Remove(label);
                    }
                }
            }

            if (CurrentImage.Masks.Count > 0)
            {
                int num = 0;
                foreach (var item in CurrentImage.Masks)
                {
                    item.Num = ++num;
                }
            }
            if (CurrentImage.UserLabels.Count > 0)
            {
                int num = 0;
                foreach (var item in CurrentImage.UserLabels)
                {
                    item.Num = ++num;
                }
            }
        }

        /// <summary>
        /// Does the same as DeleteStrokes but touches only masks; Label strokes in the collection
        /// are ignored.
        /// </summary>
        public void DeleteMaskDatas(StrokeCollection strokes)
        {
            foreach (var stroke in strokes)
            {
                if (stroke.GetType() == typeof(DrawData))
                {
                    var tempData = (DrawData)stroke;

                    if (tempData._dataType == DrawData.Type.Mask)
                    {
                        var mask = CurrentImage.Masks.First(element => element.PrimaryKey == tempData.PrimaryKey);

                        CurrentImage.Masks.Remove(mask);
                    }
                }
            }

            if (CurrentImage.Masks.Count > 0)
            {
                int num = 0;
                foreach (var item in CurrentImage.Masks)
                {
                    item.Num = ++num;
                }
            }
        }

        /// <summary>
        /// Does the same as DeleteStrokes but touches only user labels; only UserLabels is
        /// renumbered.
        /// </summary>
        public void DeleteLabelDatas(StrokeCollection strokes)
        {
            foreach (var stroke in strokes)
            {
                if (stroke.GetType() == typeof(DrawData))
                {
                    var tempData = (DrawData)stroke;

                    if (tempData._dataType == DrawData.Type.Label)
                    {
                        var label = CurrentImage.UserLabels.First(element => element.PrimaryKey == tempData.PrimaryKey);
                        CurrentImage.UserLabels.Remove(label);
                    }
                }
            }

            if (CurrentImage.UserLabels.Count > 0)
            {
                int num = 0;
                foreach (var item in CurrentImage.UserLabels)
                {
                    item.Num = ++num;
                }
            }
        }

        /// <summary>
        /// Records one undo step for shapes added outside DrawEnd and EndMagic, and tells listeners
        /// that undo and redo state changed.
        /// </summary>
        public void UpdateUndo(List<DrawData> data, List<LabelModel> model)
        {
            _undoRedoHelper.AddUndo(data, model);

            Messenger.Default.Send(new ProjectMessage { Order = Order.UndoRedo });
        }

        /// <summary>
        /// Records a magic-wand result in the model. Num is the list count plus one, so with 3
        /// masks already stored the new mask gets 4. The undo entry holds _guide, the last polygon
        /// set by MagicMethod. Returns true only when an entry was added, and then always sends the
        /// UndoRedo message.
        /// </summary>
        public bool EndMagic(ClassModel selectedClass, DrawData.Type drawType, DrawData data)
        {
            switch (drawType)
            {
                case DrawData.Type.Mask:
                    var maskCount = CurrentImage.Masks.Count;
                    var maskInfo = data.GetInfo();

                    if (maskInfo == null) return false;

                    var mask = new LabelModel
                    {
                        Num = ++maskCount,
                        Position = maskInfo.Position,
                        PrimaryKey = data.PrimaryKey,
                        Size = maskInfo.Size,
                        Shape = new ShapeModel
                        {
                            Shape = data.ShapeType,
                            Points = data.GetAllPoints(),
                            StrokeThickness = data.StrokeThickness
                        }
                    };

                    CurrentImage.Masks.Add(mask);
                    List<DrawData> maskDataList = new List<DrawData>();
                    maskDataList.Add(_guide);
                    List<LabelModel> maskLabelList = new List<LabelModel>();
                    maskLabelList.Add(mask);
                    _undoRedoHelper.AddUndo(maskDataList, maskLabelList);

                    _guide = null;

                    Messenger.Default.Send(new ProjectMessage { Order = Order.UndoRedo });

                    return true;

                case DrawData.Type.Label:
                    // A label cannot be stored without a class; a false return leaves _guide and
                    // the model untouched.
                    if (selectedClass == null) return false;

                    var labelCount = CurrentImage.UserLabels.Count;
                    var labelInfo = data.GetInfo();

                    if (labelInfo == null) return false;

                    var label = new LabelModel
                    {
                        Num = ++labelCount,
                        Class = selectedClass,
                        Position = labelInfo.Position,
                        PrimaryKey = data.PrimaryKey,
                        Size = labelInfo.Size,
                        Shape = new ShapeModel
                        {
                            Class = selectedClass.Num,
                            Shape = data.ShapeType,
                            Points = data.GetAllPoints(),
                            StrokeThickness = data.StrokeThickness
                        }
                    };

                    CurrentImage.UserLabels.Add(label);
                    List<DrawData> labelDataList = new List<DrawData>();
                    labelDataList.Add(_guide);
                    List<LabelModel> labelLabelList = new List<LabelModel>();
                    labelLabelList.Add(label);
                    _undoRedoHelper.AddUndo(labelDataList, labelLabelList);

                    _guide = null;

                    Messenger.Default.Send(new ProjectMessage { Order = Order.UndoRedo });

                    return true;
            }

            return false;
        }

        /// <summary>
        /// When the guide reports that it is finished, it is stored as a mask or label, recorded
        /// for undo, released, and false is returned. The message is sent only when flag is set. A
        /// finished guide of any other type, such as a crop or ROI, is released without a model
        /// entry.
        /// </summary>
        public bool DrawEnd(ClassModel selectedClass, DrawData.Type drawType, StrokeCollection imageMarks, bool flag = false)
        {
            if (_guide != null && _guide.DrawEnd())
            {
                switch (drawType)
                {
                    case DrawData.Type.Mask:
                        //마스킹 Drawing
                        var maskCount = CurrentImage.Masks.Count;
                        var maskInfo = _guide.GetInfo();

                        // If GetInfo yields nothing, the method returns before _guide is cleared,
                        // so the guide stays active.
                        if (maskInfo == null) return false;

                        var mask = new LabelModel
                        {
                            Num = ++maskCount,
                            Position = maskInfo.Position,
                            PrimaryKey = _guide.PrimaryKey,
                            Size = maskInfo.Size,
                            Shape = new ShapeModel
                            {
                                Shape = _guide.ShapeType,
                                Points = _guide.GetAllPoints(),
                                StrokeThickness = _guide.StrokeThickness
                            }
                        };

                        CurrentImage.Masks.Add(mask);

                        List<DrawData> maskDataList = new List<DrawData>();
                        maskDataList.Add(_guide);
                        List<LabelModel> maskLabelList = new List<LabelModel>();
                        maskLabelList.Add(mask);
                        _undoRedoHelper.AddUndo(maskDataList, maskLabelList);
                        break;

                    case DrawData.Type.Label:
                        //라벨링 Drawing
                        if (selectedClass == null) return false;

                        var labelCount = CurrentImage.UserLabels.Count;
                        var labelInfo = _guide.GetInfo();

                        if (labelInfo == null) return false;

                        var label = new LabelModel
                        {
                            Num = ++labelCount,
                            Class = selectedClass,
                            Position = labelInfo.Position,
                            PrimaryKey = _guide.PrimaryKey,
                            Size = labelInfo.Size,
                            Shape = new ShapeModel
                            {
                                Class = selectedClass.Num,
                                Shape = _guide.ShapeType,
                                Points = _guide.GetAllPoints(),
                                StrokeThickness = _guide.StrokeThickness
                            }
                        };

                        CurrentImage.UserLabels.Add(label);
                        List<DrawData> labelDataList = new List<DrawData>();
                        labelDataList.Add(_guide);
                        List<LabelModel> labelLabelList = new List<LabelModel>();
                        labelLabelList.Add(label);
                        _undoRedoHelper.AddUndo(labelDataList, labelLabelList);
                        break;
                }

                _guide = null;

                if (flag)
                {
                    Messenger.Default.Send(new ProjectMessage { Order = Order.UndoRedo });
                }

                return false;
            }

            // The guide is not finished here. Polygons stay active so later clicks can add
            // vertices, and true is returned. Other shapes are taken off the canvas and discarded,
            // and true is still returned.
            if (_guide == null) return false;

            if (_guide.ShapeType != "polygon")
            {
                if (imageMarks.Contains(_guide))
                {
                    imageMarks.Remove(_guide);
                }
                _guide = null;
            }
            return true;
        }

        /// <summary>
        /// Copies the stored points into a new stylus collection, so the stroke does not share the
        /// model's point list.
        /// </summary>
        private StylusPointCollection GetPoints(LabelModel label)
        {
            var shape = label.Shape;
            var points = new StylusPointCollection();

            foreach (var point in shape.Points)
            {
                points.Add(new StylusPoint(point.X, point.Y));
            }

            return points;
        }

        /// <summary>
        /// Rebuilds one Result stroke per detected label. The stored shape name chooses the draw
        /// mode, and names other than the five listed are skipped. Returns an empty collection, not
        /// null, when there is nothing to show.
        /// </summary>
        public StrokeCollection GetResults()
        {
            var temp = new StrokeCollection();

            if (CurrentImage == null || CurrentImage.DetectedLabels == null || CurrentImage.DetectedLabels.Count == 0)
            {
                return temp;
            }

            foreach (var result in CurrentImage.DetectedLabels)
            {
                var shape = result.Shape;
                switch (shape.Shape)
                {
                    case "line":
                        var lineData = new DrawData(GetPoints(result), DrawData.DrawMode.Line, DrawData.Type.Result, (int)result.Shape.StrokeThickness, false, result.Class);
                        lineData.IsDetection = IsDetection;
                        lineData.PrimaryKey = result.PrimaryKey;
                        temp.Add(lineData);
                        break;
                    case "polyLine":
                        var polyLineData = new DrawData(GetPoints(result), DrawData.DrawMode.PolyLine, DrawData.Type.Result, (int)result.Shape.StrokeThickness, false, result.Class);
                        polyLineData.IsDetection = IsDetection;
                        polyLineData.PrimaryKey = result.PrimaryKey;
                        temp.Add(polyLineData);
                        break;
                    case "rectangle":
                        var rectData = new DrawData(GetPoints(result), DrawData.DrawMode.Rectangle, DrawData.Type.Result, (int)result.Shape.StrokeThickness, false, result.Class);
                        rectData.IsDetection = IsDetection;
                        rectData.PrimaryKey = result.PrimaryKey;
                        temp.Add(rectData);
                        break;
                    case "ellipse":
                        var ellData = new DrawData(GetPoints(result), DrawData.DrawMode.Ellipse, DrawData.Type.Result, (int)result.Shape.StrokeThickness, false, result.Class);
                        ellData.IsDetection = IsDetection;
                        ellData.PrimaryKey = result.PrimaryKey;
                        temp.Add(ellData);
                        break;
                    case "polygon":
                        var polData = new DrawData(GetPoints(result), DrawData.DrawMode.Polygon, DrawData.Type.Result, (int)result.Shape.StrokeThickness, false, result.Class);
                        polData.IsDetection = IsDetection;
                        polData.PrimaryKey = result.PrimaryKey;
                        // Polygons loaded from the model are marked complete, so they are treated
                        // as closed shapes rather than as ones still being drawn.
                        polData.PolygonCompleted = true;
                        temp.Add(polData);
                        break;
                }
            }

            return temp;
        }

        /// <summary>
        /// Rebuilds mask strokes the same way. Masks carry no class, and IsAllApplied is passed
        /// through as the stroke's applied flag.
        /// </summary>
        public StrokeCollection GetMasks()
        {
            var temp = new StrokeCollection();

            if (CurrentImage == null || CurrentImage.Masks == null || CurrentImage.Masks.Count == 0)
            {
                return temp;
            }

            foreach (var mask in CurrentImage.Masks)
            {
                var isApplyMask = mask.IsAllApplied;

                switch (mask.Shape.Shape)
                {
                    case "line":
                        var lineData = new DrawData(GetPoints(mask), DrawData.DrawMode.Line, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness, isApplyMask, null);
                        lineData.PrimaryKey = mask.PrimaryKey;
                        temp.Add(lineData);
                        break;
                    case "polyLine":
                        var polyLineData = new DrawData(GetPoints(mask), DrawData.DrawMode.PolyLine, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness, isApplyMask, null);
                        polyLineData.PrimaryKey = mask.PrimaryKey;
                        temp.Add(polyLineData);
                        break;
                    case "rectangle":
                        var rectData = new DrawData(GetPoints(mask), DrawData.DrawMode.Rectangle, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness, isApplyMask, null);
                        rectData.PrimaryKey = mask.PrimaryKey;
                        temp.Add(rectData);
                        break;
                    case "ellipse":
                        var ellData = new DrawData(GetPoints(mask), DrawData.DrawMode.Ellipse, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness, isApplyMask, null);
                        ellData.PrimaryKey = mask.PrimaryKey;
                        temp.Add(ellData);
                        break;
                    case "polygon":
                        var polData = new DrawData(GetPoints(mask), DrawData.DrawMode.Polygon, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness, isApplyMask, null);
                        polData.PrimaryKey = mask.PrimaryKey;
                        polData.PolygonCompleted = true;
                        temp.Add(polData);
                        break;
                }
            }

            return temp;
        }

        /// <summary>
        /// Rebuilds the user label strokes with their classes and the current IsDetection flag.
        /// Unknown shape names are skipped.
        /// </summary>
        public StrokeCollection GetLabels()
        {
            var temp = new StrokeCollection();

            if (CurrentImage == null || CurrentImage.UserLabels == null || CurrentImage.UserLabels.Count == 0)
            {
                return temp;
            }

            foreach (var label in CurrentImage.UserLabels)
            {
                switch (label.Shape.Shape)
                {
                    case "line":
                        var lineData = new DrawData(GetPoints(label), DrawData.DrawMode.Line, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, label.Class);
                        lineData.IsDetection = IsDetection;
                        lineData.PrimaryKey = label.PrimaryKey;
                        temp.Add(lineData);
                        break;
                    case "polyLine":
                        var polyLineData = new DrawData(GetPoints(label), DrawData.DrawMode.PolyLine, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, label.Class);
                        polyLineData.IsDetection = IsDetection;
                        polyLineData.PrimaryKey = label.PrimaryKey;
                        temp.Add(polyLineData);
                        break;
                    case "rectangle":
                        var rectData = new DrawData(GetPoints(label), DrawData.DrawMode.Rectangle, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, label.Class);
                        rectData.IsDetection = IsDetection;
                        rectData.PrimaryKey = label.PrimaryKey;
                        temp.Add(rectData);
                        break;
                    case "ellipse":
                        var ellData = new DrawData(GetPoints(label), DrawData.DrawMode.Ellipse, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, label.Class);
                        ellData.IsDetection = IsDetection;
                        ellData.PrimaryKey = label.PrimaryKey;
                        temp.Add(ellData);
                        break;
                    case "polygon":
                        var polData = new DrawData(GetPoints(label), DrawData.DrawMode.Polygon, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, label.Class);
                        polData.IsDetection = IsDetection;
                        polData.PolygonCompleted = true;
                        polData.PrimaryKey = label.PrimaryKey;
                        temp.Add(polData);
                        break;
                }
            }

            return temp;
        }

        /// <summary>
        /// The crop becomes a rectangle stroke from its top-left and bottom-right corners. For
        /// example, CROP (10,20) with size 100×50 gives the points (10,20) and (110,70). The scale
        /// is then applied to the stroke.
        /// </summary>
        public DrawData GetCrop(double scale)
        {
            var temp = new StylusPointCollection();
            temp.Add(new StylusPoint(CurrentImage.CROP.PosX, CurrentImage.CROP.PosY));
            temp.Add(new StylusPoint(CurrentImage.CROP.PosX + CurrentImage.CROP.Width, CurrentImage.CROP.PosY + CurrentImage.CROP.Height));

            var data = new DrawData(temp, DrawData.DrawMode.Rectangle, DrawData.Type.Crop, 0, false, null);
            data.SetScale(scale);
            
            return data;
        }

        /// <summary>
        /// Builds the ROI rectangle stroke from CurrentImage.ROI the same way as GetCrop.
        /// </summary>
        public DrawData GetROI(double scale)
        {
            var temp = new StylusPointCollection();
            temp.Add(new StylusPoint(CurrentImage.ROI.PosX, CurrentImage.ROI.PosY));
            temp.Add(new StylusPoint(CurrentImage.ROI.PosX + CurrentImage.ROI.Width, CurrentImage.ROI.PosY + CurrentImage.ROI.Height));

            var data = new DrawData(temp, DrawData.DrawMode.Rectangle, DrawData.Type.ROI, 0, false, null);
            data.SetScale(scale);

            return data;
        }

        /// <summary>
        /// Each enabled group is rebuilt from CurrentImage, in the order masks, labels, results.
        /// </summary>
        private StrokeCollection GetStrokesFromImage(bool maskCheck, bool labelCheck, bool resultCheck)
        {
            StrokeCollection out_Strokes = new StrokeCollection();

            if (maskCheck)
            {
                out_Strokes.Add(GetMasks());
            }
            if (labelCheck)
            {
                out_Strokes.Add(GetLabels());
            }
            if (resultCheck)
            {
                out_Strokes.Add(GetResults());
            }

            return out_Strokes;
        }

        /// <summary>
        /// Builds the class summary rows. It returns null unless the project is Segmentation or the
        /// classification flag is set. With probabilities and a detected class, it gives a Label
        /// row (when a class is selected), a Detected row, then up to 30 class rows. Without
        /// probabilities it gives only a Label row, or null.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ShowClassModel> InitImage(ProjectInfoModel info, System.Collections.ObjectModel.ObservableCollection<ClassModel> classList, bool isClassificationType = false)
        {
            if (info.ProjectType != ProjectType.Segmentation && isClassificationType == false) return null;

            if (CurrentImage != null && CurrentImage.TotalProbability != null && CurrentImage.TotalProbability.Count > 0 && CurrentImage.DetectedClass != null)
            {
                var classModelList = new List<ShowClassModel>();
                int index = 0;
                // The i-th probability is paired with the i-th entry of classList. The detected
                // class keeps its own color, and every other row is grey. For example, 0.8765 is
                // shown as "0.88".
                CurrentImage.TotalProbability.ForEach(prob =>
                {
                    if (classList[index].Name == CurrentImage.DetectedClass.Name)
                    {
                        classModelList.Add(new ShowClassModel { Title = classList[index].Name, TitleColor = classList[index].Color, ClassValue = prob.ToString("F2"), ClassColor = "#FFFFFF" });
                        index++;
                    }
                    else
                    {
                        classModelList.Add(new ShowClassModel { Title = classList[index].Name, TitleColor = "#808080", ClassValue = prob.ToString("F2"), ClassColor = "#808080" });
                        index++;
                    }
                });

                // Rows are ordered by their two-decimal text, highest first.
                var result = new System.Collections.ObjectModel.ObservableCollection<ShowClassModel>(classModelList.OrderByDescending(i => i.ClassValue));

                // Deleting from the end down to index 30 leaves 30 rows. For example, 45 rows
                // become rows 0 to 29.
                for (int i = result.Count - 1; i > 29; i--)
                {
                    result.RemoveAt(i);
                }

                // Inserting at 0 twice puts Label above Detected at the top, ahead of the sorted
                // rows.
                result.Insert(0, new ShowClassModel { Title = "Detected", TitleColor = "#FFFFFF", ClassValue = CurrentImage.DetectedClass.Name, ClassColor = CurrentImage.DetectedClass.Color });
                if (CurrentImage.SelectedClass != null)
                {
                    result.Insert(0, new ShowClassModel { Title = "Label", TitleColor = "#FFFFFF", ClassValue = CurrentImage.SelectedClass.Name, ClassColor = CurrentImage.SelectedClass.Color });
                }

                return result;
            }
            else if (CurrentImage != null && CurrentImage.SelectedClass != null)
            {
                return new System.Collections.ObjectModel.ObservableCollection<ShowClassModel>()
                {
                    new ShowClassModel { Title = "Label", TitleColor = "#FFFFFF", ClassValue = CurrentImage.SelectedClass.Name, ClassColor = CurrentImage.SelectedClass.Color }
                };
            }

            return null;
        }
        
        /// <summary>
        /// Cancels the current shape. The guide is taken off the canvas and forgotten only when it
        /// is actually on the canvas; otherwise it stays. The method returns false on every path.
        /// </summary>
        public bool DrawInit(StrokeCollection strokes)
        {
            if (_guide == null) return false;

            if (strokes.Any(element => element == _guide))
            {
                strokes.Remove(_guide);
                _guide = null;
            }

            return false;
        }

        /// <summary>
        /// Sets the number of images per group from the input type: 1 for Single, 2 for Comparison,
        /// and the project's per-group count for Multi. It returns true for Comparison and Multi.
        /// Any other input type leaves ImageCount unchanged and returns false.
        /// </summary>
        public bool Init(ProjectInfoModel model, GroupIndexModel multiSet)
        {
            bool flag = false;
            switch (model.InputType)
            {
                case ImageInputType.Single:
                    flag = false;
                    multiSet.ImageCount = 1;
                    break;
                case ImageInputType.Comparison:
                    flag = true;
                    multiSet.ImageCount = 2;
                    break;
                case ImageInputType.Multi:
                    flag = true;
                    multiSet.ImageCount = model.ImageCountByGroup;
                    break;
            }
            return flag;
        }
    }
}
