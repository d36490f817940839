/*
 * Item caps for the sync status list, where each value equals its count and All is zero.
 */
namespace Dordalor.Client.UI.Data
{
    internal enum SyncStatusItemsLimit
    {
        All = 0,
        First50 = 50,
        First100 = 100,
    }
}
