/*
 * Tests whether two alert placements overlap.
 */
using Dordalor.Client.UI.WPF.View;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public static class AlertMessageVMExtensions
    {
        public static bool Covers(this IAlertMessageVM a, IAlertMessageVM b)
        {
            // Edges that merely touch count as covering: horizontally, a at Left 0 with Width 10
            // and b at Left 10 overlap.
            return
                !(a.Left > b.Left + b.Width) &&
                !(a.Left + a.Width < b.Left) &&
                !(a.Top > b.Top + b.Height) &&
                !(a.Top + a.Height < b.Top);
        }
    }
}
