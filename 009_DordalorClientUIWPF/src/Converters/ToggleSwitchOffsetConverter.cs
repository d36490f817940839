/*
 * Computes how far a toggle switch part is shifted from center, given the switch width. The offset
 * is negated for the opposite direction when IsReversed is set.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(double), typeof(double))]
    internal class ToggleSwitchOffsetConverter : ValueConverter<double, double>
    {
        private const double VERY_SMALL_WIDTH = 20;
        private const double OFFSET_FROM_EDGE = 10;

        public bool IsReversed { get; set; }

        public override double Convert(double value, object parameter, CultureInfo culture)
        {
            var width = value;
            // Widths under 20 get no offset. This also keeps the result from going negative:
            // without it, a width of 19 would give -0.5.
            if (width < VERY_SMALL_WIDTH)
                return 0;

            // The offset is half the width minus 10. For example, a width of 60 gives 20, or -20
            // when IsReversed is set.
            var offset = (width/2) - OFFSET_FROM_EDGE;
            return IsReversed ? -offset : offset;
        }
    }
}
