// Stand-in for Xceed.Wpf.Toolkit.Zoombox: a content control that shows its content scaled and moved (Scale, Position),
// fits/fills/zooms to a rectangle on request, pans on a drag with DragModifiers, zooms at the mouse on the wheel with
// ZoomModifiers, zooms to a dragged rectangle with ZoomToSelectionModifiers, and reports each new view.
// The ViewFinder (overview) is a Border that is not shown.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.Core.Input;

namespace Xceed.Wpf.Toolkit.Zoombox
{
    public enum ZoomboxViewKind
    {
        Absolute,
        Fit,
        Fill,
        Region,
    }

    public class ZoomboxView
    {
        public ZoomboxView(ZoomboxViewKind viewKind, double scale, Point position)
        {
            ViewKind = viewKind;
            Scale = scale;
            Position = position;
        }

        public ZoomboxViewKind ViewKind { get; }
        public double Scale { get; }
        public Point Position { get; }

        public override string ToString() => $"{ViewKind} (Scale {Scale}, Position {Position})";
    }

    public class ZoomboxViewChangedEventArgs : EventArgs
    {
        public ZoomboxViewChangedEventArgs(ZoomboxView oldValue, ZoomboxView newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public ZoomboxView OldValue { get; }
        public ZoomboxView NewValue { get; }
    }

    public class Zoombox : ContentControl
    {
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale), typeof(double), typeof(Zoombox),
            new FrameworkPropertyMetadata(1d, (d, e) => ((Zoombox)d).OnScaleChanged((double)e.OldValue, (double)e.NewValue)));

        private ZoomboxView _view = new ZoomboxView(ZoomboxViewKind.Absolute, 1, new Point());
        private bool _settingView;
        private Point? _dragStart;
        private bool _selecting;
        private Point _dragStartPosition;

        public Zoombox()
        {
            ClipToBounds = true;
            Background = Brushes.Transparent;
        }

        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        private Point Position => _view.Position;
        public FrameworkElement ViewFinder { get; } = new Border();
        public KeyModifierCollection DragModifiers { get; set; } = new KeyModifierCollection();
        public KeyModifierCollection ZoomModifiers { get; set; } = new KeyModifierCollection();
        public KeyModifierCollection ZoomToSelectionModifiers { get; set; } = new KeyModifierCollection();

        /// <summary>The part of the content (in content coordinates) that is in sight.</summary>
        public Rect Viewport => new Rect(-Position.X / Scale, -Position.Y / Scale, ActualWidth / Scale, ActualHeight / Scale);

        public event EventHandler<ZoomboxViewChangedEventArgs> CurrentViewChanged;

        private UIElement Child => VisualChildrenCount > 0 ? GetVisualChild(0) as UIElement : null;

        private Size ContentSize => Child?.DesiredSize ?? new Size();

        public void GoHome() => SetView(ZoomboxViewKind.Absolute, 1, new Point());

        public void FitToBounds() => ZoomTo(new Rect(ContentSize), ZoomboxViewKind.Fit, false);

        public void FillToBounds() => ZoomTo(new Rect(ContentSize), ZoomboxViewKind.Fill, true);

        public void ZoomTo(Rect region) => ZoomTo(region, ZoomboxViewKind.Region, false);

        private void ZoomTo(Rect region, ZoomboxViewKind kind, bool fill)
        {
            if (region.Width <= 0 || region.Height <= 0 || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            double sx = ActualWidth / region.Width, sy = ActualHeight / region.Height;
            double scale = fill ? Math.Max(sx, sy) : Math.Min(sx, sy);
            SetView(kind, scale, new Point(ActualWidth / 2 - (region.X + region.Width / 2) * scale,
                ActualHeight / 2 - (region.Y + region.Height / 2) * scale));
        }

        private void OnScaleChanged(double oldScale, double newScale)
        {
            if (_settingView || oldScale <= 0)
                return;
            // a scale set from outside keeps the centre of the view in place
            double f = newScale / oldScale, cx = ActualWidth / 2, cy = ActualHeight / 2;
            SetView(ZoomboxViewKind.Absolute, newScale, new Point(cx - (cx - Position.X) * f, cy - (cy - Position.Y) * f));
        }

        private void SetView(ZoomboxViewKind kind, double scale, Point position)
        {
            // The view changes at once, without the animation the real Zoombox plays when
            // IsAnimated is set.
            _settingView = true;
            Scale = scale;
            _settingView = false;
            var old = _view;
            _view = new ZoomboxView(kind, scale, position);
            InvalidateArrange();
            CurrentViewChanged?.Invoke(this, new ZoomboxViewChangedEventArgs(old, _view));
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var child = Child;
            if (child == null)
                return new Size();
            child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(Math.Min(child.DesiredSize.Width, constraint.Width), Math.Min(child.DesiredSize.Height, constraint.Height));
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var child = Child;
            if (child != null)
            {
                child.Arrange(new Rect(child.DesiredSize));
                child.RenderTransform = new MatrixTransform(Scale, 0, 0, Scale, Position.X, Position.Y);
            }
            return arrangeBounds;
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (e.Handled || !ZoomModifiers.AreActive)
                return;
            // Each wheel event zooms by a fixed factor of 1.1 or 1/1.1, whatever the size of
            // Delta. The real Zoombox steps by ZoomPercentage and keeps the scale between MinScale
            // and MaxScale, but here no limit is applied.
            double f = e.Delta > 0 ? 1.1 : 1 / 1.1;
            Point p = e.GetPosition(this);
            SetView(ZoomboxViewKind.Absolute, Scale * f, new Point(p.X - (p.X - Position.X) * f, p.Y - (p.Y - Position.Y) * f));
            e.Handled = true;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            bool drag = DragModifiers.AreActive;
            if (!drag && !ZoomToSelectionModifiers.AreActive)
                return;
            _selecting = !drag;
            _dragStart = e.GetPosition(this);
            _dragStartPosition = Position;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (_dragStart == null || _selecting)
                return;
            Vector moved = e.GetPosition(this) - _dragStart.Value;
            SetView(ZoomboxViewKind.Absolute, Scale, _dragStartPosition + moved);
            e.Handled = true;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (_dragStart == null)
                return;
            if (_selecting)
            {
                var r = new Rect(_dragStart.Value, e.GetPosition(this));
                ZoomTo(new Rect((r.X - Position.X) / Scale, (r.Y - Position.Y) / Scale, r.Width / Scale, r.Height / Scale));
            }
            _dragStart = null;
            ReleaseMouseCapture();
            e.Handled = true;
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            _dragStart = null;
        }
    }
}
