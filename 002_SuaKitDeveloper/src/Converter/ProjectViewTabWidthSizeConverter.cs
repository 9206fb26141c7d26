/*
 * Sizes each project view tab by dividing the window width left after a fixed 565-unit margin
 * evenly across five tabs.
 */
using DalmeDor.Utility;
using System;
using System.Windows;
using System.Windows.Data;

namespace CyteVel.Converter
{
    public class ProjectViewTabWidthSizeConverter : IValueConverter
    {
        /// <summary>
        /// Number of tabs the remaining width is shared between.
        /// </summary>
        private const int kMaxTabs = 5;
        private const double kTaskManagerMarginSize = 565;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result = 0;
            if(value is double windowSize)
            {
                // For example, a window 1565 wide gives (1565 - 565) / 5 = 200, and any width
                // under 565 gives a negative result.
                result = (windowSize - kTaskManagerMarginSize) / kMaxTabs;
            }
            else
            {
                // Input that is not a double logs a warning and yields 0.
                Logger.Warn($"value is null or not castable, targetType={targetType.ToString()}");
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
