/*
 * Maps a task header model to the label for its processing type, with the converter parameter
 * selecting the view. "WAITING" and "DONE" only change how a train-and-evaluate task is named; the
 * other types map to fixed strings or an empty string.
 */
using DalmeDor.Model.Task;
using System;
using System.Windows.Data;

namespace DalmeDor.Converters
{
    public class TaskItemHeaderProcessingTypeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isWaiting = false;
            if (parameter != null)
            {
                if (parameter.Equals("WAITING"))
                {
                    isWaiting = true;
                }
            }
            // A null value throws when ProcessType is read, and a value of any other type throws
            // at the cast.
            TaskItemHeaderModel model = (TaskItemHeaderModel)value;
            switch(model.ProcessType)
            {
                case TaskProcessingTypes.Train:
                    return "Train";
                case TaskProcessingTypes.TrainAndAfterEvaluate:
                    if(isWaiting)
                    {
                        return "Train & Evaluate";
                    }
                    // Outside WAITING the current after-processing phase decides, and a Train
                    // phase shows plain Train.
                    if(model.CurrentAfterProcessingType== TaskAfterEvaluateProcessingTypes.Train)
                    {
                        return "Train";
                    }
                    else
                    {
                        // Any other phase gives Evaluate under DONE and Instant Evaluate
                        // otherwise, e.g. phase Evaluate with no parameter shows Instant Evaluate.
                        if(parameter != null)
                        {
                            if(parameter.Equals("DONE"))
                            {
                                return "Evaluate";
                            }
                        }
                        return "Instant Evaluate";
                    }
                case TaskProcessingTypes.Evaluate:
                    return "Evaluate";
                case TaskProcessingTypes.LabelNoiseDetection:
                    return "Noise Detection";
                default:
                    return string.Empty;

            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
