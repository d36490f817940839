/*
 * Shows a UTC timestamp in local time and converts edited values back to UTC, passing null through
 * unchanged in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(DateTime?), typeof(DateTime?))]
    internal sealed class UtcToLocalTimeConverter : ValueConverter<DateTime?, DateTime?>
    {
        public override DateTime? Convert(DateTime? value, object parameter, CultureInfo culture)
        {
            // ToLocalTime treats a value of Unspecified kind as UTC, while a value already of
            // Local kind is returned unchanged.
            return value.HasValue
              ? value.Value.ToLocalTime()
              : (DateTime?) null;
        }

        public override DateTime? ConvertBack(DateTime? value, object parameter, CultureInfo culture)
        {
            // ToUniversalTime treats an Unspecified value as local time and leaves a Utc value
            // unchanged, so the round trip holds for values of Utc kind.
            return value.HasValue
              ? value.Value.ToUniversalTime()
              : (DateTime?) null;
        }
    }
}
