/*
 * Keeps thumbnail cache items in memory, keyed by tracked file id and stamped with a last access
 * time, and moves them to compressed files in the drive cache. A lookup that misses memory reads
 * the item from disk, or creates an empty one, and keeps the result in memory; AddAsync either
 * copies into the existing item or inserts the new one. A fiber saves entries idle for over two
 * minutes every three minutes and drops them once saved, and the application's Exiting event saves
 * every entry. All dictionary access goes through one lock object.
 */
namespace Dordalor.Client.Drive
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Dordalor.Client;
    using Dordalor.Client.Cache;
    using Dordalor.Client.Events;
    using Dordalor.Client.IO;
    using log4net;
    using Retlang.Fibers;

    public abstract class ThumbnailsCacheBase<T> : IThumbnailsCache<T> where T : ICopyable
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(ThumbnailsCacheBase<T>));

        /// <summary>
        /// Period of the fiber's cleanup pass, also the delay before the first pass.
        /// </summary>
        private readonly TimeSpan CLEAN_INTERVAL = TimeSpan.FromMinutes(3);

        /// <summary>
        /// Entries not read or written for longer than this are saved to disk and dropped on the
        /// next cleanup pass.
        /// </summary>
        private readonly TimeSpan INACTIVITY_INTERVAL = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Limit for each disk read or write; a slower one is logged and treated as a miss or a
        /// failed save.
        /// </summary>
        private readonly TimeSpan IO_TIMEOUT = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Static in a generic class, so one lock is shared by all instances with the same T, while
        /// image and Office caches lock separately.
        /// </summary>
        private static object locker = new object();

        private readonly IDictionary<long, CacheItemWithDateTime> inMemoryCache;

        private readonly IFiber fiber;

        private readonly ServiceLocator serviceLocator;

        private readonly IFileSystemAdapter fileSystemAdapter;

        private readonly IDriveCacheManager driveCacheManager;

        private readonly IDataCompressor dataCompressor;

        /// <summary>
        /// Pairs a cached item with the time it was last read or written, which cleanup uses to
        /// pick idle entries.
        /// </summary>
        internal class CacheItemWithDateTime
        {
            public T CachedItem { get; set; }

            public DateTime LastAccessTime { get; set; }
        }

        /// <summary>
        /// Outcome of one save; cleanup drops an entry only for Saved or NotInCache, so timed-out
        /// and failed saves stay in memory for the next pass.
        /// </summary>
        internal enum SaveToDiskResult
        {
            UnknownError,
            NotInCache,
            Saved,
            TimedOut,
        }

        public ThumbnailsCacheBase(ServiceLocator serviceLocator)
        {
            this.inMemoryCache = new Dictionary<long, CacheItemWithDateTime>();

            this.serviceLocator = serviceLocator;
            this.fileSystemAdapter = this.serviceLocator.IO.FileSystemAdapter;
            this.driveCacheManager = this.serviceLocator.Drive.DriveCacheManager;
            this.dataCompressor = this.serviceLocator.Drive.DataCompressor;
            this.fiber = this.serviceLocator.Threading.CreateNewFiber(this);

            // Cleanup runs on the cache's own fiber rather than on the callers' threads.
            this.fiber.ScheduleOnInterval(() => this.CleanInMemoryCacheOnInterval(), CLEAN_INTERVAL, CLEAN_INTERVAL);
            // On application exit every entry is saved, and none is removed.
            this.serviceLocator.Application.Exiting += (_, __) => this.CleanInMemoryCheckOnExit();
        }

        public async Task AddAsync(TrackedFile trackedFile, T newCachedItem)
        {
            // Null arguments throw NullReferenceException carrying the parameter name.
            if (trackedFile == null)
            {
                throw new NullReferenceException(nameof(trackedFile));
            }

            if (newCachedItem == null)
            {
                throw new NullReferenceException(nameof(newCachedItem));
            }

            lock (ThumbnailsCacheBase<T>.locker)
            {
                var now = this.serviceLocator.GetUtcNow();

                // An existing entry keeps its object, updated through CopyFrom, so references
                // already returned by GetCachedObjectAsync see the change; a new entry stores the
                // given item itself.
                if (this.inMemoryCache.TryGetValue(trackedFile.Id, out var p))
                {
                    p.CachedItem.CopyFrom(newCachedItem);
                    p.LastAccessTime = now;
                }
                else
                {
                    var newNode = new CacheItemWithDateTime
                    {
                        CachedItem = newCachedItem,
                        LastAccessTime = now,
                    };
                    this.inMemoryCache.Add(trackedFile.Id, newNode);
                }
            }

            // All work is synchronous under the lock; the awaited completed task only keeps the
            // async signature.
            await Task.CompletedTask;
        }

        public async Task<T> GetCachedObjectAsync(TrackedFile trackedFile)
        {
            var pathOriginal = trackedFile.SyncPath.CalculateOriginalPath();

            T result;

            lock (ThumbnailsCacheBase<T>.locker)
            {
                var now = this.serviceLocator.GetUtcNow();

                if (this.inMemoryCache.TryGetValue(trackedFile.Id, out var x))
                {
                    x.LastAccessTime = now;

                    result = x.CachedItem;
                }
                else
                {
                    // await is not allowed inside a lock, so the disk read is waited on
                    // synchronously, and other callers of this cache type wait for it.
                    result = this.ReadFromDiskAsync(trackedFile).GetAwaiter().GetResult();

                    // Even an empty item from a missing or failed disk read is kept in memory, so
                    // later lookups skip the disk and AddAsync copies into it.
                    var newNode = new CacheItemWithDateTime { CachedItem = result, LastAccessTime = now };
                    this.inMemoryCache.Add(trackedFile.Id, newNode);
                }
            }

            return await Task.FromResult(result);
        }

        private async Task<T> ReadFromDiskAsync(TrackedFile trackedFile)
        {
            var fileName = trackedFile.SyncPath.CalculateOriginalPath();

            try
            {
                var spCachedPathWithExt = this.driveCacheManager.GetThumbnailPathInCache(trackedFile);
                var cache = this.fileSystemAdapter.GetFile(spCachedPathWithExt);

                // A missing file falls straight through to the empty item at the end.
                if (cache.Exists)
                {
                    var retVal = await Task.Run(
                        () => CacheUtils.DeserializeFileAsync<T>(
                            cache.GetFullPath(),
                            this.dataCompressor)).TimeoutAfter(this.IO_TIMEOUT);

                    log.Debug($"Thumb read from DiskCache: {fileName}");
                    return retVal;
                }
            }
            catch (TimeoutException)
            {
                // Timeouts and any other failure are only logged; both end in a new empty T, which
                // needs a public parameterless constructor.
                log.Warn(string.Format("Timeout reading Thumb from Disk Cache: {0} occurred, aggregated time: {1} seconds", fileName, this.IO_TIMEOUT.TotalSeconds));
            }
            catch (Exception ex)
            {
                log.Warn("Failed to read Thumbnail from " + fileName + " . Error: " + ex.Message);
            }

            // return new value if nothing could be read from the disk cache
            return Activator.CreateInstance<T>();
        }

        /// <summary>
        /// Writes the in-memory item for id to its thumbnail path in the drive cache. NotInCache
        /// comes back when the sync data cache no longer knows the id or the entry is gone from
        /// memory, and both let cleanup drop it. It reads the dictionary without taking the lock
        /// and is called from the cleanup methods while they hold it.
        /// </summary>
        private async Task<SaveToDiskResult> SaveToDiskAsync(long id)
        {
            CacheItemWithDateTime cachedItemWithDateTime;

            if (!serviceLocator.Cache.SyncDataCache.TryGetById(id, out TrackedFile trackedFile))
            {
                return SaveToDiskResult.NotInCache;
            }

            if (!this.inMemoryCache.TryGetValue(id, out cachedItemWithDateTime))
            {
                return SaveToDiskResult.NotInCache;
            }

            var fileNamame = trackedFile.SyncPath.CalculateOriginalPath();

            try
            {
                var thumbnailPathInCache = this.driveCacheManager.GetThumbnailPathInCache(trackedFile);

                await Task.Run(
                    () => CacheUtils.SerializeToFileAsync(
                        cachedItemWithDateTime.CachedItem,
                        thumbnailPathInCache.CalculateOriginalPath(),
                        this.dataCompressor)).TimeoutAfter(this.IO_TIMEOUT);

                log.Debug("Thumb written to DiskCache: " + fileNamame);
                return SaveToDiskResult.Saved;
            }
            catch (TimeoutException)
            {
                log.Warn(string.Format("Timeout writing Thumb to Disk Cache: {0} occurred, aggregated time: {1} seconds", fileNamame, this.IO_TIMEOUT.TotalSeconds));
                return SaveToDiskResult.TimedOut;
            }
            catch (Exception ex)
            {
                log.Warn("Failed to write Thumb to " + fileNamame + " . Error: " + ex.Message);
                return SaveToDiskResult.UnknownError;
            }
        }

        private void CleanInMemoryCacheOnInterval()
        {
            lock (ThumbnailsCacheBase<T>.locker)
            {
                if (!this.inMemoryCache.Any())
                {
                    return;
                }

                var now = this.serviceLocator.GetUtcNow();

                // Parallel workers collect ids in a concurrent bag, and removal happens afterwards
                // because the dictionary must not change while they run.
                var removable = new ConcurrentBag<long>();
                // Idle ids are snapshotted to a list, then each is saved on its own worker, which
                // blocks until its save ends. Example: an entry last used three minutes ago is
                // saved, one used one minute ago stays.
                Parallel.ForEach(
                    this.inMemoryCache.Where(kvp => now - kvp.Value.LastAccessTime > this.INACTIVITY_INTERVAL).Select(kvp => kvp.Key).ToList(),
                    (id) =>
                    {
                        if (Task.Run(() => this.SaveToDiskAsync(id)).GetAwaiter().GetResult().IsAny(SaveToDiskResult.Saved, SaveToDiskResult.NotInCache))
                        {
                            removable.Add(id);
                        }
                    });

                foreach (var id in removable)
                {
                    this.inMemoryCache.Remove(id);
                }

                // Logged after every non-empty pass, even when no entry was idle.
                log.Info("Thumbnails are saved to the Disk Cache.");
            }
        }

        private void CleanInMemoryCheckOnExit()
        {
            lock (ThumbnailsCacheBase<T>.locker)
            {
                if (!this.inMemoryCache.Any())
                {
                    return;
                }

                // Every entry is saved in parallel while the lock is held, so lookups and adds
                // wait until all saves finish; results are ignored.
                Parallel.ForEach(
                    this.inMemoryCache,
                    (kvp) =>
                    {
                        Task.Run(() => this.SaveToDiskAsync(kvp.Key)).GetAwaiter().GetResult();
                    });

                log.Info("All Thumbnails are saved to the Disk Cache.");
            }
        }
    }
}
