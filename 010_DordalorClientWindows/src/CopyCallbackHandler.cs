/*
 * Handles shell copy-callback requests. Only deletes of paths inside a sync point whose state
 * counts as a drive are taken over; every other request is answered YES, so the shell proceeds.
 * For such a delete, the tracked folder record is set to Deleted inside a sync data cache
 * modification run under the IO fiber lock. Folder-deleted and drive-folder-deleted notifications
 * are queued with the updated record, and the path is removed from the drive cache. The shell is
 * then answered NO, so it does not delete the contents itself.
 */
using System;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Windows.Interop;
using Dordalor.Client.Windows.Interop.Shell;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Windows
{
    public class CopyCallbackHandler : ICopyCallbackHandler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CopyCallbackHandler));
        private readonly ServiceLocator serviceLocator;

        public CopyCallbackHandler(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }


        public CopyCallbackResult CopyCallback(HANDLE hwnd, ShellFileOperation fileOperation,
            ShellFileFlags flags, SyncPath sourceSyncPath, System.IO.FileAttributes sourceAttributes, SyncPath destinationSyncPath,
            System.IO.FileAttributes destinationAttributes)
        {
            // A null result means the path lies outside every sync point, which falls through to
            // YES.
            var syncPointForPath = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(sourceSyncPath);
            if (syncPointForPath != null && fileOperation == ShellFileOperation.DELETE &&
                SyncPointStateEx.IsDrive(syncPointForPath.State))
            {
                return HandleDriveDelete(
                    syncPointForPath,
                    hwnd,
                    fileOperation,
                    flags,
                    sourceSyncPath,
                    sourceAttributes,
                    destinationSyncPath,
                    destinationAttributes);
            }

            return CopyCallbackResult.YES;
        }

        /// <summary>
        /// Answers NO only when a tracked directory record was found and marked Deleted. The window
        /// handle, flags, attributes and destination are passed in but not read.
        /// </summary>
        CopyCallbackResult HandleDriveDelete(
            SyncPoint syncPoint,
            HANDLE hwnd,
            ShellFileOperation fileOperation,
            ShellFileFlags flags,
            SyncPath sourceSyncPath, System.IO.FileAttributes sourceAttributes, SyncPath destinationSyncPath,
            System.IO.FileAttributes destinationAttributes)
        {
            log.InfoFormat(
                string.Format("Re-processing delete of \"{0}\" so explorer does not delete its contents",
                    sourceSyncPath));
            // Written inside the nested delegates and read after LockAndRun returns. It stays
            // false when no tracked directory exists for the path.
            bool deleted = false;
            try
            {
                this.serviceLocator.IO.Fiber.LockAndRun(string.Format("Deleting {0}", sourceSyncPath), () =>
                {
                    this.serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                    {
                        TrackedFolder existingFolder;
                        // Only directory records are looked up. A path with no directory record,
                        // such as a file, leaves deleted false, and the shell performs the delete
                        // normally.
                        if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, sourceSyncPath, out existingFolder))
                        {
                            var currentFolder = syncDataCacheModifier.UpdateRecord(existingFolder.Set(
                                currentState: SyncDirState.Deleted));
                            // Both notifications carry the updated record and are passed to
                            // PublishAfterCommit rather than raised directly here.
                            syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FolderDeleted,
                                currentFolder);
                            syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.Delete.DriveFolderDeletedInternally,
                                currentFolder);
                            deleted = true;
                        }
                    });
                });
            }
            catch (Exception e)
            {
                // On any exception the shell is allowed to carry out its own delete.
                log.Error(string.Format("Error intercepting delete for {0}", sourceSyncPath), e);
                return CopyCallbackResult.YES;
            }
            if (deleted)
            {
                // The drive cache entry is removed outside the fiber lock, after the record
                // change; true is passed as the second argument.
                this.serviceLocator.Drive.DriveHandler.RemoveFromCache(sourceSyncPath, true);
                // NO cancels the shell operation, so Explorer leaves the folder's contents in
                // place.
                return CopyCallbackResult.NO;
            }
            return CopyCallbackResult.YES;
        }
    }
}
