/*
 * Maps an in-use badge state to a boolean that is true only for InUse, for bindings that need a
 * flag, such as starting an animation.
 */
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof (InUseState), typeof (bool))]
    internal sealed class InUseBadgeStateToAnimatableBooleanConverter : ValueConverter<InUseState, bool>
    {
        public override bool Convert(InUseState value, object parameter, CultureInfo culture)
        {
            return value == InUseState.InUse;
        }
    }
}
