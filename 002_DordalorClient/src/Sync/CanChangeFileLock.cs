namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Only True permits the change; each other member names the reason it is refused.
    /// </summary>
    public enum CanChangeFileLock
    {
        True,
        NotLocked,
        LockedByCurrentDevice,
        LockedByOtherDevice,
        LockedByOfficeOnline,
        LockedByOtherApplication,
        LockedElsewhere,
        FileNotFound,
        FileNotInCloud,
        FileExcluded,
        FileRemoved,
        FileVersionOutdated,
        NotPartOfASyncPoint,
        FileLockingDisabledForSyncPoint,
        FileNotSynced,
        NetworkError,
        SyncPointReadonly,
        /// <summary>
        /// The server answered with an error (the owner's lock window shows "try again later").
        /// </summary>
        ServerCommunicationError,
        /// <summary>
        /// Synchronization of the sync point is paused.
        /// </summary>
        SyncPointPaused
    }
}
