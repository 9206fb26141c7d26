using System.Windows;
using System.Windows.Media;

namespace DalmeDor.Utility
{
    public static class VisualTreeHelperUtil
    {
        /// <summary>
        /// First element of type T with the given name below parent in the visual tree, or null.
        /// </summary>
        public static T FindVisualChildByName<T>(this DependencyObject parent, string name) where T : FrameworkElement
        {
            if (parent == null)
                return null;
            // Depth-first in child order, so a match inside an earlier child wins over a later
            // direct child; parent itself is never tested.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // The name match is ordinal and case-sensitive.
                if (child is T found && found.Name == name)
                    return found;
                var descendant = FindVisualChildByName<T>(child, name);
                if (descendant != null)
                    return descendant;
            }
            return null;
        }
    }
}
