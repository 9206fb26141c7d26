/*
 * Maps a bound value to a Visibility and then lets the parameter invert it. Null, false, zero or
 * negative ints and empty strings collapse, Visibility values pass through, and everything else
 * shows.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalmeDor.Converters
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //null 이면 expander 숨김, 혹은 아무것도 안한다.
            Visibility visibility = Visibility.Visible;

            if (value == null)
            {
                visibility = Visibility.Collapsed;
            }
            else
            {

                Type t = value.GetType();
                // Types are matched exactly, so a long or double 0 falls to the last branch and
                // stays visible.
                if (t == typeof(bool))
                {

                    visibility = System.Convert.ToBoolean(value) ? Visibility.Visible : Visibility.Collapsed;
                }
                else if (t == typeof(int))
                {
                    visibility = System.Convert.ToInt32(value) > 0 ? Visibility.Visible : Visibility.Collapsed;
                }
                else if (t == typeof(string))
                {
                    if (value.Equals(""))
                    {
                        visibility = Visibility.Collapsed;
                    }
                }
                else if (t == typeof(System.Windows.Visibility))
                {
                    // Hidden passes through here, but a later flip turns it into Visible because
                    // only Visible counts as shown.
                    visibility = (Visibility)value;
                }
                else
                {
                    visibility = Visibility.Visible;
                }
            }

            if (parameter == null)
            {
                return visibility;
            }
            else
            {
                // A "reverse" parameter always flips; any other must parse as a bool, where false
                // flips and true keeps the result.
                string p = parameter.ToString();
                bool reverse = p.Equals("reverse");
                if (reverse)
                {
                    visibility = visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                }
                else
                {
                    // Boolean.Parse ignores case and surrounding whitespace but throws
                    // FormatException on other text, e.g. "hide".
                    bool parsResult = Boolean.Parse(p);
                    if (parsResult == false)
                    {
                        visibility = visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    }
                }
                return visibility;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
