/*
 * Supplies a training task's list of used augmentations, or whether that list is worth showing.
 * With no parameter it returns the task's used augmentation descriptions. With the parameter
 * TRAIN_AUG_VISIBLE it returns Visible only when that list is non-null and has items, and any
 * other parameter gives UnsetValue. Train-and-evaluate items are tested before plain training
 * items. Label-noise training and any other value report no list and Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using CyteVel.ViewModels;
using DalmeDor.Model.Task;

namespace CyteVel.Converter
{
    public class TaskSelectedAugToItemsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // initialize
            if (value == null) return null;

            // AUGMENTATION 데이터 추출
            AugDataModel augData = null;       
            // A null value has already returned null above, whatever the parameter.
            if (value is TaskItemTrainAndEvaluateModel)
            {
                augData = ((TaskItemTrainAndEvaluateModel)value).AugmentationSetting;

                if (parameter != null)
                {
                    switch (parameter.ToString())
                    {
                        case "TRAIN_AUG_VISIBLE":
                            {                                
                                // The list is fetched again for each check. A list of three
                                // descriptions gives Visible, and an empty or null list gives
                                // Collapsed.
                                if(augData.GetUseAugmentationDescriptions() == null)
                                    return Visibility.Collapsed;

                                if (augData.GetUseAugmentationDescriptions().Count.Equals(0))
                                    return Visibility.Collapsed;

                                return Visibility.Visible;
                            }

                        default:
                            return DependencyProperty.UnsetValue;
                    }
                }

                // Without a parameter the binding receives the descriptions themselves, which may
                // be null.
                return augData.GetUseAugmentationDescriptions();
            }

            if (value is TaskItemTrainModel)
            {
                // TaskType Check
                TaskItemTrainModel T = (TaskItemTrainModel)value;
                // Label-noise detection tasks never show augmentations: the visibility key
                // collapses, and a list request gets null.
                if (T.Header.ProcessType == TaskProcessingTypes.LabelNoiseDetection)
                {
                    if (parameter != null)
                    {
                        switch (parameter.ToString())
                        {
                            case "TRAIN_AUG_VISIBLE":
                                return Visibility.Collapsed;                                

                            default:
                                return DependencyProperty.UnsetValue;
                        }
                    }

                    return null;
                }

                augData = T.AugmentationSetting;

                // Other training tasks apply the same visibility rule and list return as the
                // train-and-evaluate branch.
                if (parameter != null)
                {
                    switch (parameter.ToString())
                    {
                        case "TRAIN_AUG_VISIBLE":
                            {
                                if (augData.GetUseAugmentationDescriptions() == null)
                                    return Visibility.Collapsed;

                                if (augData.GetUseAugmentationDescriptions().Count.Equals(0))
                                    return Visibility.Collapsed;

                                return Visibility.Visible;
                            }

                        default:
                            return DependencyProperty.UnsetValue;
                    }
                }

                return augData.GetUseAugmentationDescriptions();
            }

            // Values that are neither kind of training task follow the same rules as label-noise
            // tasks.
            if (parameter != null)
            {
                switch (parameter.ToString())
                {
                    case "TRAIN_AUG_VISIBLE":
                        return Visibility.Collapsed;

                    default:
                        return DependencyProperty.UnsetValue;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
