/*
 * Converts a network type to its localized display name from the message resources. The name is
 * lowercased when LowerCase is set, and an unlisted type gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(NetworkType), typeof(string))]
    internal sealed class NetworkTypeToStringConverter : ValueConverter<NetworkType, string>
    {
        /// <summary>
        /// When true, the name is lowercased with the current thread culture's casing rules, not
        /// the culture argument passed to Convert.
        /// </summary>
        public bool LowerCase { get; set; }

        public override string Convert(NetworkType value, object parameter, CultureInfo culture)
        {
            string result;
            switch (value)
            {
                case NetworkType.Public:
                    result = Resources.Messages.NetworkType_Public;
                    break;
                case NetworkType.Private:
                    result = Resources.Messages.NetworkType_Private;
                    break;
                case NetworkType.Metered:
                    result = Resources.Messages.NetworkType_Metered;
                    break;
                case NetworkType.Enterprise:
                    result = Resources.Messages.NetworkType_Enterprise;
                    break;
                // Any network type other than the four listed yields null.
                default:
                    result = null;
                    break;

            }
            if (LowerCase)
            {
                // The null-conditional operator makes an unmapped type return null here instead of
                // throwing.
                return result?.ToLower();
            }
            return result;
        }
    }
}
