/*
 * Collects cached files from upload-not-needed, download and delete events into timed batches and
 * reports their state to the service. Each batch is grouped by sync point: added or updated files
 * go through PostFiles, and removed files go through the session's DeleteFiles. Work runs on a
 * fiber the class creates. After a successful call, each file that is still unchanged is marked
 * synchronized for that sync point. Posted files then get a FileSubmitted event, while deleted
 * ones leave the cache and their folder gets a state update. Failed calls requeue the files after
 * RESUBMITDELAY, and counters let NumUnsubmittedFiles count in-flight and retrying files alongside
 * queued ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using log4net;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Sync
{
    public class FileSubmitter :
        Submitter<CachedFileAndStorageEndpointId, string>,
        IFileSubmitter
    {
        static private readonly ILog log = LogManager.GetLogger(typeof(FileSubmitter));

        private ServiceLocator serviceLocator;
        private ISyncDataCache syncDataCache;
        private IFiber fiber;

        /// <summary>
        /// Size of the batch Submit is working on; it is set when Submit starts and reset to zero
        /// in its finally block.
        /// </summary>
        private int numUnsubmittedFiles;
        /// <summary>
        /// Files from failed transmissions that are waiting on the fiber to be requeued; it is
        /// raised and lowered by the same amount in TryTransmitToService.
        /// </summary>
        private int numUnsubmittedFilesInError;

        public override void Initialize(ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);
            this.serviceLocator = serviceLocator;
            this.syncDataCache = serviceLocator.IO.SyncDataCache;

            this.fiber = serviceLocator.Threading.CreateNewFiber();
            // Entries are keyed as "fileId:endpointId", so a file with id 42 queued for endpoint G
            // gets the key "42:G"; Submit runs on the fiber with each batch.
            subscriber = new TimedBatchSubscriber<CachedFileAndStorageEndpointId, string>(fiber, Submit, cf => string.Format("{0}:{1}", cf.CachedFile.Id, cf.StorageEndpointId), Count, TimeSpan.FromMilliseconds(200), Interval);

            serviceLocator.Sync.UploadNotNeeded.SubscribeOnProducerThreads(subscriber.ReceiveOnProducerThread);
            serviceLocator.IO.FileDownloaded.SubscribeOnProducerThreads(subscriber.ReceiveOnProducerThread);

            // FileDeleted carries only the cached file, so it is wrapped with default(Guid) as the
            // endpoint; in Submit, removed files pass the endpoint check whatever endpoint they
            // carry.
            serviceLocator.IO.FileDeleted.SubscribeOnProducerThreads(cf => subscriber.ReceiveOnProducerThread(new CachedFileAndStorageEndpointId(cf, default(Guid))));
            
            var cleanChannel = new Channel<object>();
            // Retlang batching collects the publishes made within 100 ms into one delivery, so a
            // burst of mapping or file-change events produces a single CleanQueue run on the
            // fiber.
            cleanChannel.SubscribeToBatch(fiber, _ => CleanQueue(), TimeSpan.FromMilliseconds(100));
            serviceLocator.Sync.SyncPointsMappingsChanged.SubscribeOnProducerThreads(_ => cleanChannel.Publish(null));
            serviceLocator.IO.FileCreatedOrModified.SubscribeOnProducerThreads(_ => cleanChannel.Publish(null));
        }

        public int NumUnsubmittedFiles
        {
            get
            {
                // The sum of files still queued in the subscriber, files in the batch being
                // submitted, and files waiting to be retried after a failed call.
                return GetCount() + numUnsubmittedFiles + numUnsubmittedFilesInError;
            }
        }

        private void Submit(IList<CachedFileAndStorageEndpointId> cachedFilesForSubmit)
        {
            // A volatile write, because NumUnsubmittedFiles is read from other threads while this
            // runs on the fiber.
            Thread.VolatileWrite(ref numUnsubmittedFiles, cachedFilesForSubmit.Count);
            try
            {
                // The grouping code below indexes these maps by key and calls Add directly,
                // without creating the lists first.
                var cachedFilesAndRestFilesBySyncPointId = new AutoDictionary_New<int, List<CachedFileAndRestFile>>();
                var cachedFilesAndRestFilesBySyncPointIdForDeletion = new AutoDictionary_New<int, List<CachedFileAndRestFile>>();

                var updateStatePaths = new AutoDictionary_New<string, List<File>>();

                // Files whose cache entry changed after they were queued are skipped in this
                // batch.
                foreach (var cf in cachedFilesForSubmit.Where(cf => syncDataCache.IsUnchanged(cf.CachedFile)))
                {
                    var cachedFile = cf.CachedFile;
                    var storageEndpointId = cf.StorageEndpointId;
                    // Removed files are routed to the deletion map; every other state goes to the
                    // post map.
                    var dicByStatus = cachedFile.SyncState == SyncState.Removed ? cachedFilesAndRestFilesBySyncPointIdForDeletion : cachedFilesAndRestFilesBySyncPointId;

                    // The creation time falls back to the cached last-write time. It is read from
                    // disk only for files that are not removed, and a failed read is logged and
                    // keeps the fallback.
                    DateTime originalCreationTime = cachedFile.LastWriteTimeUtc;
                    if(cachedFile.SyncState != SyncState.Removed)
                    {
                        try
                        {
                            var originalFile = serviceLocator.IO.FileSystem.GetFile(cachedFile.SyncPath.OriginalPath);
                            originalCreationTime = originalFile.CreationTimeUtc;
                        }
                        catch (Exception ex)
                        {
                            log.Warn(string.Format("Could not get creation time for {0}", cachedFile.SyncPath.OriginalPath), ex);                           
                        }
                    }

                    // A cached file can be pending for several sync points, and it yields one REST
                    // record for each sync point that passes the checks below.
                    foreach (var syncPointId in cachedFile.UnsubmittedSyncPointIds)
                    {
                        SyncPoint syncPoint;
                        if (!syncPointSet.TryGetById(syncPointId, out syncPoint))
                        {
                            log.WarnFormat("Attempted to set {0} to {1} in SyncPoint id #{2}, but the syncpoint doesn't exist", cachedFile.SyncPath.OriginalPath, cachedFile.SyncState, syncPointId);
                        }
                        else if (cachedFile.SyncState == SyncState.Removed && !System.IO.Directory.Exists(syncPoint.Path))
                        {
                            log.ErrorFormat("Attempted to submit deletion of file, when syncpoint's root folder doesn't exist: {0}", cachedFile.SyncPath.OriginalPath);
                            syncPointSet.UnmapDueToNotFound(syncPoint.Id);
                        }
                        else
                        {
                            // A sync point with uploads disabled only receives changes whose
                            // source is that same sync point; any other change is logged and
                            // skipped.
                            if (!syncPoint.UploadEnabled && cachedFile.SourceSyncPointId != syncPoint.Id)
                            {
                                log.InfoFormat("Can not submit {0} as {1} to {2} because it is read-only", cachedFile.SyncPath.OriginalPath, cachedFile.SyncState, syncPoint.Name);
                                continue;
                            }

                            // Added or updated files are submitted only to sync points on the
                            // batch entry's storage endpoint, while removals go to every pending
                            // sync point.
                            if (syncPoint.StorageEndpointId == storageEndpointId || cachedFile.SyncState == SyncState.Removed)
                            {
                                var restFile = new File 
                                {
                                    SyncpointId = syncPoint.Id,
                                    VirtualPath = PathUtil.GetVirtualPath(syncPoint, cachedFile.SyncPath.ParentSyncPath),
                                    Filename = cachedFile.SyncPath.OriginalName
                                };
                                // Removal records carry only the sync point, the virtual path and
                                // the name; content metadata is filled in only for files that
                                // still exist.
                                if (cachedFile.SyncState != SyncState.Removed)
                                {
                                    restFile.Hash = cachedFile.Hash;
                                    restFile.Length = cachedFile.Length;
                                    // "o" is the round-trip ISO 8601 format, so times keep full
                                    // precision and the UTC marker.
                                    restFile.CreationTimeUtc = originalCreationTime.ToString("o");
                                    restFile.LastWriteTimeUtc = cachedFile.LastWriteTimeUtc.ToString("o");
                                    restFile.SyncPriority = 45;
                                    // A version id is sent only when the file came from this same
                                    // sync point, and a missing source version becomes 0.
                                    if (cachedFile.SourceSyncPointId.HasValue && cachedFile.SourceSyncPointId.Value == syncPointId) restFile.LatestVersionId = cachedFile.SourceVersionId ?? 0;
                                }

                                switch (cachedFile.SyncState)
                                {
                                    case SyncState.Added:
                                        restFile.Status = FileStatus.Added;
                                        break;
                                    case SyncState.Updated:
                                        restFile.Status = FileStatus.Updated;
                                        break;
                                    case SyncState.Removed:
                                        // A removal that originated in this sync point is reported
                                        // as ConfirmedRemoved; a removal from anywhere else is
                                        // reported as plain Removed.
                                        if (cachedFile.SourceSyncPointId == syncPointId)
                                        {
                                            restFile.Status = FileStatus.ConfirmedRemoved;
                                        }
                                        else
                                        {
                                            restFile.Status = FileStatus.Removed;
                                        }
                                        break;
                                    // Any other state is logged as an error and still added to the
                                    // batch, with status None.
                                    default:
                                        log.ErrorFormat("Attempted to submit {0} with a SyncState of {1}", cachedFile.SyncPath, cachedFile.SyncState);
                                        restFile.Status = FileStatus.None;
                                        break;
                                }

                                var cachedFileAndRestFile = new CachedFileAndRestFile { RestFile = restFile, CachedFile = cachedFile };
                                dicByStatus[syncPoint.Id].Add(cachedFileAndRestFile);
                                updateStatePaths[cachedFile.SyncPath.OriginalPath].Add(restFile);
                            }
                        }
                    }
                }

                // Posts added and updated files, one service call per sync point.
                foreach (var kvp in cachedFilesAndRestFilesBySyncPointId)
                {
                    var syncPointId = kvp.Key;
                    var cachedAndRestFiles = kvp.Value;

                    // The per-file listing is built only when Info logging is enabled.
                    if (log.IsInfoEnabled)
                    {
                        var sb = new StringBuilder(string.Format("Submitting files to {0}", syncPointSet.GetNameForLogging(syncPointId)));
                        foreach (var cachedAndRestFile in cachedAndRestFiles)
                        {
                            sb.AppendFormat("\n\t{0}", cachedAndRestFile.RestFile.ToLoggingString());
                        }
                        log.Info(sb.ToString());
                    }

                    if (TryTransmitToService("updated", PostFiles, syncPointId, cachedAndRestFiles))
                    {
                        // The cache is updated only after a successful post. Each file is checked
                        // again, because it may have changed while the request was in flight.
                        // FileSubmitted is published only when SetFileSynchronized returns true,
                        // and it carries the state captured before UpdateFile.
                        serviceLocator.IO.Execute(() =>
                            syncDataCache.ModifySyncData(syncDataModifier =>
                                {
                                    foreach (var cachedFile in cachedAndRestFiles.Select(f => f.CachedFile))
                                    {
                                        try 
                                        {
                                            if (syncDataCache.IsUnchanged(cachedFile))
                                            {
                                                if (syncDataModifier.SetFileSynchronized(cachedFile.SyncPath, syncPointId))
                                                {
                                                    var originalSyncState = cachedFile.SyncState;
                                                    var file = syncDataModifier.UpdateFile(cachedFile.SyncPath, 0, hash: cachedFile.Hash, length: cachedFile.Length, lastWriteTimeUtc: cachedFile.LastWriteTimeUtc);
                                                    serviceLocator.Sync.FileSubmitted.Publish(new FileSubmitted(file, originalSyncState));
                                                }
                                            }
                                            else
                                            {
                                                log.WarnFormat("Submitted {0} but it changed after submission", cachedFile.SyncPath.OriginalPath);
                                            }
                                        }
                                        catch (IO.DataStore.PathNotFoundException)
                                        {
                                            log.WarnFormat("Submitted {0} but it was deleted from the database", cachedFile.SyncPath.OriginalPath);
                                        }
                                    }
                                }));
                    }
                }

                // Parent folders of deleted files; the set makes each folder be published once,
                // however many files it lost.
                var pathsToUpdateState = new HashSet<string>();
                foreach (var kvp in cachedFilesAndRestFilesBySyncPointIdForDeletion)
                {
                    var syncPointId = kvp.Key;
                    var files = kvp.Value;

                    var confirmRemovedFiles = new List<CachedFileAndRestFile>(files.Count);
                    foreach (var file in files)
                    {
                        if (file.RestFile.Status == FileStatus.ConfirmedRemoved)
                        {
                            // This file was confirmed removed because it came from a destination, 
                            // so we don't need to check for its existence because it frankly can't exist
                            confirmRemovedFiles.Add(file);
                        }
                        else if (System.IO.File.Exists(file.CachedFile.SyncPath.OriginalPath) ||
                                 System.IO.File.Exists(file.CachedFile.SyncPath.OriginalPath.Normalize(NormalizationForm.FormC)) ||
                                 System.IO.File.Exists(file.CachedFile.SyncPath.OriginalPath.Normalize(NormalizationForm.FormD)))
                        {
                            log.ErrorFormat("Attempted to delete a file that still exists: {0}", file.CachedFile.SyncPath.OriginalPath);
                        }
                        else
                        {
                            confirmRemovedFiles.Add(file);
                        }
                    }

                    // Files that still exist are dropped from this batch and not requeued here.
                    files = confirmRemovedFiles;

                    if (log.IsInfoEnabled)
                    {
                        var sb = new StringBuilder(string.Format("Deleting files from {0}", syncPointSet.GetNameForLogging(syncPointId)));
                        foreach (var cachedAndRestFile in files)
                        {
                            sb.AppendFormat("\n\t{0}", cachedAndRestFile.RestFile.ToLoggingString());
                        }
                        log.Info(sb.ToString());
                    }

                    // Sends the deletions for this sync point. On success, each still-unchanged
                    // file that is newly marked synchronized is removed from the cache, and its
                    // folder is recorded.
                    if (TryTransmitToService("deleted", session.DeleteFiles, syncPointId, files))
                    {
                        serviceLocator.IO.Execute(() =>
                                syncDataCache.ModifySyncData(syncDataModifier =>
                                {
                                    foreach (var cachedFile in files.Select(f => f.CachedFile))
                                    {
                                        if (syncDataCache.IsUnchanged(cachedFile) && syncDataModifier.SetFileSynchronized(cachedFile.SyncPath, syncPointId))
                                        {
                                            var p = System.IO.Path.GetDirectoryName(cachedFile.SyncPath.OriginalPath);
                                            pathsToUpdateState.Add(p);

                                            syncDataModifier.DeleteFile(cachedFile.SyncPath);
                                            log.DebugFormat("Successfully deleted file {0} ({1}) from all syncpoints", cachedFile.SyncPath.OriginalPath, cachedFile.Id);
                                        }
                                    }
                                }));
                    }
                }

                // Requests a state refresh for each folder that lost a file.
                foreach (var p in pathsToUpdateState)
                {
                    serviceLocator.Events.UpdateStateRequired.Publish(new SyncPath(p));
                }
            }
            finally
            {
                // Runs even when an exception leaves Submit, so the in-flight count never stays
                // stale.
                Thread.VolatileWrite(ref numUnsubmittedFiles, 0);
            }
        }

        /// <summary>
        /// Wraps session.PostFiles in the Action&lt;int, File[]&gt; shape that TryTransmitToService
        /// accepts.
        /// </summary>
        private void PostFiles(int syncPointId, File[] files)
        {
            session.PostFiles(syncPointId, files);
        }

        /// <summary>
        /// Sends every REST record, including ones whose cache entry has changed, and returns true
        /// if the call does not throw. On an exception it logs the failed virtual paths. If the
        /// sync point still exists, it also schedules a requeue on the fiber after RESUBMITDELAY
        /// with that sync point's storage endpoint; otherwise nothing is retried and the log shows
        /// "???" as the name.
        /// </summary>
        private bool TryTransmitToService(string description, Action<int, File[]> serviceMethod, int syncPointId, IEnumerable<CachedFileAndRestFile> files)
        {
            var rest = files.Select(file => file.RestFile).ToArray();
            var filesCount = rest.Length;

            try
            {
                // The reassigned sequence is lazy, so the unchanged-file filter is applied only
                // when the retry action and the log message enumerate it, using the cache state at
                // those moments.
                files = files.Where(file => syncDataCache.IsUnchanged(file.CachedFile));
                serviceMethod(syncPointId, rest);
                return true;
            }
            catch (Exception e)
            {
                string syncPointDescription = "???";

                SyncPoint syncPoint;

                if (syncPointSet.TryGetById(syncPointId, out syncPoint))
                {
                    syncPointDescription = syncPoint.Name;

                    // The count added here covers all records sent, and the scheduled action
                    // subtracts the same count after requeueing, so the counter returns to its
                    // prior value.
                    Interlocked.Add(ref numUnsubmittedFilesInError, filesCount);
                    fiber.Schedule(() =>
                    {
                        foreach (var file in files)
                        {
                            subscriber.ReceiveOnProducerThread(new CachedFileAndStorageEndpointId(file.CachedFile, syncPoint.StorageEndpointId));
                        }

                        Interlocked.Add(ref numUnsubmittedFilesInError, -1 * filesCount);
                    },
                    RESUBMITDELAY);
                }
                
                var msg = string.Format("Exception when posting {0} files to SyncPoint {1} ({2}):\n\t{3}", 
                    description,
                    syncPointDescription,
                    syncPointId,
                    string.Join("\n\t", files.Select(f => f.RestFile.VirtualPath).ToArray()));
                log.Warn(msg, e);

                return false;
            }
        }

        /// <summary>
        /// Pairs the outgoing REST record with the cache entry it came from, so that success
        /// handling can update the cache.
        /// </summary>
        private class CachedFileAndRestFile
        {
            public File RestFile;
            public CachedFile CachedFile;
        }

        /// <summary>
        /// Drops queued entries whose cached file has changed or whose path has no ancestor sync
        /// point; everything else stays queued.
        /// </summary>
        private void CleanQueue()
        {
            subscriber.RemoveWhere(cf =>
                {
                    if (serviceLocator.IO.SyncDataCache.IsUnchanged(cf.CachedFile))
                    {
                        if (syncPointSet.GetAncestors(cf.CachedFile.SyncPath).Any(syncPoint => cf.StorageEndpointId == cf.StorageEndpointId))
                        {
                            return false;
                        }
                    }

                    return true;
                });
        }
    }
}
