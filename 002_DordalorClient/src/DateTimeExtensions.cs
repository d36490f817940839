/*
 * Converts a DateTime to local time and formats it as a short time string.
 */
using System;

namespace Dordalor.Client
{
    public static class DateTimeExtensions
    {
        public static string ToLocalShortTimeString(this DateTime dateTime)
        {
            return dateTime.ToLocalTime().ToShortTimeString();
        }
    }
}
