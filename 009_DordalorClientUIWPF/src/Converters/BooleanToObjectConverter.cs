/*
 * Maps a bound boolean to one of two objects set in markup, returning IfTrue for true and IfFalse
 * for false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(bool), typeof(object))]
    internal sealed class BooleanToObjectConverter : ValueConverter<bool, object>
    {
        /// <summary>
        /// Both properties start as null, so a branch left unset in markup yields null.
        /// </summary>
        public object IfTrue { get; set; }
        public object IfFalse { get; set; }

        public override object Convert(bool value, object parameter, CultureInfo culture)
        {
            return (value ? IfTrue : IfFalse);
        }
    }
}
