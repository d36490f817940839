/*
 * Reasons a sync point's local folder may or may not be deleted.
 */
namespace Dordalor.Client.Sync
{
    public enum CanDeleteLocalFolderResult
    {
        True,
        NotLocalFolder,
        SpecialFolder,
        UserProfileFolder,
        SyncPointNotFound,
        WillRemoteWipe
    }
}
