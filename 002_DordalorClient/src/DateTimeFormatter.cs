/*
 * Implements IDateTimeFormatter by forwarding to the DateTime extension ToLocalShortTimeString.
 */
using System;
using Dordalor.Client.OS;

namespace Dordalor.Client
{
    public class DateTimeFormatter : IDateTimeFormatter
    {
        public string ToLocalShortTimeString(DateTime dateTime)
        {
            return dateTime.ToLocalShortTimeString();
        }
    }
}
