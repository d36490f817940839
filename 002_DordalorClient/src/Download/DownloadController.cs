/*
 * Maintains the client's queue of files to download and runs a small pool of download threads that
 * drain it. Events from the service locator (new cloud items, deletes, exclusions, favorites,
 * in-use changes, completed or failed downloads, mapping changes) are moved onto the IO fiber,
 * many of them through a batched channel into UpdateDownloadList. That method refreshes each file
 * from the sync data cache, decides whether to queue it, skip it or record it as an error, then
 * rebuilds the sorted snapshot arrays and starts threads. Most bookkeeping lives in State behind a
 * reader/writer lock, while DownloadQueue and CurrentDownloads expose arrays that are replaced
 * rather than mutated. Each download thread claims the first unclaimed queued file under the fiber
 * lock and hands the transfer to the executor; completions and errors come back as events that
 * remove the file and, for errors, schedule a retry with exponential backoff.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.Collections;
using Dordalor.Client.Drive;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.IO;
using SyncState = Dordalor.Client.Cache.SyncState;
using Dordalor.Client.OS;
using Dordalor.Client.Properties;
using Dordalor.Client.Resources;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Download
{
    /// <summary>
    /// Nothing works until Initialize supplies the service locator, because almost every method
    /// reaches other services through it.
    /// </summary>
    public class DownloadController : IDownloadController, IInitializable
    {
        /// <summary>
        /// Assigned once in Initialize and read by every handler after that.
        /// </summary>
        private ServiceLocator serviceLocator;
        private static readonly ILog log =
            LogManager.GetLogger(typeof (DownloadController));

        /// <summary>
        /// Batching window for local open and close notifications: those arriving within 200 ms
        /// reach FilesInUseChanged together as one list.
        /// </summary>
        private static readonly TimeSpan FILE_OPENED_CLOSED_NAGLE_DELAY = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Base backoff for a failed download; HandleDownloadError doubles it for each earlier
        /// consecutive failure (30 s, 60 s, 120 s, ...). It is copied into minDelayOnDownloadError,
        /// which the MinDelayOnDownloadError property can override.
        /// </summary>
        private static readonly TimeSpan MIN_DELAY_ON_DOWNLOAD_ERROR = TimeSpan.FromMinutes(.5);

        /// <summary>
        /// Cap on that backoff, used when the registry value MaxDelayOnDownloadErrorInSeconds is
        /// zero. With the 30 s base the cap is reached on the sixth consecutive failure, because 30
        /// × 2^5 = 960 s.
        /// </summary>
        public static readonly TimeSpan MAX_DELAY_ON_DOWNLOAD_ERROR = TimeSpan.FromMinutes(16);

        /// <summary>
        /// Cap used instead when the failed file is open locally; such a file only gets a scheduled
        /// retry when its favorite state is Inherited.
        /// </summary>
        private static readonly TimeSpan MAX_DELAY_ON_IN_USE_DOWNLOAD_ERROR = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Base backoff for a file that is open locally, and also the fixed wait HandleFileClosed
        /// uses. Doubling gives 5, 10, 20, 40 and 80 s, then the 120 s cap.
        /// </summary>
        private static readonly TimeSpan MIN_DELAY_ON_IN_USE_DOWNLOAD_ERROR = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Size of the thread pool. Initialize queues one thread name per thread, and the number of
        /// free names is what limits how many threads StartDownloadThreads starts.
        /// </summary>
        public int NumDownloadThreads { get; set; } = 4;

        /// <summary>
        /// 3,145,728 bytes (3 MiB). The small-file thread only takes files up to this size, and the
        /// last free thread slot is only used when some queued file is smaller than this.
        /// </summary>
        public long LargestFileToDownloadOnSmallFileThread { get; set; } = 3145728L;

        /// <summary>
        /// Batching window for updateDownloadListChannel: all messages published within one second
        /// reach UpdateDownloadList in a single call.
        /// </summary>
        public static readonly TimeSpan UPDATE_DOWNLOAD_LIST_DELAY = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Batching window for completion events, so HandleFilesDownloaded recalculates the queue
        /// once per batch rather than once per file.
        /// </summary>
        public static readonly TimeSpan PROCESS_DOWNLOAD_COMPLETE_INTERVAL = TimeSpan.FromSeconds(.5);

        /// <summary>
        /// Time budget for one pass of the per-file UpdateDownloadList when canRetryOnTimeOut is
        /// set. Files not reached in time are rescheduled after this same delay, so the IO fiber is
        /// not held for a long list.
        /// </summary>
        internal static readonly TimeSpan MAX_UPDATE_DOWNLOAD_LIST_TIME = TimeSpan.FromSeconds(1);

        public static readonly TimeSpan DISKFULL_WAIT_BEFORE_FETCHING_DOWNLOAD_LIST = TimeSpan.FromMinutes(15);

        /// <summary>
        /// 500 × 1024 = 512,000 bytes.
        /// </summary>
        public const long MINIMUM_FREE_DISK_SPACE_NEEDED_FOR_DOWNLOAD = 500*1024;

        /// <summary>
        /// Set by the application's Exiting event; each download thread checks it before claiming
        /// another file and stops looping once it is set.
        /// </summary>
        private bool applicationExiting;

        /// <summary>
        /// The download thread that took the last free name. RunNextDownload limits it to small
        /// files, and the cleanup in RunDownloadThread clears this field when that thread ends.
        /// </summary>
        private Thread smallFileThread;

        /// <summary>
        /// Non-null while a resume of the threads is pending, either waiting for a storage endpoint
        /// or for disk space. CanDownload refuses while it is set, so repeated checks don't stack
        /// up more timers.
        /// </summary>
        private ITimerControl scheduledStartDownloadThreads;

        /// <summary>
        /// Carries newly available downloads to UpdateDownloadList. Initialize subscribes it in
        /// batches on the IO fiber, so producers on any thread can publish to it without touching
        /// State.
        /// </summary>
        private readonly Channel<DownloadsAvailableMessage> updateDownloadListChannel =
            new Channel<DownloadsAvailableMessage>();

        private readonly State state = new State();

        /// <summary>
        /// Pairs a queued file with whether a local process has it open. The flag is computed once
        /// per RecalculateDownloadQueue, so the comparer does not query the in-use tracker on every
        /// comparison.
        /// </summary>
        private struct DownloadListItem
        {
            public DownloadListItem(TrackedFile trackedFile, bool isFileInUse)
            {
                if (null == trackedFile)
                {
                    throw new ArgumentNullException(Strings.LOG_CANT_BE_NULL_PLACEHOLDER);
                }

                TrackedFile = trackedFile;
                IsFileInUse = isFileInUse;
            }

            public TrackedFile TrackedFile { get; private set; }

            public bool IsFileInUse { get; private set; }
        }

        /// <summary>
        /// Orders the download queue
        /// </summary>
        private class TrackedFileComparerForDownloadListOrder : IComparer<DownloadListItem>
        {
            /// <summary>
            /// A negative result puts x first. Criteria 1 to 3 return int.MinValue or int.MaxValue
            /// instead of -1 or 1; only the sign matters to the sort. Example: an open 10 MB file
            /// still sorts ahead of an empty file that is not open, because the in-use test runs
            /// first.
            /// </summary>
            public int Compare(DownloadListItem x, DownloadListItem y)
            {
                // 1. Files in use sort ahead of files that are not in use
                bool xIsFileInUse = x.IsFileInUse;
                bool yIsFileInUse = y.IsFileInUse;

                if (xIsFileInUse != yIsFileInUse)
                {
                    return xIsFileInUse ? int.MinValue : int.MaxValue;
                }

                // 2. Empty files sort ahead of non-empty files
                var xIsEmpty = x.TrackedFile.CloudLength == 0;
                var yIsEmpty = y.TrackedFile.CloudLength == 0;

                // A null CloudLength is not equal to 0, so a file of unknown length counts as
                // non-empty here, although step 5 sorts it as length 0.
                if (xIsEmpty != yIsEmpty)
                {
                    return xIsEmpty ? int.MinValue : int.MaxValue;
                }

                // 3. Retried in-use downloads whose file is no longer in use sort ahead
                bool xIsInUseDLAndXIsNotInUse = x.TrackedFile.SyncState == SyncState.CanNotDownload &&
                                                x.TrackedFile.CantChangeReason == CantChangeReason.FileInUse &&
                                                x.TrackedFile.DownloadingHash == x.TrackedFile.CloudHash &&
                                                !xIsFileInUse;

                bool yIsInUseDLAndYIsNotInUse = y.TrackedFile.SyncState == SyncState.CanNotDownload &&
                                                y.TrackedFile.CantChangeReason == CantChangeReason.FileInUse &&
                                                y.TrackedFile.DownloadingHash == y.TrackedFile.CloudHash &&
                                                !yIsFileInUse;

                // A file qualifies when it was refused for being in use, its partial download
                // still targets the current cloud hash, and it is no longer open, so its partial
                // file (see CalculateDownloadSize) still belongs to the current version.
                if (xIsInUseDLAndXIsNotInUse != yIsInUseDLAndYIsNotInUse)
                {
                    return xIsInUseDLAndXIsNotInUse ? int.MinValue : int.MaxValue;
                }

                // 4. Most recent cloud write time first; files without a write time come first
                var cloudTimeComparison = (y.TrackedFile.CloudLastWriteTimeUtc ?? DateTime.MaxValue)
                    .CompareTo(x.TrackedFile.CloudLastWriteTimeUtc ?? DateTime.MaxValue);

                // Because y is compared against x the order is newest first; a missing time
                // becomes DateTime.MaxValue and so sorts ahead of every dated file.
                if (cloudTimeComparison != 0)
                {
                    return cloudTimeComparison;
                }

                // 5. Smaller files first
                var cloudLengthComparison =
                    (x.TrackedFile.CloudLength ?? 0L).CompareTo(y.TrackedFile.CloudLength ?? 0L);

                // A null length counts as 0 bytes here, so files of unknown length sort with the
                // smallest ones.
                if (cloudLengthComparison != 0)
                {
                    return cloudLengthComparison;
                }
                else
                {
                    // 6. Tiebreak by id
                    return x.TrackedFile.Id.CompareTo(y.TrackedFile.Id);
                }
            }
        }

        /// <summary>
        /// Sorted snapshot of the queue, rebuilt only by RecalculateDownloadQueue under the write
        /// lock. Readers get either the old or the new array, never one that is half built.
        /// </summary>
        private TrackedFile[] downloadQueueCopy = new TrackedFile[0];

        public IEnumerable<TrackedFile> DownloadQueue
        {
            get
            {
                // The queue is replaced by a new array whenever it changes, so the copy can be iterated
                // without holding any lock.
                return downloadQueueCopy.Enumerate();
            }
        }

        /// <summary>
        /// Checks the live FilesToDownload dictionary under the read lock rather than the snapshot,
        /// so it also sees entries added before the snapshot is next rebuilt.
        /// </summary>
        public bool IsInDownloadQueue(TrackedFile trackedFile)
        {
            var isInDownloadQueue = false;

            state.Read(readState => { isInDownloadQueue = readState.FilesToDownload.ContainsKey(trackedFile.Id); });

            return isInDownloadQueue;
        }

        /// <summary>
        /// Snapshot of the files claimed by a download thread or by a foreground download; it is
        /// replaced whenever an entry is added to or removed from CurrentDownloads.
        /// </summary>
        private TrackedFile[] currentDownloadsCopy = new TrackedFile[0];

        public IEnumerable<TrackedFile> CurrentDownloads
        {
            get { return currentDownloadsCopy.Enumerate(); }
        }

        /// <summary>
        /// Adds the bytes already received for in-flight files to the downloaded total and
        /// subtracts them from the remaining total. Example: 3 MB completed, 10 MB queued and one
        /// transfer at 2 MB reports 5 MB downloaded and 8 MB to go. The count of files to download
        /// is the length of the queue snapshot.
        /// </summary>
        public void GetDownloadStatus(out int numFilesDownloaded, out int numFilesToDownload,
            out long numBytesDownloaded, out long numBytesToDownload)
        {
            var numFilesDownloadedInner = 0;
            var numFilesToDownloadInner = 0;
            var numBytesDownloadedInner = 0L;
            var numBytesToDownloadInner = 0L;

            state.Read(readState =>
            {
                numFilesDownloadedInner = readState.NumFilesDownloaded;
                numFilesToDownloadInner = downloadQueueCopy.Length;
                // Network threads may update positions while this sum runs, because the positions
                // dictionary is not covered by the state lock, so the figure is a point-in-time
                // estimate.
                var bytesInTransit = transmittingDownloadsPositions.Values.Sum(p => p.position);
                numBytesDownloadedInner = readState.NumBytesDownloaded + bytesInTransit;
                numBytesToDownloadInner = readState.NumBytesToDownload - bytesInTransit;
            });

            numFilesDownloaded = numFilesDownloadedInner;
            numFilesToDownload = numFilesToDownloadInner;
            numBytesDownloaded = numBytesDownloadedInner;
            numBytesToDownload = numBytesToDownloadInner;

            // A nonzero byte count with an empty queue means the counters no longer match the
            // queue; the mismatch is only logged, not corrected.
            if (numFilesToDownload == 0 && numBytesToDownload != 0)
            {
                log.WarnFormat(Strings.DOWNLOAD_STATUS_INCONSISTENT_PLACEHOLDER, numFilesToDownload,
                    numBytesToDownload);
            }
        }

        /// <summary>
        /// Queue entry holding the file, the bytes still needed after any partial data (from
        /// CalculateDownloadSize), and the path root used to total the queued bytes per drive.
        /// </summary>
        private class TrackedFileAndBytesToDownload
        {
            public TrackedFile trackedFile;
            public long bytesToDownload;
            public string driveRoot;
        }

        /// <summary>
        /// Bytes received so far per file id for in-flight transfers. It is a concurrent dictionary
        /// because network threads update it through UpdateDownloadPosition while the fiber adds
        /// and removes entries under the state lock.
        /// </summary>
        private ConcurrentDictionary<long, Position> transmittingDownloadsPositions =
            new ConcurrentDictionary<long, Position>();

        /// <summary>
        /// Mutable holder, so a progress report updates the position in place without replacing the
        /// dictionary entry.
        /// </summary>
        private class Position
        {
            public long position;
        }

        /// <summary>
        /// Backoff record for a file whose download failed, stored under its file id in
        /// DownloadsInError.
        /// </summary>
        private class DelayFileNeeded
        {
            /// <summary>
            /// Exponent of the backoff; raised after each failure and held at int.MaxValue once it
            /// gets there.
            /// </summary>
            public int numErrors;

            public DateTime doNotDownloadUntil;

            /// <summary>
            /// Cloud version at the first failure, or int.MinValue when there was none; a different
            /// cloud version makes AddToDownloadListOrSkip retry the file at once.
            /// </summary>
            public long cloudVersionId;

            /// <summary>
            /// Lets RemoveUnmappedDownloads drop the records that belong to deleted or unmapped
            /// sync points.
            /// </summary>
            public SyncPointId syncPointId;

            /// <summary>
            /// Sync state and reason captured at the first failure, compared by
            /// IsTrackedFileInPolicyQueue.
            /// </summary>
            public SyncState syncState;

            public CantChangeReason? cantChangeReason;
        }

        /// <summary>
        /// Runs on network producer threads for each progress report. Only files already registered
        /// by RunNextDownload, RunForegroundDownload or CalculateDownloadSize are updated; reports
        /// for other ids are dropped, so a late report cannot bring back a removed file.
        /// </summary>
        private void UpdateDownloadPosition(TrackedFileAndPosition trackedFileAndPosition)
        {
            Position fileTransmissionPosition;

            if (transmittingDownloadsPositions.TryGetValue(trackedFileAndPosition.TrackedFile.Id,
                out fileTransmissionPosition))
            {
                fileTransmissionPosition.position = trackedFileAndPosition.Position;
            }
        }

        /// <summary>
        /// Holds all queue bookkeeping behind one ReaderWriterLockSlim. Read hands the callback a
        /// Reader with read-only views and Write a Writer with the mutable collections, both valid
        /// only inside the callback. The lock uses the default non-recursive policy, so a callback
        /// must not call Read or Write again; that is why private helpers take a State.Writer
        /// argument instead of locking themselves.
        /// </summary>
        private class State
        {
            /// <summary>
            /// The dictionaries it returns are ReadOnlyDictionary views over the same live
            /// collections, not copies.
            /// </summary>
            public struct Reader
            {
                private readonly State state;

                public Reader(State state)
                {
                    this.state = state;
                }

                public ReadOnlyDictionary<long, TrackedFileAndBytesToDownload> FilesToDownload
                {
                    get { return state.filesToDownloadReader; }
                }

                public ReadOnlyDictionary<long, TrackedFile> CurrentDownloads
                {
                    get { return state.currentDownloadsReader; }
                }

                public ReadOnlyDictionary<long, DelayFileNeeded> DownloadsInError
                {
                    get { return state.downloadsInErrorReader; }
                }

                public ReadOnlyDictionary<SyncPointId, HashSet<long>> TrackedFileIdsThatCantBeDownloaded
                {
                    get { return state.trackedFileIdsThatCantBeDownloadedReader; }
                }

                public int NumFilesDownloaded
                {
                    get { return state.numFilesDownloaded; }
                }

                public int NumLocalAndFavoriteFilesDownloaded
                {
                    get { return state.numLocalAndFavoriteFilesDownloaded; }
                }

                public long NumBytesDownloaded
                {
                    get { return state.numBytesDownloaded; }
                }

                public long NumBytesToDownload
                {
                    get { return state.numBytesToDownload; }
                }
            }

            /// <summary>
            /// Exposes the live collections and counters for mutation; only valid inside Write.
            /// </summary>
            public struct Writer
            {
                private readonly State state;

                public Writer(State state)
                {
                    this.state = state;
                }

                public Dictionary<long, TrackedFileAndBytesToDownload> FilesToDownload
                {
                    get { return state.filesToDownload; }
                }

                public Dictionary<long, TrackedFile> CurrentDownloads
                {
                    get { return state.currentDownloads; }
                }

                public Dictionary<long, DelayFileNeeded> DownloadsInError
                {
                    get { return state.downloadsInError; }
                }

                /// <summary>
                /// Names of thread slots not in use; the size of this queue caps how many download
                /// threads can run at once.
                /// </summary>
                public Queue<string> UnusedDownloadThreadNames
                {
                    get { return state.unusedDownloadThreadNames; }
                }

                /// <summary>
                /// Running download threads keyed by managed thread id, counted when deciding how
                /// many more threads to start.
                /// </summary>
                public Dictionary<int, Thread> DownloadThreads
                {
                    get { return state.downloadThreads; }
                }

                public AutoDictionary<SyncPointId, HashSet<long>> TrackedFileIdsThatCantBeDownloaded
                {
                    get { return state.trackedFileIdsThatCantBeDownloaded; }
                }

                public int NumFilesDownloaded
                {
                    get { return state.numFilesDownloaded; }

                    set { state.numFilesDownloaded = value; }
                }

                public int NumLocalAndFavoriteFilesDownloaded
                {
                    get { return state.numLocalAndFavoriteFilesDownloaded; }
                    set { state.numLocalAndFavoriteFilesDownloaded = value; }
                }

                public long NumBytesDownloaded
                {
                    get { return state.numBytesDownloaded; }

                    set { state.numBytesDownloaded = value; }
                }

                public long NumBytesToDownload
                {
                    get { return state.numBytesToDownload; }

                    set { state.numBytesToDownload = value; }
                }
            }

            private readonly ReaderWriterLockSlim rwLock = new ReaderWriterLockSlim();

            private readonly Dictionary<long, TrackedFileAndBytesToDownload> filesToDownload;
            private readonly ReadOnlyDictionary<long, TrackedFileAndBytesToDownload> filesToDownloadReader;

            private readonly Dictionary<long, TrackedFile> currentDownloads;
            private readonly ReadOnlyDictionary<long, TrackedFile> currentDownloadsReader;

            private readonly Dictionary<long, DelayFileNeeded> downloadsInError;
            private readonly ReadOnlyDictionary<long, DelayFileNeeded> downloadsInErrorReader;

            /// <summary>
            /// For each sync point, the ids of files DownloadStrategy refused for any reason other
            /// than exclusion; any non-empty set makes Errors true.
            /// </summary>
            private readonly AutoDictionary<SyncPointId, HashSet<long>> trackedFileIdsThatCantBeDownloaded;

            private readonly ReadOnlyDictionary<SyncPointId, HashSet<long>>
                trackedFileIdsThatCantBeDownloadedReader;

            private readonly Queue<string> unusedDownloadThreadNames = new Queue<string>();

            private readonly Dictionary<int, Thread> downloadThreads = new Dictionary<int, Thread>();

            private int numFilesDownloaded;
            private int numLocalAndFavoriteFilesDownloaded;
            private long numBytesDownloaded;
            private long numBytesToDownload;

            /// <summary>
            /// Each ReadOnlyDictionary wraps its dictionary once here, so readers see the current
            /// contents without a new wrapper per read.
            /// </summary>
            public State()
            {
                filesToDownload = new Dictionary<long, TrackedFileAndBytesToDownload>();
                filesToDownloadReader = new ReadOnlyDictionary<long, TrackedFileAndBytesToDownload>(filesToDownload);
                currentDownloads = new Dictionary<long, TrackedFile>();
                currentDownloadsReader = new ReadOnlyDictionary<long, TrackedFile>(currentDownloads);
                downloadsInError = new Dictionary<long, DelayFileNeeded>();
                downloadsInErrorReader = new ReadOnlyDictionary<long, DelayFileNeeded>(downloadsInError);
                trackedFileIdsThatCantBeDownloaded = new AutoDictionary_New<SyncPointId, HashSet<long>>();
                trackedFileIdsThatCantBeDownloadedReader = new ReadOnlyDictionary<SyncPointId, HashSet<long>>(trackedFileIdsThatCantBeDownloaded);
            }

            /// <summary>
            /// The read lock is released in finally, even when the callback throws.
            /// </summary>
            public void Read(Action<Reader> readCallback)
            {
                rwLock.EnterReadLock();
                try
                {
                    var reader = new Reader(this);
                    readCallback(reader);
                }
                finally
                {
                    rwLock.ExitReadLock();
                }
            }

            public void Write(Action<Writer> writeCallback)
            {
                rwLock.EnterWriteLock();
                try
                {
                    var writer = new Writer(this);
                    writeCallback(writer);
                }
                finally
                {
                    rwLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Rebuilds both snapshots from the live state and recomputes NumBytesToDownload as the sum
        /// of the queued files' cloud lengths, the full lengths and not the remaining bytes held in
        /// the entries. Each queued file costs one in-use tracker lookup, so the in-use order
        /// reflects the moment of the call. Call it after any change to FilesToDownload; otherwise
        /// DownloadQueue and the threads keep using the old order.
        /// </summary>
        private void RecalculateDownloadQueue(State.Writer writeState)
        {
            currentDownloadsCopy = writeState.CurrentDownloads.Values.ToArray();
            downloadQueueCopy = writeState.FilesToDownload.Values.Select(tfd =>
                new DownloadListItem(tfd.trackedFile,
                    serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(tfd.trackedFile.SyncPath) !=null)
                ).OrderBy(di => di, new TrackedFileComparerForDownloadListOrder()).Select(di => di.TrackedFile)
                .ToArray();
            writeState.NumBytesToDownload = downloadQueueCopy.Sum(cf => cf.CloudLength ?? 0);
        }

        public DownloadController()
        {
            Interval = TimeSpan.FromSeconds(10);
        }

        /// <summary>
        /// Wires the controller to the service locator. The thread names are queued before any
        /// subscription can fire, since StartDownloadThreads starts no more threads than there are
        /// names. Handlers that change State run on the IO fiber; none of the handlers registered
        /// with SubscribeOnProducerThreads touch State.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            this.serviceLocator.Application.Exiting += (_, __) => { applicationExiting = true; };

            state.Write(writeState =>
            {
                // Names DownloadThread_0 through DownloadThread_{N-1}; a name leaves the queue
                // while its thread runs and goes back in RunDownloadThread's cleanup.
                for (var i = 0; i < NumDownloadThreads; ++i)
                    writeState.UnusedDownloadThreadNames.Enqueue(string.Format("DownloadThread_{0}", i));
            });

            // Every message published within UPDATE_DOWNLOAD_LIST_DELAY reaches the batch overload
            // of UpdateDownloadList together.
            updateDownloadListChannel.SubscribeToBatch(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_UpdateDownloadList"),
                UpdateDownloadList, UPDATE_DOWNLOAD_LIST_DELAY);

            // Forward newly available downloads to the batched download list update
            this.serviceLocator.Download.DownloadsAvailable.SubscribeOnProducerThreads(
                cfs => updateDownloadListChannel.Publish(cfs));

            // If trackedFiles are being deleted, pull them out of queues instead
            this.serviceLocator.Delete.DeletesAvailable.Subscribe(
                this.serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleDeletesAvailable"),
                HandleDeletesAvailable);

            // These delete handlers run on the thread that raised the delete, so they only publish
            // to the channel or update the cache and leave State alone.
            this.serviceLocator.IO.FileDeleted.SubscribeOnProducerThreads(HandleFileDeleted);

            this.serviceLocator.IO.FolderDeleted.SubscribeOnProducerThreads(HandleFolderDeleted);

            // Process downloads that ran into a file error
            this.serviceLocator.Download.FileDownloadError.Subscribe(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleDownloadError"),
                msg => HandleDownloadError(msg.TrackedFile, false, msg.RetryLater));

            // If a file has finished downloading, pull it out of the list of files to process
            this.serviceLocator.Download.DownloadingComplete.SubscribeToBatch(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleFilesDownloaded"),
                HandleFilesDownloaded, PROCESS_DOWNLOAD_COMPLETE_INTERVAL);

            // If a mapping change is processed, fixup the datastructures to make sure they only contain the right files
            this.serviceLocator.Sync.SyncPointsMappingsChanged.Subscribe(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_RemoveUnmappedDownloads"),
                RemoveUnmappedDownloads);

            // If the file is being submitted with state downloaded, more downloads might be available
            this.serviceLocator.Sync.FileSubmitted.SubscribeOnProducerThreads(msg =>
            {
                // Only files that were Downloaded before the submit and still need a download are
                // requeued, as a one-file message on the batched channel.
                if (msg.SyncStateBeforeSubmit == SyncState.Downloaded && msg.TrackedFile.ShouldDownload)
                {
                    updateDownloadListChannel.Publish(new DownloadsAvailableMessage(null, new[] {msg.TrackedFile},
                        null));
                }
            });

            // When exclusions go away, it's a good time to try to download again
            this.serviceLocator.Exclude.ExclusionsRemoved.SubscribeOnProducerThreads(exclusions =>
            {
                // These are the exclusions just removed: items they used to match are now
                // eligible, so every cached folder and file matched by any of them is collected on
                // the producer thread.
                var unexcludedFolders = serviceLocator.Cache.SyncDataCache.AllTrackedFolders
                    .Where(cf => exclusions.Any(e => e.Excludes(cf.SyncPath, false)))
                    .ToArray();

                var unexcludedFiles = serviceLocator.Cache.SyncDataCache.AllTrackedFiles
                    .Where(cf => exclusions.Any(e => e.Excludes(cf.SyncPath, false)))
                    .ToArray();

                // The update itself runs on the IO fiber; the unexcluded file ids are passed as
                // added ids, so drive files among them are reported as new to DriveDownloadReady
                // once visible.
                serviceLocator.IO.Fiber.Enqueue("DownloadController_RemoveExcludedDownloads",
                    () => UpdateDownloadList(unexcludedFolders, unexcludedFiles,
                        new HashSet<long>(unexcludedFiles.Select(tf => tf.Id)),
                        true, true));
            });

            //After a session is started, update the download list for normal downloads
            serviceLocator.Sync.SessionStarted.SubscribeOnce(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleSessionStarted"), _ =>
                {
                    // The first session queues every folder added in the cloud or previously not
                    // creatable and every file the cache says should download, with no ids marked
                    // as added.
                    UpdateDownloadList(
                        serviceLocator.Cache.SyncDataCache.GetFoldersBySyncDirState(
                            SyncDirState.AddedInCloud, SyncDirState.CantCreate),
                        serviceLocator.Cache.SyncDataCache.GetFilesWhereShouldDownload(true),
                        new HashSet<long>(),
                        true, true);
                });

            // Track what we're downloading from the network thread
            serviceLocator.Download.DownloadDataTransferred.SubscribeOnProducerThreads(UpdateDownloadPosition);

            serviceLocator.Exclude.ExclusionAdded.Subscribe(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleExclusionAdded"),
                HandleExclusionAdded);

            // Opened and closed files share FilesInUseChanged; only closing passes placeFiles =
            // true, which lets a finished partial download be placed instead of downloaded again.
            serviceLocator.InUseNotifications.LocalMachineOpenedFile.SubscribeToBatch(
                serviceLocator.IO.Fiber.WithMessage("FileGoneInUse paths"),
                f => FilesInUseChanged(f, false), FILE_OPENED_CLOSED_NAGLE_DELAY);

            serviceLocator.InUseNotifications.LocalMachineClosedFile.SubscribeToBatch(
                serviceLocator.IO.Fiber.WithMessage("FileGoneInUse paths"),
                f => FilesInUseChanged(f, true), FILE_OPENED_CLOSED_NAGLE_DELAY);

            // Handle unfavoriting: clear the file from the list of files to download
            this.serviceLocator.Drive.FileUnfavorited.Subscribe(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleFileUnfavorited"),
                HandleFileUnfavorited);

            this.serviceLocator.Drive.FolderUnfavorited.Subscribe(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleFolderUnfavorited"),
                HandleFolderUnfavorited);

            this.serviceLocator.Drive.FileClosed.Subscribe(
                serviceLocator.IO.Fiber.WithMessage("DownloadController_HandleFileClosed"),
                HandleFileClosed);
        }

        /// <summary>
        /// Scans the queue snapshot, so only queued files that the new exclusion matches are
        /// dropped from every list and from current downloads; the queue is then rebuilt once.
        /// </summary>
        private void HandleExclusionAdded(Exclusion exclusion)
        {
            state.Write(writeState =>
            {
                foreach (var trackedFile in downloadQueueCopy)
                {
                     if (exclusion.Excludes(trackedFile.SyncPath, false))
                    {
                        RemoveFromCurrentDownloads(writeState, trackedFile);
                        RemoveFromAllDownloadLists(writeState, trackedFile, trackedFile);
                    }
                }

                RecalculateDownloadQueue(writeState);
            });
        }

        /// <summary>
        /// Drops every file of the delete batch from all lists and current downloads; the folders
        /// in the batch are not handled here. One recalculation follows the whole batch.
        /// </summary>
        private void HandleDeletesAvailable(TrackedFoldersAndFiles trackedFoldersAndFiles)
        {
            state.Write(writeState =>
            {
                foreach (var trackedFile in trackedFoldersAndFiles.TrackedFiles)
                {
                    RemoveFromCurrentDownloads(writeState, trackedFile);
                    RemoveFromAllDownloadLists(writeState, trackedFile, trackedFile);
                }


                RecalculateDownloadQueue(writeState);
            });
        }

        /// <summary>
        /// Only local sync points matter: a file whose path was taken by a folder is held as
        /// CanNotDownload with ConflictingFolder, and once that folder is deleted the file is
        /// published on the update channel so it can be tried again.
        /// </summary>
        private void HandleFolderDeleted(TrackedFolder trackedFolder)
        {
            serviceLocator.Sync.SyncPointSet.UseAncestor(trackedFolder.SyncPath, syncPoint =>
            {
                TrackedFile localFileWithSameName;

                if (syncPoint.State.IsLocal() &&
                    serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, trackedFolder.SyncPath,
                        out localFileWithSameName) &&
                    localFileWithSameName.SyncState == SyncState.CanNotDownload &&
                    localFileWithSameName.CantChangeReason == CantChangeReason.ConflictingFolder)
                {
                    updateDownloadListChannel.Publish(
                        new DownloadsAvailableMessage(null, null, new[] {localFileWithSameName}));
                }
            });
        }

        /// <summary>
        /// Runs on the producer thread for the sync point that holds the path, with three
        /// independent cases. On the drive a deleted file is simply requeued. In a read-only sync
        /// point, a deleted file whose local length or hash differed from the cloud gets its local
        /// hash and date added cleared, then is republished. In a local sync point, a folder
        /// blocked by a file of the same name is requeued with all its subfolders and their files.
        /// </summary>
        private void HandleFileDeleted(TrackedFile trackedFile)
        {
            serviceLocator.Sync.SyncPointSet.UseAncestorForUploadSubmit(trackedFile.SyncPath, syncPoint =>
            {
                if (syncPoint.State.IsDrive())
                {
                    updateDownloadListChannel.Publish(new DownloadsAvailableMessage(null, new[] {trackedFile},
                        null));
                }
                // In read-only sync points, a file deleted locally that differs from the cloud is downloaded again
                else if (!syncPoint.CanWrite && (trackedFile.Length != trackedFile.CloudLength ||
                    trackedFile.Hash != trackedFile.CloudHash))
                {
                    // Clearing the hash means AddToDownloadListOrSkip no longer sees a local hash
                    // equal to the cloud hash, so the file is not dropped as already current.
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier => syncDataCacheModifier
                        .UpdateRecord(trackedFile
                            .SetHash(null)
                            .SetDateAddedUtc(null)));
                    updateDownloadListChannel.Publish(new DownloadsAvailableMessage(null, null, new[] { trackedFile }));
                }

                TrackedFolder folder;

                // If a local folder couldn't be created because of a conflicting file, queue up the folder and its descendants again
                if (syncPoint.State.IsLocal() &&
                    serviceLocator.Cache.SyncDataCache.TryGetDirectory(trackedFile.SyncPath, out folder) &&
                    folder.SyncDirState == SyncDirState.CantCreate &&
                    folder.CantChangeDirReason == CantChangeDirReason.ConflictingFile)
                {
                    // Flatten walks the folder and its subfolders through the cache; the result is
                    // used both as the folders to recreate and as the source of the files inside
                    // them.
                    var downloadsAvailableMessage =
                        folder.Flatten(tf => serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id))
                            .ToArray();

                    var downloadsAvailableMsg = new DownloadsAvailableMessage(
                        downloadsAvailableMessage,
                        null,
                        downloadsAvailableMessage
                            .SelectMany(tf => serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id)));

                    updateDownloadListChannel.Publish(downloadsAvailableMsg);
                }
            });
        }

        /// <summary>
        /// Runs on the IO fiber with a batch of open or close notifications. Paths missing from the
        /// cache or excluded are skipped. Each remaining file loses its backoff record so it can
        /// retry at once, and is requeued through UpdateDownloadList, which also re-sorts the queue
        /// with the new in-use flags. With placeFiles set, a file refused as in use or branched,
        /// whose partial download targets the current cloud hash, is checked first; a complete
        /// partial file goes to ProcessCompleteDownloads instead.
        /// </summary>
        private void FilesInUseChanged(IList<FileInUse> filesInUse, bool placeFiles)
        {
            var filesToQueueUp = new List<TrackedFile>(filesInUse.Count);
            var filesToPlaceAside = new List<Downloader.CompleteDownload>(placeFiles ? filesInUse.Count : 0);

            foreach (var fileInUse in filesInUse)
            {
                TrackedFile trackedFile;

                if (serviceLocator.Cache.SyncDataCache.TryGetFile(fileInUse.SyncPath, out trackedFile))
                {
                    if (serviceLocator.Exclude.ExclusionSet.Excludes(fileInUse.SyncPath, false))
                    {
                        log.DebugFormat(Strings.FileNotInUseButNeverDownloadedDueToExclusionPlaceholder,
                            fileInUse.SyncPath);
                        continue;
                    }

                    // Takes the write lock for this file alone; it is released before
                    // UpdateDownloadList below, which takes it again itself.
                    state.Write(writeState => { writeState.DownloadsInError.Remove(trackedFile.Id); });

                    var retryDownload = true;

                    if (placeFiles &&
                        trackedFile.SyncState == SyncState.CanNotDownload &&
                        (trackedFile.CantChangeReason == CantChangeReason.FileInUse ||
                            trackedFile.CantChangeReason == CantChangeReason.Branched) &&
                        trackedFile.CloudHash == trackedFile.DownloadingHash)
                    {
                        SyncPoint syncPoint;
                        if (serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint))
                        {
                            // Pick an alternate path
                            var alternateSyncPath =
                                trackedFile.SyncPath.AppendToName(Resources.Strings.PARTIALLY_DOWNLOADED_FILE_SUFIX);
                            // The partial download sits beside the file under its name plus
                            // PARTIALLY_DOWNLOADED_FILE_SUFIX, the same path CalculateDownloadSize
                            // measures.
                            var alternateFile = serviceLocator.IO.FileSystemAdapter.GetFile(alternateSyncPath);

                            // The length is compared first, so only a candidate of the right size
                            // is hashed in full.
                            if (alternateFile.Exists &&
                                alternateFile.Length == trackedFile.CloudLength)
                            {
                                HashStatus hashStatus;
                                Sha256Hash hashOfFile;
                                hashStatus = serviceLocator.Hash.HashUtil.TryHash(alternateFile,
                                    trackedFile.CloudLength ?? 0,
                                    () => true, out hashOfFile);

                                // Only a successful hash equal to the cloud hash shows the partial
                                // file is complete; any other outcome leaves retryDownload set and
                                // the file is downloaded again.
                                if (hashStatus == HashStatus.Succeeded &&
                                    hashOfFile == trackedFile.CloudHash)
                                {
                                    // The downloaded copy is complete, so hand it over to be placed
                                    filesToPlaceAside.Add(new Downloader.CompleteDownload(trackedFile, alternateFile,
                                        true));
                                    retryDownload = false;
                                }
                            }
                        }
                    }

                    if (retryDownload)
                    {
                        filesToQueueUp.Add(trackedFile);
                    }
                }
            }

            // An empty folder array and no added ids: only these files are reconsidered, with
            // drive messages and the time-budget retry enabled.
            if (filesToQueueUp.Count > 0)
            {
                UpdateDownloadList(new TrackedFolder[0], filesToQueueUp, new HashSet<long>(), true, true);
            }

            if (filesToPlaceAside.Count > 0)
            {
                serviceLocator.Download.Downloader.ProcessCompleteDownloads(filesToPlaceAside);
            }
        }

        /// <summary>
        /// Runs on the IO fiber with a batch of completions. Each completion counts as one file
        /// downloaded, and files outside the drive or favorited also count toward the completion
        /// alert. Bytes move from remaining to downloaded only when the file was still queued, so a
        /// completion for a file already removed does not add to the downloaded bytes.
        /// </summary>
        private void HandleFilesDownloaded(IEnumerable<TrackedFile> trackedFiles)
        {
            state.Write(writeState =>
            {
                foreach (var trackedFile in trackedFiles)
                {
                    ++writeState.NumFilesDownloaded;
                    if (!trackedFile.SyncPath.IsContainedWithin(serviceLocator.Drive.DriveHandler.SyncPath) ||
                        trackedFile.Favorite.IsFavoritedOrInherited())
                    {
                        ++writeState.NumLocalAndFavoriteFilesDownloaded;
                    }

                    if (writeState.FilesToDownload.ContainsKey(trackedFile.Id))
                    {
                        writeState.NumBytesDownloaded += (trackedFile.CloudLength ?? 0);
                        writeState.NumBytesToDownload -= (trackedFile.CloudLength ?? 0);
                    }

                    RemoveFromCurrentDownloads(writeState, trackedFile);
                    RemoveFromAllDownloadLists(writeState, trackedFile, trackedFile);
                }


                RecalculateDownloadQueue(writeState);

                // Always update download state in case a file was processed that shouldn't have been in the lists
                UpdateDownloadStateAndPublishEvents(writeState);
            });
        }

        private void RemoveUnmappedDownloads(MappingChangedSyncPoints mappingChangedSyncPoints)
        {
            state.Write(writeState =>
            {
                //Everything that's currently downloading, queued for download, or having problems downloading is tagged with the syncpoint id it will download to
                var syncPointIdsToRemove =
                    new HashSet<SyncPointId>(mappingChangedSyncPoints.Deleted.Concat(mappingChangedSyncPoints.Unmapped)
                        .Select(sp => sp.Id));

                //Remove from current downloads
                foreach (
                    var currentDownload in
                        writeState.FilesToDownload.Values.Select(f => f.trackedFile)
                            .Where(cf => syncPointIdsToRemove.Contains(cf.SyncPointId))
                            .Select(cf => cf.Id).ToArray())
                {
                    // The ids were copied with ToArray above, because removing from
                    // FilesToDownload while enumerating its Values would throw.
                    writeState.CurrentDownloads.Remove(currentDownload);
                    transmittingDownloadsPositions.Remove(currentDownload);
                    writeState.FilesToDownload.Remove(currentDownload);
                }

                //Remove from download errors
                foreach (
                    var downloadError in
                        writeState.DownloadsInError.Where(
                            kvp =>
                                syncPointIdsToRemove.Contains(kvp.Value.syncPointId)).Select(kvp => kvp.Key).ToArray())
                {
                    writeState.DownloadsInError.Remove(downloadError);
                }

                //Remove from files that can't be downloaded
                foreach (var syncPointId in syncPointIdsToRemove)
                {
                    writeState.TrackedFileIdsThatCantBeDownloaded.Remove(syncPointId);
                }

                RecalculateDownloadQueue(writeState);
                UpdateDownloadStateAndPublishEvents(writeState);
            });
        }

        /// <summary>
        /// Entry point for callers that do not hold the write lock; AddToDownloadList calls the
        /// writer overload directly because the lock cannot be entered twice.
        /// </summary>
        internal void HandleDownloadError(TrackedFile trackedFile, bool fileNeverAdded, bool retry)
        {
            state.Write(writeState => HandleDownloadError(writeState, trackedFile, fileNeverAdded, retry));
        }

        /// <summary>
        /// Drops the file from the queue and from current downloads, then schedules a retry if it
        /// still should download and retry is asked for. fileNeverAdded covers files refused before
        /// they entered FilesToDownload; otherwise an error for a file no longer queued is ignored.
        /// Disk-full reasons wait DiskFullRetryDuration seconds, capped, without touching the
        /// backoff record; other failures wait the minimum × 2^(earlier failures), capped. Example
        /// with defaults: the third consecutive failure waits 30 × 2² = 120 s.
        /// </summary>
        private void HandleDownloadError(State.Writer writeState, TrackedFile trackedFile, bool fileNeverAdded,
            bool retry)
        {
            if (writeState.FilesToDownload.Remove(trackedFile.Id) || fileNeverAdded)
            {
                writeState.CurrentDownloads.Remove(trackedFile.Id);
                transmittingDownloadsPositions.Remove(trackedFile.Id);

                RecalculateDownloadQueue(writeState);
                UpdateDownloadStateAndPublishEvents(writeState);

                if (!trackedFile.ShouldDownload || !retry)
                {
                    return;
                }

                // Set before the in-use check below, so a file that is open and will not be
                // retried still marks the controller as having errors.
                Errors = true;
                var inUse = serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(trackedFile.SyncPath) !=
                            null;
                TimeSpan maxDelay;

                if (inUse)
                {
                    // An open file is retried here only when its favorite state is Inherited; any
                    // other open file waits for the close notification, which requeues it through
                    // FilesInUseChanged or HandleFileClosed.
                    if (trackedFile.Favorite != Favorite.Inherited)
                    {
                        log.Info(string.Format("File ({0}) is opened by local process, we will not retry it", trackedFile));
                        return;
                    }

                    maxDelay = MAX_DELAY_ON_IN_USE_DOWNLOAD_ERROR;
                }
                else
                {
                    maxDelay = TimeSpan.FromSeconds(serviceLocator.Settings.RegistrySettings.MaxDelayOnDownloadErrorInSeconds);
                    // A registry value of zero means unset and falls back to the 16-minute
                    // constant.
                    if (maxDelay.TotalSeconds == 0)
                    {
                        maxDelay = MAX_DELAY_ON_DOWNLOAD_ERROR;
                    }
                }

                // Mark the file as not-to-be-checked for a while to avoid checking it every scan
                TimeSpan timeDelay;

                if (trackedFile.CantChangeReason.IsAny(CantChangeReason.DriveIsFull,
                    CantChangeReason.FileTooLargeForDrive))
                {
                    timeDelay =
                        TimeSpan.FromSeconds(Math.Min(maxDelay.TotalSeconds,
                            serviceLocator.Settings.RegistrySettings.DiskFullRetryDuration));
                }
                else
                {
                    DelayFileNeeded delayFileNeeded;
                    if (!writeState.DownloadsInError.TryGetValue(trackedFile.Id, out delayFileNeeded))
                    {
                        // The record captures version, sync point, state and reason on the first
                        // failure only; later failures reuse it and just raise numErrors.
                        delayFileNeeded = new DelayFileNeeded {cloudVersionId = trackedFile.CloudVersionId ?? int.MinValue, numErrors = 0, syncPointId = trackedFile.SyncPointId, syncState = trackedFile.SyncState, cantChangeReason = trackedFile.CantChangeReason };
                        writeState.DownloadsInError[trackedFile.Id] = delayFileNeeded;
                    }

                    // The exponent is read before the increment, so the first failure waits
                    // exactly the minimum delay.
                    var doubleChangeCount = Math.Pow(2, delayFileNeeded.numErrors);
                    if (delayFileNeeded.numErrors != int.MaxValue)
                    {
                        ++delayFileNeeded.numErrors;
                    }


                    var minDelayOnDownloadError = inUse ? MIN_DELAY_ON_IN_USE_DOWNLOAD_ERROR.TotalSeconds : MinDelayOnDownloadError.TotalSeconds;
                    timeDelay = TimeSpan.FromSeconds(Math.Min(
                        maxDelay.TotalSeconds,
                        minDelayOnDownloadError*doubleChangeCount));
                    // AddToDownloadListOrSkip compares this time with the current time, so until
                    // it passes the file is skipped by every update, even if it is republished.
                    delayFileNeeded.doNotDownloadUntil = serviceLocator.GetUtcNow() + timeDelay;
                }

                log.WarnFormat("Download error on {0}, cloudFileId={1}, cloudVersionId={2}, will retry after {3}",
                    trackedFile.SyncPath, trackedFile.CloudFileId, trackedFile.CloudVersionId,
                    timeDelay);

                // The extra tick puts the scheduled retry just past doNotDownloadUntil, whose
                // check in AddToDownloadListOrSkip is a strict less-than.
                RetryFileAfterDelay(trackedFile, timeDelay + TimeSpan.FromTicks(1));
            }
        }

        /// <summary>
        /// Schedules a one-shot requeue on the IO fiber. The file is refreshed from the cache when
        /// the timer fires, so the update sees its current state; a file gone from the cache by
        /// then is only logged.
        /// </summary>
        private void RetryFileAfterDelay(TrackedFile trackedFile, TimeSpan delay)
        {
            serviceLocator.IO.Fiber.WithMessage("DownloadController_RecordDownloadsInError_ScheduleRetry").Schedule(
                () =>
                {
                    var copyBeforeRefresh = trackedFile;

                    if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
                    {
                        updateDownloadListChannel.Publish(
                            new DownloadsAvailableMessage(null,
                                new[] {trackedFile}, null));
                    }
                    else
                    {
                        log.WarnFormat(
                            "Downloads in Error -> TrackedFile not found in cache when scheduled to retry {0}",
                            copyBeforeRefresh);
                    }
                }, delay);
        }

        /// <summary>
        /// Removes every file in the folder tree from the download lists, then republishes the same
        /// files on the update channel so the next batched update decides again with their new
        /// favorite state.
        /// </summary>
        private void HandleFolderUnfavorited(TrackedFolder trackedFolder)
        {
            state.Write(writeState =>
            {
                var associatedFiles = trackedFolder
                    .Flatten(tf => serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id))
                    .SelectMany(tf => serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id))
                    .ToArray();


                foreach (var fileToRemove in associatedFiles)
                {
                    HandleUnfavorited_Int(writeState, fileToRemove);
                }

                updateDownloadListChannel.Publish(new DownloadsAvailableMessage(null, associatedFiles, null));
                RecalculateDownloadQueue(writeState);

                UpdateDownloadStateAndPublishEvents(writeState);
            });
        }

        /// <summary>
        /// Refreshes the closed file; if its last refusal was FileInUse and it still should
        /// download, it is retried after the 5-second in-use minimum delay.
        /// </summary>
        private void HandleFileClosed(TrackedFile trackedFile)
        {
            if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
            {
                // If the file couldn't be downloaded because it was in use, schedule it for another attempt
                if (trackedFile.CantChangeReason == CantChangeReason.FileInUse && trackedFile.ShouldDownload)
                {
                    RetryFileAfterDelay(trackedFile, MIN_DELAY_ON_IN_USE_DOWNLOAD_ERROR);
                }
            }
        }

        /// <summary>
        /// A file inside the drive's downloads folder keeps downloading when unfavorited; the out
        /// value from IsInDownloads decides this.
        /// </summary>
        private void HandleFileUnfavorited(TrackedFile trackedFile)
        {
            state.Write(writeState =>
            {
                // If file is in the downloads folder, leave the download alone
                bool isInDownloadFolder;
                serviceLocator.Drive.DriveHandler.IsInDownloads(trackedFile, out isInDownloadFolder);

                if (isInDownloadFolder)
                {
                    return;
                }

                HandleUnfavorited_Int(writeState, trackedFile);

                RecalculateDownloadQueue(writeState);
                // Always update download state in case files were removed but none were processed
                UpdateDownloadStateAndPublishEvents(writeState);
            });
        }

        private void HandleUnfavorited_Int(State.Writer writeState, TrackedFile trackedFile)
        {
            // Remove from current downloads, and any other lists if needed
            RemoveFromCurrentDownloads(writeState, trackedFile);

            RemoveFromAllDownloadLists(writeState, trackedFile, trackedFile);
        }

        /// <summary>
        /// When the queue has drained, raises the completion alert with the count of local and
        /// favorited files, zeroes every counter and the in-flight positions, and clears Errors.
        /// The count message is published in every case, so listeners also see progress while files
        /// remain.
        /// </summary>
        private void UpdateDownloadStateAndPublishEvents(State.Writer writeState)
        {
            if (writeState.FilesToDownload.Count == 0)
            {
                if (writeState.NumLocalAndFavoriteFilesDownloaded > 0)
                {
                    var alert = new AlertMessage(AlertType.DownloadingCompleted,
                        writeState.NumLocalAndFavoriteFilesDownloaded.ToString());
                    serviceLocator.Events.AlertMessage.Publish(alert);
                }
                
                writeState.NumFilesDownloaded = 0;
                writeState.NumLocalAndFavoriteFilesDownloaded = 0;
                writeState.NumBytesDownloaded = 0;
                writeState.NumBytesToDownload = 0;
                transmittingDownloadsPositions.Clear();
                Errors = false;
            }

            var countReceived = new DownloadCountReceived(writeState.FilesToDownload.Count, writeState.NumBytesToDownload, writeState.NumBytesDownloaded);
            serviceLocator.Sync.DownloadCountReceived.Publish(countReceived);
        }

        /// <summary>
        /// While set, CanDownload checks the drives that hold mapped sync points and clears this
        /// flag once none of them is short of space.
        /// </summary>
        public bool PausedDueToFullDisk { get; set; }

        /// <summary>
        /// Set while CanDownload finds the database drive below the free-space minimum; going back
        /// to false publishes DiskSpaceLow(false).
        /// </summary>
        public bool PausedDueToDiskSpaceLow { get; set; }

        public TimeSpan Interval;

        /// <summary>
        /// True while backoff records or refused files exist. It is recomputed in
        /// RemoveFromAllDownloadLists and at the end of the per-file UpdateDownloadList, set by
        /// HandleDownloadError and cleared once the queue drains.
        /// </summary>
        public bool Errors { get; private set; }

        private TimeSpan minDelayOnDownloadError = MIN_DELAY_ON_DOWNLOAD_ERROR;

        /// <summary>
        /// Base of the backoff for files that are not open; settable so the delay can be changed
        /// without touching the constant.
        /// </summary>
        public TimeSpan MinDelayOnDownloadError
        {
            get { return minDelayOnDownloadError; }
            set { minDelayOnDownloadError = value; }
        }


        /// <summary>
        /// Receives every message collected during one batch window and merges their folders, files
        /// and added ids into a single pass.
        /// </summary>
        private void UpdateDownloadList(IList<DownloadsAvailableMessage> manyTrackedFoldersAndFiles)
        {
            UpdateDownloadList(
                manyTrackedFoldersAndFiles.SelectMany(cfs => cfs.TrackedFolders),
                manyTrackedFoldersAndFiles.SelectMany(cfs => cfs.TrackedFiles),
                new HashSet<long>(manyTrackedFoldersAndFiles.SelectMany(cfs => cfs.AddedTrackedFiles).Select(tf => tf.Id)), true, true);
        }

        /// <summary>
        /// For callers already inside a sync data cache modification: it reuses their modifier,
        /// suppresses DriveDownloadReady messages and disables the time budget, so every file is
        /// handled in this one pass.
        /// </summary>
        public void RunUpdateDownloadList(ISyncDataCacheModifier syncDataCacheModifier,
            IEnumerable<TrackedFolder> newTrackedFolders, IEnumerable<TrackedFile> newTrackedFiles)
        {
            UpdateDownloadList(syncDataCacheModifier, newTrackedFolders, newTrackedFiles, new HashSet<long>(), false, false);
        }

        /// <summary>
        /// Opens a cache modification, so record updates and the messages queued with
        /// PublishAfterCommit during the pass share one modifier.
        /// </summary>
        private void UpdateDownloadList(IEnumerable<TrackedFolder> trackedFoldersArg,
            IEnumerable<TrackedFile> trackedFilesArg, HashSet<long> addedTrackedFileIds,
            bool publishDriveDownloadReadyAndUpdateStateMessages, bool canRetryOnTimeOut)
        {
            serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
            {
                UpdateDownloadList(syncDataCacheModifier, trackedFoldersArg, trackedFilesArg, addedTrackedFileIds,
                    publishDriveDownloadReadyAndUpdateStateMessages, canRetryOnTimeOut);
            });
        }

        /// <summary>
        /// Creates the folders on disk first, then refreshes each file from the cache, dropping
        /// deleted ones, and splits the rest by sync point kind; files in a sync point that is
        /// neither local nor drive are dropped. After the per-file pass it rebuilds the queue under
        /// the write lock, publishes the counts and starts threads. When the queue has drained
        /// after at least one download, it resets the counters and publishes
        /// AllDownloadingComplete.
        /// </summary>
        private void UpdateDownloadList(ISyncDataCacheModifier syncDataCacheModifier,
            IEnumerable<TrackedFolder> trackedFoldersArg, IEnumerable<TrackedFile> trackedFilesArg, HashSet<long> addedTrackedFileIds,
            bool publishDriveDownloadReadyAndUpdateStateMessages, bool canRetryOnTimeOut)
        {
            // Queue size before the pass, used only for the debug line comparing old and new
            // sizes.
            var oldFilesToDownload = downloadQueueCopy.Length;
    
            var start = serviceLocator.GetUtcNow();

            // The sync point set is copied once, so every file in this pass is classified against
            // the same set.
            var allSyncPoints = serviceLocator.Sync.SyncPointSet.ToArray();

            var localSyncPointIds =
                new HashSet<SyncPointId>(
                    allSyncPoints.Where(sp => sp.State.IsLocal()).Select(sp => sp.Id));
            var driveSyncPointIds =
                new HashSet<SyncPointId>(
                    allSyncPoints.Where(sp => sp.State.IsDrive()).Select(sp => sp.Id));


           var trackedFolders = trackedFoldersArg.ToArray();

            if (trackedFolders.Length > 0)
            {
                //Create tracked folders on disk that are in the download list
                serviceLocator.Download.DirectoryCreator.CreateDirectories(syncDataCacheModifier, trackedFolders, publishDriveDownloadReadyAndUpdateStateMessages); 
            }


            var newDownloadQueueInLocalSyncPoints = new List<TrackedFile>();
            var newDownloadQueueOnDrive = new List<TrackedFile>();

            foreach (var trackedFileArg in trackedFilesArg)
            {
                // Refresh all the TrackedFile objects, and skip if they're deleted
                {
                    var trackedFile = trackedFileArg;
                    if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile)) continue;

                    if (localSyncPointIds.Contains(trackedFile.SyncPointId))
                    {
                        newDownloadQueueInLocalSyncPoints.Add(trackedFile);
                    }
                    else if (driveSyncPointIds.Contains(trackedFile.SyncPointId))
                    {
                        newDownloadQueueOnDrive.Add(trackedFile);
                    }
                }
            }

            UpdateDownloadList(syncDataCacheModifier, newDownloadQueueInLocalSyncPoints,
                newDownloadQueueOnDrive, addedTrackedFileIds, publishDriveDownloadReadyAndUpdateStateMessages,
                canRetryOnTimeOut);

            state.Write(writeState =>
            {
                RecalculateDownloadQueue(writeState);
                var countReceived = new DownloadCountReceived(writeState.FilesToDownload.Count, writeState.NumBytesToDownload, writeState.NumBytesDownloaded);
                serviceLocator.Sync.DownloadCountReceived.Publish(countReceived);

                // Threads are started after the queue is rebuilt, so they pick from the new order.
                StartDownloadThreads(writeState);

                if (writeState.FilesToDownload.Count == 0 && writeState.NumFilesDownloaded > 0)
                {
                    if (writeState.NumLocalAndFavoriteFilesDownloaded > 0)
                    {
                        var alert = new AlertMessage(AlertType.DownloadingCompleted,
                            writeState.NumLocalAndFavoriteFilesDownloaded.ToString());
                        serviceLocator.Events.AlertMessage.Publish(alert);
                    }
                    writeState.NumFilesDownloaded = 0;
                    writeState.NumLocalAndFavoriteFilesDownloaded = 0;
                    writeState.NumBytesDownloaded = 0;
                    writeState.NumBytesToDownload = 0;

                    serviceLocator.Download.AllDownloadingComplete.Publish(null);
                }

                var end = serviceLocator.GetUtcNow();
                var took = end - start;
                // Example: a queue growing from 12 to 15 files logs "new" with 3; shrinking from
                // 15 to 12 logs "fewer" with 3.
                var difference = downloadQueueCopy.Length - oldFilesToDownload;
                log.DebugFormat("Update download list took {0}s, {1} files downloads, {2} processed", took.TotalSeconds,
                    difference > 0 ? "new" : difference < 0 ? "fewer" : "same", Math.Abs(difference));
            });
        }

        /// <summary>
        /// Starts at most as many threads as there are free names and queued files without a
        /// thread. While more than one name is free any thread may start; the last free name is
        /// used only when some queued file is below LargestFileToDownloadOnSmallFileThread, and
        /// with more than one thread configured it becomes the small-file thread. Example with 4
        /// names and 4 large queued files: three threads start and the fourth slot stays free.
        /// </summary>
        private void StartDownloadThreads(State.Writer writeState)
        {
            if (CanDownload())
            {
                var numThreadsToStart = Math.Min(writeState.UnusedDownloadThreadNames.Count,
                    writeState.FilesToDownload.Count - writeState.DownloadThreads.Count);

                for (var i = 0; i < numThreadsToStart; ++i)
                {
                    if (writeState.UnusedDownloadThreadNames.Count > 1 ||
                        writeState.FilesToDownload.Values.Any(cf => cf.trackedFile.CloudLength < LargestFileToDownloadOnSmallFileThread))
                    {
                        // Keep one thread in reserve to help get small downloads noticed and downloaded quickly
                        var thread = new Thread(RunDownloadThread);
                        thread.Name = writeState.UnusedDownloadThreadNames.Dequeue();
                        // If this is the last reserve thread, make it suitable for small files only
                        if (writeState.UnusedDownloadThreadNames.Count == 0 && NumDownloadThreads > 1)
                        {
                            smallFileThread = thread;
                        }

                        thread.Priority = ThreadPriority.Lowest;
                        // ManagedThreadId is assigned when the Thread object is created, so this
                        // key matches the id the thread sees for itself in cleanup.
                        writeState.DownloadThreads[thread.ManagedThreadId] = thread;
                        StartThread(thread);
                    }
                }
            }
        }

        /// <summary>
        /// Per-file pass shared by both outer overloads. Local sync point files go straight to
        /// AddToDownloadListOrSkip; drive files must pass the drive strategy, and only favorited
        /// ones are queued while the rest just get their drive state adjusted. Each file takes the
        /// write lock on its own, so readers on other threads can get in between files. With
        /// canRetryOnTimeOut, files reached after MAX_UPDATE_DOWNLOAD_LIST_TIME are collected and
        /// rescheduled.
        /// </summary>
        private void UpdateDownloadList(ISyncDataCacheModifier syncDataCacheModifier,
            IEnumerable<TrackedFile> trackedFilesInLocalSyncPoints, IEnumerable<TrackedFile> trackedFilesOnDrive,
            HashSet<long> addedTrackedFileIds,
            bool publishDriveDownloadReadyMessage, bool canRetryOnTimeOut)
        {
            // Maps a path root to its free space through GetAvailableFreeSpace; AddToDownloadList
            // reads it for each file it tries to queue.
            var availableFreeSpaceCache = new AutoDictionary<string, long?>(GetAvailableFreeSpace);

            var bytesToDownloadForDriveCache = default(AutoDictionary<string, long>);

            state.Read(readState =>
            {
                // Bytes already queued per drive root, so disk space checks account for earlier downloads
                bytesToDownloadForDriveCache = new AutoDictionary<string, long>(driveRoot =>
                    readState.FilesToDownload.Values.Where(cf => cf.driveRoot == driveRoot)
                        .Sum(cf => cf.bytesToDownload));
            });

            // Files whose local hash already matches the cloud are collected and confirmed in one
            // ConfirmFiles call after the loop.
            var confirmFiles = new List<TrackedFile>();

            var start = serviceLocator.GetUtcNow();
            
            var retryTrackedFiles = new List<TrackedFile>();

            foreach (var trackedFileItr in trackedFilesInLocalSyncPoints)
            {
                var trackedFile = trackedFileItr;
                // Elapsed time is checked before each file; once the budget is passed, every
                // remaining file in this loop and the drive loop below is deferred.
                if (canRetryOnTimeOut && (serviceLocator.GetUtcNow()- start) > MAX_UPDATE_DOWNLOAD_LIST_TIME)
                {
                    retryTrackedFiles.Add(trackedFile);
                }
                else
                {
                    state.Write(writeState =>
                    {
                        // Clean up trackedfiles that no longer need to be downloaded
                        if (!trackedFile.ShouldDownload)
                        {
                            RemoveFromCurrentDownloads(writeState, trackedFile);
                            RemoveFromAllDownloadLists(writeState, trackedFile, trackedFile);
                            return;
                        }

                        // If file matches hashes, we need to confirm the downloads
                        if (trackedFile.Hash != null && trackedFile.Hash == trackedFile.CloudHash)
                        {
                            confirmFiles.Add(trackedFile);
                        }


                        // Bin the TrackedFile into the download list, 
                        // or handle the file as an error if it's bumping up against file size or disk size limits
                        AddToDownloadListOrSkip(syncDataCacheModifier, writeState, ref trackedFile,
                            availableFreeSpaceCache, bytesToDownloadForDriveCache);
                    });
                }
            }

            if (confirmFiles.Count > 0)
            {
                serviceLocator.Download.Downloader.ConfirmFiles(syncDataCacheModifier, confirmFiles);
            }

            foreach (var trackedFileOnDrive in trackedFilesOnDrive)
            {
                if (canRetryOnTimeOut && (serviceLocator.GetUtcNow() - start) > MAX_UPDATE_DOWNLOAD_LIST_TIME)
                {
                    retryTrackedFiles.Add(trackedFileOnDrive);
                }
                else
                {
                    state.Write(writeState =>
                    {
                        var trackedFileItr = trackedFileOnDrive;

                        // The cache might have been updated since the file was added to the list
                        if (!syncDataCacheModifier.TryRefresh(ref trackedFileItr))
                        {
                            // This file is no longer in the cache, nothing to do
                            return;
                        }

                        // Deleted files are removed from the download queue
                        if (trackedFileItr.SyncState.IsDeleted())
                        {
                            TrackedFileAndBytesToDownload trackedFileCurrentVersion;
                            if (writeState.FilesToDownload.TryGetValue(trackedFileItr.Id, out trackedFileCurrentVersion))
                            {
                                RemoveFromCurrentDownloads(writeState, trackedFileItr);
                                RemoveFromAllDownloadLists(writeState, trackedFileItr, trackedFileCurrentVersion.trackedFile);
                            }
                            return;
                        }

                        // Files whose names aren't valid on this platform can't be downloaded
                        if (trackedFileItr.SyncState.IsOnlyInCloud() &&
                            (!serviceLocator.Platform.FileNameValid(trackedFileItr.SyncPath.OriginalName)))
                        {
                            serviceLocator.Download.ErrorLog.Warn(
                                string.Format(Resources.Strings.FILE_NAME_IS_INVALID_CANT_DOWNLOAD, trackedFileItr.SyncPath));
                            syncDataCacheModifier.UpdateRecord(
                                trackedFileItr.SetSyncState(SyncState.CanNotDownload, CantChangeReason.InvalidPath,
                                    serviceLocator.GetUtcNow()));
                            return;
                        }
                        
                        CantChangeReason? cantChangeReason;
                        
                        // CanModifyFileOnDrive decides whether the drive may show or change the
                        // file; when it refuses, the reason it returns is recorded below for files
                        // that exist in the cloud.
                        if (serviceLocator.Download.DownloadStrategy.CanModifyFileOnDrive(trackedFileItr,
                            out cantChangeReason))
                        {
                            var modified = false;
                            // compareFile keeps the state from before any change, so visibility
                            // before and after can be compared for DriveDownloadReady.
                            var compareFile = trackedFileItr;
                            // A file newly added in the cloud moves to VisibleInSyncDrive once it is
                            // allowed on the drive.
                            if (trackedFileItr.SyncState == SyncState.AddedInCloud)
                            {
                                modified = true;
                                trackedFileItr = trackedFileItr.SetSyncState(SyncState.VisibleInSyncDrive);
                            }

                            // Only favorited drive files, directly or by inheritance, are queued
                            // for download; the others are not queued and only their drive state
                            // is adjusted below.
                            if (trackedFileItr.Favorite.IsFavoritedOrInherited())
                            {
                                AddToDownloadListOrSkip(syncDataCacheModifier, writeState, ref trackedFileItr,
                                    availableFreeSpaceCache,
                                    bytesToDownloadForDriveCache);
                            }
                            else if ((trackedFileItr.CloudLength ?? 0) == 0 && !trackedFileItr.SyncState.HasLocalChangesInContent())
                            {
                                // Handle empty files efficiently
                                modified |= HandleEmptyFileOnDrive(ref trackedFileItr);
                            }
                            else
                            {
                                // For an older version with no local content edits, the cached
                                // copy is either removed from the drive cache or has its local
                                // details reset.
                                if (!trackedFileItr.SyncState.HasLocalChangesInContent() && trackedFileItr.VersionId != trackedFileItr.CloudVersionId)
                                {
                                    modified |= HandleCachedFileOnDrive(ref trackedFileItr);
                                }

                                // Reasons for which ShouldRetryDownload is true are reset to
                                // VisibleInSyncDrive, so the file returns to its normal state and
                                // is tried again on later passes.
                                if (trackedFileItr.SyncState == SyncState.CanNotDownload && trackedFileItr.CantChangeReason.ShouldRetryDownload())
                                {
                                    // Put it back so we will check back periodically
                                    trackedFileItr = trackedFileItr.Set(syncState: SyncState.VisibleInSyncDrive,
                                        cantChangeReason: (CantChangeReason?)null);
                                    modified = true;
                                }
                            }

                            if (modified)
                            {
                                // The stored record returned by UpdateRecord replaces the local
                                // copy, so the visibility check below uses it.
                                trackedFileItr = syncDataCacheModifier.UpdateRecord(trackedFileItr);
                            }

                            if (publishDriveDownloadReadyMessage)
                            {
                                var visibleOnDriveBeforeModify = serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(compareFile);
                                var visibleOnDriveAfterModify = serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(trackedFileItr);
                                // True when the file became visible in this pass, or is visible
                                // and was reported as added. Example: a hidden file turning
                                // visible sends true; a file already visible and not in
                                // addedTrackedFileIds sends false.
                                var isNewOrNowVisible = (!visibleOnDriveBeforeModify && visibleOnDriveAfterModify) || (visibleOnDriveAfterModify && addedTrackedFileIds.Contains(trackedFileItr.Id));

                                // Published after the modification commits, so listeners only hear
                                // of the file together with the record changes above.
                                syncDataCacheModifier.PublishAfterCommit(serviceLocator.Download.DriveDownloadReady,
                                    new DriveDownloadReadyMessage(trackedFileItr, isNewOrNowVisible));
                            }
                        }
                        else if (trackedFileItr.CloudFileId != null)
                        {
                            // Record that the file couldn't be modified on the drive
                            trackedFileItr = trackedFileItr.SetSyncState(SyncState.CanNotDownload, cantChangeReason,
                                serviceLocator.GetUtcNow());
                            serviceLocator.Download.ErrorLog.WarnFormat(Strings.CANT_DOWNLOAD_ON_DRIVE__ERROR_PLACEHOLDER,
                                trackedFileItr.SyncPath, trackedFileItr.CantChangeReason);
                            trackedFileItr = syncDataCacheModifier.UpdateRecord(trackedFileItr);
                        }
                    });
                }
            }

            // Errors is recomputed from both error collections once all files in the pass are
            // handled.
            state.Read(readState =>
            {
                // Update the overall error state
                Errors = readState.DownloadsInError.Count > 0 ||
                         readState.TrackedFileIdsThatCantBeDownloaded.Values.Any(hs => hs.Count > 0);
            });

            if (retryTrackedFiles.Count > 0)
            {
                log.Info(string.Format(Strings.DOWNLOAD_CONTROLLER_WAS_INTERRUPTED_TO_BRING_GUI_IO_THREAD_RESPONSIVE_RETRYING_DOWNLOAD_TRACKED_FILES_PLACEHOLDER, retryTrackedFiles.Count));
                // Only the added ids among the deferred files are carried over, so the rescheduled
                // pass still reports those files as new.
                var retryAddedTrackedFileIds =
                    new HashSet<long>(retryTrackedFiles.Select(tf => tf.Id)
                        .Where(addedTrackedFileIds.Contains));

                // The deferred files go through the outer overload after
                // MAX_UPDATE_DOWNLOAD_LIST_TIME; it opens its own cache modification and may defer
                // again.
                serviceLocator.IO.Fiber.WithMessage("UpdateDownloadList_Retry").Schedule(() =>
                {
                    UpdateDownloadList(Enumerable.Empty<TrackedFolder>(), retryTrackedFiles, retryAddedTrackedFileIds,
                        publishDriveDownloadReadyMessage, canRetryOnTimeOut);
                }, MAX_UPDATE_DOWNLOAD_LIST_TIME);
            }
        }

        /// <summary>
        /// A zero-length cloud file needs no transfer: one still AddedInCloud or VisibleInSyncDrive
        /// is marked Synchronized with the cloud version, length 0, the empty-file hash and the
        /// cloud write time, and true tells the caller to store it. In any other state the path is
        /// only removed from the drive cache and false is returned.
        /// </summary>
        private bool HandleEmptyFileOnDrive(ref TrackedFile trackedFile)
        {
            if (!trackedFile.SyncState.IsAny(SyncState.AddedInCloud, SyncState.VisibleInSyncDrive))
            {
                log.InfoFormat(Strings.DOWNLOAD_CONTROLLER_CLEARING_TRACKED_FILE,
                    trackedFile);
                serviceLocator.Drive.DriveHandler.RemoveFromCache(trackedFile.SyncPath, false);
                return false;
            }
            
            trackedFile = trackedFile.Set(
                syncState: SyncState.Synchronized,
                versionId: trackedFile.CloudVersionId,
                length: 0,
                hash: Sha256Hash.ZERO_LENGTH_FILE,
                lastWriteTimeUtc: trackedFile.CloudLastWriteTimeUtc);

            return true;
        }

        /// <summary>
        /// Called for an out-of-date version. If the record has a positive local length or the
        /// drive cache holds the file, the cached copy is removed and the record stays unchanged
        /// (false). Otherwise local length, version, hash and write time are cleared and the state
        /// set to VisibleInSyncDrive (true).
        /// </summary>
        private bool HandleCachedFileOnDrive(ref TrackedFile trackedFile)
        {
            long length;

            if (
                trackedFile.Length > 0 || serviceLocator.Drive.DriveHandler.IsFileInCache(trackedFile, out length)
                )
            {
                log.InfoFormat(Strings.DOWNLOAD_CONTROLLER_CLEARING_TRACKED_FILE,
                    trackedFile);
                serviceLocator.Drive.DriveHandler.RemoveFromCache(trackedFile.SyncPath, false);
                return false;
            }

            // Otherwise reset the local details so the file is treated as visible but not yet downloaded
            trackedFile = trackedFile.Set(
                syncState: SyncState.VisibleInSyncDrive,
                length: (long?)null,
                versionId: (long?)null,
                hash: (Sha256Hash?)null,
                lastWriteTimeUtc: (DateTime?)null);

            return true;
        }

        /// <summary>
        /// Decides the fate of one file under the write lock, in this order. A local hash equal to
        /// the cloud hash means the file is current, and it is removed from all lists. A refusal
        /// from DownloadStrategy removes it, marks it CanNotDownload unless it is CantUpload, and
        /// records it. A file with a backoff record is queued only for a new cloud version, a
        /// policy refusal that no longer applies, or an elapsed delay. Any other file is queued.
        /// </summary>
        private void AddToDownloadListOrSkip(ISyncDataCacheModifier syncDataCacheModifier,
            State.Writer writeState, ref TrackedFile trackedFile,
            AutoDictionary<string, long?> availableFreeSpaceCache,
            AutoDictionary<string, long> bytesToDownloadForDriveCache)
        {
            DelayFileNeeded delayFileNeeded;
            writeState.DownloadsInError.TryGetValue(trackedFile.Id, out delayFileNeeded);

            // NOTE: hash could be null if we're between renames when doing a manifest check
            if (trackedFile.Hash != null && trackedFile.CloudHash == trackedFile.Hash)
            {
                TrackedFile fileForDownloadTransferHash;
                // The queued entry's copy is passed for logging, so the removal message shows the
                // version that was queued.
                if (writeState.FilesToDownload.TryGetValue(trackedFile.Id, out var trackedFileAndBytesToDownload))
                {
                    fileForDownloadTransferHash = trackedFileAndBytesToDownload.trackedFile;
                }
                else
                {
                    fileForDownloadTransferHash = trackedFile;
                }

                RemoveFromCurrentDownloads(writeState, trackedFile);
                RemoveFromAllDownloadLists(writeState, trackedFile, fileForDownloadTransferHash);
                return;
            }

            var canNotDownloadReason = serviceLocator.Download.DownloadStrategy.CanAddToDownloadQueue(trackedFile);

            if (canNotDownloadReason != null)
            {
                TrackedFileAndBytesToDownload previouslyDownloading = null;
                if (writeState.FilesToDownload.TryGetValue(trackedFile.Id, out previouslyDownloading))
                {
                    RemoveFromCurrentDownloads(writeState, trackedFile);
                    RemoveFromAllDownloadLists(writeState, trackedFile, previouslyDownloading.trackedFile);
                }

                // A file in CantUpload keeps that state; it is still removed above and recorded as
                // refused below.
                if (trackedFile.SyncState != SyncState.CantUpload)
                {
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CanNotDownload,
                        canNotDownloadReason, serviceLocator.GetUtcNow()));

                    // Report the error unless the file is excluded
                    if (trackedFile.CantChangeReason != CantChangeReason.Excluded)
                    {
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.Download.FileDownloadError,
                            new FileDownloadErrorMessage(trackedFile, true));
                    }
                }

                // Excluded files are not counted as files that can't be downloaded
                if (canNotDownloadReason != CantChangeReason.Excluded)
                {
                    writeState.TrackedFileIdsThatCantBeDownloaded[trackedFile.SyncPointId].Add(trackedFile.Id);
                }
            }
            else if (delayFileNeeded != null)
            {
                // A new cloud version, or a file held back by policy, is queued again right away
                if (delayFileNeeded.cloudVersionId != trackedFile.CloudVersionId || IsTrackedFileInPolicyQueue(delayFileNeeded, trackedFile))
                {
                    // Dropping the backoff record restarts the failure count at zero for the new
                    // version.
                    writeState.DownloadsInError.Remove(trackedFile.Id);
                    AddToDownloadList(syncDataCacheModifier, writeState, trackedFile, availableFreeSpaceCache,
                        bytesToDownloadForDriveCache);
                }
                else if (delayFileNeeded.doNotDownloadUntil < serviceLocator.GetUtcNow())
                {
                    // The backoff record stays when the delay has simply run out, so another
                    // failure doubles the wait again.
                    AddToDownloadList(syncDataCacheModifier, writeState, trackedFile, availableFreeSpaceCache,
                        bytesToDownloadForDriveCache);
                }
            }
            else
            {
                AddToDownloadList(syncDataCacheModifier, writeState, trackedFile, availableFreeSpaceCache,
                    bytesToDownloadForDriveCache);
            }
        }

        /// <summary>
        /// True when the first failure was a device, date or folder-or-extension policy refusal and
        /// the file is now AddedInCloud, Synchronized or VisibleInSyncDrive, so
        /// AddToDownloadListOrSkip queues it again without waiting out the backoff.
        /// </summary>
        private bool IsTrackedFileInPolicyQueue(DelayFileNeeded delayFileNeeded, TrackedFile trackedFile)
        {
            return delayFileNeeded.syncState == SyncState.CanNotDownload &&
                   (delayFileNeeded.cantChangeReason?.IsAny(CantChangeReason.PolicyDevice,
                        CantChangeReason.PolicyDate, CantChangeReason.PolicyFolderOrFileExtension) ?? false) &&
                   trackedFile.SyncState.IsAny(SyncState.AddedInCloud, SyncState.Synchronized,
                       SyncState.VisibleInSyncDrive);
        }

        /// <summary>
        /// Handle the file as an error if it's bumping up against file size or disk size limits
        /// </summary>
        private void AddToDownloadList(ISyncDataCacheModifier syncDataCacheModifier, State.Writer writeState,
            TrackedFile trackedFile, AutoDictionary<string, long?> availableFreeSpaceCache,
            AutoDictionary<string, long> bytesToDownloadForDriveCache)
        {
            // Free space and queued bytes are counted per path root, so files on different drives
            // don't compete for the same space.
            var driveRoot = trackedFile.SyncPath.GetPathRoot();

            var maybeAvailableDiskSpace = availableFreeSpaceCache[driveRoot];

            // A drive whose space cannot be read (GetAvailableFreeSpace returned null) is handled
            // as DriveIsFull; fileNeverAdded = true lets HandleDownloadError schedule the retry
            // although the file was never queued.
            if (maybeAvailableDiskSpace == null)
            {
                serviceLocator.Download.ErrorLog.WarnFormat(Strings.COULD_NOT_QUERY_AVAILABLE_DISK_SPACE__PLACEHOLDER,
                    trackedFile.SyncPath.OriginalName, driveRoot);
                var alert = new AlertMessage(AlertType.UnanticipatedDownloadFailure, trackedFile.SyncPath, trackedFile.SyncPath.OriginalName);
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.Events.AlertMessage, alert);

                trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CanNotDownload,
                    CantChangeReason.DriveIsFull, serviceLocator.GetUtcNow()));
                HandleDownloadError(writeState, trackedFile, true, true);
            }
            else
            {
                var diskFreeBytes = maybeAvailableDiskSpace.Value;
                var bytesToDownload = CalculateDownloadSize(trackedFile);

                var trackedFileAndBytesToDownload = new TrackedFileAndBytesToDownload
                {
                    trackedFile = trackedFile,
                    bytesToDownload = bytesToDownload,
                    driveRoot = driveRoot
                };
                var bytesToDownloadForDrive = bytesToDownloadForDriveCache[driveRoot] + bytesToDownload;

                // Refuses when the queued bytes for the root, this file included, exceed the free
                // space minus the MinFreeDiskSpaceReqForDownload reserve. Example: 10,000,000
                // bytes free, a 512,000 reserve, 9,000,000 already queued and a 600,000-byte file
                // give 9,600,000 > 9,488,000, so the file is refused as FileTooLargeForDrive.
                if (diskFreeBytes -
                    serviceLocator.Settings.RegistrySettings.MinFreeDiskSpaceReqForDownload <
                    bytesToDownloadForDrive) //Need to preserve some space in case there are other processes running
                {
                    serviceLocator.Download.ErrorLog.WarnFormat(
                        Strings.FILE_IS_TOO_LARGE_FOR_PLACEHOLDER__AVAILABLE_FREE_SPACE_PLACEHOLDER,
                        trackedFile.SyncPath.OriginalName, trackedFile.CloudLength, driveRoot, diskFreeBytes);
                    var alert = new AlertMessage(AlertType.FileTooLargeForDrive, trackedFile.SyncPath, trackedFile.SyncPath.OriginalName);
                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.Events.AlertMessage, alert);

                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CanNotDownload,
                        CantChangeReason.FileTooLargeForDrive, serviceLocator.GetUtcNow()));
                    HandleDownloadError(writeState, trackedFile, true, true);
                }
                else
                {
                    writeState.FilesToDownload[trackedFile.Id] = trackedFileAndBytesToDownload;
                    // The running total grows only when the file is queued, so later files in the
                    // same pass account for the space this one will take.
                    bytesToDownloadForDriveCache[driveRoot] = bytesToDownloadForDrive;

                    log.InfoFormat(Strings.ADDING_FILE_TO_DOWNLOADS__PLACEHOLDER, GetLoggingString(trackedFile));
                }
            }
        }

        /// <summary>
        /// Uses the non-short-circuit | so all three removals run even after the first one
        /// succeeds. The removal is logged only when something was removed and the file is not
        /// already Downloaded; Errors is then recomputed from what remains.
        /// </summary>
        private void RemoveFromAllDownloadLists(State.Writer writeState, TrackedFile trackedFile,
            TrackedFile oldTrackedFile)
        {
            var anyRemoved = writeState.DownloadsInError.Remove(trackedFile.Id) |
                             writeState.FilesToDownload.Remove(trackedFile.Id) |
                             writeState.TrackedFileIdsThatCantBeDownloaded[trackedFile.SyncPointId].Remove(trackedFile.Id);


            if (anyRemoved)
            {
                if (null != oldTrackedFile && trackedFile.SyncState != SyncState.Downloaded)
                {
                    log.InfoFormat(Strings.REMOVING_FILE_FROM_DOWNLOADS__PLACEHOLDER, GetLoggingString(oldTrackedFile));
                }

                Errors = writeState.TrackedFileIdsThatCantBeDownloaded.Values.Sum(hs => hs.Count) > 0 ||
                         writeState.DownloadsInError.Count > 0;
            }
        }


        /// <summary>
        /// Always refreshes the snapshot and drops the transfer position;
        /// FileRemovedFormCurrentDownloads fires only when the file was actually in
        /// CurrentDownloads.
        /// </summary>
        private void RemoveFromCurrentDownloads(State.Writer writeState, TrackedFile trackedFile)
        {
            var anyRemoved = writeState.CurrentDownloads.Remove(trackedFile.Id);

            currentDownloadsCopy = writeState.CurrentDownloads.Values.ToArray();
            transmittingDownloadsPositions.Remove(trackedFile.Id);
            if (anyRemoved)
            {
                serviceLocator.Download.FileRemovedFormCurrentDownloads.Publish(trackedFile);
            }
        }

        private string GetLoggingString(TrackedFile trackedFile)
        {
            return string.Format(
                "path={0} sp={1} cloudlen={2} cloudhash={3}",
                trackedFile.SyncPath, serviceLocator.Sync.SyncPointSet.GetNameForLogging(trackedFile.SyncPointId),
                trackedFile.CloudLength,
                trackedFile.CloudHash);
        }

        /// <summary>
        /// Bytes still to fetch: the cloud length minus what a partial download already holds. The
        /// partial file is consulted only when DownloadingHash is set, and read from disk only when
        /// no position is registered yet; after that the stored position is used. Example: a
        /// 1,000,000-byte file with a 400,000-byte partial file needs 600,000. If the partial file
        /// cannot be read, the position stays 0 and the full length counts.
        /// </summary>
        private long CalculateDownloadSize(TrackedFile trackedFile)
        {
            var bytesToDownload = trackedFile.CloudLength ?? 0;

            if (null != trackedFile.DownloadingHash)
            {
                Position fileTransmissionPosition;
                if (!transmittingDownloadsPositions.TryGetValue(trackedFile.Id, out fileTransmissionPosition))
                {
                    fileTransmissionPosition = new Position {position = 0};

                    try
                    {
                        var file =
                            serviceLocator.IO.FileSystemAdapter.GetFile(
                                trackedFile.SyncPath.AppendToName(Resources.Strings.PARTIALLY_DOWNLOADED_FILE_SUFIX));

                        if (file.Exists)
                        {
                            fileTransmissionPosition.position = file.Length;
                        }
                    }
                    catch (Exception e)
                    {
                        log.Warn(string.Format("Error checking partial file in cache for {0}", trackedFile.SyncPath),
                            e);
                    }


                    // Registering the position lets network progress reports update it from now
                    // on.
                    transmittingDownloadsPositions[trackedFile.Id] = fileTransmissionPosition;
                }

                bytesToDownload -= fileTransmissionPosition.position;
            }

            return bytesToDownload;
        }

        /// <summary>
        /// Returns the free bytes for a path root, or null when the drive reports it is not ready.
        /// It is virtual, so the drive query can be replaced.
        /// </summary>
        public virtual long? GetAvailableFreeSpace(string driveRoot)
        {
            //Check free space on the real drive that holds the drive cache, not on the virtual drive
            if (new SyncPath(driveRoot) == serviceLocator.Drive.DriveHandler.SyncPath)
            {
                driveRoot = Path.GetPathRoot(serviceLocator.Paths.DriveCachePath);
            }

            var spaceInDrive = serviceLocator.OS.SpaceInDriveProvider.GetDriveInfo(driveRoot);

            if (spaceInDrive.IsReady)
            {
                return spaceInDrive.AvailableSpaceInBytes;
            }
            return null;
        }

        /// <summary>
        /// Clears the pending-resume marker before starting threads, because CanDownload refuses
        /// while it is set.
        /// </summary>
        private void SetScheduledStartDownloadThreadsToNull_StartDownloadThreads()
        {
            scheduledStartDownloadThreads = null;

            state.Write(writeState => StartDownloadThreads(writeState));
        }

        /// <summary>
        /// Gate checked before starting threads and before each claim. It refuses while a resume is
        /// pending, when no storage endpoint exists, while a drive holding a mapped sync point is
        /// still full after a full-disk pause, and when the database drive is below the free-space
        /// minimum; each of the last three refusals schedules its own resume. On success it also
        /// clears PausedDueToFullDisk and the low-space flag and publishes the matching messages.
        /// </summary>
        private bool CanDownload()
        {
            if (this.scheduledStartDownloadThreads != null)
            {
                return false;
            }

            // Client can't download without a storage endpoint
            if (!serviceLocator.Sync.StorageEndpointSet.Any())
            {
                log.DebugFormat(Strings.NO_STORAGE_ENDPOINT_AVAILABLE__PAUSING_DOWNLOADS);

                // An infinite no-op timer serves only as the pending marker; the subscription
                // below cancels it and starts threads once endpoints arrive.
                this.scheduledStartDownloadThreads = serviceLocator.IO.Fiber
                    .WithMessage("DownloadController_ResumeDownloadWhenOnline")
                    .Schedule(() => { }, Timeout.InfiniteTimeSpan);

                serviceLocator.Sync.StorageEndpointsRecieved.SubscribeOnce(
                    serviceLocator.IO.Fiber.WithMessage("DownloadController_ResumeDownloadWhenOnline"), _ =>
                    {
                        if (this.scheduledStartDownloadThreads != null)
                        {
                            this.scheduledStartDownloadThreads.Cancel();
                        }
                        SetScheduledStartDownloadThreadsToNull_StartDownloadThreads();
                    });
                return false;
            }

            if (PausedDueToFullDisk)
            {
                var anyDiskSpace = true;

                foreach (var spaceInDrive in serviceLocator.OS.SpaceInDriveProvider.GetDrives())
                {
                    if (!spaceInDrive.IsReady ||
                        spaceInDrive.AvailableSpaceInBytes < serviceLocator.Settings.RegistrySettings.MinFreeDiskSpaceReqForDownload)
                    {
                        // Only drives that hold mapped sync points matter
                        var mappedSyncPoints = serviceLocator.Sync.SyncPointSet.Where(sp => sp.State.IsMapped());
                        // DirectoryInfo.FullName turns the drive root into a full path, so
                        // IsContainedWithin compares paths of the same form.
                        var driveSyncPath = new SyncPath(new DirectoryInfo(spaceInDrive.RootPath).FullName);

                        if (mappedSyncPoints.Any(sp => sp.SyncPath.IsContainedWithin(driveSyncPath)))
                        {
                            anyDiskSpace = false;
                            break;
                        }
                    }
                }
                
                if (!anyDiskSpace)
                {
                    serviceLocator.Download.ErrorLog.WarnFormat(
                        "Downloads are paused because we haven't been able to download any files during our scan at {0} because the disks are full.",
                        serviceLocator.GetUtcNow().AddSeconds(serviceLocator.Settings.RegistrySettings.DiskFullRetryDuration));

                    this.scheduledStartDownloadThreads = serviceLocator.IO.Fiber
                        .WithMessage("DownloadController_WaitAWhileForDiskToFreeUp")
                        .Schedule(SetScheduledStartDownloadThreadsToNull_StartDownloadThreads, TimeSpan.FromSeconds(serviceLocator.Settings.RegistrySettings.DiskFullRetryDuration));
                    return false;
                }

                // Reaching this point means every drive holding a mapped sync point has room
                // again, so the full-disk pause ends and both disk messages are published.
                PausedDueToFullDisk = false;
                serviceLocator.Download.DiskIsFull.Publish(new DiskFullMessage());
                serviceLocator.Events.DiskFullMessage.Publish(new DiskFullMessage());
            }

            // The low-space check uses the drive that holds the database file.
            var driveRoot = Path.GetPathRoot(serviceLocator.Paths.DbPath);

            var maybeFreeBytes = GetAvailableFreeSpace(driveRoot);

            if (maybeFreeBytes != null)
            {
                var freeBytes = maybeFreeBytes.Value;
                if (freeBytes < serviceLocator.Settings.RegistrySettings.MinFreeDiskSpaceReqForDownload)
                {
                    var wakeTime = TimeSpan.FromSeconds(serviceLocator.Settings.RegistrySettings.DiskFullRetryDuration);
                    serviceLocator.Download.ErrorLog.WarnFormat(
                        "Downloads are paused because the client isn't able to finish enough downloads to merit a retry, but another estimation of the disk space will happen at {0}, so if you delete files from your PC, they'll get downloaded. Syncing will continue to occur.",
                        serviceLocator.GetUtcNow().ToLocalTime() + wakeTime);

                    this.scheduledStartDownloadThreads = serviceLocator.IO.Fiber.WithMessage("DownloadController_WaitAWhileForDiskToFreeUp")
                              .Schedule(SetScheduledStartDownloadThreadsToNull_StartDownloadThreads, wakeTime);

                    PausedDueToDiskSpaceLow = true;
                    serviceLocator.Events.DiskSpaceLowMessage.Publish(new DiskSpaceLow(true));
                    PublishDiskSpaceLow();

                    return false; // Say no until a reasonable amount of space is available on the download drive again
                }

                if(PausedDueToDiskSpaceLow)
                {
                    serviceLocator.Events.DiskSpaceLowMessage.Publish(new DiskSpaceLow(false));
                }
                PausedDueToDiskSpaceLow = false;
            }
            else
            {
                // When the database drive's space cannot be read, downloads are allowed to go
                // ahead.
                PausedDueToDiskSpaceLow = false;
            }
            return true;
        }


        /// <summary>
        /// The DiskSpaceLow alert is shown at most once for the life of this controller;
        /// diskFullAlertShownOnce is never reset in this class.
        /// </summary>
        private void PublishDiskSpaceLow()
        {
            if (!diskFullAlertShownOnce)
            {
                var alert = new AlertMessage(AlertType.DiskSpaceLow);
                serviceLocator.Events.AlertMessage.Publish(alert);

                diskFullAlertShownOnce = true;
            }
        }

        /// <summary>
        /// Virtual, so how a download thread is started can be replaced.
        /// </summary>
        public virtual void StartThread(Thread thread)
        {
            thread.Start();
        }

        private bool diskFullAlertShownOnce;

        /// <summary>
        /// Body of each pooled thread: it keeps claiming and dispatching files until
        /// RunNextDownload returns false or the application is exiting. The cleanup action puts the
        /// thread's name back in the free queue, clears smallFileThread if it was this thread, and
        /// unregisters the thread; RunNextDownload runs it when nothing is left for this thread to
        /// claim.
        /// </summary>
        private void RunDownloadThread()
        {
            var cleanedUp = false;
            var thread = Thread.CurrentThread;
            Action cleanup = () => state.Write(writeState =>
            {
                writeState.UnusedDownloadThreadNames.Enqueue(thread.Name);

                if (null != smallFileThread &&
                    smallFileThread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    smallFileThread = null;
                }

                writeState.DownloadThreads.Remove(thread.ManagedThreadId);
                cleanedUp = true;
            });

            try
            {
                while (!this.applicationExiting && RunNextDownload(cleanup))
                {
                } // Will return false if there's no work left to do or there's an error condition
            }
            finally
            {
                // If the thread ends without having cleaned up, release its download thread slot on the fiber
                if (!cleanedUp)
                {
                    // If the loop ended without cleanup, for example on exit or after an exception
                    // before any file was claimed, the slot is released later on the IO fiber.
                    serviceLocator.IO.Fiber.Enqueue("DownloadController.RunDownloadThread", cleanup);
                }
            }
        }

        /// <summary>
        /// A single claim with nothing to release on the way out, for callers outside the thread
        /// pool.
        /// </summary>
        internal bool RunNextDownload()
        {
            return RunNextDownload(()=>{});
        }

        /// <summary>
        /// Downloads one file on the caller's thread, unless a download of that file is already in
        /// progress, in which case it returns without doing anything. Registration in the queue and
        /// current downloads happens under the fiber lock; the transfer itself runs after the lock
        /// is released. FileTooLargeForDriveException is rethrown to the caller; any other failure
        /// raises ExceptionOccuredInDownloadThread and an alert and is handled as a retryable
        /// download error.
        /// </summary>
        public void
            RunForegroundDownload(TrackedFile trackedFile, Func<Stream> createWriteStream = null, int? processId=null)
        {
            if (null == trackedFile)
            {
                throw new ArgumentNullException(Strings.LOG_CANT_BE_NULL_PLACEHOLDER);
            }

            try
            {
                var performDownload = false;
                serviceLocator.IO.Fiber.LockAndRun("DownloadController.RunForegroundDownload", () =>
                {
                    state.Read(readerState =>
                        performDownload = !readerState.CurrentDownloads.ContainsKey(trackedFile.Id));

                    if (performDownload)
                    {
                        if (trackedFile.SyncPath.IsContainedWithin(
                            serviceLocator.Drive.DriveHandler.SyncPath))
                        {
                            // Files on the drive are downloaded to the drive cache, so they have to fit in its free space
                            var driveRoot =
                                Path.GetPathRoot(serviceLocator.Paths.DriveCachePath);

                            var freeSpace = GetAvailableFreeSpace(driveRoot);

                            // A null freeSpace makes this lifted comparison false, so an
                            // unreadable cache drive does not block the download.
                            if (trackedFile.CloudLength > freeSpace)
                            {
                                serviceLocator.Download.ErrorLog.WarnFormat(
                                    Strings.FILE_IS_TOO_LARGE_FOR_DRIVE__FOREGROUND_PLACEHOLDER,
                                    trackedFile.SyncPath.OriginalName, trackedFile.CloudLength, freeSpace);

                                var alert = new AlertMessage(AlertType.FileTooLargeForDrive, trackedFile.SyncPath, trackedFile.SyncPath.OriginalName);
                                serviceLocator.Events.AlertMessage.Publish(alert);

                                throw new DriveHandler.FileTooLargeForDriveException(trackedFile);
                            }
                        }

                        var trackedFileAndBytesToDownload = new TrackedFileAndBytesToDownload
                        {
                            trackedFile = trackedFile,
                            bytesToDownload = CalculateDownloadSize(trackedFile),
                            driveRoot = trackedFile.SyncPath.GetPathRoot()
                        };

                        state.Write(writeState =>
                        {
                            writeState.FilesToDownload[trackedFile.Id] = trackedFileAndBytesToDownload;
                            // Claiming the file in CurrentDownloads keeps background threads from
                            // picking the same file.
                            writeState.CurrentDownloads[trackedFile.Id] = trackedFile;
                            transmittingDownloadsPositions[trackedFile.Id] = new Position();

                            RecalculateDownloadQueue(writeState);
                        });
                    }
                });

                if (performDownload)
                {
                    serviceLocator.Download.Downloader.Download(trackedFile, () => true, createWriteStream, processId);
                }
            }
            catch (DriveHandler.FileTooLargeForDriveException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Let the consumer of the download know that something bad happened, then handle it as a download error
                ExceptionOccuredInDownloadThread?.Invoke(e);
                var alert = new AlertMessage(AlertType.UnanticipatedDownloadFailure, trackedFile.SyncPath);
                serviceLocator.Events.AlertMessage.Publish(alert);

                serviceLocator.IO.Fiber.LockAndRun("HandleDownloadErrorAfterFailedForegroundDownload",
                    () => HandleDownloadError(trackedFile, false, true));
            }
        }

        /// <summary>
        /// One iteration of a download thread. Under the fiber lock it applies the small-file
        /// filter, checks CanDownload, and claims the first file in queue order that no one is
        /// downloading; with nothing to claim it runs cleanup and returns false. The claimed file
        /// goes to the executor, which waits out any pause, refreshes the file and downloads it
        /// through the drive handler or the downloader. Returns true after dispatching so the
        /// thread loops.
        /// </summary>
        private bool RunNextDownload(Action cleanup)
        {
            TrackedFile trackedFile = null;
            var thread = Thread.CurrentThread;

            try
            {
                serviceLocator.IO.Fiber.LockAndRun("RunDownloadThread", () =>
                {
                    var downloadQueue = DownloadQueue;
                    if (
                        (null != smallFileThread) &&
                        thread.ManagedThreadId == smallFileThread.ManagedThreadId
                        )
                    {
                        // Filter the download list to accommodate the only small file thread
                        downloadQueue =
                            downloadQueue.Where(cf => cf.CloudLength <= LargestFileToDownloadOnSmallFileThread);
                    }

                    var canDownload = CanDownload();

                    state.Write(writeState =>
                    {
                        // The queue comes from the snapshot taken before the write lock but is
                        // checked against the live CurrentDownloads, so two threads never claim
                        // the same file.
                        if (canDownload)
                        {
                            // Take the first queued file that isn't already being downloaded
                            trackedFile = downloadQueue.FirstOrDefault(cf => !writeState.CurrentDownloads.ContainsKey(cf.Id));

                            if (null != trackedFile)
                            {
                                writeState.CurrentDownloads[trackedFile.Id] = trackedFile;
                                currentDownloadsCopy = writeState.CurrentDownloads.Values.ToArray();
                                transmittingDownloadsPositions[trackedFile.Id] = new Position();
                            }
                        }
                    });

                    // Tell the thread to stop. No need to check the pauser here
                    if (null == trackedFile)
                    {
                        // Releases this thread's slot; the false return that follows ends the
                        // thread's loop.
                        cleanup();
                    }
                });
                if (null != trackedFile)
                {
                    serviceLocator.Threading.Executor.Execute(
                        () =>
                        {
                            // Wait while downloads are paused, then download
                            serviceLocator.Threading.Pauser.LoopWhilePaused(log,
                                string.Format("Waiting for downloads to become unpaused to resume path {0}",
                                    trackedFile.SyncPath), () =>
                                    {
                                        TrackedFile copyBeforeRefresh = trackedFile;

                                        if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
                                        {
                                            if (trackedFile.SyncPath.IsContainedWithin(
                                                serviceLocator.Drive.DriveHandler.SyncPath))
                                            {
                                                serviceLocator.Drive.DriveHandler.DownloadInBackground(trackedFile);
                                            }
                                            else
                                            {
                                                // Regular file, so run as a background download
                                                serviceLocator.Download.Downloader.Download(trackedFile, () => false);
                                            }
                                        }
                                        else
                                        {
                                            log.WarnFormat(
                                                "Downloads in Error -> TrackedFile not found in cache when invoking download thread {0}",
                                                copyBeforeRefresh);
                                        }
                                    });
                        });

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // A failure after claiming a file raises an alert, becomes a retryable download
                // error and releases the slot under the fiber lock; the thread then stops because
                // false is returned.
                ExceptionOccuredInDownloadThread?.Invoke(e);
                if (null != trackedFile)
                {
                    var alert = new AlertMessage(AlertType.UnanticipatedDownloadFailure, trackedFile.SyncPath);
                    serviceLocator.Events.AlertMessage.Publish(alert);

                    serviceLocator.IO.Fiber.LockAndRun("HandleDownloadErrorAfterFailedBackgroundDownload", () =>
                    {
                        HandleDownloadError(trackedFile, false, true);
                        cleanup();
                    });
                }

                log.Error("Error in DownloadController.DownloadInBackground", e);
                return false;
            }
        }

        /// <summary>
        /// Raised with any exception caught while dispatching a foreground or background download,
        /// on the thread that ran the failing code.
        /// </summary>
        public event Action<Exception> ExceptionOccuredInDownloadThread;
    }
}
