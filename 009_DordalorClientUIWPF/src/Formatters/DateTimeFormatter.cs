/*
 * Turns a date into a label relative to a basis date, with localized words for adjacent days and
 * culture date patterns for other days.
 */
using System.Globalization;
using System;
using Dordalor.Client.UI.WPF.Resources;
namespace Dordalor.Client.UI.WPF.Formatters
{
    /// <summary>
    /// Provides relative dates formatting and other date and time conversion utilities.
    /// </summary>
    public static class DateTimeFormatter
    {
        public static string GetRelativeDay(DateTime basis, DateTime value, CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // Only the date parts are compared, so times are ignored: a basis of 5 March 23:59 and
            // a value of 6 March 00:01 give 1, which is Tomorrow.
            switch ((value.Date - basis.Date).Days)
            {
                case -1:
                    return Messages.RelativeDay_Yesterday;
                case 0:
                    return Messages.RelativeDay_Today;
                case 1:
                    return Messages.RelativeDay_Tomorrow;
                default:
                    // Past the adjacent days, a date in the basis year uses the month-day pattern
                    // "M", and any other year uses the long date pattern "D", which shows the
                    // year.
                    if (value.Year == basis.Year)
                        return value.ToString("M", culture);
                    else
                        return value.ToString("D", culture);
            }
        }
    }
}
