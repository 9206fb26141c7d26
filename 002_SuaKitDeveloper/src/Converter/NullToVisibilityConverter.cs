/*
 * Shows an element when its bound value is non-null and collapses it for null; the parameter is
 * ignored.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CyteVel.Converter
{
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;

            return Visibility.Visible;
        }

        /// <summary>
        /// ConvertBack throws, so only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
