/*
 * Reports whether a synchronization state counts as work in progress, for bindings that need a
 * plain boolean flag.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(SynchronizationState), typeof(bool))]
    internal sealed class SynchronizationStateToInProgressBooleanConverter : ValueConverter<SynchronizationState, bool>
    {
        public override bool Convert(SynchronizationState value, object parameter, CultureInfo culture)
        {
            // Synchronizing and the two pending states count as in progress, and every other state
            // gives false.
            return (value == SynchronizationState.Synchronizing) ||
                   (value == SynchronizationState.PendingSelectiveSync) ||
                   (value == SynchronizationState.PendingMove);
        }
    }
}
