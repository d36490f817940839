/*
 * The result of checking whether a path can be excluded, or why not.
 */
namespace Dordalor.Client.Exclude
{
    public enum CanExcludePath
    {
        True,
        WithinBackupFolder,
        DefaultSyncpointLocation
    }
}
