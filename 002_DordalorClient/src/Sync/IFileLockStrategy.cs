using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using System;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Lock changes are addressed by SyncPath; call the matching Can* method before each change.
    /// </summary>
    public interface IFileLockStrategy
    {
        /// <summary>
        /// Tries to lock a file pointed at by a given <see cref="SyncPath"/> accross all devices.
        /// </summary>
        /// <param name="syncPath">An object that describes a path of the file that needs to be locked.</param>
        /// <returns>Returns a lock information in case of success. That returned <see cref="FileLock"/> is invalid in case of error.</returns>
        FileLock LockFile(SyncPath syncPath, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);
        
        /// <summary>
        /// Same shape as LockFile, but for extending or shortening an existing lock.
        /// </summary>
        FileLock UpdateFileLock(SyncPath syncPath, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);

        void UnlockFile(SyncPath syncPath, FileLockTriggeringAction triggeringAction);

        CanChangeFileLock CanLockFile(SyncPath syncPath);

        /// <summary>
        /// The check also hands back, as an out parameter, the TrackedFile it examined.
        /// </summary>
        CanChangeFileLock CanUpdateFileLock(SyncPath syncPath, out TrackedFile trackedFile);

        CanChangeFileLock CanUnlockFile(SyncPath syncPath);

        FileLock GetFileLock(SyncPath syncPath);

        /// <summary>
        /// Try pattern: returns false when no lock is cached, and fileLock should not be used then.
        /// </summary>
        bool TryGetCachedFileLock(SyncPath syncPath, out FileLock fileLock);
    }
}
