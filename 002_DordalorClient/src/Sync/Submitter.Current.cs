using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Tells the cloud service of local changes whose content needs no transfer, through the
    /// session: files whose content the storage endpoint already holds (UploadNotNeeded) or that
    /// were downloaded and confirmed (FileDownloaded) are posted; removed files and folders are deleted;
    /// folders ready to submit are created under their parent's cloud folder; files and folders moved
    /// or renamed here are put at their new place (their new parent's cloud folder and name), and
    /// a moved file's content change then goes on to hashing or upload. Each change reaches the cache
    /// once the service has taken it (cloud ids, Synchronized; a removed file's record dropped) and
    /// is announced on FileSubmitted / FolderSubmitted. A batch the service refuses is queued again
    /// after RESUBMITDELAY. Changes queue for NAGLE_DELAY and go in batches of at most MaxBatchSize.
    /// </summary>
    public class Submitter : ISubmitter, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Submitter));
        public static readonly TimeSpan RESUBMITDELAY = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan NAGLE_DELAY = TimeSpan.FromMilliseconds(200);

        private readonly object sync = new object();
        private readonly Dictionary<long, TrackedFile> queuedFiles = new Dictionary<long, TrackedFile>();
        private readonly Dictionary<long, TrackedFolder> queuedFolders = new Dictionary<long, TrackedFolder>();
        private readonly Channel<object> submitChannel = new Channel<object>();
        private ServiceLocator serviceLocator;
        private IFiber fiber;
        private int numSubmittingFiles;
        private int numSubmittingDirectories;

        public int? MaxBatchSize { get; set; }

        public int NumUnsubmittedFiles
        {
            // The count includes the batch taken by Submit and still being sent.
            get { lock (sync) { return queuedFiles.Count + Volatile.Read(ref numSubmittingFiles); } }
        }

        public int NumUnsubmittedDirectories
        {
            get { lock (sync) { return queuedFolders.Count + Volatile.Read(ref numSubmittingDirectories); } }
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            // Publishes that arrive within NAGLE_DELAY are folded into one Submit call. The
            // messages carry nothing; the queues hold the state.
            submitChannel.SubscribeToBatch(fiber, _ => Submit(), NAGLE_DELAY);
            // These handlers run on the publisher's thread, which is why the queues are guarded by
            // sync.
            serviceLocator.Sync.UploadNotNeeded.SubscribeOnProducerThreads(QueueToSubmit);
            serviceLocator.IO.FileDownloaded.SubscribeOnProducerThreads(QueueToSubmit);
            serviceLocator.IO.FileDeleted.SubscribeOnProducerThreads(QueueToSubmit);
            serviceLocator.IO.FolderReadyToSubmit.SubscribeOnProducerThreads(QueueToSubmit);
            serviceLocator.IO.FolderDeleted.SubscribeOnProducerThreads(QueueToSubmit);
            serviceLocator.IO.FileMoved.SubscribeOnProducerThreads(QueueToSubmit);
            serviceLocator.IO.FolderMoved.SubscribeOnProducerThreads(QueueToSubmit);
        }

        public void QueueToSubmit(TrackedFile file)
        {
            lock (sync)
            {
                // Keyed by Id, so if a file is queued again the later snapshot replaces the
                // earlier one and it is submitted once.
                queuedFiles[file.Id] = file;
            }
            serviceLocator.Sync.NumUnsubmittedFilesChanged.Publish(null);
            submitChannel.Publish(null);
        }

        private void QueueToSubmit(TrackedFolder folder)
        {
            lock (sync)
            {
                queuedFolders[folder.Id] = folder;
            }
            serviceLocator.Sync.NumUnsubmittedDirectoriesChanged.Publish(null);
            submitChannel.Publish(null);
        }

        /// <summary>
        /// A file with the content of one already waiting here needs no upload either: it joins the
        /// queue.
        /// </summary>
        public bool AddToSubmitQueueIfHashAlreadyInQueue(TrackedFile trackedFile, HashAndLengthAndStorageEndpointId hashAndLengthAndStorageEndpointId)
        {
            bool found;
            lock (sync)
            {
                // The hash and length must match on the same storage endpoint; identical content
                // on another endpoint does not count. The sync point is looked up for each queued
                // file while the lock is held.
                found = queuedFiles.Values.Any(f => f.Hash == hashAndLengthAndStorageEndpointId.Hash && f.Length == hashAndLengthAndStorageEndpointId.Length
                    && StorageEndpointIdOf(f) == hashAndLengthAndStorageEndpointId.StorageEndpointId);
            }
            if (found)
            {
                QueueToSubmit(trackedFile);
            }
            return found;
        }

        private Guid? StorageEndpointIdOf(TrackedItem trackedItem)
        {
            return serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedItem.SyncPath)?.StorageEndpointId;
        }

        private void Submit()
        {
            // This blocks the fiber while syncing is paused; meanwhile changes keep piling up in
            // the queues.
            serviceLocator.Threading.Pauser.BlockWhilePaused();
            TrackedFolder[] folders;
            TrackedFile[] files;
            lock (sync)
            {
                // A null MaxBatchSize means no limit. The limit applies to folders and files
                // separately; with 100, one batch takes up to 100 folders and 100 files.
                var max = MaxBatchSize ?? int.MaxValue;
                folders = queuedFolders.Values.Take(max).ToArray();
                files = queuedFiles.Values.Take(max).ToArray();
                foreach (var folder in folders) queuedFolders.Remove(folder.Id);
                foreach (var file in files) queuedFiles.Remove(file.Id);
                // The taken items keep counting as unsubmitted until the finally block resets
                // these counts.
                numSubmittingDirectories = folders.Length;
                numSubmittingFiles = files.Length;
            }
            try
            {
                // Folders first, so files in new folders find their parent's cloud id.
                foreach (var folder in folders)
                {
                    if (folder.SyncDirState.IsDeleted()) DeleteFolder(folder);
                    else if (folder.SyncDirState == SyncDirState.Moved) MoveFolder(folder);
                    else SubmitFolder(folder);
                }
                // Refresh drops files whose cache record is gone or whose state no longer needs a
                // submit.
                foreach (var group in files.Select(Refresh).Where(f => f != null)
                                           .GroupBy(f => serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(f.SyncPath)))
                {
                    // Files with no sync point are logged and left out; they are not queued again.
                    if (group.Key == null)
                    {
                        log.WarnFormat("No sync point takes {0}", group.Select(f => f.SyncPath).GetPathsForLogging());
                        continue;
                    }
                    // Within a sync point, deletions go first, then adds, updates and downloads,
                    // and moves last.
                    SubmitFiles(group.Key, group.Where(f => f.SyncState.IsDeleted()).ToArray(), true);
                    SubmitFiles(group.Key, group.Where(f => !f.SyncState.IsDeleted() && !f.SyncState.IsMoved()).ToArray(), false);
                    foreach (var file in group.Where(f => f.SyncState.IsMoved()))
                    {
                        MoveFile(group.Key, file);
                    }
                }
            }
            finally
            {
                lock (sync)
                {
                    numSubmittingDirectories = numSubmittingFiles = 0;
                    // Items left over because of the batch limit, or queued while this batch was
                    // sent, start another round. Items from Resubmit arrive later, when their
                    // delay ends.
                    if (queuedFiles.Count + queuedFolders.Count > 0)
                    {
                        submitChannel.Publish(null);
                    }
                }
                serviceLocator.Sync.NumUnsubmittedFilesChanged.Publish(null);
                serviceLocator.Sync.NumUnsubmittedDirectoriesChanged.Publish(null);
            }
        }

        private TrackedFile Refresh(TrackedFile trackedFile)
        {
            // On success the reference now holds the latest cached record, so callers work on
            // current state.
            return serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile)
                   && (trackedFile.SyncState.IsAny(SyncState.Added, SyncState.Updated, SyncState.Downloaded, SyncState.Removed, SyncState.ConfirmRemoved)
                       || trackedFile.SyncState.IsMoved())
                ? trackedFile
                : null;
        }

        private void SubmitFiles(SyncPoint syncPoint, TrackedFile[] files, bool deletion)
        {
            if (files.Length == 0)
            {
                return;
            }
            var toSend = new List<Tuple<TrackedFile, Rest.File>>();
            foreach (var file in files)
            {
                TrackedFolder parent;
                // A file without a cached parent or without a parent cloud folder id cannot be
                // placed in the cloud.
                if (!serviceLocator.Cache.SyncDataCache.TryGetById(file.ParentId, out parent) || !parent.CloudFolderId.HasValue)
                {
                    // The parent is not in the cloud yet: the file waits for it.
                    Resubmit(new[] { file }, null);
                    continue;
                }
                toSend.Add(Tuple.Create(file, file.ToRest(syncPoint, parent, deletion)));
            }
            if (toSend.Count == 0)
            {
                return;
            }

            Rest.File[] replies = null;
            try
            {
                var restFiles = toSend.Select(t => t.Item2).ToArray();
                if (deletion)
                {
                    serviceLocator.Sync.Session.DeleteFiles(syncPoint.Id, restFiles);
                }
                else
                {
                    replies = serviceLocator.Sync.Session.PostFiles(syncPoint.Id, restFiles);
                }
            }
            catch (Exception ex)
            {
                Resubmit(toSend.Select(t => t.Item1), ex);
                return;
            }

            // The results are written through the IO fiber, with each file checked again against
            // the current cache.
            serviceLocator.IO.Fiber.LockAndRun("Submitter.FilesSubmitted", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                for (var i = 0; i < toSend.Count; i++)
                {
                    var submitted = toSend[i].Item1;
                    var before = submitted;
                    // A file changed while the request was under way keeps its new state.
                    if (!modifier.TryRefresh(ref submitted) || submitted.SyncState != before.SyncState || submitted.Hash != before.Hash)
                    {
                        continue;
                    }
                    if (deletion)
                    {
                        modifier.DeleteFileRecord(syncPoint, submitted.SyncPath);
                    }
                    else
                    {
                        // Replies are matched to the sent files by position. A missing reply, or a
                        // zero id in it, keeps the ids the record already had.
                        var reply = replies != null && i < replies.Length ? replies[i] : null;
                        long? cloudFileId = reply != null && reply.FileId != 0 ? reply.FileId : submitted.CloudFileId;
                        // The returned version becomes both the local version and the cloud
                        // version.
                        long? versionId = reply != null && reply.LatestVersionId != 0 ? reply.LatestVersionId : submitted.CloudVersionId;
                        submitted = modifier.UpdateRecord(submitted.Set(syncState: SyncState.Synchronized, cantChangeReason: (CantChangeReason?)null,
                            cloudFileId: cloudFileId, versionId: versionId, cloudVersionId: versionId, cloudHash: submitted.Hash,
                            cloudLength: submitted.Length, cloudLastWriteTimeUtc: submitted.LastWriteTimeUtc));
                    }
                    modifier.PublishAfterCommit(serviceLocator.Sync.FileSubmitted, new FileSubmittedMessage(before.SyncState, submitted));
                }
            }));
        }

        private void SubmitFolder(TrackedFolder folder)
        {
            // A folder that already has a cloud id, or that is no longer Added or
            // ParentDeletedInTheCloud, is dropped from the queue without a retry.
            if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref folder) || folder.CloudFolderId.HasValue
                || !folder.SyncDirState.IsAny(SyncDirState.Added, SyncDirState.ParentDeletedInTheCloud))
            {
                return;
            }
            TrackedFolder parent;
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(folder.SyncPath);
            if (syncPoint == null || !folder.ParentId.HasValue || !serviceLocator.Cache.SyncDataCache.TryGetById(folder.ParentId.Value, out parent)
                || !parent.CloudFolderId.HasValue)
            {
                Resubmit(null, null, folder);
                return;
            }

            Rest.Folder[] replies;
            try
            {
                replies = serviceLocator.Sync.Session.PostFolder_Folders(syncPoint.Id, parent.CloudFolderId.Value,
                    new[] { new Rest.Folder { SyncpointId = syncPoint.Id.RegionalSyncpointId, Name = folder.SyncPath.OriginalName, Status = Rest.FolderStatus.Added } });
            }
            catch (Exception ex)
            {
                Resubmit(null, ex, folder);
                return;
            }
            var reply = replies?.FirstOrDefault();
            // An empty reply or a zero folder id counts as a failure. It is retried after the
            // delay, with nothing logged.
            if (reply == null || reply.FolderId == 0)
            {
                Resubmit(null, null, folder);
                return;
            }

            serviceLocator.IO.Fiber.LockAndRun("Submitter.FolderSubmitted", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                var before = folder;
                if (modifier.TryRefresh(ref folder))
                {
                    folder = modifier.UpdateRecord(folder.Set(syncDirState: SyncDirState.Synchronized, cantChangeDirReason: (CantChangeDirReason?)null, cloudFolderId: reply.FolderId));
                    modifier.PublishAfterCommit(serviceLocator.Sync.FolderSubmitted, new FolderSubmittedMessage(before.SyncDirState, folder));
                }
            }));
        }

        /// <summary>
        /// A file moved or renamed here is put in the cloud under its new name in its new parent's
        /// cloud folder; a cloud file it replaced there is deleted in the cloud first. Then it leaves
        /// the moved state: a content change still to send goes on to hashing or upload, and the
        /// replaced file loses its record.
        /// </summary>
        private void MoveFile(SyncPoint syncPoint, TrackedFile file)
        {
            TrackedFolder parent;
            if (!serviceLocator.Cache.SyncDataCache.TryGetById(file.ParentId, out parent) || !parent.CloudFolderId.HasValue)
            {
                Resubmit(new[] { file }, null);
                return;
            }
            // Identity fields only: a move sends no content.
            var moved = file.ToRest(syncPoint, parent, true);
            moved.Status = Rest.FileStatus.MovedOrRenamed;
            TrackedFile replaced = null;
            try
            {
                // The cloud file that was replaced is deleted first, so the moved file can take
                // its name. If either call fails, the whole move is queued again.
                if (file.ReplacedFileId.HasValue && serviceLocator.Cache.SyncDataCache.TryGetById(file.ReplacedFileId.Value, out replaced) && replaced.CloudFileId.HasValue)
                {
                    var deleted = replaced.ToRest(syncPoint, parent, true);
                    deleted.Status = Rest.FileStatus.Removed;
                    serviceLocator.Sync.Session.DeleteFiles(syncPoint.Id, new[] { deleted });
                }
                serviceLocator.Sync.Session.PutFile(syncPoint.Id, moved);
            }
            catch (Exception ex)
            {
                Resubmit(new[] { file }, ex);
                return;
            }

            serviceLocator.IO.Fiber.LockAndRun("Submitter.FileMoved", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                var submitted = file;
                // Moved again while the request was under way: the newer move is sent next.
                if (!modifier.TryRefresh(ref submitted) || submitted.SyncState != file.SyncState || submitted.SyncPath != file.SyncPath)
                {
                    return;
                }
                // The record of the replaced file is dropped only when it is still in the cache.
                if (replaced != null && modifier.TryRefresh(ref replaced))
                {
                    modifier.DeleteFileRecord(syncPoint, replaced.SyncPath);
                }
                // The old location and the replaced id are cleared, so the file is not sent as a
                // move again.
                submitted = modifier.UpdateRecord(submitted.Set(syncState: submitted.SyncState.DetermineSyncStateAfterMove(), cantChangeReason: (CantChangeReason?)null,
                    oldName: (string)null, oldParentId: (long?)null, replacedFileId: (long?)null));
                // The state after the move decides what happens to the content next: it is
                // uploaded or hashed, or nothing more is sent.
                if (submitted.SyncState.IsReadyForUpload())
                {
                    modifier.PublishAfterCommit(serviceLocator.IO.FileReadyForUpload, submitted);
                }
                else if (submitted.SyncState.IsHashNeeded())
                {
                    modifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, submitted);
                }
                modifier.PublishAfterCommit(serviceLocator.Sync.FileSubmitted, new FileSubmittedMessage(file.SyncState, submitted));
            }));
        }

        /// <summary>
        /// A folder moved or renamed here is posted with its new name and virtual path; then it is
        /// Synchronized again.
        /// </summary>
        private void MoveFolder(TrackedFolder folder)
        {
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(folder.SyncPath);
            // Unlike SubmitFolder, these cases drop the folder from the queue with no retry.
            if (syncPoint == null || !serviceLocator.Cache.SyncDataCache.TryRefresh(ref folder) || folder.SyncDirState != SyncDirState.Moved || !folder.CloudFolderId.HasValue)
            {
                return;
            }
            try
            {
                serviceLocator.Sync.Session.PostFolders(syncPoint.Id, new[] { new Rest.Folder { SyncpointId = syncPoint.Id.RegionalSyncpointId, FolderId = folder.CloudFolderId.Value,
                    Name = folder.SyncPath.OriginalName, VirtualPath = PathUtil.GetVirtualPath(syncPoint, folder.SyncPath), Status = Rest.FolderStatus.MovedOrRenamed } });
            }
            catch (Exception ex)
            {
                Resubmit(null, ex, folder);
                return;
            }

            serviceLocator.IO.Fiber.LockAndRun("Submitter.FolderMoved", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                var submitted = folder;
                // Applied only when the folder is still Moved at the path that was sent.
                if (modifier.TryRefresh(ref submitted) && submitted.SyncDirState == SyncDirState.Moved && submitted.SyncPath == folder.SyncPath)
                {
                    submitted = modifier.UpdateRecord(submitted.SetSyncDirState(SyncDirState.Synchronized).SetOldLocation(null, null));
                    modifier.PublishAfterCommit(serviceLocator.Sync.FolderSubmitted, new FolderSubmittedMessage(SyncDirState.Moved, submitted));
                }
            }));
        }

        /// <summary>
        /// A folder removed here is deleted in the cloud with its contents; then its record and its
        /// contents' records are dropped.
        /// </summary>
        private void DeleteFolder(TrackedFolder folder)
        {
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(folder.SyncPath);
            // A folder removed before it ever reached the cloud has no cloud id, so there is
            // nothing to delete in the cloud.
            if (syncPoint == null || !serviceLocator.Cache.SyncDataCache.TryRefresh(ref folder) || !folder.SyncDirState.IsDeleted() || !folder.CloudFolderId.HasValue)
            {
                return;
            }
            try
            {
                serviceLocator.Sync.Session.DeleteFolders(syncPoint.Id, new[] { new Rest.Folder { SyncpointId = syncPoint.Id.RegionalSyncpointId,
                    FolderId = folder.CloudFolderId.Value, Name = folder.SyncPath.OriginalName, Status = folder.SyncDirState.ToRestFolderStatus() } });
            }
            catch (Exception ex)
            {
                Resubmit(null, ex, folder);
                return;
            }

            serviceLocator.IO.Fiber.LockAndRun("Submitter.FolderDeleted", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                var before = folder;
                if (modifier.TryRefresh(ref folder) && folder.SyncDirState.IsDeleted())
                {
                    // The records of the contents are dropped before the folder's own record.
                    modifier.RecursiveDeleteDirectoryContents(syncPoint, folder.SyncPath);
                    modifier.DeleteFolderRecord(syncPoint, folder.SyncPath);
                    modifier.PublishAfterCommit(serviceLocator.Sync.FolderSubmitted, new FolderSubmittedMessage(before.SyncDirState, folder));
                }
            }));
        }

        private void Resubmit(IEnumerable<TrackedFile> files, Exception exception, TrackedFolder folder = null)
        {
            if (exception != null)
            {
                // Only failures that throw are logged; a missing parent or an empty reply is
                // retried silently.
                log.Warn($"Submitting failed, trying again in {RESUBMITDELAY}", exception);
            }
            // The files are copied now, because toSend is read through a lazy Select.
            var filesToResubmit = files?.ToArray() ?? new TrackedFile[0];
            // Each failure sets its own one-minute timer on this fiber. When it fires,
            // QueueToSubmit starts a fresh batch.
            fiber.Schedule(() =>
            {
                foreach (var file in filesToResubmit) QueueToSubmit(file);
                if (folder != null) QueueToSubmit(folder);
            }, RESUBMITDELAY);
        }
    }
}
