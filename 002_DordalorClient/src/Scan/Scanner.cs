using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Scan
{
    /// <summary>
    /// Walks the folders of the locally mapped sync points and brings the cache in line with the
    /// disk, on the IO fiber: an untracked folder or file gets a record (Added / Added_NeedsHash, or
    /// CantSyncWithCloud / CantUpload when the scan strategy lets it be tracked but not uploaded);
    /// a tracked file whose length or write time changed takes the state DetermineModifiedSyncState
    /// gives; a tracked item gone from disk is marked Removed when the cloud knows it, else its
    /// record is dropped. Each change is announced after the commit on the IO channels the hasher,
    /// the upload checker and the submitters listen to. A full pass runs on every Rescan (the scan
    /// controller's), once the sync points are ready, and for a sync point when it is mapped or its
    /// watcher starts; ScannerStarted and ScanningCompleted bracket each pass. A folder noticed on
    /// the OS channels (FolderNoticed, or FileNoticed for the folder holding the file) is scanned
    /// by itself, or with the folders below it when the notice says so. Each folder scanned is told
    /// on ScanningFolder, and each change of the counts of items left to scan on ScanCountChanged.
    /// </summary>
    public class Scanner : IScanner, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Scanner));

        protected ServiceLocator serviceLocator;

        private int numUnscannedDirectories;
        private int numUnscannedFiles;

        public int NumUnscannedDirectories => Volatile.Read(ref numUnscannedDirectories);

        public int NumUnscannedFiles => Volatile.Read(ref numUnscannedFiles);

        public virtual int NumUnscannedPlatformSpecificItems => 0;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            var fiber = serviceLocator.IO.Fiber;
            serviceLocator.Sync.Rescan.Subscribe(fiber.WithMessage("Scanner handling Rescan"), _ => ScheduleScanning());
            serviceLocator.Sync.SyncPointsReady.SubscribeOnce(fiber.WithMessage("Scanner scanning ready sync points"), _ => ScheduleScanning());
            serviceLocator.Sync.SyncPointMapped.Subscribe(fiber.WithMessage("Scanner scanning a mapped sync point"), sp => Scan(new[] { sp }));
            serviceLocator.IO.SyncPointBeingWatched.Subscribe(fiber.WithMessage("Scanner scanning a watched sync point"), sp => Scan(new[] { sp }));
            serviceLocator.OS.FolderNoticed.Subscribe(fiber.WithMessage("Scanner scanning a noticed folder"), n => ScanNoticed(n.SyncPath, n.Recurse));
            serviceLocator.OS.FileNoticed.Subscribe(fiber.WithMessage("Scanner scanning a noticed file's folder"), p => ScanNoticed(p.ParentSyncPath, false));
        }

        /// <summary>
        /// A full pass over every locally mapped sync point.
        /// </summary>
        protected virtual void ScheduleScanning()
        {
            Scan(serviceLocator.Sync.SyncPointSet.Where(sp => sp.State.IsLocal()).ToArray());
        }

        /// <summary>
        /// Scans the sync points, each in one modification of the cache. Must run on the IO thread.
        /// </summary>
        public void Scan(IEnumerable<SyncPoint> syncPoints)
        {
            serviceLocator.Scan.ScannerStarted.Publish(null);
            try
            {
                foreach (var syncPoint in syncPoints.Where(sp => sp.State.IsLocal()))
                {
                    Scan(syncPoint, syncPoint.SyncPath, true);
                }
            }
            finally
            {
                ResetCounts();
                serviceLocator.Scan.ScanningCompleted.Publish(null);
            }
        }

        /// <summary>
        /// Scans a folder that was noticed, within the locally mapped sync point that holds it,
        /// starting at its nearest tracked ancestor when it is not tracked yet.
        /// </summary>
        private void ScanNoticed(SyncPath folder, bool recurse)
        {
            var syncPoint = folder == null ? null : serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(folder);
            if (syncPoint == null || !syncPoint.State.IsLocal())
            {
                return;
            }
            try
            {
                Scan(syncPoint, folder, recurse);
            }
            finally
            {
                ResetCounts();
            }
        }

        private void Scan(SyncPoint syncPoint, SyncPath folder, bool recurse)
        {
            try
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier => Scan(modifier, syncPoint, folder, recurse));
            }
            catch (Exception ex)
            {
                log.Error($"Can't scan {folder}", ex);
            }
        }

        private void ResetCounts()
        {
            Interlocked.Exchange(ref numUnscannedDirectories, 0);
            Interlocked.Exchange(ref numUnscannedFiles, 0);
            serviceLocator.Events.ScanCountChanged.Publish(null);
        }

        /// <summary>
        /// Scans folder, and every folder below it when recurse is set, taking the way to it from
        /// its nearest tracked ancestor above it, so that its own record is checked too.
        /// </summary>
        protected void Scan(ISyncDataCacheModifier modifier, SyncPoint syncPoint, SyncPath folder, bool recurse)
        {
            TrackedFolder root;
            if (!modifier.TryGetDirectory(syncPoint.Id, syncPoint.SyncPath, out root))
            {
                log.Warn($"Not scanning {syncPoint.SyncPath}: the cache holds no root folder for it");
                return;
            }
            // A missing sync point folder is the watcher's to handle (it unmaps the sync point);
            // its items are not marked removed here.
            if (!serviceLocator.IO.FileSystem.GetDirectory(syncPoint.SyncPath).Exists)
            {
                log.Warn($"Not scanning {syncPoint.SyncPath}: the folder does not exist");
                return;
            }

            TrackedFolder start;
            var startPath = folder == syncPoint.SyncPath ? folder : folder.ParentSyncPath;
            while (!modifier.TryGetDirectory(syncPoint.Id, startPath, out start))
            {
                startPath = startPath.ParentSyncPath;
            }
            Predicate<SyncPath> descend = path => folder.IsContainedWithin(path) || (recurse && path.IsContainedWithin(folder));

            log.Info($"Scanning {folder}");
            var pending = new Queue<TrackedFolder>();
            pending.Enqueue(start);
            Interlocked.Increment(ref numUnscannedDirectories);
            while (pending.Count > 0)
            {
                var trackedFolder = pending.Dequeue();
                serviceLocator.Events.ScanningFolder.Publish(trackedFolder.SyncPath);
                try
                {
                    ScanFolder(modifier, syncPoint, trackedFolder, pending, descend);
                }
                finally
                {
                    Interlocked.Decrement(ref numUnscannedDirectories);
                    serviceLocator.Events.ScanCountChanged.Publish(null);
                }
            }

            // A local sync point's root starts Unscanned; it is known in the cloud by the sync point.
            if (modifier.TryRefresh(ref root) && root.SyncDirState == SyncDirState.Unscanned)
            {
                modifier.UpdateRecord(root.SetSyncDirState(SyncDirState.Synchronized));
            }
        }

        private void ScanFolder(ISyncDataCacheModifier modifier, SyncPoint syncPoint, TrackedFolder trackedFolder, Queue<TrackedFolder> pending, Predicate<SyncPath> descend)
        {
            var fileSystem = serviceLocator.IO.FileSystem;
            var scanStrategy = serviceLocator.Scan.ScanStrategy;
            IList<string> directoryPaths, filePaths;
            try
            {
                var directory = fileSystem.GetDirectory(trackedFolder.SyncPath);
                directoryPaths = directory.GetDirectories();
                filePaths = directory.GetFiles();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // An unreadable folder is left as it is, its items are not taken for removed.
                log.Warn($"Can't list {trackedFolder.SyncPath}", ex);
                return;
            }

            var seen = new HashSet<SyncPath>();
            foreach (var directoryPath in directoryPaths)
            {
                var syncPath = trackedFolder.SyncPath.Append(Path.GetFileName(directoryPath));
                seen.Add(syncPath);
                var directory = fileSystem.GetDirectory(directoryPath);
                if (directory.IsSymlink)
                {
                    continue;
                }

                CantChangeDirReason? cantChangeDirReason;
                string reason;
                var canAdd = scanStrategy.CanAddDirectory(syncPoint, syncPath, directory.FileAttributes, out cantChangeDirReason, out reason);
                if (!canAdd.ShouldBeTracked())
                {
                    log.Debug($"Not tracking folder {syncPath}: {canAdd} {reason}");
                    continue;
                }

                TrackedFolder child;
                if (modifier.TryGetDirectory(syncPoint.Id, syncPath, out child))
                {
                    if (child.SyncDirState.IsDeleted())
                    {
                        // Back on disk before its removal reached the cloud.
                        child = modifier.UpdateRecord(child.SetSyncDirState(child.CloudFolderId.HasValue ? SyncDirState.Synchronized : SyncDirState.Added));
                        if (child.SyncDirState == SyncDirState.Added)
                        {
                            modifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, child);
                        }
                    }
                    else if (cantChangeDirReason == CantChangeDirReason.Excluded && child.SyncDirState.IsAny(SyncDirState.Added, SyncDirState.Synchronized))
                    {
                        // Excluded since it was tracked: kept out of the cloud as a new excluded folder is.
                        child = modifier.UpdateRecord(child.SetSyncDirState(SyncDirState.CantSyncWithCloud, cantChangeDirReason, serviceLocator.GetUtcNow()));
                    }
                }
                else
                {
                    var syncDirState = canAdd == CanAddDirectory.True ? SyncDirState.Added : SyncDirState.CantSyncWithCloud;
                    try
                    {
                        child = modifier.CreateFolderRecord(syncPoint, syncPath, null, ActiveState.True, syncDirState,
                            syncDirState == SyncDirState.Added ? null : (cantChangeDirReason ?? CantChangeDirReason.Excluded), null,
                            directory.CreationTimeUtc, directory.LastWriteTimeUtc);
                    }
                    catch (Exception ex)
                    {
                        // One folder the cache can't take does not stop the rest of the pass.
                        log.Error($"Can't add folder {syncPath}", ex);
                        continue;
                    }
                    if (syncDirState == SyncDirState.Added)
                    {
                        modifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, child);
                    }
                }

                if (descend(syncPath) && !child.SyncDirState.IsAny(SyncDirState.AddedInCloud, SyncDirState.ExcludedOnCloud, SyncDirState.ParentDeletedInTheCloud))
                {
                    pending.Enqueue(child);
                    Interlocked.Increment(ref numUnscannedDirectories);
                }
            }

            Interlocked.Add(ref numUnscannedFiles, filePaths.Count);
            foreach (var filePath in filePaths)
            {
                try
                {
                    var syncPath = trackedFolder.SyncPath.Append(Path.GetFileName(filePath));
                    seen.Add(syncPath);
                    ScanFile(modifier, syncPoint, syncPath, fileSystem.GetFile(filePath));
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    log.Warn($"Can't scan {filePath}", ex);
                }
                finally
                {
                    Interlocked.Decrement(ref numUnscannedFiles);
                }
            }

            foreach (var trackedFile in modifier.GetFilesInFolder(trackedFolder.Id).Where(f => !seen.Contains(f.SyncPath)).ToArray())
            {
                MarkRemoved(modifier, syncPoint, trackedFile);
            }
            foreach (var subFolder in modifier.GetSubDirectoriesInFolder(trackedFolder.Id).Where(f => !seen.Contains(f.SyncPath)).ToArray())
            {
                MarkRemoved(modifier, syncPoint, subFolder);
            }
        }

        private void ScanFile(ISyncDataCacheModifier modifier, SyncPoint syncPoint, SyncPath syncPath, IFile file)
        {
            if (file.IsSymlink)
            {
                return;
            }

            CantChangeReason? cantChangeReason;
            string reason;
            var canAdd = serviceLocator.Scan.ScanStrategy.CanAddFile(syncPoint, syncPath, file.FileAttributes, out cantChangeReason, out reason);
            if (!canAdd.ShouldBeTracked())
            {
                log.Debug($"Not tracking file {syncPath}: {canAdd} {reason}");
                return;
            }

            var length = file.Length;
            var lastWriteTimeUtc = file.LastWriteTimeUtc;
            TrackedFile trackedFile;
            if (modifier.TryGetFile(syncPoint.Id, syncPath, out trackedFile))
            {
                // Files the cloud side is bringing down, or that a move is handling, are left to them.
                if (!IsOnDisk(trackedFile.SyncState) && !trackedFile.SyncState.IsDeleted())
                {
                    return;
                }
                var changed = trackedFile.SyncState.IsDeleted()
                    || trackedFile.Length != length
                    || !trackedFile.LastWriteTimeUtc.HasValue
                    || !serviceLocator.IO.FileSystem.AreEqual(trackedFile.LastWriteTimeUtc.Value, lastWriteTimeUtc);
                if (changed)
                {
                    trackedFile = modifier.UpdateRecord(trackedFile.SetSyncState(trackedFile.SyncState.DetermineModifiedSyncState())
                                                                   .SetLength(length)
                                                                   .SetLastWriteTimeUtc(lastWriteTimeUtc));
                    modifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, trackedFile);
                }
                return;
            }

            if (canAdd == CanAddFile.True)
            {
                trackedFile = modifier.CreateFileRecord(syncPoint, syncPath, SyncState.Added_NeedsHash, null, null, length, ActiveState.True,
                    file.CreationTimeUtc, lastWriteTimeUtc, null, null, null, null, null, null, serviceLocator.GetUtcNow(), null);
                modifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, trackedFile);
            }
            else
            {
                modifier.CreateFileRecord(syncPoint, syncPath, SyncState.CantUpload, null, null, length, ActiveState.True,
                    file.CreationTimeUtc, lastWriteTimeUtc, null, null, null, null, null, null, serviceLocator.GetUtcNow(), null,
                    cantChangeReason: cantChangeReason ?? CantChangeReason.Excluded, lastSyncErrorTimeUtc: serviceLocator.GetUtcNow());
            }
        }

        /// <summary>
        /// The states of a file whose content is on disk at its path.
        /// </summary>
        private static bool IsOnDisk(SyncState syncState)
        {
            return syncState.IsAny(SyncState.Synchronized, SyncState.Added, SyncState.Added_NeedsHash, SyncState.Updated,
                SyncState.CheckIfUpdated, SyncState.Updated_Rehash, SyncState.CantUpload, SyncState.CantDelete);
        }

        private void MarkRemoved(ISyncDataCacheModifier modifier, SyncPoint syncPoint, TrackedFile trackedFile)
        {
            if (!IsOnDisk(trackedFile.SyncState))
            {
                return;
            }
            if (trackedFile.CloudFileId.HasValue)
            {
                trackedFile = modifier.UpdateRecord(trackedFile.SetSyncState(SyncState.Removed));
                modifier.PublishAfterCommit(serviceLocator.IO.FileDeleted, trackedFile);
            }
            else
            {
                // Never reached the cloud: nothing to delete there.
                modifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
            }
        }

        private void MarkRemoved(ISyncDataCacheModifier modifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
        {
            // A cloud folder that could not be made here (CantCreate) was never on disk to be deleted.
            if (trackedFolder.SyncDirState.IsDeleted()
                || trackedFolder.SyncDirState.IsAny(SyncDirState.AddedInCloud, SyncDirState.ExcludedOnCloud, SyncDirState.ParentDeletedInTheCloud)
                || (trackedFolder.SyncDirState == SyncDirState.CantCreate && trackedFolder.CloudFolderId.HasValue))
            {
                return;
            }
            // The contents go first, so a folder record is dropped only once it is empty.
            foreach (var trackedFile in modifier.GetFilesInFolder(trackedFolder.Id).ToArray())
            {
                MarkRemoved(modifier, syncPoint, trackedFile);
            }
            foreach (var subFolder in modifier.GetSubDirectoriesInFolder(trackedFolder.Id).ToArray())
            {
                MarkRemoved(modifier, syncPoint, subFolder);
            }

            if (trackedFolder.CloudFolderId.HasValue)
            {
                trackedFolder = modifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Removed));
                modifier.PublishAfterCommit(serviceLocator.IO.FolderDeleted, trackedFolder);
            }
            else if (!modifier.GetFilesInFolder(trackedFolder.Id).Any() && !modifier.GetSubDirectoriesInFolder(trackedFolder.Id).Any())
            {
                modifier.DeleteFolderRecord(syncPoint, trackedFolder.SyncPath);
            }
        }
    }
}
