/*
 * Keeps an in-memory view of tracked files and folders, loaded from the data store, and funnels
 * every change to it through one modification path run on the IO thread. Readers on the IO thread
 * see the change in progress, while other threads keep seeing the last committed view until a
 * change finishes. Changes run through ModifySyncData, which rolls back in memory on failure and
 * rebuilds from the database if a failure happens after the store commit. BatchModifySyncData
 * queues callbacks from any thread, runs them together in one modification after a short delay,
 * and wakes any caller that is waiting. StartState must run before any read or modification.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Core;
using Dordalor.Client.Hash;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.Resources;
using static Dordalor.Client.IO.DataStore;

namespace Dordalor.Client.Cache
{
    public class SyncDataCache : ISyncDataCache, IInitializable
    {
        #region Members

        /// <summary>
        /// Set by Initialize; every later member reads services through it, so Initialize must run
        /// first.
        /// </summary>
        protected ServiceLocator serviceLocator;
        protected IO.IDataStore dataStore;
        /// <summary>
        /// Folder and file indexes filled as out-parameters when the cache is built from the
        /// database, handed to each new modifier, and replaced whenever the cache is rebuilt after
        /// a failed commit.
        /// </summary>
        Collections.ReadSafeIndexedDictionary<TrackedFolder, long> indexedTrackedFolders;
        Collections.ReadSafeIndexedDictionary<TrackedFile, long> indexedTrackedFiles;

        private static readonly ILog log = LogManager.GetLogger(typeof (SyncDataCache));
        /// <summary>
        /// One shared empty array returned as the reasons when a file is unchanged, so the common
        /// case allocates nothing.
        /// </summary>
        private static readonly string[] noReasons = new string[0];

        /// <summary>
        /// Length of the sliding window over which time spent in database transactions is added up.
        /// </summary>
        private static readonly TimeSpan TIME_TO_MONITOR_TRANSACTIONS_DURATIONS = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Warning threshold for the window total: 5 × 2 / 3 in floating point, about 3.33 seconds
        /// of database time within any 5 seconds.
        /// </summary>
        private static readonly TimeSpan MAX_TIME_IN_TRANSACTIONS = TimeSpan.FromSeconds(TIME_TO_MONITOR_TRANSACTIONS_DURATIONS.TotalSeconds * 2/3);

        /// <summary>
        /// Database time per finished modification, keyed by the clock value read when it finished.
        /// Two modifications that finish at the same clock value share a key, so only the later
        /// duration is kept.
        /// </summary>
        Dictionary<DateTime, TimeSpan> commitDurationsByStartTime = new Dictionary<DateTime, TimeSpan>();
        #endregion Members

        #region Initialize
        /// <summary>
        /// Registers handlers only; the cache itself is loaded later by StartState.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            dataStore = serviceLocator.IO.DataStore;

            // Unmapping and deleting a sync point are handled the same way. Both messages are
            // delivered on the IO fiber and clear the sync point's tracked data.
            serviceLocator.Sync.SyncPointUnMapped.Subscribe(this.serviceLocator.IO.Fiber.WithMessage(Strings.SyncPointUnMappedFiberMessage), msg =>
                {
                    //don't bother to check if drive is connected. if it not its ok we still get the msg.
                    HandleSyncPointUnmapped(msg.OriginalSyncPoint);
                });

            serviceLocator.Sync.SyncPointDeleted.Subscribe(this.serviceLocator.IO.Fiber.WithMessage(Strings.SyncPointDeletedFiberMessage), msg =>{
                //don't bother to check if drive is connected. if it not its ok we still get the msg.
                HandleSyncPointUnmapped(msg.OriginalSyncPoint);
            });

        }
        #endregion Initialize

        #region ISyncDataCacheProvider Members
        /// <summary>
        /// Committed view, returned to every thread other than the IO thread.
        /// </summary>
        IReadableCache readableCache;
        /// <summary>
        /// Builds the committed view from the database, points both views at it, and fills the two
        /// indexes. The started event is published only after the views are set, so subscribers can
        /// read right away.
        /// </summary>
        public void StartState()
        {
            modifiedReadableCache = readableCache = serviceLocator.Cache.ConstructReadableCacheFromDatabase(out indexedTrackedFolders, out indexedTrackedFiles);

            serviceLocator.Cache.SyncDataCacheStarted.Publish(null);
        }

        /// <summary>
        /// True once StartState has set the IO-thread view.
        /// </summary>
        public bool IsStarted
        {
            get { return modifiedReadableCache != null; }
        }

        /// <summary>
        /// View for the IO thread. During a modification it is the modifier itself, so IO-thread
        /// reads see changes that are not yet committed. Otherwise it is the same object as
        /// readableCache.
        /// </summary>
        IReadableCache modifiedReadableCache;
        private IReadableCache ReadableCacheForThread
        {
            get
            {
                // Only the IO thread sees the view in progress; all other threads get the
                // committed one.
                if (Thread.CurrentThread.ManagedThreadId == serviceLocator.IO.Thread.ManagedThreadId)
                    return modifiedReadableCache;

                return readableCache;
            }
        }

        public bool IsAnyFileCantUpload { get { return ReadableCacheForThread.IsAnyFileCantUpload; } }

        public bool IsCacheInitialized
        {
            get { return ReadableCacheForThread != null; }
        }

        /// <summary>
        /// Finds the sync point whose path contains the given path and looks the file up under that
        /// sync point's id. A path outside every sync point gives false and a null file.
        /// </summary>
        public bool TryGetFile(SyncPath syncPath, out TrackedFile trackedFile)
        {
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint != null)
                return ReadableCacheForThread.TryGetFile(syncPoint.Id, syncPath, out trackedFile); 

            trackedFile = null;
            return false;
        }

        /// <summary>
        /// Skips the path-to-sync-point lookup and uses the given sync point. A null sync point
        /// gives false.
        /// </summary>
        public bool TryGetFile(SyncPoint ancestor, SyncPath syncPath, out TrackedFile trackedFile)
        {
            if (ancestor != null)
                return ReadableCacheForThread.TryGetFile(ancestor.Id, syncPath, out trackedFile);

            trackedFile = null;
            return false;
        }

        public TrackedFile GetFile(SyncPath syncPath)
        {
            TrackedFile trackedFile;

            if (TryGetFile(syncPath, out trackedFile))
                return trackedFile;

            throw new PathNotFoundException(syncPath);
        }

        public TrackedFile GetFile(SyncPoint syncPoint, SyncPath syncPath)
        {
            TrackedFile trackedFile;

            if (TryGetFile(syncPoint, syncPath, out trackedFile))
                return trackedFile;

            throw new PathNotFoundException(syncPath);
        }

        /// <summary>
        /// A folder counts as unchanged only when its sync point still exists, the cache still has
        /// a folder at the same path, and that folder's SyncDirState matches. No other field is
        /// compared.
        /// </summary>
        public bool IsUnchanged(TrackedFolder trackedFolder)
        {
            SyncPoint syncPoint;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFolder.SyncPointId, out syncPoint))
                return false;

            TrackedFolder modified;
            return ReadableCacheForThread.TryGetDirectory(syncPoint.Id, trackedFolder.SyncPath, out modified) && modified.SyncDirState == trackedFolder.SyncDirState;
        }

        public bool IsUnchanged(TrackedFile trackedFile)
        {
            IEnumerable<string> dummy;
            return IsUnchanged(trackedFile, out dummy);
        }

        /// <summary>
        /// Compares the caller's copy of a file with the current cached one. It returns false with
        /// a reason when the sync point is unknown, the sync point is not mapped, or the path is no
        /// longer cached. When the file is found, all five fields must match. On a mismatch each
        /// differing field adds one formatted reason, so a file with a new hash and a new length
        /// yields two reasons. On a match the shared empty array is returned.
        /// </summary>
        public bool IsUnchanged(TrackedFile trackedFile, out IEnumerable<string> reasons)
        {
            SyncPoint syncPoint;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint))
            {
                reasons = new[] { string.Format(Strings.SyncPointNotFound, trackedFile.SyncPointId) };
                return false;
            }
            if (!syncPoint.State.IsMapped())
            {
                reasons = new[]
                    {
                        string.Format(
                            Strings.SyncPointNotMapped,
                            syncPoint.Name,
                            syncPoint.Id),
                    };
                return false;
            }

            TrackedFile modified;
            if (ReadableCacheForThread.TryGetFile(syncPoint.Id, trackedFile.SyncPath, out modified))
            {
                // Comparing the Id as well as the path catches a file that was replaced by a new
                // record at the same path.
                var result =
                    modified.Hash == trackedFile.Hash &&
                    modified.Length == trackedFile.Length &&
                    modified.LastWriteTimeUtc == trackedFile.LastWriteTimeUtc &&
                    modified.SyncState == trackedFile.SyncState &&
                    modified.Id == trackedFile.Id; //fails when file was deleted and a new one created with the same sync path

                if (!result)
                {
                    var l = new List<string>();
                    reasons = l;
                    if (modified.Hash != trackedFile.Hash)
                        l.Add(string.Format(Strings.ModifiedHashDifferentThanDatabase, trackedFile.Hash, modified.Hash));

                    if (modified.Length != trackedFile.Length)
                        l.Add(string.Format(Strings.ModifiedLengthDifferentThanDatabase, trackedFile.Length, modified.Length));

                    if (modified.LastWriteTimeUtc != trackedFile.LastWriteTimeUtc)
                        l.Add(string.Format(Strings.ModifiedLastWriteTimeUtcDifferentThanDatabase, trackedFile.LastWriteTimeUtc, modified.LastWriteTimeUtc));

                    if (modified.SyncState != trackedFile.SyncState)
                        l.Add(string.Format(Strings.ModifiedSyncStateDifferentThanDatabase, trackedFile.SyncState, modified.SyncState));

                    if (modified.Id != trackedFile.Id)
                    {
                        l.Add(string.Format(Strings.ModifiedIsDifferentThanDatabase, trackedFile.Id, modified.Id)); //fails when file was deleted and a new one created with the same sync path
                    }
                }
                else 
                    reasons = noReasons;
                
                return result;
            }

            reasons = new[] { Strings.ModifiedNotFoundInDatabase };
            return false;
        }

        public TrackedFolder GetDirectory(SyncPath syncPath)
        {
            TrackedFolder trackedFolder;

            if (TryGetDirectory(syncPath, out trackedFolder))
                return trackedFolder;

            throw new PathNotFoundException(syncPath);
        }

        /// <summary>
        /// Unlike the path-only overload, a null sync point throws PathNotFoundException instead of
        /// being resolved from the path.
        /// </summary>
        public TrackedFolder GetDirectory(SyncPoint syncPoint, SyncPath syncPath)
        {
            if (syncPoint == null)
                throw new PathNotFoundException(syncPath);

            TrackedFolder trackedFolder;

            if (ReadableCacheForThread.TryGetDirectory(syncPoint.Id, syncPath, out trackedFolder))
                return trackedFolder;

            throw new PathNotFoundException(syncPath);
        }

        public IEnumerable<TrackedFolder> GetMovedInCloudFolders(bool areMovedInCloud)
        {
            return ReadableCacheForThread.GetMovedInCloudFolders(areMovedInCloud);
        }

        public IEnumerable<TrackedFile> GetMovedInCloudFiles(bool areMovedInCloud)
        {
            return ReadableCacheForThread.GetMovedInCloudFiles(areMovedInCloud);
        }

        public bool TryGetDirectory(SyncPath syncPath, out TrackedFolder trackedFolder)
        {
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint != null)
                return ReadableCacheForThread.TryGetDirectory(syncPoint.Id, syncPath, out trackedFolder);

            trackedFolder = null;
            return false;
        }

        public bool TryGetDirectory(SyncPoint ancestor, SyncPath syncPath, out TrackedFolder trackedFolder)
        {
            if (ancestor != null)
                return ReadableCacheForThread.TryGetDirectory(ancestor.Id, syncPath, out trackedFolder);

            trackedFolder = null;
            return false;
        }

        /// <summary>
        /// Non-null only while a top-level ModifySyncData call is running. Nested calls use it to
        /// join the outer modification.
        /// </summary>
        private ISyncDataCacheModifier syncDataCacheModifier;
        /// <summary>
        /// Runs the callback against a modifier. A caller other than the IO thread is rejected, but
        /// only when an IO thread is set. A nested call joins the modifier already in use, so its
        /// changes commit or fail with the outer call. A top-level call builds a new modifier, runs
        /// the callback, and then runs the action that finishes the modification.
        /// </summary>
        public void ModifySyncData(Action<ISyncDataCacheModifier> callback)
        {
            if (
                    serviceLocator.IO.Thread != null &&
                    serviceLocator.IO.Thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
            {
                throw new NotIOThreadException();
            }

            // A null modifier means this is the outermost call. The else branch reuses the running
            // modifier without any rollback handling of its own, so exceptions go up to the outer
            // call.
            if (syncDataCacheModifier == null)
            {
                IO.IDataStoreModifier dataStoreModifier = null;
                try
                {
                    Action afterModificationAction;
                    // The lambda lets the modifier install the cache it produces into both views.
                    // The using block disposes the modifier on every path out of the block,
                    // including the rethrows.
                    using (syncDataCacheModifier = serviceLocator.Cache.ConstructSyncDataCacheModifier(indexedTrackedFolders, indexedTrackedFiles, readableCache.NewestEventIds, rc =>
                                                                                                         {
                                                                                                             readableCache = modifiedReadableCache = rc;
                                                                                                         }, out afterModificationAction, out dataStoreModifier))
                    {
                        // From here on, IO-thread reads go through the modifier and see the
                        // changes in progress.
                        modifiedReadableCache = syncDataCacheModifier;

                        try
                        {
                            callback(syncDataCacheModifier);
                        }
                        catch (Exception ex)
                        {
                            log.Error(Strings.SyncDataCacheModificationRolledbackFromMemory, ex);
                            // The committed view was never replaced, so pointing the IO-thread
                            // view back at it throws away the changes in memory.
                            modifiedReadableCache = readableCache; //roll back from memory

                            throw;
                        }

                        try
                        {
                            afterModificationAction();
                        }
                        catch (SyncDataCacheModifier.AfterDataStoreCommitException)
                        {
                            // This failure comes after the data store has committed, so the old
                            // committed view cannot be trusted. Both views and the indexes are
                            // rebuilt from the database, and the exception is not rethrown.
                            readableCache = modifiedReadableCache = serviceLocator.Cache.ConstructReadableCacheFromDatabase(out indexedTrackedFolders, out indexedTrackedFiles);
                            serviceLocator.Cache.SyncDataCacheRestoredFromDatabase.Publish(this);
                            log.Warn(Strings.SyncDataCacheRestoredFromDatabase);
                        }
                        catch (Exception)
                        {
                            // Any other failure while finishing is handled like a callback
                            // failure: the IO-thread view goes back to the committed one and the
                            // exception is rethrown.
                            modifiedReadableCache = readableCache; //roll back from memory

                            throw;
                        }
                    }
                }
                finally
                {
                    // Cleared on every exit path so the next call starts a new modification
                    // instead of joining a finished one.
                    syncDataCacheModifier = null;

                    // Records this modification's database time, drops entries older than five
                    // seconds, and adds up the rest. Example: three modifications within the
                    // window spending 1.5 s, 1.2 s and 0.9 s add up to 3.6 s. That is above about
                    // 3.33 s, so a warning is logged with 72 percent and the current stack trace.
                    // The history is then cleared so the same burst does not warn again.
                    if (dataStoreModifier != null)
                    {
                        var now = serviceLocator.GetUtcNow();
                        commitDurationsByStartTime[now] = dataStoreModifier.TimeInDatabase;

                        var oldestTransactionTime = now - TIME_TO_MONITOR_TRANSACTIONS_DURATIONS;
                        foreach (var oldTimeInDatabase in commitDurationsByStartTime.Keys.Where(k=>k<oldestTransactionTime).ToArray())
                            commitDurationsByStartTime.Remove(oldTimeInDatabase);

                        var sumTimeInDatabase = new TimeSpan(commitDurationsByStartTime.Values.Sum(t=>t.Ticks));
                        if (sumTimeInDatabase > MAX_TIME_IN_TRANSACTIONS)
                        {
                            var pct = 100 * sumTimeInDatabase.TotalMilliseconds / TIME_TO_MONITOR_TRANSACTIONS_DURATIONS.TotalMilliseconds;
                            var stackTrace = Environment.StackTrace.Replace("bool System.RuntimeMethodHandle._InvokeMethodFast", "InvokeMethodFast");
                            log.Warn(string.Format(Strings.LongTransactionsDetected, sumTimeInDatabase.TotalSeconds, TIME_TO_MONITOR_TRANSACTIONS_DURATIONS.TotalSeconds, pct, stackTrace));
                            commitDurationsByStartTime.Clear();
                        }
                    }
                }
            }
            else
            {
                callback(syncDataCacheModifier);
            }
        }

        /// <summary>
        /// Carries the path that the message was formatted from. The constructor is internal, so
        /// code outside the assembly cannot create one.
        /// </summary>
        public class NotInSyncPointException : ArgumentException
        {
            private readonly SyncPath syncPath;
            internal NotInSyncPointException(SyncPath syncPath) : base(string.Format(Strings.NotInSyncPointException, syncPath))
            {
                this.syncPath = syncPath;
            }
            public SyncPath SyncPath
            {
                get { return syncPath; }
            }
        }

        /// <summary>
        /// Its message names the sync point's path, name and id.
        /// </summary>
        public class CantDeleteRootFolderInSyncPointException : ArgumentException
        {
            private readonly SyncPoint syncPoint;
            internal CantDeleteRootFolderInSyncPointException(SyncPoint syncPoint) : base(string.Format(Strings.RootFoldersMayNotBeDeletedException, syncPoint.SyncPath, syncPoint.Name, syncPoint.Id))
            {
                this.syncPoint = syncPoint;
            }
            public SyncPoint SyncPoint
            {
                get { return syncPoint; }
            }
        }

        public class DuplicatePathException : ArgumentException
        {
            private readonly SyncPath syncPath;
            internal DuplicatePathException(SyncPath syncPath) : base(string.Format(Strings.DuplicatePathException, syncPath))
            {
                this.syncPath = syncPath;
            }
            public SyncPath SyncPath
            {
                get { return syncPath; }
            }
        }

        #region BatchModifySyncData
        /// <summary>
        /// Default wait before a queued batch runs, used when no delay is given and when a failed
        /// batch reschedules work that was left waiting.
        /// </summary>
        public static readonly TimeSpan DEFAULT_BATCH_MODIFY_SYNC_DATA_DELAY = TimeSpan.FromMilliseconds(200);

        object batchModifySyncData_Sync = new object();
        ConcurrentQueue<QueuedCallback> batchModifySyncData_QueuedCallbacks = new ConcurrentQueue<QueuedCallback>();
        /// <summary>
        /// MaxValue means no run is scheduled, so any new request is earlier and sets up a timer.
        /// </summary>
        DateTime batchModifySyncData_NextRun = DateTime.MaxValue;
        ITimerControl batchModifySyncData_TimerControl = null;

        /// <summary>
        /// Work item shared between the caller and the IO fiber. The fiber writes exception before
        /// pulsing. pulseMe marks a caller that is blocked in Monitor.Wait on this object.
        /// </summary>
        private class QueuedCallback
        {
            public Action<ISyncDataCacheModifier> callback;
            public Exception exception;
            public bool pulseMe;
            public bool isComplete;
        }

        /// <summary>
        /// Blocking form. On the IO thread the callback is queued and the whole queue runs at once,
        /// so it does not wait on itself. On any other thread the caller is blocked until the fiber
        /// has run its callback. A failure in the callback is rethrown here.
        /// </summary>
        public void BatchModifySyncData(Action<ISyncDataCacheModifier> callback, TimeSpan? delay = null)
        {
            serviceLocator.IO.Fiber.ThrowIfNotBlock();

            var isRunningInIOThread = Thread.CurrentThread.ManagedThreadId == serviceLocator.IO.Thread.ManagedThreadId;

            var queuedCallback = new QueuedCallback() { callback = callback, pulseMe = true, };

            if (isRunningInIOThread)
            {
                batchModifySyncData_QueuedCallbacks.Enqueue(queuedCallback);

                BatchModifySyncData_OnIOFiber();
            }
            else
            {
                // The lock on the item is held from queueing until Monitor.Wait releases it. The
                // fiber's Pulse needs the same lock, so it cannot fire before the caller is
                // waiting.
                lock (queuedCallback)
                {
                    BatchModifySyncData(queuedCallback, delay);

                    Monitor.Wait(queuedCallback);
                }
            }

            // The stored exception is rethrown as is, so the caller sees the same exception
            // object.
            if (queuedCallback.exception != null)
                throw queuedCallback.exception; //the exception happened in ModifySyncData so it wont get logged any further up the call stack.
        }

        /// <summary>
        /// Fire-and-forget form. Nothing waits and no thread is woken. A failure is only stored on
        /// the item and logged by the batch run.
        /// </summary>
        public void BatchModifySyncData_Async(Action<ISyncDataCacheModifier> callback, TimeSpan? delay = null)
        {
            var queuedCallback = new QueuedCallback() { callback = callback, pulseMe = false, };

            BatchModifySyncData(queuedCallback, delay);
        }

        /// <summary>
        /// Queues the item and makes sure a run is due no later than now plus the delay. A later
        /// delay never postpones a run already scheduled. For example, with a run due at t+200 ms,
        /// a 1 s request at t+50 ms gives t+1050 ms. That is later, so no new timer is set and the
        /// item runs in the earlier batch. A shorter delay cancels the timer and schedules an
        /// earlier run.
        /// </summary>
        private void BatchModifySyncData(QueuedCallback queuedCallback, TimeSpan? delayArg = null)
        {
            var delay = delayArg ?? DEFAULT_BATCH_MODIFY_SYNC_DATA_DELAY;

            lock (batchModifySyncData_Sync)
            {
                batchModifySyncData_QueuedCallbacks.Enqueue(queuedCallback);

                var nextRun = serviceLocator.GetUtcNow() + delay;
                if (nextRun < batchModifySyncData_NextRun)
                {
                    batchModifySyncData_NextRun = nextRun;

                    if (batchModifySyncData_TimerControl != null)
                        batchModifySyncData_TimerControl.Cancel();

                    batchModifySyncData_TimerControl = serviceLocator.IO.Fiber.WithMessage(Strings.BatchModifySyncDataFiberMessage).Schedule(BatchModifySyncData_OnIOFiber, delay);
                }
            }
        }

        /// <summary>
        /// Runs on the IO fiber, either from the timer or directly from the blocking form on the IO
        /// thread. It resets the schedule and then runs every queued callback inside one
        /// modification.
        /// </summary>
        private void BatchModifySyncData_OnIOFiber()
        {
            lock (batchModifySyncData_Sync)
            {
                // Clearing the schedule before running lets callbacks queued during the run set up
                // a new timer.
                if (batchModifySyncData_TimerControl != null)
                    batchModifySyncData_TimerControl.Cancel();

                batchModifySyncData_NextRun = DateTime.MaxValue;

                // Returning with an empty queue is safe because no caller is waiting on an item
                // that is not queued.
                if (batchModifySyncData_QueuedCallbacks.Count == 0)
                    return;
            }

            var runQueuedCallbacks = new List<QueuedCallback>(batchModifySyncData_QueuedCallbacks.Count * 2);
            try
            {
                // The loop dequeues until the queue is empty, so items added while the batch runs
                // join this batch too. Each item is recorded before its callback runs, so a
                // failing item is still retried and woken.
                ModifySyncData(syncDataCacheModifier =>
                    {
                        QueuedCallback queuedCallback;
                        while (batchModifySyncData_QueuedCallbacks.TryDequeue(out queuedCallback))
                        {
                            runQueuedCallbacks.Add(queuedCallback);
                            queuedCallback.callback(syncDataCacheModifier);
                        }
                    });
            }
            catch (Exception ex)
            {
                log.Error(Strings.BatchModifySyncDataFailed, ex);

                // The failed batch was rolled back as a whole. Each callback is then run again in
                // its own modification, so only the callback that still fails keeps an exception
                // and the others' changes are committed.
                foreach (var queuedCallback in runQueuedCallbacks)
                {
                    try
                    {
                        ModifySyncData(queuedCallback.callback);
                    }
                    catch (Exception ex2)
                    {
                        queuedCallback.exception = ex2;
                    }
                }

                lock (batchModifySyncData_Sync)
                {
                    var nextRun = serviceLocator.GetUtcNow() + DEFAULT_BATCH_MODIFY_SYNC_DATA_DELAY;
                    // Reschedules only when items are still queued and no earlier run is pending.
                    if (!batchModifySyncData_QueuedCallbacks.IsEmpty && nextRun < batchModifySyncData_NextRun)
                    {
                        batchModifySyncData_NextRun = nextRun;

                        if (batchModifySyncData_TimerControl != null)
                            batchModifySyncData_TimerControl.Cancel();

                        batchModifySyncData_TimerControl = serviceLocator.IO.Fiber.WithMessage(Strings.BatchModifySyncDataFiberMessage).Schedule(BatchModifySyncData_OnIOFiber, DEFAULT_BATCH_MODIFY_SYNC_DATA_DELAY);
                    }
                }
            }

            // Wakes only blocking callers. This happens after both the batch and any single
            // retries, so an exception is already stored before the caller resumes.
            foreach (var queuedCallback in runQueuedCallbacks.Where(q => q.pulseMe))
                lock (queuedCallback)
                    Monitor.Pulse(queuedCallback);
        }
        #endregion BatchModifySyncData

        public IReadOnlyCollection<TrackedFile> AllTrackedFiles
        {
            get { return ReadableCacheForThread.AllTrackedFiles; }
        }

        public IReadOnlyCollection<TrackedFolder> AllTrackedFolders
        {
            get { return ReadableCacheForThread.AllTrackedFolders; }
        }

        public IEnumerable<TrackedFile> AllTrackedFilesInSyncPoint(SyncPointId syncPointId)
        {
            return ReadableCacheForThread.AllTrackedFilesInSyncPoint(syncPointId);
        }

        public int AllTrackedFilesCountInSyncPoint(SyncPointId syncPointId)
        {
            return ReadableCacheForThread.AllTrackedFilesCountInSyncPoint(syncPointId);
        }
        
        public IEnumerable<TrackedFolder> AllTrackedFoldersInSyncPoint(SyncPointId syncPointId)
        {
            return ReadableCacheForThread.AllTrackedFoldersInSyncPoint(syncPointId);
        }

        public int AllTrackedFoldersCountInSyncPoint(SyncPointId syncPointId)
        {
            return ReadableCacheForThread.AllTrackedFoldersCountInSyncPoint(syncPointId);
        }

        #endregion ISyncDataCacheProvider Members

        #region IDataStoreProvider
        /// <summary>
        /// Records the sync point's newest event id and adds its root folder through the caller's
        /// modifier. A sync point that already existed is also marked for metadata recovery: for a
        /// drive sync point with metadata streaming on, the root folder is saved with the
        /// NativeSDKAccessRequired reason. Otherwise the verifier's recovery runs at once with the
        /// MapSyncPoint reason.
        /// </summary>
        public void HandleSyncPointMapped(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, long newestEventId, bool isNewSyncPoint)
        {
            syncDataCacheModifier.SetNewestEventId(syncPoint.Id, newestEventId);

            var syncPointRootFolder = syncDataCacheModifier.AddRootFolderForSyncPoint(syncPoint);

            if (!isNewSyncPoint) //new ones are insured to be OK and definetly not yet loaded in drive. waste of time and power
            {
                if (serviceLocator.MetaData.MetaDataStreamingController.IsEnabled && syncPoint.State.IsDrive())
                {
                    syncDataCacheModifier.UpdateRecord(syncPointRootFolder.Set(metaDataRecoveryReason: MetaDataRecoveryReason.NativeSDKAccessRequired));
                }
                else
                {
                    serviceLocator.MetaData.MetaDataVerifierController.Recover(MetaDataRecoveryReason.MapSyncPoint, syncPointRootFolder, syncDataCacheModifier);    
                }
            }
        }

        /// <summary>
        /// Runs as its own modification. For a sync point mapped in the drive, every tracked file
        /// and folder is removed from the drive cache before the root folder is removed. The lists
        /// are read through the IO-thread view, so earlier removals in the same modification are
        /// visible.
        /// </summary>
        private void HandleSyncPointUnmapped(SyncPoint originalSyncPoint)
        {
            ModifySyncData(syncDataCacheModifier =>
                {
                    if (originalSyncPoint.State == SyncPointState.MappedInDrive)
                    {
                        foreach (var trackedFile in AllTrackedFilesInSyncPoint(originalSyncPoint.Id))
                            serviceLocator.Drive.DriveCacheManager.RemoveFromCache(syncDataCacheModifier, trackedFile, false);

                        foreach (var trackedFolder in AllTrackedFoldersInSyncPoint(originalSyncPoint.Id))
                            serviceLocator.Drive.DriveCacheManager.RemoveFromCache(syncDataCacheModifier, trackedFolder);
                    }

                    syncDataCacheModifier.RemoveRootFolderForSyncPoint(originalSyncPoint);
                });
        }
        #endregion IDataStoreProvider

        public bool TryGetById(long id, out TrackedFile trackedFile)
        {
            return ReadableCacheForThread.TryGetById(id, out trackedFile);
        }

        public bool TryGetById(long id, out TrackedFolder trackedFolder)
        {
            return ReadableCacheForThread.TryGetById(id, out trackedFolder);   
        }

        public bool TryGetByCloudId(SyncPointId syncPointId, long cloudFolderId, out TrackedFolder trackedFolder)
        {
            return ReadableCacheForThread.TryGetByCloudId(syncPointId, cloudFolderId, out trackedFolder);   
        }

        public bool TryGetByCloudId(SyncPointId syncPointId, long cloudFileId, out TrackedFile trackedFile)
        {
            return ReadableCacheForThread.TryGetByCloudId(syncPointId, cloudFileId, out trackedFile);
        }

        public bool TryRefresh(ref TrackedFolder trackedFolder)
        {
            return ReadableCacheForThread.TryRefresh(ref trackedFolder);
        }

        public bool TryRefresh(ref TrackedFile trackedFile)
        {
            return ReadableCacheForThread.TryRefresh(ref trackedFile);
        }

        public IEnumerable<TrackedFile> GetFilesInFolder(long parentId)
        {
            return ReadableCacheForThread.GetFilesInFolder(parentId);
        }

        public IEnumerable<TrackedFile> GetFilesWhereShouldDownload(bool shouldDownload)
        {
            return ReadableCacheForThread.GetFilesWhereShouldDownload(shouldDownload);
        }

        public IEnumerable<TrackedFile> GetFilesWhereActive(params ActiveState[] activeStates)
        {
            return ReadableCacheForThread.GetFilesWhereActive(activeStates);
        }

        public IEnumerable<TrackedFile> GetFilesWithDanglingPartFile(bool hasDanglingPartFile = true)
        {
            return ReadableCacheForThread.GetFilesWithDanglingPartFile(hasDanglingPartFile);
        }

        public IEnumerable<TrackedFolder> GetSubDirectoriesInFolder(long parentId)
        {
            return ReadableCacheForThread.GetSubDirectoriesInFolder(parentId);
        }

        public IEnumerable<TrackedFolder> GetFoldersByMetaDataRecoveryReason(MetaDataRecoveryReason? metaDataRecoveryReason)
        {
            return ReadableCacheForThread.GetFoldersByMetaDataRecoveryReason(metaDataRecoveryReason);
        }

        public IEnumerable<TrackedFile> GetFilesBySyncState(params SyncState[] state)
        {
            return ReadableCacheForThread.GetFilesBySyncState(state);
        }

        public IEnumerable<TrackedFile> GetFilesByCloudHash(Sha256Hash? hash)
        {
            return ReadableCacheForThread.GetFilesByCloudHash(hash);
        }
        
        public IEnumerable<TrackedFolder> GetFoldersBySyncDirState(params SyncDirState[] syncDirState)
        {
            return ReadableCacheForThread.GetFoldersBySyncDirState(syncDirState);
        }

        public IEnumerable<TrackedFolder> GetFoldersWhereActive(params ActiveState[] activeStates)
        {
            return ReadableCacheForThread.GetFoldersWhereActive(activeStates);
        }

        public IEnumerable<TrackedFolder> GetFoldersByFavorite(params Favorite[] favoriteStates)
        {
            return ReadableCacheForThread.GetFoldersByFavorite(favoriteStates);
        }

        public IEnumerable<TrackedFile> GetFilesByFavorite(params Favorite[] favoriteStates)
        {
            return ReadableCacheForThread.GetFilesByFavorite(favoriteStates);
        }

        public int GetFoldersCountByFavorite(params Favorite[] favoriteStates)
        {
            return ReadableCacheForThread.GetFoldersCountByFavorite(favoriteStates);
        }

        public int GetFilesCountByFavorite(params Favorite[] favoriteStates)
        {
            return ReadableCacheForThread.GetFilesCountByFavorite(favoriteStates);
        }

        /// <summary>
        /// Walks the folder's subfolders through Flatten and collects the files of each folder
        /// reached. It stops at the first file whose state is only in the cloud. A null folder
        /// throws.
        /// </summary>
        public bool IsTrackedFolderContainsCloudFiles(TrackedFolder trackedFolder)
        {
            if (trackedFolder == null)
                throw new ArgumentNullException(Strings.AssertTrackedFolder);

            return trackedFolder
                .Flatten(cf => GetSubDirectoriesInFolder(cf.Id))
                .SelectMany(dir => GetFilesInFolder(dir.Id))
                .Any(f => f.SyncState.IsOnlyInCloud());
        }

        public IEnumerable<TrackedFile> GetFilesWithLock()
        {
            return ReadableCacheForThread.GetFilesWithLock();
        }

        /// <summary>
        /// Rebuilds the path an item had before it moved by appending its old name to the current
        /// path of its old parent folder. It returns null when either old value is missing or the
        /// old parent is no longer cached.
        /// </summary>
        public SyncPath GetOriginalSyncPath(TrackedItem trackedItem)
        {
            if (trackedItem == null)
                throw new ArgumentNullException(Strings.TrackedItemCantBeNull);

            TrackedFolder original = null;
            if (trackedItem.OldParentId != null && !string.IsNullOrEmpty(trackedItem.OldName))
            {
                if (TryGetById(trackedItem.OldParentId.Value, out original))
                {
                    return original.SyncPath.Append(trackedItem.OldName);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the newest event id from the current view. It is false for a sync point with no
        /// recorded id, such as one that has not been mapped.
        /// </summary>
        public bool TryGetNewestEventId(SyncPointId syncPointId, out long newestEventId)
        {
            return ReadableCacheForThread.NewestEventIds.TryGetValue(syncPointId, out newestEventId);
        }
    }
}
