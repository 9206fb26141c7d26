using System;
using System.Globalization;

namespace DalmeDor.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Week of the year by the current culture's calendar rules.
        /// </summary>
        public static int GetWeekOfYear(this DateTime date)
        {
            // The result depends on the culture: under another CalendarWeekRule or FirstDayOfWeek,
            // the same date can fall in a different week.
            var format = CultureInfo.CurrentCulture.DateTimeFormat;
            return format.Calendar.GetWeekOfYear(date, format.CalendarWeekRule, format.FirstDayOfWeek);
        }
    }
}
