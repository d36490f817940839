using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    /// <summary>
    /// Cuts a text to at most the length given as parameter, ending it with an ellipsis when it is
    /// cut: "report-final.docx" with 10 gives "report-fi…". A text that fits, or no length, leaves
    /// it as it is.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    internal sealed class EndTrimmingConverter : ValueConverter<string, string>
    {
        private const string Ellipsis = "\u2026";

        public override string Convert(string value, object parameter, CultureInfo culture)
        {
            if (value == null || !(parameter is int length) || length <= 0 || value.Length <= length)
            {
                return value;
            }

            return value.Substring(0, length - Ellipsis.Length) + Ellipsis;
        }
    }
}
