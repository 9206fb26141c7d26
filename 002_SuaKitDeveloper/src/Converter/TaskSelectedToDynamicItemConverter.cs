/*
 * Supplies values for the instant-evaluation and training sections of a selected task, with the
 * parameter naming the value wanted. The answer depends on the task's process type. A
 * train-and-evaluate task whose after-processing type is TrainAndInstantEvaluate reads its
 * after-evaluate setting. A plain Train task shows the training sections and hides instant
 * evaluation, and an Evaluate task hides both. Results are a Visibility, an ON/OFF string or a set
 * label, depending on the key, and UnsetValue wherever a key has no meaning for the task.
 */
using System;
using System.Threading.Tasks;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalmeDor;
using DalmeDor.Model.Task;

namespace CyteVel.Converter
{
    public class TaskSelectedToDynamicItemConverter : IValueConverter
    {
        /// <summary>
        /// ConvertBack() is not required, therefore not implemented.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue makes the binding use its FallbackValue or the property's default instead
            // of a converted value.
            if (parameter == null || value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            BaseTaskItemModel taskItem = value as BaseTaskItemModel;
            if (taskItem == null) return DependencyProperty.UnsetValue;

            // Multi Task Item일 경우의 조건을 확인
            string RequestItem = parameter.ToString();

            // Keys are compared exactly, without the upper-casing the category converters use.
            // Both header conditions must hold. A TrainAndAfterEvaluate task with any other
            // after-processing type drops to the else branch and, being neither Train nor
            // Evaluate, gets UnsetValue.
            if (taskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate &&
                taskItem.Header.CurrentAfterProcessingType == TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate)
            {
                TaskItemTrainAndEvaluateModel TrainAndEvalModel = value as TaskItemTrainAndEvaluateModel;
                // If the item is not a TaskItemTrainAndEvaluateModel despite this header, the
                // result is UnsetValue.
                if (TrainAndEvalModel == null) return DependencyProperty.UnsetValue;

                switch (RequestItem)
                {
                    // AFTER EVALUATE SEETING
                    case "INSTANCE_EVAL_VISIBLE":
                        {
                            if (TrainAndEvalModel.AfterEvaluateSetting.IsAfterEvaluate) return Visibility.Visible;
                            else return Visibility.Collapsed;
                        }

                    case "INSTANCE_EVAL_ON_OFF":
                        {
                            // For example, with IsAfterEvaluate false this key returns "OFF" and
                            // INSTANCE_EVAL_VISIBLE returns Collapsed.
                            if (TrainAndEvalModel.AfterEvaluateSetting.IsAfterEvaluate) return "ON";
                            else return "OFF";
                        }

                    case "INSTANCE_EVAL_SET":
                        {
                            // TrainWithValidation is shown as "Train & Valid.", and a set value
                            // that none of the cases names gets the same label.
                            switch (TrainAndEvalModel.AfterEvaluateSetting.AfterEvaluateSet)
                            {
                                case EvaluateSetTypes.ALL: return "ALL";
                                case EvaluateSetTypes.Train: return "Train";
                                case EvaluateSetTypes.Test: return "Test";
                                case EvaluateSetTypes.TrainWithValidation: return "Train & Valid.";
                            }
                            return "Train & Valid.";
                        }

                    // TRAIN
                    case "TRAIN_CLASS_WEIGHTS":
                        {
                            return Visibility.Visible;
                        }

                    case "TRAIN_AUGMENTATION":
                        {
                            return Visibility.Visible;
                        }

                    default:
                        return DependencyProperty.UnsetValue;
                }
            }
            else
            {
                // Plain training has no instant evaluation, so its ON/OFF and set keys have no
                // value, while class weights and augmentation stay visible.
                if (taskItem.Header.ProcessType == TaskProcessingTypes.Train)
                {
                    switch (RequestItem)
                    {
                        // AFTER EVALUATE SEETING
                        case "INSTANCE_EVAL_VISIBLE":
                            {
                                return Visibility.Collapsed;
                            }

                        case "INSTANCE_EVAL_ON_OFF":
                            {
                                return DependencyProperty.UnsetValue;
                            }

                        case "INSTANCE_EVAL_SET":
                            {
                                return DependencyProperty.UnsetValue;
                            }

                        // TRAIN
                        case "TRAIN_CLASS_WEIGHTS":
                            {
                                return Visibility.Visible;
                            }

                        case "TRAIN_AUGMENTATION":
                            {
                                return Visibility.Visible;
                            }

                        default:
                            return DependencyProperty.UnsetValue;
                    }
                }
                else if (taskItem.Header.ProcessType == TaskProcessingTypes.Evaluate)
                {
                    // Evaluation tasks have neither instant evaluation nor training settings, so
                    // every visibility key here is Collapsed.
                    switch (RequestItem)
                    {
                        // AFTER EVALUATE SEETING
                        case "INSTANCE_EVAL_VISIBLE":
                            {
                                return Visibility.Collapsed;
                            }

                        case "INSTANCE_EVAL_ON_OFF":
                            {
                                return DependencyProperty.UnsetValue;
                            }

                        case "INSTANCE_EVAL_SET":
                            {
                                return DependencyProperty.UnsetValue;
                            }

                        // TRAIN
                        case "TRAIN_CLASS_WEIGHTS":
                            {
                                return Visibility.Collapsed;
                            }

                        case "TRAIN_AUGMENTATION":
                            {
                                return Visibility.Collapsed;
                            }

                        default:
                            return DependencyProperty.UnsetValue;
                    }

                }
                else
                {
                    return DependencyProperty.UnsetValue;
                }                
            }
        }
    }
}
