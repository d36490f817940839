/*
 * Two-state switch for showing or hiding a badge; Hidden is the zero default.
 */
namespace Dordalor.Client.Windows.InUseNotifications
{
    public enum InUseBadgeVisibility
    {
        Hidden,
        Visible
    }
}
