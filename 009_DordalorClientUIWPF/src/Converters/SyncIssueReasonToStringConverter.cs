/*
 * Multi-binding converter that formats a sync issue's reason together with the item's operation
 * into a short message through SyncIssueReasonFormatter.
 */
using System;
using System.Globalization;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [System.Windows.Data.ValueConversion(typeof(object[]), typeof(string))]
    internal sealed class SyncIssueReasonToStringConverter : MultiValueConverter<string>
    {
        public override string Convert(object[] values, object parameter, CultureInfo culture)
        {
            // Exactly two bound values are expected, the reason first and the operation second.
            // Any other count yields null.
            if (values.Length != 2)
            {
                return null;
            }

            // The as casts to nullable types give null when a value is unset or has another type.
            // As a result, the formatter is reached only when both values are present.
            var reason = values[0] as SyncIssueReason?;
            if (!reason.HasValue)
            {
                return null;
            }

            var itemOperation = values[1] as SyncStatusItemOperation?;
            if (!itemOperation.HasValue)
            {
                return null;
            }

            return SyncIssueReasonFormatter.FormatShort(reason.Value, itemOperation.Value);
        }
    }
}
