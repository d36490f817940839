/*
 * Shows or hides an element depending on whether a bound object is present, and treats an empty
 * string the same as null. Invert swaps the outcome, and Collapse picks Collapsed over Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    internal sealed class ObjectToVisibilityConverter : ValueConverter<object, Visibility>
    {
        public ObjectToVisibilityConverter()
        {
            // Collapse starts true, so a hidden element releases its layout space by default.
            Collapse = true;
        }

        public bool Invert { get; set; }
        public bool Collapse { get; set; }

        public override Visibility Convert(object value, object parameter, CultureInfo culture)
        {
            string valueString;
            // Strings are tested with IsNullOrEmpty, so an empty string counts as missing. Any
            // other object is tested only against null.
            if ((valueString = value as string) == null)
            {
                // With Invert false, a null value gives Collapsed or Hidden and a non-null value
                // gives Visible. Invert true swaps the two outcomes.
                return Invert == (value == null) ? Visibility.Visible : Collapse ? Visibility.Collapsed : Visibility.Hidden;
            }
            else
            {
                return Invert == string.IsNullOrEmpty(valueString) ? Visibility.Visible : Collapse ? Visibility.Collapsed : Visibility.Hidden;
            }
        }
    }
}
