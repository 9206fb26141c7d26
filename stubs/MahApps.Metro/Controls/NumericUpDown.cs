// Stand-in for MahApps.Metro.Controls.NumericUpDown: a text box with up/down buttons holding a nullable number
// clamped to Minimum..Maximum; Up/Down keys, the wheel and the buttons step it by Interval.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MahApps.Metro.Controls
{
    [TemplatePart(Name = "PART_Up", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_Down", Type = typeof(ButtonBase))]
    public class NumericUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((NumericUpDown)d).OnValueChanged((double?)e.OldValue, (double?)e.NewValue), CoerceValue));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(double.MinValue, (d, e) => d.CoerceValue(ValueProperty)));
        /// <summary>
        /// Maximum is not coerced against Minimum here; only Value is clamped between them.
        /// MahApps' NumericUpDown also keeps Maximum from going below Minimum.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(double.MaxValue, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(nameof(Interval), typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(1d));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<double?>), typeof(NumericUpDown));

        static NumericUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDown), new FrameworkPropertyMetadata(typeof(NumericUpDown)));
        }

        public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Interval { get => (double)GetValue(IntervalProperty); set => SetValue(IntervalProperty, value); }

        public event RoutedPropertyChangedEventHandler<double?> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        protected virtual void OnValueChanged(double? oldValue, double? newValue)
        {
            RaiseEvent(new RoutedPropertyChangedEventArgs<double?>(oldValue, newValue, ValueChangedEvent));
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var box = (NumericUpDown)d;
            var v = (double?)value;
            return v.HasValue ? Math.Max(box.Minimum, Math.Min(box.Maximum, v.Value)) : v;
        }

        private void Step(int sign)
        {
            Value = (Value ?? 0) + sign * Interval;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Looks for parts named PART_Up and PART_Down and skips any that are missing. MahApps'
            // template names these parts PART_NumericUp and PART_NumericDown, and it also has a
            // PART_TextBox for typed input, which this stub lacks.
            if (GetTemplateChild("PART_Up") is ButtonBase up) up.Click += (s, e) => Step(1);
            if (GetTemplateChild("PART_Down") is ButtonBase down) down.Click += (s, e) => Step(-1);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Step(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (IsKeyboardFocusWithin)
            {
                Step(Math.Sign(e.Delta));
                e.Handled = true;
            }
        }
    }
}
