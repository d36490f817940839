/*
 * Maps a folder's sync state onto the folder status the REST layer uses, and tells whether the
 * state marks the folder as removed.
 */
using Dordalor.Client.Rest;

namespace Dordalor.Client.Cache
{
    public static class SyncDirStateExtensions
    {
        public static bool IsDeleted(this SyncDirState syncDirState)
        {
            return syncDirState.IsAny(SyncDirState.ConfirmRemoved, SyncDirState.Removed);
        }

        public static FolderStatus ToRestFolderStatus(this SyncDirState syncDirState)
        {
            switch (syncDirState)
            {
                case SyncDirState.Added:
                    return FolderStatus.Added;
                case SyncDirState.ConfirmRemoved:
                    return FolderStatus.ConfirmedRemoved;
                case SyncDirState.Removed:
                    return FolderStatus.Removed;
                case SyncDirState.Moved:
                    return FolderStatus.MovedOrRenamed;
                // Any state not listed above, including enum values added later, reports None
                // rather than throwing.
                default:
                    return FolderStatus.None;
            }
        }
    }
}
