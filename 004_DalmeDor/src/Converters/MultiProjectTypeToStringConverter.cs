/*
 * Builds a project label for a WPF multi-binding from two values, the main project type and the
 * image input type. Segmentation, classification and detection give "<input> X <type>", one-class
 * learning gives its name alone, any other type gives "Unknown", and ConvertBack is not supported.
 */
using DalmeDor.Model.ProjectData;
using System;
using System.Windows.Data;
using System.Globalization;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Linq.Expressions;

namespace DalmeDor.Converters
{
    public class MultiProjectTypeToStringConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must supply these two values in this order; values of other types make
            // these casts throw.
            ProjectType mainProjectType = (ProjectType)values[0];
            ImageInputType imageInputType = (ImageInputType)values[1];

           

            string mType = string.Empty;
            switch (mainProjectType)
            {
                case ProjectType.Segmentation: mType = "Segmentation"; break;
                case ProjectType.Classification: mType = "Classification"; break;
                case ProjectType.Detection: mType = "Detection"; break;
                case ProjectType.OneClassLearning: mType = "One Class Learning"; return mType;
                default: return "Unknown";
            }
            return $"{imageInputType.ToString()} X {mType}";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }

}
