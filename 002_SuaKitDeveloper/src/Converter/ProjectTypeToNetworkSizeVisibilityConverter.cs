/*
 * Decides whether the patch-size control or the network-size control is shown for a project. The
 * parameter names the control as a NetworkSizeModes member. The bound value is either a task item
 * header or a project view model, and its project type picks the control: patch size for
 * Segmentation and OneClassLearning, network size for Classification and Detection. Every other
 * combination is Collapsed, so at most one of the two controls is visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalmeDor;
using DalmeDor.Model.Task;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Converter
{
    public class ProjectTypeToNetworkSizeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {       
            if(value == null || parameter == null)
            {
                return Visibility.Collapsed;
            }

            // Parsing is case-sensitive and runs before the value's type is checked. A parameter
            // that names no NetworkSizeModes member therefore makes Enum.Parse throw for either
            // kind of value.
            NetworkSizeModes mode = (NetworkSizeModes)Enum.Parse(typeof(NetworkSizeModes), parameter.ToString());

            // For example, a header whose project type is Detection gives Visible for the
            // parameter NetworkSize and Collapsed for PatchSize.
            if (value is TaskItemHeaderModel)
            {
                TaskItemHeaderModel TaskItem = (TaskItemHeaderModel)value;

                switch (TaskItem.ProjectType)
                {
                    case ProjectType.Segmentation:
                        {
                            if (mode == NetworkSizeModes.PatchSize) return Visibility.Visible;
                            return Visibility.Collapsed;
                        }

                    case ProjectType.Classification:
                        {
                            if (mode == NetworkSizeModes.NetworkSize) return Visibility.Visible;
                            return Visibility.Collapsed;
                        }

                    case ProjectType.Detection:
                        {
                            if (mode == NetworkSizeModes.NetworkSize) return Visibility.Visible;
                            return Visibility.Collapsed;
                        }

                    case ProjectType.OneClassLearning:
                        {
                            if (mode == NetworkSizeModes.PatchSize) return Visibility.Visible;
                            return Visibility.Collapsed;
                        }
                }

                // Project types with no case here hide both controls.
                return Visibility.Collapsed;
            }

            // Any value that is not a header is cast to ProjectUnitViewModel, so another type
            // throws InvalidCastException. The switch below repeats the header mapping, reading
            // the type from ProjectInfo.
            CyteVel.ViewModels.ProjectUnitViewModel Project = (CyteVel.ViewModels.ProjectUnitViewModel)value;

            switch (Project.ProjectInfo.ProjectType)
            {
                case ProjectType.Segmentation:
                    {
                        if (mode == NetworkSizeModes.PatchSize) return Visibility.Visible;
                        return Visibility.Collapsed;
                    }

                case ProjectType.Classification:
                    {
                        if (mode == NetworkSizeModes.NetworkSize) return Visibility.Visible;
                        return Visibility.Collapsed;
                    }

                case ProjectType.Detection:
                    {
                        if (mode == NetworkSizeModes.NetworkSize) return Visibility.Visible;
                        return Visibility.Collapsed;
                    }

                case ProjectType.OneClassLearning:
                    {
                        if (mode == NetworkSizeModes.PatchSize) return Visibility.Visible;
                        return Visibility.Collapsed;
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
