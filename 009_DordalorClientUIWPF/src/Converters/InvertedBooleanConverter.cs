/*
 * Negates a boolean in both binding directions, so a two-way binding writes back the inverse of
 * what the target shows.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    internal sealed class InvertedBooleanConverter : ValueConverter<bool, bool>
    {
        #region Public Methods

        public override bool Convert(bool value, object parameter, CultureInfo culture)
        {
            return !value;
        }

        /// <summary>
        /// ConvertBack mirrors Convert, since negation is its own inverse.
        /// </summary>
        public override bool ConvertBack(bool value, object parameter, CultureInfo culture)
        {
            return !value;
        }

        #endregion
    }
}
