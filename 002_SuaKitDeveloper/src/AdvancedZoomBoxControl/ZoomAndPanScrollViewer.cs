/*
 * Scales the scroll viewer's content by setting a uniform ScaleTransform as its LayoutTransform,
 * so layout, and with it the scroll extent, grows with the zoom. The zoom is reapplied whenever
 * ViewportZoom changes and whenever the content is replaced.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AdvancedZoomBoxControl
{
    /// <summary>
    /// A ScrollViewer that shows its content scaled by ViewportZoom (1 = 100 %; 0 or less shows it unscaled).
    /// </summary>
    public class ZoomAndPanScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Defaults to 1.0 and binds two-way by default, so a bound view model sees changes made
        /// here.
        /// </summary>
        public static readonly DependencyProperty ViewportZoomProperty =
            DependencyProperty.Register(nameof(ViewportZoom), typeof(double), typeof(ZoomAndPanScrollViewer),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ZoomAndPanScrollViewer)d).ApplyZoom()));

        public double ViewportZoom
        {
            get => (double)GetValue(ViewportZoomProperty);
            set => SetValue(ViewportZoomProperty, value);
        }

        public ZoomAndPanScrollViewer()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            ApplyZoom();
        }

        private void ApplyZoom()
        {
            double zoom = ViewportZoom > 0 ? ViewportZoom : 1.0;
            // Only FrameworkElement content is scaled; other content is left as it is.
            if (Content is FrameworkElement element)
                element.LayoutTransform = new ScaleTransform(zoom, zoom);
        }
    }
}
