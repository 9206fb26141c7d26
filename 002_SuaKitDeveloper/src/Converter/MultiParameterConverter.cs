using System;
using System.Globalization;
using System.Windows.Data;

namespace CyteVel.Converter
{
    /// <summary>
    /// Bound values -> object[] command parameter (CommandShowAugLevel: {ModelCenterViewModel, name}; CommandWaitingUpAndDown: {"UP"/"DOWN", SelectedItems}).
    /// </summary>
    public class MultiParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a shallow copy, so the command gets an array separate from the one passed
            // in, while the elements are shared. Null stays null.
            return values?.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
