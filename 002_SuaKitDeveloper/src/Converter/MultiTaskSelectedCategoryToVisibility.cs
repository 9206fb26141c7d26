/*
 * Decides whether one category panel of a task view is shown, from a multi-binding of a visibility
 * flag and the selected task item. Convert collapses the panel when the flag is false or when the
 * item or parameter is missing. Otherwise it upper-cases the parameter as the category key and
 * sends it, by the item's type, to one of four lookup tables: plain training, label-noise
 * training, train-then-evaluate and evaluation. Each table is a switch over fixed keys, and a key
 * it does not list comes out Collapsed. TaskSelectedCategoryToVisibility holds matching tables as
 * separate code, so editing one leaves the other unchanged.
 */
using System;
using System.Threading.Tasks;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalmeDor.Model.Task;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Converter
{
    public class MultiTaskSelectedCategoryToVisibility : IMultiValueConverter
    {
        #region IMultiValueConverter Methods

        /// <summary>
        /// ConvertBack() is not required, therefore not implemented.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Has to return VISIBLE or COLLAPSED.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the flag and the task item are needed. With fewer values the binding gets
            // UnsetValue and uses its fallback.
            if (values == null || values.Length < 2)
            {
                return DependencyProperty.UnsetValue;
            }

            // is Multi-Util Visible?
            if (((bool)values[0]).Equals(false))
            {
                // values[0] must be a boxed bool, because the unboxing cast above throws on
                // anything else. A false flag hides the category whatever the task.
                return Visibility.Collapsed;
            }

            // A value that is not a BaseTaskItemModel becomes null through as and is collapsed
            // like a missing item.
            BaseTaskItemModel taskItem = values[1] as BaseTaskItemModel;
            if(taskItem == null)
            {
                return Visibility.Collapsed;
            }

            if (parameter == null)
            {
                return Visibility.Collapsed;
            }

            // GET : Task 항목의 Visibility 처리
            string CategoryName = parameter.ToString().ToUpper();

            // Upper-casing lets XAML pass the key in any case while the tables hold upper-case
            // keys. The type tests run in this order, and the first match decides the table.
            if (taskItem is TaskItemTrainModel)
            {
                TaskItemTrainModel item = taskItem as TaskItemTrainModel;

                // Training items with IsLNDForClassfication set use the label-noise table, which
                // hides the loss graph.
                if (item.Header.IsLNDForClassfication)
                {
                    return GetVisibiltyLabelNoiseMode(item, CategoryName);
                }
                else
                {
                    return GetVisibiltyTrainMode(item, CategoryName);
                }
            }
            else if (taskItem is TaskItemTrainAndEvaluateModel)
            {
                TaskItemTrainAndEvaluateModel item = taskItem as TaskItemTrainAndEvaluateModel;
                return GetVisibiltyTrainAfterEvalMode(item, CategoryName);
            }
            else if (taskItem is TaskItemEvalModel)
            {
                TaskItemEvalModel item = taskItem as TaskItemEvalModel;
                return GetVisibiltyEvaluateMode(item, CategoryName);
            }
            else
            {
                return Visibility.Collapsed;
            }            
        }

        #endregion

        /// <summary>
        /// Plain training shows the progress bar, loss graph and training conditions. It hides the
        /// process selector and every evaluation panel.
        /// </summary>
        public Visibility GetVisibiltyTrainMode(TaskItemTrainModel TaskItem, string CategoryName)
        {
            switch (CategoryName)
            {
                case "CATEGORY_SELECT_PROCESS" :
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_PROGRESS_BAR":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_LOSS_GRAPH":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_TRAIN_CONDITION":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_EVAL_TARGET":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_EVAL_USED_MODEL":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_EVAL_FILTER":
                    {
                        return Visibility.Collapsed;
                    }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Train-then-evaluate shows the same panels as plain training plus the process selector,
        /// and its evaluation panels stay hidden.
        /// </summary>
        public Visibility GetVisibiltyTrainAfterEvalMode(TaskItemTrainAndEvaluateModel TaskItem, string CategoryName)
        {
            switch (CategoryName)
            {
                case "CATEGORY_SELECT_PROCESS":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_PROGRESS_BAR":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_LOSS_GRAPH":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_TRAIN_CONDITION":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_EVAL_TARGET":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_EVAL_USED_MODEL":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_EVAL_FILTER":
                    {
                        return Visibility.Collapsed;
                    }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Evaluation shows the progress bar, evaluation target and used model, and hides the
        /// training panels. It is the only table with CATEGORY_EVAL_WINDOW_SIZE; in the other
        /// tables that key falls through to Collapsed.
        /// </summary>
        public Visibility GetVisibiltyEvaluateMode(TaskItemEvalModel TaskItem, string CategoryName)
        {
            switch (CategoryName)
            {
                case "CATEGORY_SELECT_PROCESS":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_PROGRESS_BAR":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_LOSS_GRAPH":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_TRAIN_CONDITION":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_EVAL_TARGET":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_EVAL_USED_MODEL":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_EVAL_FILTER":
                    {
                        // The filter panel and the window-size panel swap on project type. A
                        // OneClassLearning project gets the window size, and every other project
                        // type gets the filter.
                        if(TaskItem.Header.ProjectType.Equals(ProjectType.OneClassLearning))
                        {
                            return Visibility.Collapsed;
                        }
                        return Visibility.Visible;
                    }

                case "CATEGORY_EVAL_WINDOW_SIZE":
                    {
                        if (TaskItem.Header.ProjectType.Equals(ProjectType.OneClassLearning))
                        {
                            return Visibility.Visible;
                        }
                        return Visibility.Collapsed;
                    }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Label-noise training shows only the progress bar and the training conditions.
        /// </summary>
        public Visibility GetVisibiltyLabelNoiseMode(TaskItemTrainModel TaskItem, string CategoryName)
        {
            switch (CategoryName)
            {
                case "CATEGORY_SELECT_PROCESS":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_PROGRESS_BAR":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_LOSS_GRAPH":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_TRAIN_CONDITION":
                    {
                        return Visibility.Visible;
                    }

                case "CATEGORY_EVAL_TARGET":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_EVAL_USED_MODEL":
                    {
                        return Visibility.Collapsed;
                    }

                case "CATEGORY_EVAL_FILTER":
                    {
                        return Visibility.Collapsed;
                    }
            }

            return Visibility.Collapsed;
        }
    }
}
