using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using static Dordalor.Client.IO.DataStore;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using File = System.IO.File;

namespace Dordalor.Client.Drive
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class DriveCacheManager : IDriveCacheManager, IInitializable, IStartable
    {
        private static ILog log = LogManager.GetLogger(typeof(DriveCacheManager));
        /// <summary>
        /// IDs of files asked to be removed while open. They are removed on close.
        /// </summary>
        protected List<long> fileIdsToRemoveFromCache = new List<long>();
        private static readonly TimeSpan CLEAN_BATCH_INTERVAL = TimeSpan.FromSeconds(0.5);
        private static readonly TimeSpan CACHE_CLEANING_MAX_TIME = TimeSpan.FromSeconds(1.0);
        private static readonly TimeSpan CHECK_CACHE_SIZE_INTERVAL = TimeSpan.FromSeconds(5.0);
        /// <summary>
        /// IDs of files currently open. Their cache content is not deleted.
        /// </summary>
        protected HashSet<long> openedFileIds = new HashSet<long>();
        private IFiber fiber;
        protected ServiceLocator serviceLocator;
        protected SyncPath driveCacheSyncPath;
        /// <summary>
        /// Extra share of the limit freed below the limit itself.
        /// </summary>
        private const double CLEAN_CACHE_EXTRA_PART = 0.05;

        #region TrackedFileInCache

        /// <summary>
        /// Pairs a record with the number of bytes it occupies in the cache.
        /// </summary>
        protected class TrackedFileInCache
        {
            public TrackedFileInCache(TrackedFile trackedFile, long localLength)
            {
                TrackedFile = trackedFile;
                LocalLength = localLength;
            }

            public TrackedFile TrackedFile { get; private set; }
            public long LocalLength { get; private set; }

            public bool CanRemoveFromCache
            {
                get
                {
                    // A file can be evicted only when it is in a settled state, not favorited
                    // (directly or inherited), has a known local size and is active.
                    if (TrackedFile.SyncState.IsAny(SyncState.Synchronized, SyncState.AddedInCloud,
                        SyncState.CanNotDownload, SyncState.VisibleInSyncDrive))
                    {
                        var cantChancheReason = TrackedFile.CantChangeReason;
                        if (!((cantChancheReason == CantChangeReason.Excluded) & (cantChancheReason != null)))
                        {
                            if (!TrackedFile.Favorite.IsFavoritedOrInherited())
                            {
                                if (LocalLength >= 0)
                                {
                                    return TrackedFile.Active == ActiveState.True;
                                }                    
                            }
                        }
                    }
                    return false;
                }
            }

            public override string ToString()
            {
                return string.Format(g.awv.pni(),
                    TrackedFile, LocalLength, TrackedFile.LastAccessTimeUtc, CanRemoveFromCache);
            }

        }

        #endregion

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            // All handlers run on this fiber, so they run one at a time.
            fiber = this.serviceLocator.Threading.CreateNewFiber(this);
            driveCacheSyncPath = new SyncPath(serviceLocator.Paths.DriveCachePath);

            // Requests arriving within 0.5 s are merged into one run. The published value is
            // ignored.
            cleanCacheRequired
                .SubscribeToBatch(fiber, _ => RunCacheCleaningIfRequired(), CLEAN_BATCH_INTERVAL);

            ((ISubscriber<TrackedFile>) this.serviceLocator.IO.FileCreatedOrModified)
                .Subscribe(fiber, FileChanged);
            ((ISubscriber<TrackedFile>)this.serviceLocator.IO.FileDownloaded)
                .Subscribe(fiber, FileChanged);

            ((ISubscriber<TrackedFile>)this.serviceLocator.IO.FileDownloaded)
                .Subscribe(fiber, trackedFile => TryRemoveFile(trackedFile, GetThumbnailPathInCache(trackedFile)));
        }

        public virtual void Start()
        {
            var driveCacheDirectory = serviceLocator.IO.FileSystemAdapter.GetDirectory(driveCacheSyncPath);
            if (!driveCacheDirectory.Exists)
            {
                log.InfoFormat(g.awv.owa(), driveCacheSyncPath);
                driveCacheDirectory.Create();
            }

            // Checks the size once at startup, without waiting for a file change.
            fiber.Enqueue(RunCacheCleaningIfRequired);
        }

        private IEnumerable<TrackedFileInCache> GetTrackedFilesInCache()
        {
            var drivePath = serviceLocator.Drive.DriveHandler.SyncPath;
            // Cloud-only files with no download in progress hold nothing in the cache and are
            // skipped.
            foreach (var trackedFile in serviceLocator.Cache.SyncDataCache.AllTrackedFiles
                .Where(f =>
                    !(f.SyncState.IsAny(SyncState.AddedInCloud, SyncState.VisibleInSyncDrive) & (f.DownloadingHash == null))
                    && f.SyncPath.IsContainedWithin(drivePath)))
            {
                TrackedFileInCache trackedFileInCache;
                // Excluded and favorited files never count toward the cache size.
                if (IsCountedAgainstCacheSize(trackedFile)
                    && TryGetTrackedFileInCache(trackedFile, out trackedFileInCache))
                {
                    yield return trackedFileInCache;
                }
            }
        }

        private IEnumerable<TrackedFileInCache> RefreshTrackedFilesInCache(IEnumerable<TrackedFileInCache> trackedFilesInCache)
        {
            var cache = serviceLocator.Cache.SyncDataCache;
            foreach (var trackedFileInCache in trackedFilesInCache)
            {
                var trackedFile = trackedFileInCache.TrackedFile;
                TrackedFileInCache newTrackedFileInCache;
                if (cache.TryRefresh(ref trackedFile)
                    && IsCountedAgainstCacheSize(trackedFile)
                    && TryGetTrackedFileInCache(trackedFile, out newTrackedFileInCache))
                {
                    yield return newTrackedFileInCache;
                }
            }
        }

        private bool TryGetTrackedFileInCache(TrackedFile trackedFile, out TrackedFileInCache trackedFileInCache)
        {
            trackedFileInCache = null;
            long lengthInCache;
            if (!TryGetLengthInCache(trackedFile, out lengthInCache))
            {
                return false;
            }
            trackedFileInCache = new TrackedFileInCache(trackedFile, lengthInCache);
            return true;
        }

        private void FileChanged(TrackedFile trackedFile)
        {
            if (trackedFile.SyncPath.IsContainedWithin(serviceLocator.Drive.DriveHandler.SyncPath))
            {
                cleanCacheRequired.Publish(trackedFile.SyncPath);
            }
        }

        private ulong CacheLimit 
            { get { return (ulong)serviceLocator.Drive.DriveHandler.EffectiveCacheSizeInBytes; } }

        private readonly IChannel<object> cleanCacheRequired = new Channel<object>();

        private DateTime lastCacheSizeCheckTime = DateTime.MinValue;
        internal void RunCacheCleaningIfRequired()
        {
            var currentTime = serviceLocator.GetUtcNow();

            // Checks run at most every 5 seconds. An early call republishes, so the 0.5 s batch
            // keeps retrying until the interval has passed and a request is not lost.
            if (currentTime - lastCacheSizeCheckTime < CHECK_CACHE_SIZE_INTERVAL)
            {
                cleanCacheRequired.Publish(null);
                return;
            }

            lastCacheSizeCheckTime = currentTime;

            var trackedFilesInCache = GetTrackedFilesInCache().ToArray();
            var actualSize = (ulong)trackedFilesInCache.Sum(f => f.LocalLength);

            // Equal to the limit still triggers cleaning. Only a size strictly below the limit
            // returns early.
            if (CacheLimit > actualSize)
            {
                return;
            }

            serviceLocator.IO.Fiber.Enqueue(
                g.awv.owb(),
                () =>
                {
                    var startTime = serviceLocator.GetUtcNow();

                    // The snapshot was taken on this manager's fiber, so records are refreshed on
                    // the IO fiber before use. Files whose record is gone, or that are now
                    // excluded or favorited, drop out.
                    trackedFilesInCache = RefreshTrackedFilesInCache(trackedFilesInCache).ToArray();
                    actualSize = (ulong)trackedFilesInCache.Sum(f => f.LocalLength);

                    if (CacheLimit > actualSize)
                    {
                        return;
                    }

                    // Frees enough to land 5% below the limit, so the next write does not trigger
                    // cleaning again at once. Example: limit 1000 MB, cached 1100 MB gives 1100 -
                    // (1000 - 50) = 150 MB to free.
                    var requiredSpace = (long)(actualSize - (CacheLimit - CacheLimit * CLEAN_CACHE_EXTRA_PART));
                    log.InfoFormat(g.awv.pnj(), requiredSpace, actualSize, CacheLimit);

                    long sizeCleaned = 0;

                    serviceLocator.Cache.SyncDataCache.ModifySyncData(
                        modifier =>
                        {
                            var elapsedTime = TimeSpan.Zero;

                            // Least recently accessed files go first, and files with no access
                            // time count as oldest. Files failing CanRemoveFromCache are skipped
                            // but stay in the summed size.
                            foreach (var trackedFileInCache in trackedFilesInCache
                                .OrderBy(a => a.TrackedFile.LastAccessTimeUtc ?? DateTime.MinValue)
                                .Where(a => a.CanRemoveFromCache))
                            {
                                RemoveFromCache(modifier, trackedFileInCache.TrackedFile);

                                sizeCleaned += trackedFileInCache.LocalLength;
                                elapsedTime = serviceLocator.GetUtcNow() - startTime;
                                var isTooLong = elapsedTime > CACHE_CLEANING_MAX_TIME;

                                // Stops once enough is freed or after 1 second. A run cut short by
                                // time republishes so the next batch carries on, keeping the IO
                                // fiber from being held too long.
                                if ((sizeCleaned >= requiredSpace) | isTooLong)
                                {
                                    log.InfoFormat(g.awv.pnk(), sizeCleaned, elapsedTime.TotalMilliseconds);
                                    if (isTooLong)
                                    {
                                        log.Info(g.awv.pnl());
                                        cleanCacheRequired.Publish(null);
                                    }
                                    return;
                                }
                            }

                            log.WarnFormat(g.awv.pnm(),
                                sizeCleaned, requiredSpace, elapsedTime.TotalMilliseconds);
                        });
                });
        }

        public void RemoveFromCache(SyncPath syncPath)
        {
            if (!syncPath.IsContainedWithin(serviceLocator.Drive.DriveHandler.SyncPath))
            {
                return;
            }

            serviceLocator.IO.Fiber.LockAndRun(
                string.Format(g.awv.owc(), syncPath),
                () => serviceLocator.Cache.SyncDataCache.ModifySyncData(
                    syncDataCacheModifier =>
                    {
                        TrackedFile trackedFile;
                        // The path is tried as a file first, then as a folder. If neither exists,
                        // only a debug message is logged.
                        if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile))
                        {
                            RemoveFromCache(syncDataCacheModifier, trackedFile);
                            return;
                        }

                        TrackedFolder trackedFolder;
                        if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out trackedFolder))
                        {
                            RemoveFromCache(syncDataCacheModifier, trackedFolder);
                            return;
                        }

                        log.DebugFormat(g.awv.pnn(), syncPath);
                    }));
        }

        public void RemoveFromCache(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile, bool updateTrackedFile = true)
        {
            // A file still open is only marked here. FileClosed removes it later, and its record
            // is updated then.
            if (openedFileIds.Contains(trackedFile.Id))
            {
                log.DebugFormat(g.awv.owd(), trackedFile.SyncPath);
                // The ID is added through ThreadEx.CopyModify rather than by editing the list in
                // place.
                ThreadEx.CopyModify(ref fileIdsToRemoveFromCache, d => d.Add(trackedFile.Id));
            }
            else
            {
                var pathInCache = GetPathInCache(trackedFile);

                if (TryRemoveFile(trackedFile, pathInCache))
                {
                    // updateTrackedFile is false only when the record no longer exists.
                    if (updateTrackedFile)
                    {
                        HandleFileRemovedFromCache(syncDataCacheModifier, trackedFile);
                    }
                }

                // The thumbnail is deleted whether or not the main cache file existed.
                var thumbnailPathInCache = GetThumbnailPathInCache(trackedFile);
                TryRemoveFile(trackedFile, thumbnailPathInCache);
            }
        }

        public void RemoveFromCache(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            log.InfoFormat(g.awv.owe(), trackedFolder.SyncPath);
            // Each folder's files are removed before its cache directory is deleted.
            foreach (var subfolder in trackedFolder.Flatten(
                tf => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id)))
            {
                foreach (var item in syncDataCacheModifier.GetFilesInFolder(subfolder.Id))
                {
                    RemoveFromCache(syncDataCacheModifier, item);
                }

                var trackedFolderPath = GetPathInCache(subfolder);
                var trackedFolderDirectory = serviceLocator.IO.FileSystemAdapter.GetDirectory(trackedFolderPath);
                if (trackedFolderDirectory.Exists)
                {
                    trackedFolderDirectory.Delete();
                }
            }
            log.InfoFormat(g.awv.owf(), trackedFolder.SyncPath);
        }

        private bool IsCountedAgainstCacheSize(TrackedFile trackedFile)
        {
            var result = !serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false)
                && !trackedFile.Favorite.IsFavoritedOrInherited();
            return result;
        }

        public bool TryRemoveFile(TrackedFile trackedFile, SyncPath fileSyncPath)
        {
            var fileAdapter = serviceLocator.IO.FileSystemAdapter.GetFile(fileSyncPath);
            if (fileAdapter.Exists)
            {
                log.InfoFormat(g.awv.owg(), trackedFile.SyncPath);
                fileAdapter.Delete();
                return true;
            }
            return false;
        }

        public void FileOpened(TrackedFile trackedFile)
        {
            // The open set and pending list are handled on the IO thread. The check is skipped
            // when no IO thread is set.
            CheckThread();
            if (!openedFileIds.Contains(trackedFile.Id))
            {
                openedFileIds.Add(trackedFile.Id);
            }
        }

        public void FileClosed(TrackedFile trackedFile)
        {
            CheckThread();

            openedFileIds.Remove(trackedFile.Id);
            // Only files marked while open are removed on close.
            if (fileIdsToRemoveFromCache.Contains(trackedFile.Id))
            {
                ThreadEx.CopyModify(ref fileIdsToRemoveFromCache, d => d.Remove(trackedFile.Id));

                var oldTrackedFile = trackedFile;
                // If the record no longer exists, the cache file and thumbnail are deleted without
                // updating a record, since there is none.
                if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier => RemoveFromCache(modifier, oldTrackedFile, false));
                    return;                    
                }

                TrackedFileInCache trackedFileInCache;
                if (!TryGetTrackedFileInCache(trackedFile, out trackedFileInCache))
                {
                    return;
                }

                // The state may have changed while the file was open, for example favorited, so
                // eligibility is checked again.
                if (!trackedFileInCache.CanRemoveFromCache)
                {
                    log.InfoFormat(g.awv.owh(), trackedFile);
                    return;
                }

                serviceLocator.Cache.SyncDataCache
                    .ModifySyncData(modifier => RemoveFromCache(modifier, trackedFile));
            }
        }

        private void CheckThread()
        {
            var ioThread = serviceLocator.IO.Thread;
            if (ioThread != null)
            {
                if (ioThread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
                {
                    throw new NotIOThreadException();
                }
            }
        }

        private void HandleFileRemovedFromCache(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile)
        {
            // An empty file needs nothing downloaded. It keeps the cloud version, zero length, the
            // zero-length hash and the cloud write time, and becomes Synchronized. Other files
            // become VisibleInSyncDrive.
            bool isEmptyFile = trackedFile.CloudLength == 0;

            trackedFile = trackedFile.Set(
                versionId: isEmptyFile ? trackedFile.CloudVersionId : default(long?),
                length: isEmptyFile ? 0 : default(long?),
                hash: isEmptyFile ? Sha256Hash.ZERO_LENGTH_FILE : default(Sha256Hash?),
                localWriteTimeUtc: isEmptyFile ? trackedFile.CloudLastWriteTimeUtc : default(DateTime?));

            if (trackedFile.SyncState.IsAny(
                SyncState.Synchronized, SyncState.CanNotDownload, SyncState.CantDelete, SyncState.Downloaded))
            {
                SyncPoint syncPoint;
                // For files restricted by security policy, the CantChangeReason and last error
                // time are carried into the new state.
                if (trackedFile.CantChangeReason != null
                    && serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint)
                    && SecurityPolicyHelper.IsPolicyRestrictingTrackedFile(trackedFile, syncPoint))
                {
                    trackedFile = trackedFile.SetSyncState(
                        isEmptyFile
                            ? SyncState.Synchronized
                            : SyncState.VisibleInSyncDrive,
                        trackedFile.CantChangeReason,
                        trackedFile.LastSyncErrorTimeUtc);
                }
                else
                {
                    trackedFile = trackedFile.SetSyncState(
                        isEmptyFile
                            ? SyncState.Synchronized
                            : SyncState.VisibleInSyncDrive);
                }
            }
            else if (trackedFile.SyncState.IsMoved())
            {
                trackedFile = trackedFile.SetSyncState(SyncState.Moved);
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileMoved, trackedFile);
            }

            trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile); 

            // Published only after commit, so subscribers see the updated record.
            syncDataCacheModifier.PublishAfterCommit(serviceLocator.Drive.FileRemovedFromCache, trackedFile);
        }

        public SyncPath GetPathInCache(TrackedItem item)
        {
            // The cache name depends only on the item type and ID, not on its sync path.
            var fileName = (item is TrackedFolder ? g.awv.owi() : g.awv.itj()) + item.Id;
            return driveCacheSyncPath.Append(fileName);
        }

        public SyncPath GetThumbnailPathInCache(TrackedFile trackedFile)
        {
            return driveCacheSyncPath.Append(
                string.Format(g.awv.owj(), trackedFile.Id));
        }

        public bool TryGetLengthInCache(TrackedFile trackedFile, out long lengthInCache)
        {
            // Returns false with long.MinValue when the size is unknown.
            lengthInCache = long.MinValue;
            var length = trackedFile.Length;

            // While a download is in progress the record has no length, and a zero length may be
            // stale. In both cases the size of the file on disk is used. With no file on disk the
            // result is false and the file is not counted.
            if ((length == null && trackedFile.DownloadingHash != null) || length == 0)
            {
                var path = GetPathInCache(trackedFile);
                var fileAdapter = serviceLocator.IO.FileSystemAdapter.GetFile(path);
                length = fileAdapter.Exists ? fileAdapter.Length : default(long?);
            }

            if (length == null)
            {
                return false;
            }
            lengthInCache = (long)length;
            return true;
        }
    }
}
