/*
 * Decides whether a column tied to one evaluation filter mode is shown. The filter mode is read
 * from an evaluation or train-and-evaluate task item and turned into its enum name, and the column
 * is Visible only when that name equals the binding parameter. Any other value or a different mode
 * gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalmeDor.Model.Task;
using DalmeDor.Model.ProjectData;
using DalmeDor;

namespace CyteVel.Converter
{
    public class EvalFilterModeToColumnVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without both a task item and a parameter there is nothing to compare, so UnsetValue
            // lets the binding fall back to its default.
            if (value == null || parameter == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if(value is TaskItemEvalModel)
            {
                TaskItemEvalModel TaskItem = (TaskItemEvalModel)value;

                // Evaluation items have two filter settings, and the after-evaluate one applies
                // only under the TrainAndAfterEvaluate process type.
                if(TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                {
                    // The match is exact and case-sensitive. A FilterMode with no defined name
                    // makes Enum.GetName return null, so it never matches.
                    if (Enum.GetName(typeof(EvaluateFilterModes), TaskItem.AfterEvaluateFilterSetting.FilterMode) == parameter.ToString())
                        return Visibility.Visible;
                }
                else
                {
                    if (Enum.GetName(typeof(EvaluateFilterModes), TaskItem.EvaluateFilterSetting.FilterMode) == parameter.ToString())
                        return Visibility.Visible;
                }
            }

            if(value is TaskItemTrainAndEvaluateModel)
            {
                TaskItemTrainAndEvaluateModel TaskItem = (TaskItemTrainAndEvaluateModel)value;

                // Train-and-evaluate items can show a column only under TrainAndAfterEvaluate;
                // otherwise control reaches the final Collapsed.
                if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                {
                    if (Enum.GetName(typeof(EvaluateFilterModes), TaskItem.AfterEvaluateSetting.FilterMode) == parameter.ToString())
                        return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
