using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalmeDor.Utility
{
    public static class ScrollViewerHelper
    {
        /// <summary>
        /// Passes a mouse wheel turn over an inner list on to the scrolling parent, so the outer view scrolls.
        /// </summary>
        public static void RaiseScrollEvent(Control sender, MouseWheelEventArgs e)
        {
            if (sender == null || e.Handled)
                return;

            // Marking it handled keeps the inner list from scrolling; the copy bubbles up from the
            // visual parent. If that parent is not a UIElement, the turn is dropped.
            e.Handled = true;
            var parent = VisualTreeHelper.GetParent(sender) as UIElement;
            parent?.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sender
            });
        }
    }
}
