/*
 * Hashes local tracked files on a dedicated low-priority background thread and writes the
 * resulting hashes and new sync states into the sync data cache in batches. File-change events
 * arrive on a fiber and go into a queue guarded by one lock. The hash thread waits on that lock,
 * takes one file at a time and, on success, parks the result in a pending dictionary. A
 * once-per-second timer on the IO fiber drains that dictionary, re-checks each file on disk and
 * commits state transitions, publishing upload, download, delete or rehash messages after the
 * commit. Failed hashes are retried with exponential backoff, and while a retry is pending for a
 * file, new events for it are not queued.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Collections;
using Dordalor.Client.IO;
using SyncState = Dordalor.Client.Cache.SyncState;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using IExecutor = Retlang.Core.IExecutor;

namespace Dordalor.Client.Hash
{
    using Resources = Dordalor.Client.Properties.Resources;

    public class Hasher : IHasher, IInitializable
    {
        /// <summary>
        /// Single lock for the queue, the completed results, currentlyHashing and the retry table;
        /// it is also the monitor the hash thread waits on and that QueueHash and the exit handler
        /// pulse.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// The key selector is the tracked file Id.
        /// </summary>
        private readonly UniqueQueue<long, TrackedFile> hashQueue = new UniqueQueue<long, TrackedFile>(cf => cf.Id);
        /// <summary>
        /// Results waiting for the next UpdateHashes flush, keyed by file Id, so a newer result for
        /// the same file overwrites one not yet written. UpdateHashes swaps in a fresh dictionary
        /// rather than clearing it, so the taken snapshot can be processed outside the lock.
        /// </summary>
        private Dictionary<long, TrackedFileAndHash> hashingCompleted = new Dictionary<long, TrackedFileAndHash>();
        private ServiceLocator serviceLocator;
        /// <summary>
        /// Fiber on which file events, sync point changes and scheduled retries are handled.
        /// </summary>
        private IFiber queueHashFiber;

        /// <summary>
        /// Non-null only while the periodic flush is running; it is created on demand and cancelled
        /// when a flush finds nothing to write.
        /// </summary>
        private ITimerControl updateHashesTimer;
        /// <summary>
        /// The file the hash thread is working on, kept so HashQueue can report it between the
        /// completed results and the queue.
        /// </summary>
        private TrackedFile currentlyHashing;
        /// <summary>
        /// A key here means a retry is scheduled for that file Id; the value is the zero-based
        /// attempt index that sets the backoff delay.
        /// </summary>
        private readonly Dictionary<Int64, Int32> hashFailureAttemptsIndices = new Dictionary<Int64, Int32>();

        /// <summary>
        /// Hash result plus the file length and last write time read just before hashing;
        /// UpdateState compares these with the disk again so a file changed after hashing is not
        /// stored with a stale hash.
        /// </summary>
        private class TrackedFileAndHash
        {
            public TrackedFile trackedFile;
            public Sha256Hash hash;
            public long length;
            public DateTime lastWriteTimeUtc;
        }

        /// <summary>
        /// Value type that hides System.IO.FileInfo inside this class; it carries the proposed sync
        /// state, version id and cloud last write time from UpdateState into the cloud comparison
        /// and comes back as a returned copy.
        /// </summary>
        private struct FileInfo
        {
            public long? VersionId { get; set; }
            public SyncState SyncState { get; set; }
            public DateTime LastWriteTimeUtc { get; set; }
        }

        public Hasher()
        {
            // With RunThread true, Initialize starts the hash thread; setting it false before
            // Initialize leaves RunNextHashInQueue to be called directly.
            this.RunThread = true;
        }

        internal bool RunThread { get; set; }

        /// <summary>
        /// Snapshot taken under the lock, ordered as completed-but-unsaved, then in progress, then
        /// queued, so observers see every file whose hash is not yet written.
        /// </summary>
        public IEnumerable<TrackedFile> HashQueue
        {
            get
            {
                lock (this.sync)
                {
                    if (this.currentlyHashing == null)
                    {
                        return this.hashingCompleted.Select(cfah => cfah.Value.trackedFile).Concat(this.hashQueue).ToArray();
                    }
                    else
                    {
                        return this.hashingCompleted.Select(cfah => cfah.Value.trackedFile).Append(currentlyHashing).Concat(this.hashQueue).ToArray();
                    }
                }
            }
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.queueHashFiber = serviceLocator.Threading.CreateNewFiber(this);
            if (this.RunThread)
            {
                Thread thread = new Thread(this.RunHashThread)
                {
                    Name = Resources.Get_YllePda,
                    IsBackground = true,
                    Priority = ThreadPriority.Lowest
                };
                thread.Start();
            }

            // File events go through QueueHash with skipIfRetryPending set, so a file with a retry
            // already scheduled is not queued a second time.
            serviceLocator.IO.FileCreatedOrModified.Subscribe(
                queueHashFiber,
                x => this.QueueHash(x, skipIfRetryPending: true));
            serviceLocator.Sync.SyncPointsMappingsChanged.Subscribe(this.queueHashFiber, _ => this.CleanQueue());
            // Wakes the hash thread if it is blocked in Monitor.Wait so it can see that the
            // application has stopped and return.
            serviceLocator.Application.Exiting += (_, __) => { lock (sync) { Monitor.PulseAll(sync); } };
        }

        /// <summary>
        /// Loops until the application stops; an exception from one file is logged and the loop
        /// goes on to the next.
        /// </summary>
        private void RunHashThread()
        {
            while (serviceLocator.Application.IsRunning)
            {
                try
                {
                    RunNextHashInQueue();
                }
                catch (System.Exception ex)
                {
                    log.Error(Resources.Get_hBHRDEx, ex);
                }
            }
        }

        /// <summary>
        /// Blocks until a file is queued, then hashes it outside the lock so new events can still
        /// be queued meanwhile. A file the cache can no longer refresh is dropped with no retry; a
        /// false result or an exception from Hash schedules a retry, while success clears any retry
        /// count.
        /// </summary>
        public void RunNextHashInQueue()
        {
            SyncPath syncPath;

            lock (this.sync)
            {
                // Looping rather than a single wait covers waking with an empty queue, for example
                // after the exit pulse.
                while (this.hashQueue.Count == 0)
                {
                    Monitor.Wait(this.sync);
                    // If woken after the application has stopped, returns without dequeuing.
                    if (!serviceLocator.Application.IsRunning)
                    {
                        return;
                    }
                }

                currentlyHashing = this.hashQueue.Dequeue();
                // Path captured under the lock for the error log, since TryRefresh below may
                // replace currentlyHashing.
                syncPath = currentlyHashing.SyncPath;
            }

            // Replaces the dequeued copy with the cache's current record; false means the file is
            // no longer tracked.
            if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref currentlyHashing))
            {
                // Local copy kept because Hash clears currentlyHashing when it finishes.
                var trackedFile = currentlyHashing;

                try
                {
                    if (this.Hash(currentlyHashing))
                    {
                        RemoveFromFailed(trackedFile.Id);
                        serviceLocator.Hash.HashQueueCountChanged.Publish(null);
                    }
                    else
                    {
                        ScheduleRetry(trackedFile);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(string.Format(Resources.Get_DMft2DErrorHashingLocalFile1O0, syncPath), ex);
                    ScheduleRetry(trackedFile);
                }
            }
        }

        /// <summary>
        /// Example: the first failure for a file gives index 0 and a 15 second delay, the second
        /// gives index 1 and 30 seconds. The retry runs on queueHashFiber.
        /// </summary>
        private void ScheduleRetry(TrackedFile trackedFile)
        {
            var attemptIndex = GetHashAttemptIndex(trackedFile);
            var delay = GetHashAttemptDelay(attemptIndex);

            queueHashFiber.Schedule(
                () => Retry(trackedFile),
                delay);
        }

        /// <summary>
        /// Re-reads the file from the cache; if it still needs hashing it is queued with
        /// skipIfRetryPending false, which bypasses the pending-retry check, and the attempt index
        /// is kept so a further failure backs off longer. Otherwise the retry entry is removed, so
        /// new events for the file are queued again.
        /// </summary>
        private void Retry(TrackedFile trackedFile)
        {
            var id = trackedFile.Id;
            if (CheckIfCanBeRetry(ref trackedFile))
            {
                QueueHash(trackedFile, skipIfRetryPending: false);
                return;
            }

            RemoveFromFailed(id);
        }

        /// <summary>
        /// True only when the cache still holds the file and its state is one of the three
        /// hash-needed states; the refresh replaces the caller's copy.
        /// </summary>
        private bool CheckIfCanBeRetry(ref TrackedFile trackedFile)
        {
            var result = false;
            if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
            {
                result = trackedFile.SyncState.IsAny(
                    SyncState.Added_NeedsHash,
                    SyncState.CheckIfUpdated,
                    SyncState.Updated_Rehash);
            }

            return result;
        }

        /// <summary>
        /// On the first failure for an Id, records and returns 0; each later failure increments the
        /// stored index and returns it, stopping at Int32.MaxValue.
        /// </summary>
        private Int32 GetHashAttemptIndex(TrackedFile trackedFile)
        {
            lock (sync)
            {
                if (hashFailureAttemptsIndices.TryGetValue(trackedFile.Id, out Int32 attemptIndex))
                {
                    if (attemptIndex < Int32.MaxValue)
                    {
                        attemptIndex++;
                        hashFailureAttemptsIndices[trackedFile.Id] = attemptIndex;
                    }
                }
                else
                {
                    hashFailureAttemptsIndices[trackedFile.Id] = 0;
                }

                return attemptIndex;
            }
        }

        /// <summary>
        /// Removing the entry also lets file events queue this file again through QueueHash.
        /// </summary>
        private void RemoveFromFailed(Int64 trackedFileId)
        {
            lock (sync)
            {
                hashFailureAttemptsIndices.Remove(trackedFileId);
            }
        }

        /// <summary>
        /// UPDATE_HASH_DELAY is the flush interval for results, MIN_TIME_PER_FILE the minimum time
        /// Hash spends per file, and the last two bound the retry backoff.
        /// </summary>
        public static readonly TimeSpan UPDATE_HASH_DELAY = TimeSpan.FromSeconds(1);
        public static readonly TimeSpan MIN_TIME_PER_FILE = TimeSpan.FromMilliseconds(10);
        public static readonly TimeSpan MIN_TIME_TO_FIRST_RETRY = TimeSpan.FromSeconds(15);
        public static readonly TimeSpan MAX_RETRY_DELAY = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Doubles the first-retry delay per attempt and caps it: index 0 gives 15 s, 3 gives 120
        /// s, 5 gives 480 s, and index 6 would give 960 s, so it is capped at 900 s, the 15 minute
        /// maximum.
        /// </summary>
        private TimeSpan GetHashAttemptDelay(Int32 attemptIndex)
        {
            return TimeSpan.FromSeconds(
                Math.Min(
                    MIN_TIME_TO_FIRST_RETRY.TotalSeconds * Math.Pow(2, attemptIndex),
                    MAX_RETRY_DELAY.TotalSeconds));
        }

        /// <summary>
        /// Files flagged as needing a cloud hash are never queued here. Enqueuing pulses the
        /// monitor so a waiting hash thread wakes.
        /// </summary>
        private void QueueHash(TrackedFile trackedFile, Boolean skipIfRetryPending = false)
        {
            if (trackedFile.IsCloudHashNeeded)
            {
                log.Info(string.Format(Resources.Get_TYFrXtIgnoringHashingOfFile1O0AsCloudHashVerificationIsRequired, trackedFile.SyncPath));
                return;
            }

            lock (this.sync)
            {
                if (skipIfRetryPending && hashFailureAttemptsIndices.ContainsKey(trackedFile.Id))
                {
                    // Somebody else will call Retry for us, no need to put it in the queue.
                    return;
                }

                if (serviceLocator.Cache.SyncDataCache.IsUnchanged(trackedFile)) // it is possible that we got a newer event before this one
                {
                    this.hashQueue.Enqueue(trackedFile);
                    this.serviceLocator.Hash.HashQueueCountChanged.Publish(trackedFile);
                    Monitor.Pulse(this.sync);
                }
            }
        }

        /// <summary>
        /// Returns false only when HashUtil reports FailedNeedRetry; every other outcome, including
        /// skipping a file that changed in the cache, vanished or is in an unexpected state,
        /// returns true so no retry is scheduled. Checks run in order: cache change, existence,
        /// moved-and-needs-hash, then the allowed states.
        /// </summary>
        internal bool Hash(TrackedFile trackedFile)
        {
            // Holds the thread here while hashing is paused.
            serviceLocator.Threading.Pauser.BlockWhilePaused();

            // Start time for the minimum per-file duration enforced in the finally block.
            DateTime utcNowDateTime = serviceLocator.GetUtcNow();

            try
            {
                // first thing, are we chasing a file that is no longer here?
                if (false == serviceLocator.Cache.SyncDataCache.IsUnchanged(trackedFile))
                {
                    log.Info(string.Format(Resources.Get_pkdnFileSZeroChanged, trackedFile.SyncPath));
                    return true;
                }

                var file = serviceLocator.IO.FileSystemAdapter.GetFile(trackedFile.SyncPath);

                if (false == file.Exists)
                {
                    log.Info(string.Format(Resources.Get_WvhMf0FileNoLongerExistsStillTracked, trackedFile.SyncPath));
                    return true;
                }

                // A moved file is handed back as a move event rather than hashed here.
                if (trackedFile.SyncState == SyncState.Moved_Updated_NeedsHash)
                {
                    log.InfoFormat(Resources.Get_mVgGath1Hashing_1Files, trackedFile.SyncPath, trackedFile.SyncState);
                    serviceLocator.IO.FileMoved.Publish(trackedFile);
                    return true;
                }

                if (false == trackedFile.SyncState.IsAny(SyncState.Added_NeedsHash, SyncState.Updated_Rehash, SyncState.CheckIfUpdated))
                {
                    log.ErrorFormat(Resources.Get_2Dtpf0UnexpectedTrackedFileState1, trackedFile.SyncPath, trackedFile.SyncState);
                    return true;
                }

                // Length and last write time read before hashing; they are compared after hashing
                // and stored with the result for UpdateState's recheck.
                var oldLength = file.Length;
                var oldLastWriteTime = file.LastWriteTimeUtc;

                log.Info(string.Format(Resources.Get_OFHLSRMonitorHashingFileSizeOLastwritetimeUtcSyncstate, trackedFile.SyncPath, oldLength,
                    oldLastWriteTime, trackedFile.SyncState));

                Sha256Hash sha256Hash;
                // An empty file is not read; it gets the fixed zero-length hash after a minimal
                // sleep.
                if (oldLength == 0)
                {
                    serviceLocator.Threading.Sleeper.Sleep(TimeSpan.FromTicks(3));
                    sha256Hash = Sha256Hash.ZERO_LENGTH_FILE;
                }
                else
                {
                    // The callback lets HashUtil stop early: it stays true only while the cache
                    // still has this file in the same sync state it had when hashing began.
                    var tryHashStatus = serviceLocator.Hash.HashUtil.TryHash(file, oldLength, () =>
                    {
                        TrackedFile currentState;
                        return
                            serviceLocator.Cache.SyncDataCache.TryGetById(trackedFile.Id, out currentState) &&
                            trackedFile.SyncState == currentState.SyncState;
                    }, out sha256Hash);

                    if (tryHashStatus != HashStatus.Succeeded)
                    {
                        // FailedNeedRetry maps to false so the caller schedules a backoff retry;
                        // other failure statuses are treated as done.
                        return tryHashStatus != HashStatus.FailedNeedRetry;
                    }

                    file.Refresh();

                    if (false == file.Exists)
                    {
                        log.Info(string.Format(Resources.Get_XkkrGtfInAttemptingToHashSeeminglyDeletedFileS, trackedFile.SyncPath));
                        return true;
                    }

                    // Example: if the file grew from 100 to 120 bytes during the read, the hash
                    // covers old content, so the file is published as modified again and goes back
                    // through QueueHash.
                    if (file.LastWriteTimeUtc != oldLastWriteTime || file.Length != oldLength)
                    {
                        // we didn't hash the same file we started with
                        // reschedule a rehash
                        log.Info(string.Format(Resources.Get_YUvpSFileSHasChangedLargeSince1O0SoRehashingingLastwritetime2O0,
                            trackedFile.SyncPath, file.Length, file.LastWriteTimeUtc));
                        serviceLocator.IO.FileCreatedOrModified.Publish(trackedFile);
                        return true;
                    }
                }

                log.Info(string.Format(Resources.Get_rBKszHashingOfSDoneLargeHashsLentSize, trackedFile.SyncPath, sha256Hash, oldLength));

                // Clearing currentlyHashing and adding the result inside one lock keeps the file
                // listed exactly once in HashQueue.
                lock (sync)
                {
                    currentlyHashing = null;
                    hashingCompleted[trackedFile.Id] = new TrackedFileAndHash
                    {
                        trackedFile = trackedFile,
                        hash = sha256Hash,
                        length = oldLength,
                        lastWriteTimeUtc = oldLastWriteTime
                    };
                }

                // Starts the flush timer if it is not already running.
                this.EnqueueWritingHashesToDatabase();
            }
            finally
            {
                // Checked outside the lock first, so the usual case where the success path already
                // cleared it takes no lock; the recheck inside the lock avoids clearing a
                // different file.
                if (currentlyHashing == trackedFile)
                {
                    lock (sync)
                    {
                        if (currentlyHashing == trackedFile)
                        {
                            currentlyHashing = null;
                        }
                    }
                }

                // Throttle: if the file took 4 ms, the thread sleeps the remaining 6 ms, keeping
                // this thread to at most about 100 files per second.
                var timeTaken = serviceLocator.GetUtcNow() - utcNowDateTime;
                if (timeTaken < MIN_TIME_PER_FILE)
                {
                    TimeSpan timeToSleep = MIN_TIME_PER_FILE - timeTaken;
                    serviceLocator.Threading.Sleeper.Sleep(timeToSleep);
                }
            }

            return true;
        }

        /// <summary>
        /// The null check and timer creation run as a job on the IO fiber, and the timer is
        /// scheduled through that same fiber, so repeated calls do not start a second timer while
        /// one is active.
        /// </summary>
        private void EnqueueWritingHashesToDatabase()
        {
            serviceLocator.IO.Fiber.Enqueue(Resources.Get_BPetAJobToPersistHashesEnqueued, () =>
            {
                if (this.updateHashesTimer == null)
                {
                    this.updateHashesTimer = serviceLocator.IO.Fiber.WithMessage(Resources.Get_EHBWsUpdateHashesTimerOnInterval).ScheduleOnInterval(
                        this.UpdateHashes,
                        UPDATE_HASH_DELAY,
                        UPDATE_HASH_DELAY);
                    log.DebugFormat(Resources.Get_8cNslStartingUpdateHashesTimer);
                }
            });
        }

        /// <summary>
        /// Takes all pending results under the lock, then writes them in one ModifySyncData batch;
        /// deletes collected along the way are published once after the commit. A tick that finds
        /// nothing cancels the timer, and the next completed hash starts it again.
        /// </summary>
        private void UpdateHashes()
        {
            TrackedFileAndHash[] trackedFilesAndHashes;
            lock (this.sync)
            {
                trackedFilesAndHashes = this.hashingCompleted.Values.ToArray();
                this.hashingCompleted = new Dictionary<long, TrackedFileAndHash>();
                // The count observers read through HashQueue drops here, since the taken results
                // are no longer listed.
                serviceLocator.Hash.HashQueueCountChanged.Publish(this);
            }

            if (trackedFilesAndHashes.Length > 0)
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    List<TrackedFolder> trackedFoldersToDelete = new List<TrackedFolder>();
                    List<TrackedFile> trackedFilesToDelete = new List<TrackedFile>();

                    foreach (TrackedFileAndHash trackedFileAndHash in trackedFilesAndHashes)
                    {
                        try
                        {
                            // A FileNotFoundException for one file is logged and the rest of the
                            // batch still runs.
                            UpdateState(syncDataCacheModifier, trackedFoldersToDelete, trackedFilesToDelete, trackedFileAndHash);
                        }
                        catch (FileNotFoundException)
                        {
                            log.Warn(string.Format(Resources.Get_ajaHKrLocalReadErrorCouldNotOpenFileSParentDirectoryMightNotExist, trackedFileAndHash.trackedFile.SyncPath));
                        }
                    }

                    if (trackedFoldersToDelete.Count + trackedFilesToDelete.Count > 0)
                    {
                        syncDataCacheModifier.PublishAfterCommit(
                            serviceLocator.Delete.DeletesAvailable,
                            new TrackedFoldersAndFiles(trackedFoldersToDelete, trackedFilesToDelete));
                    }
                });
            }
            else
            {
                this.updateHashesTimer.Cancel();
                this.updateHashesTimer = null;
                log.DebugFormat(Resources.Get_MPAsCommitCancelingUpdateHashesTimerBecauseNothingToDo);
            }
        }

        /// <summary>
        /// Turns one hash result into a new state and record update within the batch. A file gone
        /// from the cache is re-noticed by path, one already moved past a hash-needed state is
        /// ignored, and one changed on disk since hashing is published for rehashing; none of these
        /// is written.
        /// </summary>
        private void UpdateState(
            ISyncDataCacheModifier syncDataCacheModifier,
            List<TrackedFolder> trackedFoldersToDelete,
            List<TrackedFile> trackedFilesToDelete,
            TrackedFileAndHash trackedFileAndHash)
        {
            TrackedFile trackedFile = trackedFileAndHash.trackedFile;
            var hash = trackedFileAndHash.hash;
            var syncPath = trackedFile.SyncPath;
            if (false == serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
            {
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.OS.FileNoticed, syncPath);
                return;
            }

            if (false == trackedFile.SyncState.IsAny(SyncState.Added_NeedsHash, SyncState.CheckIfUpdated, SyncState.Updated_Rehash))
            {
                log.Info(string.Format(Resources.Get_fWscJyTrackedFileSAlreadyHashedStateHasMovedIgnoringThisHash, trackedFile.SyncPath));
                return;
            }

            var file = serviceLocator.IO.FileSystemAdapter.GetFile(trackedFile.SyncPath);
            // make sure last write time hasn't changed since first hashing due to some other things with modified file dates
            if (file.Length != trackedFileAndHash.length || file.LastWriteTimeUtc != trackedFileAndHash.lastWriteTimeUtc)
            {
                log.Info(string.Format(Resources.Get_MhkbeTrackedFileSModifiedTraveltimeHashingComplete, trackedFile.SyncPath));
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, trackedFile);
                return;
            }

            // A different hash invalidates the stored ETag, which is written as null.
            var hashChanged = trackedFile.Hash != hash;
            var eTag = trackedFile.ETag;
            var newState = trackedFile.SyncState;
            if (hashChanged)
            {
                eTag = null;
            }

            // Added_NeedsHash becomes Added and Updated_Rehash becomes Updated. CheckIfUpdated on
            // an active file becomes Synchronized if the hash is unchanged, else Updated; on an
            // inactive file it becomes Synchronized if unchanged, else Added.
            switch (trackedFile.SyncState)
            {
                case SyncState.Added_NeedsHash:
                    newState = SyncState.Added;
                    break;
                case SyncState.CheckIfUpdated:
                    if (trackedFile.Active == ActiveState.True)
                    {
                        if (false == hashChanged)
                        {
                            log.WarnFormat(Resources.Get_1Eyvq12HashSHasNotChanged0SetSynchronizedAndMakingSureItStaysReadonly,
                                trackedFile.SyncPath);
                            // The record's own length and write time replace those read at
                            // hashing, so the stored values stay the ones already known for the
                            // synchronized file.
                            trackedFileAndHash.length = trackedFile.Length.Value;
                            trackedFileAndHash.lastWriteTimeUtc = trackedFile.LastWriteTimeUtc.Value;
                            newState = SyncState.Synchronized;

                            try
                            {
                                // Restores the recorded last write time; the file is made writable
                                // first so the times can be set.
                                file.SetWritable();
                                file.SetTimes(file.CreationTimeUtc, trackedFile.LastWriteTimeUtc.Value);
                                file.Refresh();
                                // The file system may not keep the exact time; the value read back
                                // is stored instead so later comparisons match the disk.
                                if (file.LastWriteTimeUtc != trackedFile.LastWriteTimeUtc)
                                {
                                    log.WarnFormat(
                                        Resources.Get_WQVtHotVotyHasDifferentLastwritetimeUtcThanRefreshedAtNano0, (file.LastWriteTimeUtc - trackedFile.LastWriteTimeUtc.Value).Ticks);
                                    trackedFileAndHash.lastWriteTimeUtc = file.LastWriteTimeUtc; // update lastWriteTimeUtc
                                }

                                // Under an ancestor that cannot be written, the file is set back
                                // to read-only.
                                serviceLocator.Sync.SyncPointSet.UseImmediateAncestor(
                                    trackedFile.SyncPath,
                                    immediateAncestor =>
                                    {
                                        if (false == immediateAncestor.CanWrite)
                                        {
                                            // make sure to set IO attributes for CheckIfChanged files regardless of whether they changed or not
                                            file.SetReadOnly();
                                        }
                                    });
                            }
                            catch (Exception ex)
                            {
                                log.Warn(string.Format(Resources.Get_XLIZSkCannotSetReadonlyOrSetTimes0, trackedFile.SyncPath), ex);
                            }
                        }
                        else
                        {
                            newState = SyncState.Updated;
                        }
                    }
                    else
                    {
                        newState = hashChanged ? SyncState.Added : SyncState.Synchronized;
                    }

                    break;
                case SyncState.Updated_Rehash:
                    newState = SyncState.Updated;
                    break;
                default:
                    log.Error(string.Format(Resources.Get_44YkEExpectedTrackedFileSyncstateCheckIfUpdatedFoundS0Path1, trackedFile.SyncState, trackedFile.SyncPath));
                    newState = SyncState.Updated;
                    break;
            }

            // Carries the proposed state, the write time to record as cloudLastWriteTimeUtc and
            // the current version id; the cloud check below may overwrite all three.
            var fileInfo = new FileInfo { SyncState = newState, LastWriteTimeUtc = trackedFileAndHash.lastWriteTimeUtc, VersionId = trackedFile.VersionId };
            //  the hash matched what the server knows, we might be able to up to downloaded or same state as file is in cloud
            fileInfo = SetToSynchronizedOrDownloadedIfSameAsFileInCloud(ref trackedFile, hash, file, fileInfo);
            newState = fileInfo.SyncState;

            log.InfoFormat(Resources.Get_PWLErxFinishedHashingFile1HashsChangedIsNew2ReturningState3, trackedFile.SyncPath, hashChanged ? Resources.Get_ub9s9111 : Resources.Get_3lZsrC1, newState);
            // Refreshed through the modifier so the update applies to the latest record in this
            // batch; if the refresh fails nothing is written or published.
            if (syncDataCacheModifier.TryRefresh(ref trackedFile))
            {
                trackedFile =
                    syncDataCacheModifier.UpdateRecord(trackedFile.Set(
                        syncState: newState, // new
                        cantChangeReason: null,
                        hash: hash, // new
                        length: trackedFileAndHash.length, // new
                        eTag: eTag,
                        versionId: fileInfo.VersionId,
                        cloudLastWriteTimeUtc: fileInfo.LastWriteTimeUtc
                    ));

                // Added and Updated files are offered for upload and their parent folder is
                // recreated if it was deleted in the cloud; Downloaded files raise the downloaded
                // event.
                switch (newState)
                {
                    case SyncState.Added:
                    case SyncState.Updated:
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileReadyForUpload, trackedFile);
                        if (serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out SyncPoint syncPointForFile))
                        {
                            syncDataCacheModifier.RecreateFolderIfDeletedInCloud(trackedFile.SyncPath.ParentSyncPath, syncPointForFile);
                        }

                        break;
                    case SyncState.Downloaded:
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileDownloaded, trackedFile);
                        break;
                }

                // An inactive file that ends up Synchronized is removed, along with each inactive
                // folder between it and the sync point root. Example: for root/a/b/f.txt under
                // sync point root, root/a/b and then root/a are checked, but root itself is not.
                if (trackedFile.Active != ActiveState.True && trackedFile.SyncState == SyncState.Synchronized)
                {
                    trackedFilesToDelete.Add(trackedFile);

                    // and its folders maybe
                    if (serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out SyncPoint syncPointForFile))
                    {
                        var folderSyncPath = trackedFile.SyncPath.ParentSyncPath;
                        while (folderSyncPath != null && folderSyncPath != syncPointForFile.SyncPath)
                        {
                            if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPointForFile, folderSyncPath, out TrackedFolder maybeFolder) && maybeFolder.Active != ActiveState.True)
                            {
                                trackedFoldersToDelete.Add(maybeFolder);
                            }

                            folderSyncPath = folderSyncPath.ParentSyncPath;
                        }
                    }
                }
                // or this was someone else working the file
                else if (trackedFile.SyncState == SyncState.Synchronized && trackedFile.ShouldDownload)
                {
                    // Reached only for an active Synchronized file still flagged for download; it
                    // is offered for download after the commit.
                    syncDataCacheModifier.PublishAfterCommit(
                        serviceLocator.Download.DownloadsAvailable,
                        new DownloadsAvailableMessage(null, trackedFile.ToEnumerable(), null));
                }
            }
        }

        /// <summary>
        /// Changes the state only for an active file whose new hash equals the cloud hash: it
        /// becomes Downloaded when the sync point's capabilities require confirming downloads,
        /// otherwise Synchronized, and the version id becomes the cloud version id. In every other
        /// case the input values are returned unchanged.
        /// </summary>
        private FileInfo SetToSynchronizedOrDownloadedIfSameAsFileInCloud(ref TrackedFile trackedFileArg, Sha256Hash hash, IFileAdapter file, FileInfo fileInfo)
        {
            TrackedFile trackedFile = trackedFileArg;
            FileInfo result = fileInfo;
            if (trackedFile.CloudHash == hash && trackedFile.Active == ActiveState.True)
            {
                if (serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out SyncPoint syncPointForFile) &&
                    syncPointForFile.Capabilities.ConfirmDownload)
                {
                    result.SyncState = SyncState.Downloaded;
                }
                else
                {
                    result.SyncState = SyncState.Synchronized;
                }

                result.VersionId = trackedFile.CloudVersionId;

                try
                {
                    serviceLocator.Sync.SyncPointSet.UseImmediateAncestor(
                        trackedFile.SyncPath,
                        immediateAncestor =>
                        {
                            if (false == immediateAncestor.CanWrite)
                            {
                                // make sure to set IO attributes for CheckIfChanged files regardless of whether they changed or not
                                file.SetWritable();
                                // For a file under a non-writable ancestor, restores the cloud
                                // last write time, or the creation time when that is absent, and
                                // records the value read back before making the file read-only
                                // again.
                                file.SetTimes(trackedFile.CreationTimeUtc, trackedFile.CloudLastWriteTimeUtc ?? trackedFile.CreationTimeUtc);
                                file.Refresh();
                                result.LastWriteTimeUtc = file.LastWriteTimeUtc;
                                file.SetReadOnly();
                            }
                        });
                }
                catch (Exception ex)
                {
                    // Failures setting attributes or times are only logged; the computed state is
                    // still returned.
                    log.Warn(string.Format(Resources.Get_22zJCannotSetReadonlyOrSetTimes0, trackedFile.SyncPath), ex);
                }
            }

            trackedFileArg = trackedFile;
            return result;
        }

        /// <summary>
        /// Runs when sync point mappings change: queued files whose path no longer falls under any
        /// sync point are dropped, and the count event fires only if something was removed.
        /// </summary>
        private void CleanQueue()
        {
            lock (this.sync)
            {
                var initialCount = this.hashQueue.Count;
                this.hashQueue.RemoveWhere(trackedFile => this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(trackedFile.SyncPath) == null);
                if (initialCount != this.hashQueue.Count)
                {
                    this.serviceLocator.Hash.HashQueueCountChanged.Publish(this);
                }
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof (Hasher));
    }
}
