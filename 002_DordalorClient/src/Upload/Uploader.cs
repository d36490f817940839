using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using log4net;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// The upload queue: the upload checker's UploadFile messages (files sharing one content for
    /// one storage endpoint) wait here in order, files with content already queued join them, and
    /// the status and queue are read by the application state, the sync service and the shutdown
    /// check. The queue drains on the uploader's own fiber, one content at a time, waiting while
    /// sync is paused: the first of its files that the upload strategy lets go is sent through the
    /// upload transfer in the parts the storage endpoint asks for, going on where the query says
    /// an earlier upload of it stopped (the upload id is kept in the file's ETag meanwhile). Once
    /// the content is stored, the file takes the cloud file id of the reply and every file of the
    /// content is handed to the submitter, which posts their metadata. A failed upload is tried
    /// again later, each time after twice the wait before (MaxDelayOnUploadErrorInSeconds caps
    /// the wait when set).
    /// </summary>
    public class Uploader : IUploader, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Uploader));
        private static readonly TimeSpan MIN_RETRY_DELAY = TimeSpan.FromSeconds(15);
        private static readonly TimeSpan MAX_RETRY_DELAY = TimeSpan.FromMinutes(5);

        /// <summary>
        /// sync guards queue, retries, current and the counters. bytesInTransit is also updated
        /// with Interlocked, because the transfer's progress callback adds to it without the lock.
        /// </summary>
        private readonly object sync = new object();
        private readonly List<UploadItem> queue = new List<UploadItem>();
        /// <summary>
        /// Keyed by content and endpoint; the value holds the last delay and the earliest time of
        /// the next try.
        /// </summary>
        private readonly Dictionary<HashAndLengthAndStorageEndpointId, Tuple<TimeSpan, DateTime>> retries = new Dictionary<HashAndLengthAndStorageEndpointId, Tuple<TimeSpan, DateTime>>();
        private ServiceLocator serviceLocator;
        private IFiber fiber;
        private UploadItem current;
        private int numFilesUploaded;
        private long numBytesUploaded;
        private long bytesInTransit;

        public int BufferSize { get; set; } = 64 * 1024;

        public IEnumerable<UploadItem> UploadQueue
        {
            // A copy is returned, so callers enumerate it outside the lock.
            get { lock (sync) { return queue.ToArray(); } }
        }

        public IEnumerable<UploadItem> CurrentUploads
        {
            get { lock (sync) { return current == null ? new UploadItem[0] : new[] { current }; } }
        }

        public bool Errors
        {
            get { lock (sync) { return retries.Count > 0; } }
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            // These handlers run on the publishing threads, not the uploader's fiber, which is why
            // queue state is guarded by sync.
            serviceLocator.Upload.UploadFile.SubscribeOnProducerThreads(Enqueue);
            serviceLocator.Sync.SyncPointsMappingsChanged.SubscribeOnProducerThreads(_ => CleanQueue());
            serviceLocator.IO.FileDeleted.SubscribeOnProducerThreads(_ => CleanQueue());
        }

        private void Enqueue(FilesForUploadByHash filesForUpload)
        {
            var item = new UploadItem(filesForUpload.StorageEndpointId, filesForUpload.TrackedFiles);
            lock (sync)
            {
                queue.Add(item);
            }
            log.InfoFormat("Queued for upload to {0}: {1}", item.StorageEndpointId, item.TrackedFiles.Select(f => f.SyncPath).GetPathsForLogging());
            serviceLocator.Upload.UploadQueueChanged.Publish(this);
            // Drain is queued on every enqueue, and the fiber runs Drains one at a time. A Drain
            // that finds nothing due returns at once.
            fiber.Enqueue(Drain);
        }

        /// <summary>
        /// Uploads the queued contents whose turn has come, one after the other.
        /// </summary>
        private void Drain()
        {
            while (true)
            {
                // While paused, no new item is taken. The same pause is honoured between chunks
                // below.
                serviceLocator.Threading.Pauser.BlockWhilePaused();
                UploadItem item;
                lock (sync)
                {
                    var now = serviceLocator.GetUtcNow();
                    // The first item that is not backing off is picked. Items still waiting keep
                    // their place in the queue rather than being moved. current is set under the
                    // same lock, so status readers see the item together with its reset byte
                    // count.
                    item = current = queue.FirstOrDefault(i => !retries.TryGetValue(KeyOf(i), out var retry) || retry.Item2 <= now);
                    bytesInTransit = 0;
                }
                if (item == null)
                {
                    // Nothing is due. Items still backing off are picked up by the Drain that
                    // RetryLater scheduled.
                    return;
                }
                Upload(item);
                lock (sync)
                {
                    current = null;
                    bytesInTransit = 0;
                }
                serviceLocator.Upload.UploadQueueChanged.Publish(this);
            }
        }

        private void Upload(UploadItem item)
        {
            var upload = serviceLocator.Upload;
            TrackedFile trackedFile = null;
            SyncPoint syncPoint = null;
            StorageEndpoint storageEndpoint = null;
            IFileAdapter file = null;
            // With no refreshed files the loop does not run, and False sends the item to
            // Finish(item, null), which drops it from the queue.
            var canUpload = CanUpload.False;
            // Files changed since they were queued drop out here.
            var files = item.TrackedFiles.Select(f => Refresh(f, item)).Where(f => f != null).ToArray();
            foreach (var candidate in files)
            {
                CantChangeReason? cantChangeReason;
                syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(candidate.SyncPath);
                // An unknown sync point or storage endpoint does not refuse the file; the whole
                // item waits and is tried again.
                if (syncPoint == null || !serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(item.StorageEndpointId, out storageEndpoint))
                {
                    canUpload = CanUpload.RetryLater;
                    break;
                }
                canUpload = upload.UploadStrategy.CanUpload(candidate, storageEndpoint, out file, out cantChangeReason);
                trackedFile = candidate;
                // A quota refusal marks every file of the content CantUpload and stops the search.
                // Other refusals mark only the candidate and try the next file.
                if (canUpload == CanUpload.OverQuota || canUpload == CanUpload.TooLargeForRemainingQuota)
                {
                    upload.FileUploadFailed.Publish(new FileUploadFailed(UploadFailureReason.OverQuota, storageEndpoint, syncPoint));
                    foreach (var f in files)
                    {
                        SetCantUpload(f, cantChangeReason);
                    }
                    break;
                }
                if (canUpload != CanUpload.False)
                {
                    break;
                }
                SetCantUpload(candidate, cantChangeReason);
            }

            TrackedFolder parent;
            // A file is uploaded only once its parent folder has a cloud folder id. Until then the
            // item backs off like a failure and counts under Errors.
            if (canUpload == CanUpload.True
                && (!serviceLocator.Cache.SyncDataCache.TryGetById(trackedFile.ParentId, out parent) || !parent.CloudFolderId.HasValue))
            {
                log.InfoFormat("The folder of {0} is not in the cloud yet, its upload waits", trackedFile.SyncPath);
                canUpload = CanUpload.RetryLater;
            }
            if (canUpload == CanUpload.RetryLater)
            {
                RetryLater(item);
                return;
            }
            if (canUpload != CanUpload.True)
            {
                Finish(item, null);
                return;
            }

            SyncPoint mappedSyncPoint;
            // mappedSyncPoint stays null when the file's own sync point is gone; the commit below
            // then records nothing.
            serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out mappedSyncPoint);
            var url = storageEndpoint.GetUploadUrl(syncPoint.Id);
            var headers = new WebHeaderCollection();
            if (storageEndpoint.RequiresStorageAuthentication)
            {
                headers[StorageEndpointWebServicesRequestAdapter.DORDALOR_STORAGE_TOKEN] = serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(storageEndpoint.Id);
            }
            upload.UploadingFile.Publish(trackedFile);

            IUploadResponse response;
            try
            {
                // The query tells where to go on and in what chunk size. Its ETag goes into the
                // cache, so an upload cut off can later resume from where it stopped.
                var query = upload.UploadTransfer.Query(trackedFile, url, headers, storageEndpoint, syncPoint);
                trackedFile = SetETag(trackedFile, query.ETag);
                var position = query.Start;
                var chunkSize = query.ChunkSize;
                var length = item.Length;
                // Other processes may still write or delete the file while it is read. A change
                // shows as a short read here or as a hash mismatch when the result is committed.
                using (var stream = file.GetStream(FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    while (true)
                    {
                        serviceLocator.Threading.Pauser.BlockWhilePaused();
                        // Bytes the service already holds count as in transit from the start, and
                        // the progress callback adds each block as it is sent.
                        Interlocked.Exchange(ref bytesInTransit, position);
                        // Each round seeks to the position the service reported, not to where the
                        // last read ended, because it may have kept less than was sent.
                        stream.Position = position;
                        // The chunk is the smaller of the asked size and what is left, never
                        // negative. With length 10 MiB, chunk 4 MiB and position 8 MiB, the buffer
                        // is 2 MiB.
                        var buffer = new byte[Math.Max(0, Math.Min(chunkSize, length - position))];
                        var read = 0;
                        for (int n; read < buffer.Length && (n = stream.Read(buffer, read, buffer.Length - read)) > 0;)
                        {
                            read += n;
                        }
                        // Fewer bytes than expected means the file shrank since it was hashed. The
                        // throw lands in the catch below, which retries later.
                        if (read == 0 || read < buffer.Length)
                        {
                            throw new IOException($"{trackedFile.SyncPath} holds less than the {length} bytes to upload");
                        }
                        // The last chunk is the one that reaches the queued length. The loop goes
                        // on only while the service answers with the resume-incomplete status; any
                        // other status ends it and is parsed below.
                        response = upload.UploadTransfer.Transfer(storageEndpoint, trackedFile, trackedFile.CreationTimeUtc, url, buffer, read,
                            position + read >= length, BufferSize, headers, mappedSyncPoint, syncPoint, n => Interlocked.Add(ref bytesInTransit, n));
                        if ((int)response.StatusCode != upload.UploadRequestAdapter.ResumeIncompleteStatusCode)
                        {
                            break;
                        }
                        var next = new UploadQueryResult(response, chunkSize);
                        trackedFile = SetETag(trackedFile, next.ETag);
                        position = next.Start;
                        chunkSize = next.ChunkSize;
                    }
                }
            }
            catch (Exception ex)
            {
                upload.ErrorLog.Error($"Uploading {trackedFile.SyncPath} failed", ex);
                // A failure without an HTTP status is reported as status 0.
                Failed(item, new FileUploadFailed(ex.GetHttpStatusCode() ?? 0, storageEndpoint, syncPoint));
                return;
            }

            ParsedUploadJsonResponse parsed;
            if (!response.TryParseJsonResponse(trackedFile, out parsed))
            {
                upload.ErrorLog.WarnFormat("Uploading {0} to {1} answered {2} {3} (transaction {4})", trackedFile.SyncPath, url, (int)response.StatusCode, response.Body,
                    response.TransactionLoggingId);
                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // The service dropped the upload: the next one starts anew.
                    SetETag(trackedFile, null);
                }
                Failed(item, new FileUploadFailed(response.StatusCode, storageEndpoint, syncPoint));
                return;
            }

            log.InfoFormat("Uploaded {0} ({1} bytes) as cloud file {2}", trackedFile.SyncPath, parsed.FileSize, parsed.FileId);
            var uploadedFile = trackedFile;
            serviceLocator.IO.Fiber.LockAndRun("Uploader.Uploaded", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                TrackedFile original;
                // The cloud file id is recorded only if the file still maps to a sync point, is
                // still in the cache and still has the uploaded hash.
                if (mappedSyncPoint == null || !modifier.TryRefresh(ref uploadedFile) || uploadedFile.Hash != item.Hash)
                {
                    TrackedFolder folder;
                    if (mappedSyncPoint != null && !modifier.TryGetById(trackedFile.Id, out original) && !modifier.TryGetFile(mappedSyncPoint.Id, trackedFile.SyncPath, out original)
                        && modifier.TryGetById(trackedFile.ParentId, out folder))
                    {
                        // Deleted here while its content went up: the cloud file the upload made is deleted too.
                        modifier.PublishAfterCommit(serviceLocator.IO.FileDeleted, modifier.CreateFileRecord(mappedSyncPoint, trackedFile.SyncPath, SyncState.Removed, null,
                            item.Hash, item.Length, ActiveState.True, trackedFile.CreationTimeUtc, trackedFile.LastWriteTimeUtc, null, cloudFileId: parsed.FileId, null, null, null, null, null, null));
                    }
                    return;
                }
                // One cloud file id belongs to one tracked file in a sync point: a file that
                // already held it loses it before this one takes it.
                ResolveDuplicateCloudFileId(modifier, mappedSyncPoint, uploadedFile, parsed.FileId, out original);
                if (original != null)
                {
                    log.WarnFormat("{0} now holds cloud file {1}, which {2} held", uploadedFile.SyncPath, parsed.FileId, original.SyncPath);
                    modifier.UpdateRecord(original.SetCloudFileId(null));
                }
                // The ETag is cleared because the upload it tracked is done.
                uploadedFile = modifier.UpdateRecord(uploadedFile.Set(cloudFileId: parsed.FileId, eTag: (string)null));
                modifier.PublishAfterCommit(serviceLocator.IO.FileUploaded, uploadedFile);
            }));
            Finish(item, uploadedFile);
        }

        /// <summary>
        /// The content is stored (uploaded is the file it was sent for), or none of its files is to
        /// be uploaded (uploaded is null): the item leaves the queue. With the content stored, each
        /// of its files still waiting for it, those that joined during the upload too, goes to the
        /// submitter.
        /// </summary>
        private void Finish(UploadItem item, TrackedFile uploaded)
        {
            var key = KeyOf(item);
            UploadItem finished;
            lock (sync)
            {
                // The queued entry is looked up by key, not by reference, because
                // AddToUploadQueueIfHashAlreadyInQueue and CleanQueue replace items. This way
                // files that joined during the upload are submitted too.
                finished = queue.FirstOrDefault(i => KeyOf(i).Equals(key)) ?? item;
                queue.Remove(finished);
                retries.Remove(key);
                if (uploaded != null)
                {
                    numFilesUploaded += finished.TrackedFiles.Count();
                    numBytesUploaded += finished.Length;
                }
                // The counters restart whenever the queue empties, so the status reports progress
                // within the current run of uploads only.
                if (queue.Count == 0)
                {
                    numFilesUploaded = 0;
                    numBytesUploaded = 0;
                }
            }
            if (uploaded == null)
            {
                return;
            }
            // The uploaded file is passed on as committed, with its cloud file id; the others are
            // reread, and those no longer waiting for this content are skipped.
            foreach (var trackedFile in finished.TrackedFiles.Select(f => f.Id == uploaded.Id ? uploaded : Refresh(f, finished)).Where(f => f != null))
            {
                serviceLocator.Sync.Submitter.QueueToSubmit(trackedFile);
            }
        }

        private void Failed(UploadItem item, FileUploadFailed fileUploadFailed)
        {
            serviceLocator.Upload.FileUploadFailed.Publish(fileUploadFailed);
            serviceLocator.Upload.UploadError.Publish(new FilesForUploadByHash(item.StorageEndpointId, item.TrackedFiles));
            RetryLater(item);
        }

        private void RetryLater(UploadItem item)
        {
            var key = KeyOf(item);
            var maxSeconds = serviceLocator.Settings.RegistrySettings.MaxDelayOnUploadErrorInSeconds;
            var max = maxSeconds > 0 ? TimeSpan.FromSeconds(maxSeconds) : MAX_RETRY_DELAY;
            TimeSpan delay;
            lock (sync)
            {
                // Each retry doubles the last delay, starting at 15 s, up to the cap. With the
                // default cap of 5 min the delays are 15, 30, 60, 120, 240, 300, 300 s; with
                // MaxDelayOnUploadErrorInSeconds 20 they are 15, 20, 20 s.
                delay = retries.TryGetValue(key, out var retry) ? retry.Item1 + retry.Item1 : MIN_RETRY_DELAY;
                delay = delay > max ? max : delay;
                retries[key] = Tuple.Create(delay, serviceLocator.GetUtcNow() + delay);
            }
            log.WarnFormat("The upload of {0} is tried again in {1}", item.TrackedFiles.Select(f => f.SyncPath).GetPathsForLogging(), delay);
            // Drain runs again once the delay is due. The retry entry stays until Finish or
            // CleanQueue removes it, so Errors stays true meanwhile.
            fiber.Schedule(Drain, delay);
        }

        /// <summary>
        /// The file as the cache holds it now, when it still waits for this content to be uploaded.
        /// </summary>
        private TrackedFile Refresh(TrackedFile trackedFile, UploadItem item)
        {
            // A file still waits for this upload only while it is Added or Updated with the same
            // hash and length as the queued content.
            return serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile) && trackedFile.SyncState.IsAny(SyncState.Added, SyncState.Updated)
                   && trackedFile.Hash == item.Hash && trackedFile.Length == item.Length
                ? trackedFile
                : null;
        }

        private TrackedFile SetETag(TrackedFile trackedFile, string eTag)
        {
            // An unchanged ETag writes nothing to the cache.
            if (trackedFile.ETag == eTag)
            {
                return trackedFile;
            }
            serviceLocator.IO.Fiber.LockAndRun("Uploader.SetETag", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                var before = trackedFile;
                // The ETag is written only while the cache holds the same content, so a file
                // changed meanwhile does not take the upload id of its old content.
                if (modifier.TryRefresh(ref trackedFile) && trackedFile.Hash == before.Hash)
                {
                    trackedFile = modifier.UpdateRecord(trackedFile.SetETag(eTag));
                }
            }));
            return trackedFile;
        }

        private void SetCantUpload(TrackedFile trackedFile, CantChangeReason? cantChangeReason)
        {
            serviceLocator.IO.Fiber.LockAndRun("Uploader.SetCantUpload", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                if (modifier.TryRefresh(ref trackedFile))
                {
                    // A missing reason is recorded as Unanticipated.
                    modifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CantUpload, cantChangeReason ?? CantChangeReason.Unanticipated, serviceLocator.GetUtcNow()));
                }
            }));
        }

        private static HashAndLengthAndStorageEndpointId KeyOf(UploadItem item)
        {
            return new HashAndLengthAndStorageEndpointId(item.Hash, item.Length, item.StorageEndpointId);
        }

        /// <summary>
        /// Files no longer waiting for their content to be uploaded (changed, removed, unmapped)
        /// leave the queue.
        /// </summary>
        private void CleanQueue()
        {
            var changed = false;
            lock (sync)
            {
                // Walks backwards, so RemoveAt does not shift entries not yet visited.
                for (var i = queue.Count - 1; i >= 0; i--)
                {
                    var files = queue[i].TrackedFiles.Where(f => serviceLocator.Cache.SyncDataCache.IsUnchanged(f)).ToArray();
                    if (files.Length == queue[i].TrackedFiles.Count())
                    {
                        continue;
                    }
                    changed = true;
                    if (files.Length == 0)
                    {
                        // The retry entry goes with the last file, so Errors clears once nothing
                        // is left to retry.
                        retries.Remove(KeyOf(queue[i]));
                        queue.RemoveAt(i);
                    }
                    else
                    {
                        // The item keeps its key and any retry entry; only its file list shrinks.
                        queue[i] = new UploadItem(new HashAndLengthAndStorageEndpointId(queue[i].Hash, queue[i].Length, queue[i].StorageEndpointId), files);
                    }
                }
            }
            if (changed)
            {
                serviceLocator.Upload.UploadQueueChanged.Publish(this);
            }
        }

        public void GetUploadStatus(out int numFilesUploaded, out int numFilesToUpload, out long numBytesUploaded, out long numBytesToUpload)
        {
            lock (sync)
            {
                // The bytes of the content under way count as uploaded so far, not to upload.
                var inTransit = current == null ? 0 : Interlocked.Read(ref bytesInTransit);
                numFilesUploaded = this.numFilesUploaded;
                numBytesUploaded = this.numBytesUploaded + inTransit;
                numFilesToUpload = queue.Sum(i => i.TrackedFiles.Count());
                // Example: 100 MB queued with 30 MB of the current content sent gives 30 MB more
                // uploaded and 70 MB to upload.
                numBytesToUpload = queue.Sum(i => i.Length) - inTransit;
            }
        }

        public bool AddToUploadQueueIfHashAlreadyInQueue(TrackedFile trackedFile, HashAndLengthAndStorageEndpointId hashAndLengthAndStorageEndpointId)
        {
            lock (sync)
            {
                // This can match the item being uploaded now; Finish then submits the joining file
                // along with the others.
                var index = queue.FindIndex(i => i.Hash == hashAndLengthAndStorageEndpointId.Hash && i.Length == hashAndLengthAndStorageEndpointId.Length
                                                 && i.StorageEndpointId == hashAndLengthAndStorageEndpointId.StorageEndpointId);
                if (index < 0)
                {
                    return false;
                }
                // A file already in the item is not added twice, but the answer is still true.
                if (queue[index].TrackedFiles.All(f => f.Id != trackedFile.Id))
                {
                    queue[index] = new UploadItem(hashAndLengthAndStorageEndpointId, queue[index].TrackedFiles.Concat(new[] { trackedFile }));
                }
            }
            serviceLocator.Upload.UploadQueueChanged.Publish(this);
            return true;
        }

        /// <summary>
        /// The cloud file id is another tracked file's in the same sync point: that file is the
        /// original.
        /// </summary>
        public void ResolveDuplicateCloudFileId(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile, long cloudFileId,
            out TrackedFile originalTrackedFileWithSameCloudId)
        {
            TrackedFile other;
            // The file's own record holding the id is not a duplicate.
            originalTrackedFileWithSameCloudId = syncDataCacheModifier.TryGetByCloudId(syncPoint.Id, cloudFileId, out other) && other.Id != trackedFile.Id ? other : null;
        }
    }
}
