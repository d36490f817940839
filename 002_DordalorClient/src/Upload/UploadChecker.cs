/*
 * Decides whether tracked files and newly created folders need uploading. It first filters them
 * locally, then asks the server which content hashes it already stores on each storage endpoint.
 * Files enter through QueueFileToCheck and must pass CanUpload. They are then matched against the
 * submitter, the uploader and other active files with the same hash, and the rest are grouped by
 * hash, length and storage endpoint in filesToCheck, with checkFileQueue keeping arrival order. A
 * timer on the private fiber runs Check, which posts the grouped keys to the server and publishes
 * each file to UploadNotNeeded or UploadFile. RetryLater answers go to RetryCanUploadCheckHandler
 * with a growing delay, and ineligible items are marked CantUpload or CantCreate. Initialize must
 * run first, since it sets every service reference, the fiber and the retry handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using System.Text;
using System.Threading;

namespace Dordalor.Client.Upload
{
    public class UploadChecker : IUploadChecker, IInitializable
    {
        public void Initialize(ServiceLocator serviceLocator)
        {
            session = serviceLocator.Sync.Session;
            this.serviceLocator = serviceLocator;
            uploadStrategy = serviceLocator.Upload.UploadStrategy;

            // The fiber serializes the checker's own work: file arrivals, retry callbacks,
            // CleanQueue, folder batches and the Check timer are all scheduled on it.
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            // A folder retry re-runs ProcessCreatedFolders with a one-element array, so a retried
            // folder takes the same path as a freshly created one. A file retry re-enters
            // QueueFileToCheck.
            retryCanUploadCheckHandler = new RetryCanUploadCheckHandler(
                this.serviceLocator.Cache.SyncDataCache,
                fiber,
                trackedFolder => ProcessCreatedFolders(new[] { trackedFolder }),
                QueueFileToCheck);

            serviceLocator.IO.FileReadyForUpload.Subscribe(fiber, QueueFileToCheck);
            // Cant-upload results are collected for NAGLE_DELAY (200 ms) and written as one batch
            // on the IO fiber, so many failing files cost one ModifySyncData call.
            cantUploadChannel.SubscribeToBatch(serviceLocator.IO.Fiber.WithMessage("UploadChecker.HandleCantUpload"), HandleCantUpload, NAGLE_DELAY);
            var cleanChannel = new Channel<object>();
            // Mapping changes, deletions and removed exclusions can all make queued files
            // obsolete. They publish here from producer threads, and any burst within 100 ms
            // becomes one CleanQueue run on the fiber.
            cleanChannel.SubscribeToBatch(fiber, _ => CleanQueue(), TimeSpan.FromMilliseconds(100));
            serviceLocator.Sync.SyncPointsMappingsChanged.SubscribeOnProducerThreads(_ => cleanChannel.Publish(null));
            serviceLocator.IO.FileDeleted.SubscribeOnProducerThreads(_ => cleanChannel.Publish(null));
            serviceLocator.Exclude.ExclusionsRemoved.SubscribeOnProducerThreads(_ => cleanChannel.Publish(null));
            // Created folders are checked in batches collected over
            // PROCESS_CREATED_FOLDERS_INTERVAL (0.5 s).
            serviceLocator.IO.FolderCreated.SubscribeToBatch(fiber, ProcessCreatedFolders, PROCESS_CREATED_FOLDERS_INTERVAL);
        }

        /// <summary>
        /// Puts a file into the same back-off loop used when the strategy answers RetryLater. The
        /// first call for a file waits 15 s.
        /// </summary>
        public void RetryCheckForUploadLater(TrackedFile trackedFile)
        {
            retryCanUploadCheckHandler.RetryLater(trackedFile);
        }

        /// <summary>
        /// If CantUpload reason is anything other than retryable reason it cannot be handled "lazyly".
        /// That is quotaExceeded or hashMissmatch error should not be delayed until we retry it. We do
        /// want to know about them asap.
        /// </summary>
        private void ProcessCanNotUploadFolders(Dictionary<TrackedFolder, CantChangeDirReason> errorFolders)
        {
            if (errorFolders.Count == 0)
            {
                return;
            }
            // The records are updated on the IO fiber inside ModifySyncData. Each folder is
            // refreshed first, so the state change applies to the cache's current record, and a
            // folder the cache no longer holds is skipped.
            serviceLocator.IO.Fiber.Enqueue("UploadChecker.ProcessCanNotUploadFolders", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(
                syncDataCacheModifier =>
                {
                    foreach (var kvp in errorFolders)
                    {
                        var readFolder = kvp.Key;
                        if (syncDataCacheModifier.TryRefresh(ref readFolder))
                        {
                            syncDataCacheModifier.UpdateRecord(
                                readFolder.SetSyncDirState(SyncDirState.CantCreate, kvp.Value, serviceLocator.GetUtcNow()));
                        }
                    }
                }));
        }

        /// <summary>
        /// Runs each created folder through the upload strategy. True publishes it to
        /// FolderReadyToSubmit, RetryLater puts it into the back-off loop, and False collects it
        /// with its reason for ProcessCanNotUploadFolders. A folder whose record is being modified
        /// is only logged.
        /// </summary>
        private void ProcessCreatedFolders(IEnumerable<TrackedFolder> createdFolders)
        {
            var errorFolders = new Dictionary<TrackedFolder, CantChangeDirReason>();
            foreach (var trackedFolder in createdFolders)
            {
                // Starts as False so that a skipped, modified folder is also removed from the
                // retry loop below. Only a RetryLater answer keeps it there.
                var canUpload = Dordalor.Client.Upload.CanUpload.False;
                if (serviceLocator.Cache.SyncDataCache.IsUnchanged(trackedFolder))
                {
                    CantChangeDirReason? cantChangeDirReason;
                    canUpload = uploadStrategy.CanUpload(trackedFolder, out cantChangeDirReason);
                    switch (canUpload)
                    {
                        case Dordalor.Client.Upload.CanUpload.True:
                            TrackedFolder parentTrackedFolder;
                            // While an ancestor is still retrying, the folder is held back. It is
                            // reached again when that ancestor passes and its descendants are
                            // re-walked below.
                            if (retryCanUploadCheckHandler.IsOneOfParentFoldersInRetryLoop(trackedFolder, out parentTrackedFolder))
                            {
                                serviceLocator.Upload.ErrorLog.Info($"Not submitting folder {trackedFolder.SyncPath} because one of its parent folders {parentTrackedFolder.SyncPath} is being checked for eligibility for upload.");
                            }
                            else
                            {
                                serviceLocator.IO.FolderReadyToSubmit.Publish(trackedFolder);
                                // A folder that passes after retrying had its children skipped
                                // while it waited, so they are checked again now.
                                if (retryCanUploadCheckHandler.IsInRetryLoop(trackedFolder))
                                {
                                    // Removed before recursing, so that the children's
                                    // IsOneOfParentFoldersInRetryLoop check no longer finds this
                                    // folder and does not hold them back again.
                                    retryCanUploadCheckHandler.RemoveFromRetryLoop(trackedFolder);
                                    var subFolders = new List<TrackedFolder>();
                                    var subFiles = new List<TrackedFile>();

                                    // Children were skipped while this folder was retrying. All
                                    // its descendants are collected here, parents before children.
                                    // Subfolders go through the full folder check and files through
                                    // the full file check.
                                    foreach (var item in serviceLocator.Cache.SyncDataCache.GetAllItemsInFolder(trackedFolder.Id))
                                    {
                                        TrackedFolder subFolder;
                                        TrackedFile subFile;
                                        if ((subFolder = item as TrackedFolder) != null)
                                        {
                                            subFolders.Add(subFolder);
                                        }
                                        else
                                            if ((subFile = item as TrackedFile) != null)
                                            {
                                                subFiles.Add(subFile);
                                            }
                                    }
                                    // Each subfolder goes through the same switch, so nested
                                    // folders that were themselves retrying are handled by the
                                    // same recursion.
                                    ProcessCreatedFolders(subFolders);
                                    subFiles.ForEach(QueueFileToCheck);
                                }
                            }
                            break;
                        case Dordalor.Client.Upload.CanUpload.RetryLater:
                            retryCanUploadCheckHandler.RetryLater(trackedFolder);
                            break;
                        case Dordalor.Client.Upload.CanUpload.False:
                            // A False answer that comes without a reason is recorded as
                            // Unanticipated.
                            errorFolders.Add(trackedFolder, cantChangeDirReason ?? CantChangeDirReason.Unanticipated);
                            break;
                    }
                }
                else
                {
                    log.Info($"Not checking eligibility for upload for {trackedFolder} because it is being modified right now.");
                }
                // Any answer other than RetryLater ends the back-off for this folder, so a later
                // RetryLater starts again at the minimum delay.
                if (canUpload != Dordalor.Client.Upload.CanUpload.RetryLater)
                {
                    retryCanUploadCheckHandler.RemoveFromRetryLoop(trackedFolder);
                }
            }
            ProcessCanNotUploadFolders(errorFolders);
        }
        /// <summary>
        /// Maximum number of distinct hash/length/endpoint keys taken from the queue in one Check
        /// pass. Several files can share one key, so more files than this may be checked at once.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Raised with the total number of queued files, summed over all keys, after each queue
        /// change.
        /// </summary>
        public event EventHandler<EventArgs<int>> CheckCountChanged;
        /// <summary>
        /// Period of the Check timer. The first run comes NAGLE_DELAY after the timer is started.
        /// </summary>
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// Entry point for a single file. The file must pass CanUpload, which also reports
        /// ineligible files and starts retries, before anything is queued.
        /// </summary>
        private void QueueFileToCheck(TrackedFile trackedFile)
        {
            if (!CanUpload(trackedFile))
            {
                return;
            }

            // Zero lenght files cannot have storageEndpointId, so just say they don't need upload.
            if ((trackedFile.Length ?? 0) == 0L)
            {
                serviceLocator.Sync.UploadNotNeeded.Publish(trackedFile);
                return;
            }

            /*
             * In some edge condition we were left with an uploader, still uploading nondeterstic files
             * but syncpoint set didn't include the right accounts - so the sync could not commit the sync action
             * and the sync just waits until the upload batch times out.
             * 
             * So, because of this, we have to wait until sync points that a file belongs to have all global files for this file,
             * otherwise we don't know if the file is actually going to be uploaded or it already is known by Dordalor.
             */
            Interlocked.Increment(ref queuingFiles);
            // queuingFiles is raised before the enqueue and lowered in finally, so it counts files
            // still waiting for their sync point even when the inner step throws. UseAncestor
            // supplies the ancestor sync point for the file's SyncPath, and its StorageEndpointId
            // becomes part of the queue key.
            fiber.Enqueue(() => serviceLocator.Sync.SyncPointSet.UseAncestor(trackedFile.SyncPath, syncPoint =>
            {
                try
                {
                    QueueFileToCheck(trackedFile, syncPoint);
                }
                finally
                {
                    Interlocked.Decrement(ref queuingFiles);
                }
            }));
        }

        /// <summary>
        /// Total of queued files across all keys, recomputed after each queue change. Check stops
        /// the timer when it is zero.
        /// </summary>
        public int CheckFileQueueCount { get; private set; }

        /// <summary>
        /// Tries three shortcuts before queuing: join a matching submit, join a matching upload, or
        /// skip the upload when another active file with the same hash is on the same storage
        /// endpoint. Only when all three fail is the file added to the batch for the server query.
        /// </summary>
        private void QueueFileToCheck(TrackedFile trackedFile, SyncPoint syncPoint)
        {
            if (trackedFile.Hash == null)
            {
                throw new ArgumentNullException("trackedFile.Hash");
            }
            // Length has a value here because the public overload returns before this point for a
            // null or zero Length.
            var hashAndLength = new HashAndLengthAndStorageEndpointId(trackedFile.Hash.Value, trackedFile.Length.Value, syncPoint.StorageEndpointId);
            if (serviceLocator.Sync.Submitter.AddToSubmitQueueIfHashAlreadyInQueue(trackedFile, hashAndLength))
            {
                log.InfoFormat("Not checking eligibility for upload for '{0}' on storageEndpoint '{1}' because file is already submitting", trackedFile.SyncPath, syncPoint.StorageEndpointId);
            }
            else
                if (serviceLocator.Upload.Uploader.AddToUploadQueueIfHashAlreadyInQueue(trackedFile, hashAndLength))
                {
                    log.InfoFormat("Not checking eligibility for upload for '{0}' on storageEndpoint '{1}' because file is already uploading", trackedFile.SyncPath, syncPoint.StorageEndpointId);
                }
                else
                    if (IsFileWithSameHashAlreadyUploaded(trackedFile, syncPoint))
                    {
                        serviceLocator.Sync.UploadNotNeeded.Publish(trackedFile);
                    }
                    else
                    {
                        // The timer exists only while work is queued. The first file queued
                        // creates it, and Check cancels it when the count drops to zero.
                        if (checkTimer == null)
                        {
                            log.Info("Scheduling check...");
                            checkTimer = fiber.ScheduleOnInterval(Check, NAGLE_DELAY, Interval);
                        }

                        List<TrackedFile> checksForHash;
                        // A key is enqueued only when its list is created, so each key appears
                        // once in checkFileQueue. Files with equal hash, length and endpoint then
                        // share one server query.
                        if (!filesToCheck.TryGetValue(hashAndLength, out checksForHash))
                        {
                            filesToCheck[hashAndLength] = checksForHash = new List<TrackedFile>();
                            checkFileQueue.Enqueue(hashAndLength);
                        }
                        checksForHash.Add(trackedFile);
                        CheckFileQueueCount = filesToCheck.Values.Sum(f => f.Count);

                        CheckCountChanged?.Invoke(this, new EventArgs<int>(CheckFileQueueCount));
                    }
        }

        private bool IsFileWithSameHashAlreadyUploaded(TrackedFile trackedFile, SyncPoint syncPoint)
        {
            // Looks for another active file with a different Id and the same cloud hash whose sync
            // point maps to the same storage endpoint. A match on another endpoint does not count,
            // and a file whose sync point is not found is passed over.
            foreach (var otherFileWitSameHash in serviceLocator.Cache.SyncDataCache.GetFilesByCloudHash(trackedFile.Hash).Where(
                of => trackedFile.Id != of.Id && of.Active == ActiveState.True))
            {
                SyncPoint otherFilesSyncPoint;
                if (serviceLocator.Sync.SyncPointSet.TryGetById(otherFileWitSameHash.SyncPointId, out otherFilesSyncPoint)
                    && otherFilesSyncPoint.StorageEndpointId == syncPoint.StorageEndpointId)
                {
                    log.Info($"Not checking eligibility for upload for '{trackedFile.SyncPath}' on storageEnpoint '{syncPoint.StorageEndpointId}' because file with same hash already exists in the same region '{otherFileWitSameHash.SyncPath}'");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Timer callback on the fiber. It waits while the client is paused and stops the timer on
        /// an empty queue. Otherwise it takes keys in arrival order until Count keys with files
        /// remain or the queue is empty.
        /// </summary>
        void Check()
        {
            serviceLocator.Threading.Pauser.BlockWhilePaused();
            if (CheckFileQueueCount == 0)
            {
                checkTimer.Cancel();
                checkTimer = null;
                log.Info("Cancelling check because there are no files to check.");
                return;
            }
            var filesToCheckByHLS = new Dictionary<HashAndLengthAndStorageEndpointId, List<TrackedFile>>();
            // Example: with Count 50 and 120 queued keys, 50 usable keys are checked now and 70
            // wait for the next tick. Keys whose files all became obsolete are dropped and do not
            // count toward the 50.
            while (filesToCheckByHLS.Count < Count
                && checkFileQueue.Count > 0)
            {
                var hashToCheck = checkFileQueue.Dequeue();
                var trackedFiles = filesToCheck[hashToCheck];
                // The key is removed from both structures together to keep them in step. From here
                // the batch exists only in filesToCheckByHLS.
                filesToCheck.Remove(hashToCheck);

                // Files are re-checked because their state may have changed while they waited.
                // That CanUpload call also handles reporting or retry for the files it drops.
                trackedFiles = RemoveObsoleteTrackedFiles(trackedFiles).ToList();
                if (trackedFiles.Count > 0)
                {
                    filesToCheckByHLS[hashToCheck] = trackedFiles;
                }
            }

            if (filesToCheckByHLS.Count > 0)
            {
                Check(filesToCheckByHLS);
            }
            CheckFileQueueCount = filesToCheck.Values.Sum(f => f.Count);
            CheckCountChanged?.Invoke(this, new EventArgs<int>(CheckFileQueueCount));
        }

        /// <summary>
        /// Filters with CanUpload, so it carries that method's side effects: cant-upload
        /// publishing, alerts and retry scheduling. The filter is lazy, and callers force it with
        /// ToList.
        /// </summary>
        private IEnumerable<TrackedFile> RemoveObsoleteTrackedFiles(List<TrackedFile> trackedFiles)
        {
            return trackedFiles.Where(CanUpload);
        }

        /// <summary>
        /// Local eligibility check. It returns true only when the cache record is unchanged, the
        /// strategy answers True, no ancestor folder is in the retry loop and the effective sync
        /// point is writable.
        /// </summary>
        private bool CanUpload(TrackedFile trackedFile)
        {
            var canUpload = false;
            var result = Dordalor.Client.Upload.CanUpload.True; //Assume we can upload unless CanUpload.RetryLater
            IEnumerable<string> changedPath;
            if (serviceLocator.Cache.SyncDataCache.IsUnchanged(
                trackedFile, out changedPath))
            {
                CantChangeReason? cantChangeReason;
                IFileAdapter adapter;
                result = uploadStrategy.CanCheckForUpload(trackedFile, out adapter, out cantChangeReason);

                if (result == Dordalor.Client.Upload.CanUpload.True)
                {
                    TrackedFolder parentTrackedFolder;
                    if (retryCanUploadCheckHandler.IsOneOfParentFoldersInRetryLoop(trackedFile, out parentTrackedFolder))
                    {
                        serviceLocator.Upload.ErrorLog.Info($"Not submitting file {trackedFile.SyncPath} because one of its parent folders {parentTrackedFolder.SyncPath} is being checked for eligibility for upload.");
                    }
                    else
                    {
                        // canUpload is set only inside this callback. The method returns true only
                        // if the callback has run with a writable sync point by the time it
                        // returns.
                        serviceLocator.Sync.SyncPointSet.UseAncestorForUploadSubmit(trackedFile.SyncPath, (SyncPoint effectiveSyncPoint) =>
                        {
                            // A file changed inside a read-only sync point is reported as
                            // UserModifiedInReadOnlySyncPoint and raises an alert instead of being
                            // uploaded.
                            if (effectiveSyncPoint.CanWrite)
                            {
                                canUpload = true;
                            }
                            else
                            {
                                serviceLocator.Upload.ErrorLog.Info(
                                    string.Format(
                                        "File modified inside read-only folder. Trying to revert modification {0} in SP {1}",
                                        trackedFile.SyncPath,
                                        effectiveSyncPoint.Name));

                                serviceLocator.Events.AlertMessage.Publish(
                                    new AlertMessage(AlertType.FileModifiedInReadOnlySyncPoint, trackedFile.SyncPath));

                                // Sent through the batched channel, so HandleCantUpload marks the
                                // file CantUpload in the sync data, not this method.
                                cantUploadChannel.Publish(new Tuple<TrackedFile, CantChangeReason>(trackedFile,
                                    CantChangeReason.UserModifiedInReadOnlySyncPoint));
                            }
                        });
                    }
                }
                else
                {
                    if (result == Dordalor.Client.Upload.CanUpload.RetryLater)
                    {
                        retryCanUploadCheckHandler.RetryLater(trackedFile);
                    }
                    else
                        //Neither CanUpload.True and CanUpload.RetryLater, so the file can't be uploaded
                        if (cantChangeReason != null)
                    {
                        // An answer that is neither True nor RetryLater and has no reason is not
                        // reported. The file is simply not queued.
                        cantUploadChannel.Publish(new Tuple<TrackedFile, CantChangeReason>(trackedFile, cantChangeReason.GetValueOrDefault()));
                    }
                }
            }
            else
            {
                log.InfoFormat("Not checking eligibility for upload for {0} because it has been modified. Changed path is {1}", trackedFile.SyncPath, changedPath.Join(", "));
            }

            // result keeps its initial True when the record has changed, so a modified file also
            // leaves the retry loop.
            if (result != Dordalor.Client.Upload.CanUpload.RetryLater)
            {
                retryCanUploadCheckHandler.RemoveFromRetryLoop(trackedFile);
            }

            return canUpload;
        }

        /// <summary>
        /// Runs on the IO fiber with up to 200 ms of collected cant-upload results and writes them
        /// all in a single ModifySyncData call.
        /// </summary>
        private void HandleCantUpload(IList<Tuple<TrackedFile, CantChangeReason>> cantChangeFiles)
        {
            serviceLocator.Cache.SyncDataCache.ModifySyncData(
                syncDataCacheModifier =>
                {
                    foreach (var cantChangeFile in cantChangeFiles)
                    {
                        var trackedFile = cantChangeFile.Item1;
                        var cantChangeReason = cantChangeFile.Item2;

                        // The file is marked CantUpload only if its record is unchanged since
                        // the check. A file modified in the meantime is left for its new state to
                        // decide.
                        if (serviceLocator.Cache.SyncDataCache.IsUnchanged(
                            trackedFile))
                        {
                            syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(
                                SyncState.CantUpload, cantChangeReason, serviceLocator.GetUtcNow()));
                        }
                    }
                });
        }

        /// <summary>
        /// Asks the server which of the batched hashes it already stores, using one PostGlobalFiles
        /// call per storage endpoint. It then splits the local files into not-needed and
        /// upload-needed groups.
        /// </summary>
        private void Check(Dictionary<HashAndLengthAndStorageEndpointId, List<TrackedFile>> trackedFilesToCheckByHLS)
        {
            log.DebugFormat("Checking {0} files for eligbility for upload. This includes {1}.",
                trackedFilesToCheckByHLS.Values.Sum(cfs => cfs.Count),
                trackedFilesToCheckByHLS.Values.SelectMany(cfs => cfs).Select(cf => cf.SyncPath).GetPathsForLogging());

            GlobalFile[] storeResult;
            var storeResults = new List<GlobalFile>();

            try
            {
                // Keys are grouped by StorageEndpointId. The regional orchestration layer id comes
                // from the first file of the group's first key and is used for every key in the
                // group.
                foreach (var hashesOnRegion in trackedFilesToCheckByHLS.Keys.GroupBy(cf => cf.StorageEndpointId, cf => cf))
                {
                    List<TrackedFile> localFilesOnRegion = null;
                    if (trackedFilesToCheckByHLS.TryGetValue(hashesOnRegion.First(), out localFilesOnRegion))
                    {
                        IEnumerable<GlobalFile> hashesOnRegionWithNullDestinationServerId = from hls in hashesOnRegion
                                                                                            select new GlobalFile
                                                                                            {
                                                                                                StorageEndpointId = hls.StorageEndpointId,
                                                                                                Hash = hls.Hash.ToString(),
                                                                                                Length = hls.Length
                                                                                            };
                        var postGlobalFilesResult = session.PostGlobalFiles(localFilesOnRegion.First().SyncPointId.RegionalOrchestrationLayerId,
                            hashesOnRegionWithNullDestinationServerId.ToArray(), true);
                        storeResults.AddRange(postGlobalFilesResult);
                    }
                }

                storeResult = storeResults.ToArray();
            }
            catch (Exception exception)
            {
                // A failure in any region's call reschedules the whole batch, including regions
                // whose results had already arrived. Those partial results are not used.
                Reschedule(exception, trackedFilesToCheckByHLS);
                return;
            }

            // The batch was already taken out of filesToCheck, so after this return nothing in
            // this class queues these files again.
            if (storeResult.Length == 0)
            {
                log.Error("Store response was empty! Files are stuck until manual restart.");
                return;
            }

            var filesAlreadyInRegionServer = new List<FilesForUploadByHash>();
            var filesForUploadByHash = new List<FilesForUploadByHash>();

            var sb = new StringBuilder("Handling store results. ");
            foreach (var hashStore in storeResult)
            {
                // Stored means the server already has this content on that endpoint, so these
                // files need no upload.
                var filesByHashList = hashStore.Stored ? filesAlreadyInRegionServer : filesForUploadByHash;
                var hash = Sha256Hash.FromStringToNullable(hashStore.Hash);
                if (hash == null)
                {
                    // A hash string that cannot be parsed throws out of Check before any result of
                    // the batch is published.
                    throw new ArgumentNullException("Couldn't parse hash string returned by the server");
                }
                var hashAndLength = new HashAndLengthAndStorageEndpointId(hash.Value, hashStore.Length, hashStore.StorageEndpointId);
                List<TrackedFile> trackedFiles;
                // Results are matched back by the full key. A returned hash, length or endpoint
                // that was not asked for is only logged.
                if (trackedFilesToCheckByHLS.TryGetValue(hashAndLength, out trackedFiles))
                {
                    filesByHashList.Add(new FilesForUploadByHash(hashStore.StorageEndpointId, trackedFiles));
                    sb.AppendFormat("For destination {0} to {2} with files: {1}. ",
                        hashStore.Stored ? "NotNeeded" : "UploadNeeded",
                        trackedFiles.Select(cf => cf.SyncPath).GetPathsForLogging(),
                        hashStore.StorageEndpointId);
                }
                else
                {
                    log.ErrorFormat(
                        "File with same info not found on {0}. Server returned hash {1} and length {2} not found on this SyncPoint",
                        hashStore.StorageEndpointId, hashStore.Hash, hashStore.Length);
                }
            }
            log.Info(sb.ToString());

            foreach (var filesByHash in filesAlreadyInRegionServer)
            {
                foreach (var trackedFile in filesByHash.TrackedFiles)
                {
                    serviceLocator.Sync.UploadNotNeeded.Publish(trackedFile);
                }
            }

            foreach (var filesByHash in filesForUploadByHash)
            {
                // Each FilesForUploadByHash carries all local files that share one hash on one
                // endpoint, so it is published once for all of them.
                serviceLocator.Upload.UploadFile.Publish(filesByHash);
            }
        }

        /// <summary>
        /// Gives each key its own random delay between MIN_RESCHEDULE_DELAY and
        /// MIN_RESCHEDULE_DELAY plus RESCHEDULE_RANGE, here 5 to 10 minutes. For example,
        /// NextDouble 0.4 gives 5 min plus 120000 ms, which is 7 min. Retries of different keys are
        /// therefore spread out.
        /// </summary>
        private void Reschedule(Exception exception, Dictionary<HashAndLengthAndStorageEndpointId, List<TrackedFile>> trackedFilesToCheckByHLS)
        {
            var sb = new StringBuilder("Error searching for files with matching hashes. Files with matching hashes will now need to be uploaded to cloud. Trying again. ");
            var rd = new Random();
            foreach (var hashToCheck in trackedFilesToCheckByHLS)
            {
                var perc = RESCHEDULE_RANGE.TotalMilliseconds * rd.NextDouble();
                var delay = MIN_RESCHEDULE_DELAY + TimeSpan.FromMilliseconds(perc);

                sb.AppendFormat(
                    "For files {0} on hash '{1}' on storage endpoint {2}. Scheduled for {3}. ",
                    hashToCheck.Value.Select(t => t.SyncPath).GetPathsForLogging(),
                    hashToCheck.Key.Hash,
                    hashToCheck.Key.StorageEndpointId,
                    delay);
                fiber.Schedule(() =>
                {
                    foreach (var trackedFile in hashToCheck.Value)
                    {
                        var tempTrackedFiles = trackedFile;
                        // When the delay ends, each file is refreshed from the cache. It re-enters
                        // QueueFileToCheck, and so the whole local check, only if it still exists
                        // and is Added or Updated.
                        if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref tempTrackedFiles)
                            && tempTrackedFiles.SyncState.IsAny(SyncState.Added, SyncState.Updated))
                        {
                            QueueFileToCheck(tempTrackedFiles);
                        }
                    }
                }, delay);
            }
            log.Warn(sb.ToString(), exception);
        }

        /// <summary>
        /// Keys in arrival order, kept in step with filesToCheck. It is not readonly because
        /// CleanQueue swaps in a rebuilt queue.
        /// </summary>
        private Queue<HashAndLengthAndStorageEndpointId> checkFileQueue = new Queue<HashAndLengthAndStorageEndpointId>();

        /// <summary>
        /// For each key, the local files waiting for the server query with that hash, length and
        /// storage endpoint.
        /// </summary>
        readonly Dictionary<HashAndLengthAndStorageEndpointId, List<TrackedFile>> filesToCheck = new Dictionary<HashAndLengthAndStorageEndpointId, List<TrackedFile>>();

        /// <summary>
        /// Rebuilds the queue after events that can make queued files obsolete. It keeps the order
        /// and drops keys whose files all fail CanUpload. It does not cancel the timer; the next
        /// Check does that when the count is zero.
        /// </summary>
        private void CleanQueue()
        {
            var newQueue = new Queue<HashAndLengthAndStorageEndpointId>();
            while (checkFileQueue.Count > 0)
            {
                var hashAndLength = checkFileQueue.Dequeue();
                var files = filesToCheck[hashAndLength];
                files = RemoveObsoleteTrackedFiles(files).ToList();
                if (files.Count > 0)
                {
                    filesToCheck[hashAndLength] = files;
                    newQueue.Enqueue(hashAndLength);
                }
                else
                {
                    filesToCheck.Remove(hashAndLength);
                }
            }
            checkFileQueue = newQueue;
            CheckFileQueueCount = filesToCheck.Values.Sum(f => f.Count);
            CheckCountChanged?.Invoke(this, new EventArgs<int>(CheckFileQueueCount));
        }

        /// <summary>
        /// Used both as the first delay of the Check timer and as the batching window for
        /// cant-upload results.
        /// </summary>
        private static readonly TimeSpan NAGLE_DELAY = TimeSpan.FromMilliseconds(200);
        /// <summary>
        /// Reschedule delays fall between 5 and 10 minutes.
        /// </summary>
        private static readonly TimeSpan MIN_RESCHEDULE_DELAY = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan RESCHEDULE_RANGE = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan PROCESS_CREATED_FOLDERS_INTERVAL = TimeSpan.FromSeconds(0.5);
        /// <summary>
        /// Back-off for RetryLater answers. It starts at 15 s and doubles per retry up to 5
        /// minutes.
        /// </summary>
        private static readonly TimeSpan CAN_UPLOAD_CHECK_MIN_RETRY_DELAY = TimeSpan.FromSeconds(15);
        private static readonly TimeSpan CAN_UPLOAD_CHECK_MAX_RETRY_DELAY = TimeSpan.FromMinutes(5);
        public const int SERVER_VIRTUAL_PATH_MAX_LENGTH = 448; //maxlength from DB

        private static readonly ILog log = LogManager.GetLogger(typeof(UploadChecker));

        private readonly Channel<Tuple<TrackedFile, CantChangeReason>> cantUploadChannel = new Channel<Tuple<TrackedFile, CantChangeReason>>();
        private ISession session;
        private ServiceLocator serviceLocator;
        private IFiber fiber;
        private IUploadStrategy uploadStrategy;

        private RetryCanUploadCheckHandler retryCanUploadCheckHandler;
        /// <summary>
        /// Number of files between QueueFileToCheck's increment and the end of their enqueued
        /// sync-point step. It is changed only through Interlocked.
        /// </summary>
        private int queuingFiles;

        /// <summary>
        /// Non-null only while the Check timer is running.
        /// </summary>
        private ITimerControl checkTimer;

        /// <summary>
        /// Tracks items whose eligibility check answered RetryLater and reschedules them on the
        /// fiber with doubling delays. Files and folders are kept in separate dictionaries keyed by
        /// Id, so a file and a folder with equal Ids do not collide.
        /// </summary>
        private class RetryCanUploadCheckHandler
        {
            private readonly IFiber fiber;
            private readonly Action<TrackedFolder> folderRetryAction;
            private readonly Action<TrackedFile> fileRetryAction;
            private readonly ISyncDataCache syncDataCache;

            private readonly Dictionary<long, TimeSpan> folderRetryDelays = new Dictionary<long, TimeSpan>();
            private readonly Dictionary<long, TimeSpan> fileRetryDelays = new Dictionary<long, TimeSpan>();


            public RetryCanUploadCheckHandler(ISyncDataCache syncDataCache, IFiber fiber, Action<TrackedFolder> folderRetryAction, Action<TrackedFile> fileRetryAction)
            {
                this.fiber = fiber;
                this.folderRetryAction = folderRetryAction;
                this.fileRetryAction = fileRetryAction;
                this.syncDataCache = syncDataCache;
            }

            /// <summary>
            /// An entry stays in the dictionary until RemoveFromRetryLoop, so each further
            /// RetryLater for the same item doubles the stored delay: 15 s, 30 s, 60 s, 120 s, 240
            /// s, then 480 s is capped to 300 s and stays there.
            /// </summary>
            public void RetryLater(TrackedItem trackedItem)
            {
                TimeSpan delay;
                // Locks the dictionary object itself, the same object that IsInRetryLoop and
                // RemoveFromRetryLoop lock.
                lock (GetDelaysDictionary(trackedItem))
                {
                    var retryDelays = GetDelaysDictionary(trackedItem);
                    if (retryDelays.TryGetValue(trackedItem.Id, out delay))
                    {
                        delay += delay;
                        if (delay > CAN_UPLOAD_CHECK_MAX_RETRY_DELAY)
                        {
                            delay = CAN_UPLOAD_CHECK_MAX_RETRY_DELAY;
                        }
                    }
                    else
                    {
                        delay = CAN_UPLOAD_CHECK_MIN_RETRY_DELAY;
                    }
                    retryDelays[trackedItem.Id] = delay;
                }
                log.Warn($"Checking if {(trackedItem is TrackedFolder ? "folder" : "file")} {trackedItem} can be uploaded will be retried after {delay}.");
                // The callback gets the item as it was passed in. The retry actions re-read its
                // state through their own IsUnchanged checks.
                fiber.Schedule(() =>
                {
                    var trackedFolder = trackedItem as TrackedFolder;
                    if (trackedFolder != null)
                    {
                        folderRetryAction.Invoke(trackedFolder);
                    }
                    else
                    {
                        fileRetryAction.Invoke((TrackedFile)trackedItem);
                    }
                }, delay);
            }

            public bool IsInRetryLoop(TrackedItem trackedItem)
            {
                var retryDelays = GetDelaysDictionary(trackedItem);
                lock (retryDelays)
                {
                    return retryDelays.ContainsKey(trackedItem.Id);
                }
            }

            /// <summary>
            /// Walks up the ParentId chain through the sync data cache, nearest parent first, and
            /// reports the first ancestor in the folder retry loop. It returns false at a root
            /// (null ParentId) or at an ancestor the cache does not hold.
            /// </summary>
            public bool IsOneOfParentFoldersInRetryLoop(TrackedItem item, out TrackedFolder parentTrackedFolderInRetryLoop)
            {
                // Only TrackedFile and TrackedFolder have their parent read. Any other item starts
                // with no parent and yields false.
                var parentTrackedFolder = (item as TrackedFile)?.ParentId ?? (item as TrackedFolder)?.ParentId;
                while (parentTrackedFolder != null)
                {
                    TrackedFolder parentFolder;
                    if (!syncDataCache.TryGetById(parentTrackedFolder.Value, out parentFolder))
                    {
                        break;
                    }

                    if (IsInRetryLoop(parentFolder))
                    {
                        parentTrackedFolderInRetryLoop = parentFolder;
                        return true;
                    }
                    parentTrackedFolder = parentFolder.ParentId;
                }
                parentTrackedFolderInRetryLoop = null;
                return false;
            }

            public void RemoveFromRetryLoop(TrackedItem item)
            {
                var retryDelays = GetDelaysDictionary(item);
                lock (retryDelays)
                {
                    retryDelays.Remove(item.Id);
                }
            }

            /// <summary>
            /// Any item that is not a TrackedFolder uses the file dictionary.
            /// </summary>
            private IDictionary<long, TimeSpan> GetDelaysDictionary(TrackedItem trackedItem)
            {
                if (!(trackedItem is TrackedFolder))
                {
                    return fileRetryDelays;
                }
                return folderRetryDelays;
            }
        }
    }
}
