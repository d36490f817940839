/*
 * Turns a boolean into a Visibility. Invert swaps which boolean value shows the element, and
 * Collapse chooses whether the other value gives Collapsed or Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    internal sealed class BooleanToVisibilityConverter : ValueConverter<bool, Visibility>
    {
        #region Constructors

        public BooleanToVisibilityConverter()
        {
            // Collapse starts true, so a hidden element gives up its layout space unless markup
            // sets Collapse to false.
            Collapse = true;
        }

        #endregion

        #region Public Properties

        public bool Invert { get; set; }

        public bool Collapse { get; set; }

        #endregion

        #region Public Methods

        public override Visibility Convert(bool value, object parameter, CultureInfo culture)
        {
            // The result is Visible when Invert differs from value. For example, value true with
            // Invert false gives Visible, while value true with Invert true gives Collapsed, or
            // Hidden if Collapse is false.
            return Invert != value
                ? Visibility.Visible
                : Collapse
                    ? Visibility.Collapsed
                    : Visibility.Hidden;
        }

        #endregion
    }
}
