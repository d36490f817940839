/*
 * Whether the in-use badge shows, with Hidden as the zero default.
 */
namespace Dordalor.Client.InUseNotifications
{
    public enum InUseBadgeVisibility
    {
        Hidden = 0,
        Visible = 1
    }
}
