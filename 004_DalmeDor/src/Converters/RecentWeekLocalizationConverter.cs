/*
 * Turns a bound week number into a localized label by comparing it with the current week of the
 * year. A null array, any count other than two, or a disconnected first value yields null.
 */
using TalmeVo.Localization;
using DalmeDor.Extensions;
using System;
using System.Linq;
using System.Windows.Data;

namespace DalmeDor.Converters
{
    public class RecentWeekLocalizationConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            if (value.Count() != 2)
            {
                return null;
            }
            if (value[0] == BindingOperations.DisconnectedSource)
            {
                return null;
            }
            int w = System.Convert.ToInt32(value[0]);
            int w_currnet = DateTime.Now.GetWeekOfYear();
            // E.g. week 10 during current week 12 gives diff -2, which is formatted into
            // String272.
            int diff = w - w_currnet;
            // Week 0 returns String271 whatever diff is.
            if (w == 0)
            {
                return LocalizationLib.GetLocalizaionString("String271");
            }
            else
            {
                return string.Format(LocalizationLib.GetLocalizaionString("String272"), diff);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
