/*
 * Shows an element only while its bound value is null, so any non-null value collapses it; the
 * parameter is ignored.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CyteVel.Converter
{
    public class NullToInverseVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return Visibility.Visible;

            return Visibility.Collapsed;
        }

        /// <summary>
        /// ConvertBack throws, so this converter fits only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
