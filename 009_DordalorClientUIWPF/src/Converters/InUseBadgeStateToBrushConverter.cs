/*
 * Picks a badge colour for each in-use state by looking up a named brush in the application
 * resources. Several states share a colour, so the brush shows a group of states rather than the
 * exact one.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof (InUseState), typeof (Brush))]
    internal sealed class InUseBadgeStateToBrushConverter : ValueConverter<InUseState, Brush>
    {
        public override Brush Convert(InUseState value, object parameter, CultureInfo culture)
        {
            string resourceName = null;
            // Grouping, e.g. InUse and Closing share one brush, and Upgrading, Error and Crashed
            // share another.
            switch (value)
            {
                case InUseState.None:
                    resourceName = "Brushes.Common.Hammer";
                    break;
                case InUseState.InUse:
                case InUseState.Closing:
                    resourceName = "Brushes.Common.Astral";
                    break;
                case InUseState.Starting:
                case InUseState.Pausing:
                    resourceName = "Brushes.Common.Magnum";
                    break;
                case InUseState.Paused:
                    resourceName = "Brushes.Common.Saffron";
                    break;
                case InUseState.Upgrading:
                case InUseState.Error:
                case InUseState.Crashed:
                    resourceName = "Brushes.Common.Red";
                    break;
            }

            // TryFindResource returns null when the key is missing, and the cast gives null when
            // the resource is not a Brush.
            return Application.Current.TryFindResource(resourceName) as Brush;
        }
    }
}
