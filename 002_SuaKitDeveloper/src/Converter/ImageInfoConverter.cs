/*
 * Maps a boolean state to a color string for image info: true gives grey "#9b9b9b" and false gives
 * red "#ff0000".
 */
using DalmeDor;
using System;

namespace CyteVel.Converter
{
    public class ImageInfoConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or non-bool input is treated like true and gets the grey color.
            if (value == null || value.GetType() != typeof(bool)) return "#9b9b9b";
            bool state = (bool)value;
            if (state)
            {
                return "#9b9b9b";
            }
            return "#ff0000";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
