/*
 * Shows an element for every task header except evaluation tasks, which collapse it, and binding
 * back is not supported.
 */
using DalmeDor;
using DalmeDor.Model.Task;
using System;
using System.Windows.Data;

namespace CyteVel.Converter
{
    public class TaskProcessingTypeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null means there is no header, so the element stays visible; a non-null value of
            // another type throws InvalidCastException at the cast below.
            if (value == null) return System.Windows.Visibility.Visible;
            TaskItemHeaderModel headerModel = (TaskItemHeaderModel)value;

            if (headerModel == null) return System.Windows.Visibility.Visible;
            if (headerModel.ProcessType != TaskProcessingTypes.Evaluate) return System.Windows.Visibility.Visible;

            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
