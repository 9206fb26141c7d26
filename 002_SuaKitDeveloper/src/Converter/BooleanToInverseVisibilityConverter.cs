/*
 * Inverts a boolean into WPF visibility: true collapses the element, false shows it, and binding
 * back is not supported.
 */
using System;
using System.Windows.Data;

namespace CyteVel.Converter
{
    public class BooleanToInverseVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a real bool, so a null value throws here.
            return ((bool)value) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
