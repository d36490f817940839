/*
 * Overall sync states. Offline is explicitly zero, so it is the default value.
 */
namespace Dordalor.Client.Service
{
    public enum SynchronizationState
    {
        Offline = 0,
        Starting,
        Paused,
        Syncing,
        Working,
        Synced,
        OverQuota,
        DiskFull,
        DiskSpaceLow,
        SyncError
    }
}
