/*
 * Answers shell copy-hook callbacks for paths inside sync points. Only a DELETE of a path whose
 * sync point is in a drive state and writable is handled here. In that case the matching tracked
 * folder is marked Removed in the sync data cache on the IO fiber and deletion notifications are
 * queued. The path is then dropped from the drive cache and NO is returned. Every other operation,
 * an unmatched path, or any failure yields YES.
 */
using System;
using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop.Shell;
using Dordalor.Client.Sync;
using log4net;

namespace Dordalor.Client
{
    public class CopyCallbackHandler : ICopyCallbackHandler
    {
        private readonly ServiceLocator serviceLocator;
        private static readonly ILog log = LogManager.GetLogger(typeof(CopyCallbackHandler));

        public CopyCallbackHandler(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }
        public CopyCallbackResult CopyCallback(Drive.Interop.HANDLE hwnd, ShellFileOperation fileOperation, ShellFileFlags flags, SyncPath sourceSyncPath, FileAttributes sourceAttributes, SyncPath destinationSyncPath, FileAttributes destinationAttributes)
        {
            // Null when the source path lies in no known sync point, which falls through to YES.
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(sourceSyncPath);

            if (syncPoint != null &&
                fileOperation == ShellFileOperation.DELETE &&
                SyncPointStateEx.IsDrive(syncPoint.State))
            {
                // A read-only drive sync point is not handled here and also gets YES.
                if (syncPoint.CanWrite)
                {
                    return HandleDriveDelete(syncPoint, hwnd, fileOperation, flags, sourceSyncPath, sourceAttributes, destinationSyncPath, destinationAttributes);
                }
            }

            return CopyCallbackResult.YES;
        }

        private CopyCallbackResult HandleDriveDelete(SyncPoint syncPoint, Drive.Interop.HANDLE hwnd, ShellFileOperation fileOperation, ShellFileFlags flags, SyncPath sourceSyncPath, FileAttributes sourceAttributes, SyncPath destinationSyncPath, FileAttributes destinationAttributes)
        {
            log.Info($"HandleDriveDelete for path: {sourceSyncPath}");

            var deleted = false;

            try
            {
                // The cache change runs under the IO fiber's lock; deleted is set inside the
                // callbacks and read after LockAndRun has returned.
                serviceLocator.IO.Fiber.LockAndRun(
                    @"Handle drive delete operation: " + sourceSyncPath,
                    () =>
                        {
                            serviceLocator.Cache.SyncDataCache.ModifySyncData
                                (
                                    syncDataCacheModifier =>
                                        {
                                            TrackedFolder folder;
                                            // Only directories tracked in the cache are affected;
                                            // a file path or an untracked folder leaves deleted
                                            // false.
                                            if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, sourceSyncPath, out folder))
                                            {
                                                // A folder with no ParentId is not marked Removed,
                                                // so its delete is answered YES.
                                                if (folder.ParentId.HasValue)
                                                {
                                                    folder = syncDataCacheModifier.UpdateRecord(folder.Set(
                                                                    syncDirState: SyncDirState.Removed));
                                                    // Both notifications are queued with the updated,
                                                    // Removed record rather than the record that was
                                                    // looked up.
                                                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderDeleted, folder);
                                                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.Delete.DriveFolderDeletedInternally, folder);
                                                    deleted = true;
                                                }
                                            }
                                        });

                        }
                );
            }
            catch (Exception ex)
            {
                // Any failure is logged and answered YES, as if the delete had not been handled.
                log.Error(@"Excpetion handling drive file deletion for " + sourceSyncPath, ex);
                return CopyCallbackResult.YES;
            }

            if (deleted)
            {
                // The drive cache entry is removed only after the sync data change has succeeded.
                serviceLocator.Drive.DriveHandler.RemoveFromCache(sourceSyncPath, true);
                return CopyCallbackResult.NO;
            }
            else
            {
                return CopyCallbackResult.YES;
            }
        }
    }
}
