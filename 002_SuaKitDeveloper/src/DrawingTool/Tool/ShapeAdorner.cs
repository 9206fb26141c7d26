/*
 * Mouse gestures run as press, move and release while the adorner holds mouse capture. The press
 * decides between moving and resizing, each move transforms every stroke in place, and the release
 * ends capture. Moves, by mouse or by keyboard, are bracketed by StrokeMoveStart and StrokeMoveEnd
 * messages; resizing sends none. Sizes meant for the screen are divided by the presenter's scale,
 * so the frame and handle keep their on-screen size at any zoom.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using GalaSoft.MvvmLight.Messaging;
using PelvoNia.DrawingService.Shape;

namespace CyteVel.DrawingTool.Tool
{
    /// <summary>
    /// Frame around the strokes put into the presenter (the selection): dragging inside moves them, dragging the corner
    /// handle resizes them (not a crop area, which keeps its size), arrow keys move them (KeyInputMove), and its context
    /// menu sets the class of labels, applies masks to all images (or cancels that) and copies the strokes.
    /// Moved strokes change their stylus points; the drawing service writes those back to the image's labels and masks.
    /// </summary>
    public class ShapeAdorner : Adorner
    {
        private readonly InkPresenter _presenter;
        /// <summary>
        /// Zoom factor of the presenter; zero or a negative value becomes 1, so the divisions below
        /// stay finite.
        /// </summary>
        private readonly double _scale;
        private readonly bool _isCrop;
        /// <summary>
        /// Pointer position that the last applied move was measured from, in presenter coordinates.
        /// </summary>
        private Point _last;
        private bool _isMoving;

        public ShapeAdorner(InkPresenter presenter, double scale, ProjectInfoModel info, ObservableCollection<ClassModel> classes, bool isCrop) : base(presenter)
        {
            _presenter = presenter;
            _scale = scale > 0 ? scale : 1;
            _isCrop = isCrop;
            ContextMenu = CreateMenu(classes);
        }

        public void KeyInputMove(double x, double y)
        {
            Send(Order.StrokeMoveStart);
            Move(x, y);
            Send(Order.StrokeMoveEnd);
        }

        private Rect Handle(Rect bounds)
        {
            // The handle is 8 screen pixels wide and centred on the bottom-right corner: at scale
            // 2 it is 4 units wide, reaching from Right - 2 to Right + 2.
            double size = 8 / _scale;
            return new Rect(bounds.Right - size / 2, bounds.Bottom - size / 2, size, size);
        }

        private void Move(double x, double y)
        {
            // A pure translation; passing false to Transform leaves the stylus tip shape
            // untouched.
            var matrix = new Matrix(1, 0, 0, 1, x, y);
            foreach (Stroke stroke in _presenter.Strokes.ToList())
            {
                stroke.Transform(matrix, false);
            }
            InvalidateVisual();
        }

        private void Send(Order order, int classIndex = 0)
        {
            // Content is a new StrokeCollection holding the same stroke objects, so receivers get
            // the current strokes without holding the presenter's own collection.
            Messenger.Default.Send(new ProjectMessage
            {
                Order = order,
                Content = new StrokeCollection(_presenter.Strokes),
                ClassIndex = classIndex
            });
        }

        private ContextMenu CreateMenu(ObservableCollection<ClassModel> classes)
        {
            // The menu is built once, from the strokes present when the adorner is created.
            var strokes = _presenter.Strokes.OfType<DrawData>().ToList();
            var menu = new ContextMenu();
            if (classes != null && strokes.Any(s => s._dataType == DrawData.Type.Label))
            {
                for (int i = 0; i < classes.Count; i++)
                {
                    // Copies the loop index so that each menu item sends its own class index.
                    int index = i;
                    menu.Items.Add(CreateItem(classes[i].Name, () => Send(Order.ChangeClassStroke, index)));
                }
            }
            if (strokes.Any(s => s._dataType == DrawData.Type.Mask))
            {
                menu.Items.Add(CreateItem("Apply to all images", () => Send(Order.ApplyAllMask)));
                menu.Items.Add(CreateItem("Cancel apply to all images", () => Send(Order.ApplyCancel)));
            }
            if (strokes.Count > 0 && strokes.All(s => s._dataType == DrawData.Type.Label || s._dataType == DrawData.Type.Mask))
            {
                menu.Items.Add(CreateItem("Copy", () => Send(Order.CopyStrokes)));
            }
            // Returns null rather than an empty menu, so a right-click shows nothing.
            return menu.Items.Count > 0 ? menu : null;
        }

        private static MenuItem CreateItem(string header, Action action)
        {
            var item = new MenuItem { Header = header };
            item.Click += (sender, e) => action();
            return item;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect bounds = _presenter.Strokes.GetBounds();
            if (bounds.IsEmpty)
                return;
            var pen = new Pen(Brushes.DodgerBlue, 1 / _scale) { DashStyle = DashStyles.Dash };
            // a transparent fill, so that the whole frame takes the mouse
            drawingContext.DrawRectangle(Brushes.Transparent, pen, bounds);
            if (!_isCrop)
                drawingContext.DrawRectangle(Brushes.White, pen, Handle(bounds));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            _last = e.GetPosition(_presenter);
            // A crop area always moves. For other selections, a press on the handle starts a
            // resize and a press anywhere else starts a move.
            _isMoving = _isCrop || !Handle(_presenter.Strokes.GetBounds()).Contains(_last);
            if (_isMoving)
                Send(Order.StrokeMoveStart);
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!IsMouseCaptured)
                return;
            Point point = e.GetPosition(_presenter);
            if (_isMoving)
            {
                // Deltas are rounded to whole units, and _last advances by the applied delta
                // rather than jumping to the pointer, so remainders add up. Two steps of 0.4 give
                // 0 the first time; the second time the total of 0.8 rounds to 1.
                double x = Math.Round(point.X - _last.X), y = Math.Round(point.Y - _last.Y);
                if (x == 0 && y == 0)
                    return;
                Move(x, y);
                _last.Offset(x, y);
                return;
            }
            Rect bounds = _presenter.Strokes.GetBounds();
            // Ignores pointers less than 1 unit right of or below the top-left corner, and bounds
            // smaller than 1 unit. This keeps the scale factors positive and avoids dividing by
            // zero.
            if (point.X - bounds.Left < 1 || point.Y - bounds.Top < 1 || bounds.Width < 1 || bounds.Height < 1)
                return;
            var matrix = Matrix.Identity;
            // Scales about the top-left corner so the bottom-right corner lands on the pointer: a
            // left edge of 10, a width of 50 and pointer X 110 give a factor of 2 and a new width
            // of 100.
            matrix.ScaleAt((point.X - bounds.Left) / bounds.Width, (point.Y - bounds.Top) / bounds.Height, bounds.Left, bounds.Top);
            foreach (Stroke stroke in _presenter.Strokes.ToList())
            {
                stroke.Transform(matrix, false);
            }
            InvalidateVisual();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!IsMouseCaptured)
                return;
            ReleaseMouseCapture();
            if (_isMoving)
                Send(Order.StrokeMoveEnd);
            e.Handled = true;
        }
    }
}
