using System;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Delete
{
    /// <summary>
    /// Removes the state files the client keeps beside its database (sync points, exclusions,
    /// storage endpoints, quotas, layers, policy) in the user's storage, so that a reset database
    /// starts again from the service's state. The machine's global exclusions stay. On its own
    /// fiber it also carries out the deletes handed on as inactive items (DeletesAvailable): each
    /// file is removed from disk and the cache, then each folder left empty, and the delete is
    /// announced as processed. A file changed on disk since its record was taken is handed back
    /// to the hasher as the scanner would; an item active again is kept.
    /// </summary>
    public class Deleter : IDeleter, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Deleter));

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            serviceLocator.Delete.DeletesAvailable.Subscribe(serviceLocator.Threading.CreateNewFiber(this), this.HandleDeletesAvailable);
        }

        private void HandleDeletesAvailable(TrackedFoldersAndFiles deletes)
        {
            this.serviceLocator.IO.Fiber.LockAndRun("Carrying out deletes on disk", () =>
                this.serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
                {
                    foreach (var trackedFile in deletes.TrackedFiles)
                    {
                        var file = trackedFile;
                        if (modifier.TryRefresh(ref file) && !file.IsActive && this.serviceLocator.Sync.SyncPointSet.TryGetById(file.SyncPointId, out SyncPoint syncPoint))
                        {
                            this.DeleteFile(modifier, syncPoint, file);
                        }
                    }
                    // Deepest first, so a parent is looked at once its subfolders are gone.
                    foreach (var trackedFolder in deletes.TrackedFolders.OrderByDescending(f => f.SyncPath.DepthLevel))
                    {
                        var folder = trackedFolder;
                        if (modifier.TryRefresh(ref folder) && !folder.IsActive && folder.ParentId.HasValue
                            && !modifier.GetFilesInFolder(folder.Id).Any() && !modifier.GetSubDirectoriesInFolder(folder.Id).Any()
                            && this.serviceLocator.Sync.SyncPointSet.TryGetById(folder.SyncPointId, out SyncPoint syncPoint))
                        {
                            var directory = this.serviceLocator.IO.FileSystemAdapter.GetDirectory(folder.SyncPath);
                            if (directory.Exists && this.TryDelete(directory) == false)
                            {
                                continue;
                            }
                            modifier.DeleteFolderRecord(syncPoint, folder.SyncPath);
                            modifier.PublishAfterCommit(this.serviceLocator.Delete.RemoteFolderDeletedProcessed, folder);
                        }
                    }
                }));
        }

        private void DeleteFile(ISyncDataCacheModifier modifier, SyncPoint syncPoint, TrackedFile file)
        {
            var onDisk = this.serviceLocator.IO.FileSystemAdapter.GetFile(file.SyncPath);
            if (onDisk.Exists)
            {
                if (file.Length != onDisk.Length || !file.LastWriteTimeUtc.HasValue
                    || !this.serviceLocator.IO.FileSystem.AreEqual(file.LastWriteTimeUtc.Value, onDisk.LastWriteTimeUtc))
                {
                    log.InfoFormat("Not deleting {0}: it changed on disk", file.SyncPath);
                    file = modifier.UpdateRecord(file.SetSyncState(file.SyncState.DetermineModifiedSyncState()).SetLength(onDisk.Length).SetLastWriteTimeUtc(onDisk.LastWriteTimeUtc));
                    modifier.PublishAfterCommit(this.serviceLocator.IO.FileCreatedOrModified, file);
                    return;
                }
                if (!this.TryDelete(onDisk))
                {
                    return;
                }
            }
            modifier.DeleteFileRecord(syncPoint, file.SyncPath);
            modifier.PublishAfterCommit(this.serviceLocator.Delete.RemoteFileDeletedProcessed, file);
        }

        /// <summary>
        /// An item in use or refused is left, with its record, for a later delete.
        /// </summary>
        private bool TryDelete(IO.IFileSystemItemAdapter item)
        {
            try
            {
                item.Delete();
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                log.Warn("Could not delete " + item.SyncPath, ex);
                return false;
            }
        }

        public void DeleteAllUserXmls()
        {
            var paths = this.serviceLocator.Paths;
            foreach (var path in new[]
                     {
                         paths.SyncPointsPath, paths.UserExclusionsPath,
                         paths.PolicyExclusionsPath, paths.FolderExclusionsPath, paths.StorageEndpointsPath,
                         paths.QuotasPath, paths.RegionalOrchestrationLayersPath, paths.PolicyPath,
                     })
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    log.Warn("Could not delete " + path, ex);
                }
            }
        }
    }
}
