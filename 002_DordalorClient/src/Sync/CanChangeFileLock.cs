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
        SyncPointReadonly
    }
}
