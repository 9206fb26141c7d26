// Stand-in for MahApps.Metro.Controls.RangeSlider: a slider with two thumbs (LowerValue <= UpperValue within
// Minimum..Maximum) drawn as a track; a press or drag moves the nearer thumb. Raises LowerValueChanged/UpperValueChanged.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Plain EventArgs holding only the two values. MahApps' RangeParameterChangedEventArgs is a
    /// RoutedEventArgs that also carries a ParameterType.
    /// </summary>
    public class RangeParameterChangedEventArgs : EventArgs
    {
        public RangeParameterChangedEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double OldValue { get; }
        public double NewValue { get; }
    }

    /// <summary>
    /// Derives from Control, whereas MahApps' RangeSlider derives from RangeBase, so Value,
    /// SmallChange, LargeChange and ValueChanged do not exist on it.
    /// </summary>
    public class RangeSlider : Control
    {
        private const double ThumbWidth = 8;

        public static readonly DependencyProperty MinimumProperty = Register(nameof(Minimum), 0d, null);
        public static readonly DependencyProperty MaximumProperty = Register(nameof(Maximum), 1d, null);
        public static readonly DependencyProperty LowerValueProperty = Register(nameof(LowerValue), 0d, Coerce);
        public static readonly DependencyProperty UpperValueProperty = Register(nameof(UpperValue), 1d, Coerce);

        private bool _dragUpper;

        private static DependencyProperty Register(string name, double value, CoerceValueCallback coerce)
        {
            return DependencyProperty.Register(name, typeof(double), typeof(RangeSlider), new FrameworkPropertyMetadata(value,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender, OnChanged, coerce));
        }

        public RangeSlider()
        {
            MinHeight = 16;
            Focusable = true;
        }

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double LowerValue { get => (double)GetValue(LowerValueProperty); set => SetValue(LowerValueProperty, value); }
        public double UpperValue { get => (double)GetValue(UpperValueProperty); set => SetValue(UpperValueProperty, value); }

        /// <summary>
        /// Plain CLR events raised directly from OnChanged. In MahApps these are bubbling routed
        /// events, so handlers attached by an ancestor in XAML never run here.
        /// </summary>
        public event EventHandler<RangeParameterChangedEventArgs> LowerValueChanged;
        public event EventHandler<RangeParameterChangedEventArgs> UpperValueChanged;

        private static object Coerce(DependencyObject d, object value)
        {
            var s = (RangeSlider)d;
            return s.Maximum < s.Minimum ? value : Math.Max(s.Minimum, Math.Min(s.Maximum, (double)value));
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = (RangeSlider)d;
            var args = new RangeParameterChangedEventArgs((double)e.OldValue, (double)e.NewValue);
            if (e.Property == LowerValueProperty)
            {
                if (s.LowerValue > s.UpperValue) s.UpperValue = s.LowerValue;
                s.LowerValueChanged?.Invoke(s, args);
            }
            else if (e.Property == UpperValueProperty)
            {
                if (s.UpperValue < s.LowerValue) s.LowerValue = s.UpperValue;
                s.UpperValueChanged?.Invoke(s, args);
            }
            else
            {
                s.CoerceValue(LowerValueProperty);
                s.CoerceValue(UpperValueProperty);
            }
        }

        private double ToX(double value)
        {
            double span = Maximum - Minimum;
            return ThumbWidth / 2 + (span > 0 ? (value - Minimum) / span : 0) * Math.Max(0, ActualWidth - ThumbWidth);
        }

        private double ToValue(double x)
        {
            double width = Math.Max(1, ActualWidth - ThumbWidth);
            return Minimum + Math.Max(0, Math.Min(1, (x - ThumbWidth / 2) / width)) * (Maximum - Minimum);
        }

        protected override void OnRender(DrawingContext dc)
        {
            double mid = ActualHeight / 2;
            Brush fore = Foreground ?? Brushes.SteelBlue;
            dc.DrawRectangle(Background ?? Brushes.LightGray, null, new Rect(0, mid - 2, ActualWidth, 4));
            double lower = ToX(LowerValue), upper = ToX(UpperValue);
            dc.DrawRectangle(fore, null, new Rect(lower, mid - 2, Math.Max(0, upper - lower), 4));
            foreach (double x in new[] { lower, upper })
                dc.DrawRectangle(fore, null, new Rect(x - ThumbWidth / 2, 0, ThumbWidth, ActualHeight));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            double x = e.GetPosition(this).X;
            _dragUpper = Math.Abs(x - ToX(UpperValue)) < Math.Abs(x - ToX(LowerValue)) || x > ToX(UpperValue);
            Focus();
            CaptureMouse();
            MoveThumb(x);
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured) MoveThumb(e.GetPosition(this).X);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }

        private void MoveThumb(double x)
        {
            double v = ToValue(x);
            if (_dragUpper) UpperValue = Math.Max(v, LowerValue);
            else LowerValue = Math.Min(v, UpperValue);
        }
    }
}
