/*
 * Produces, as a string, the image or tag count shown for one evaluation set. The multi-binding
 * passes the item first and an EvaluateSetTypes value second. The parameter IMAGE_COUNT, in any
 * letter case, reads a ClassModel's image counts, and any other parameter reads a TagModel's
 * counts. The set type then picks which of the train, validation and test counts are added.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CyteVel.ViewModels;
using DalmeDor.Model.ProjectData;
using DalmeDor;

namespace CyteVel.Converter
{
    public class EvaluateSetByClassCountSum : IMultiValueConverter
    {               
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be non-null, and values[0] and values[1] must be the types cast
            // to below, or the casts throw.
            if(parameter.ToString().ToUpper() == "IMAGE_COUNT")
            {
                ClassModel model = (ClassModel)values[0];
                EvaluateSetTypes types = (EvaluateSetTypes)values[1];

                switch (types) 
                {
                    // With 10 train, 2 validation and 5 test images, ALL gives "17",
                    // TrainWithValidation gives "12", Train gives "10" and Test gives "5".
                    case EvaluateSetTypes.ALL:
                        {
                            return (model.TrainImageCount + model.ValidationImageCount + model.TestImageCount).ToString();
                        }

                    case EvaluateSetTypes.Train: { return model.TrainImageCount.ToString(); }
                    case EvaluateSetTypes.Test: { return model.TestImageCount.ToString(); }
                    case EvaluateSetTypes.TrainWithValidation: { return (model.TrainImageCount + model.ValidationImageCount).ToString(); }
                }

                // A set type that none of the cases names yields "0".
                return 0.ToString();
            }

            TagModel item = (TagModel)values[0];            

            switch ((EvaluateSetTypes)values[1])
            {
                // The tag branch applies the same sums to TrainCount, ValidationCount and
                // TestCount.
                case EvaluateSetTypes.ALL:
                    {
                        return (item.TrainCount + item.ValidationCount + item.TestCount).ToString(); 
                    }

                case EvaluateSetTypes.Train: { return item.TrainCount.ToString(); }
                case EvaluateSetTypes.Test: { return item.TestCount.ToString(); }
                case EvaluateSetTypes.TrainWithValidation: { return (item.TrainCount + item.ValidationCount).ToString(); }
            }

            return 0.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
