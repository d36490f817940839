/*
 * Tests whether two alert rectangles overlap, with touching edges counting as overlap. The result
 * is false only when one alert lies wholly beside, above or below the other.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    public static class AlertMessageViewModelExtensions
    {
        public static bool Covers(
            this IAlertMessageViewModel a,
            IAlertMessageViewModel b)
        {
            return
                !(a.Left > b.Left + b.Width) &&
                !(a.Left + a.Width < b.Left) &&
                !(a.Top > b.Top + b.Height) &&
                !(a.Top + a.Height < b.Top);
        }
    }
}
