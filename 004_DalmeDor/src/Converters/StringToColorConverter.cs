/*
 * Converts a color string to a WPF Color for binding and back; Convert also writes each incoming
 * string to the console.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalmeDor.Converters
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class StringToColorConverter : IValueConverter
    {
        private Size defaultsize;
        public Size DefaultSize { get => defaultsize; set => defaultsize = value; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string a = (string)value;
            Console.WriteLine(a);
            // Strings that ColorConverter cannot parse make this throw.
            return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(a);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            System.Windows.Media.Color color = (System.Windows.Media.Color)value;
            // Color.ToString gives the #AARRGGBB form, e.g. opaque red gives #FFFF0000.
            return color.ToString();
        }
    }
}
