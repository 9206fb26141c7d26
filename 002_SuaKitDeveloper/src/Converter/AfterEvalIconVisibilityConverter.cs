/*
 * Turns a task header into the visibility of the after-evaluation icon. The icon shows only for
 * training tasks that also evaluate instantly after training, and binding back is not supported.
 */
using DalmeDor;
using DalmeDor.Model.Task;
using System;
using System.Windows.Data;

namespace CyteVel.Converter
{
    public class AfterEvalIconVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value passes this cast and falls through to Collapsed, while any other
            // non-header type throws InvalidCastException.
            TaskItemHeaderModel headerModel = (TaskItemHeaderModel)value;
            if(headerModel != null && headerModel.ProcessType == TaskProcessingTypes.Train && headerModel.CurrentAfterProcessingType == TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate)
            {
                return System.Windows.Visibility.Visible;
            }
            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
