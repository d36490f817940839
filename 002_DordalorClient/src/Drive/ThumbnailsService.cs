/*
 * Fetches thumbnail streams for tracked files from the server and prefetches those of other images
 * in the same folder. GetAsync reuses a running task for the file or starts one through
 * StartInProgress, which registers it in filesInProgress and runs GetAsync_Int on the default
 * scheduler. GetAsync_Int checks CanRequestThumbnail, downloads the thumbnail, stores it in the
 * thumbnail cache and removes its entry when done. A failed download is recorded in
 * filesPendingRetry with a next-try time, which both the prefetch filter and CanRequestThumbnail
 * consult.
 */
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    public class ThumbnailsService : IThumbnailsService
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof (ThumbnailsService));

        private const int MAX_TASKS_IN_PARRALEL = 10;
        
        // Each file will be attempted onece per RETRY_INTERVAL if the server returned an error
        private static TimeSpan RETRY_INTERVAL = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Maps a file id to the one task fetching its thumbnail, so concurrent callers for the
        /// same file await the same download; entries are removed when the fetch ends.
        /// </summary>
        private ConcurrentDictionary<long, Task<Stream>> filesInProgress = new ConcurrentDictionary<long, Task<Stream>>();
        /// <summary>
        /// Maps a file id to the UTC time after which a failed fetch may be tried again.
        /// </summary>
        private ConcurrentDictionary<long, DateTime> filesPendingRetry = new ConcurrentDictionary<long, DateTime>();

        private ServiceLocator serviceLocator;
        private readonly IThumbnailsCache<ThumbnailImageCacheItem> thumbnailsCache;
        private readonly IStorageEndpointSet storageEndpointSet;
        private readonly ISyncPointSet syncPointSet;
        private readonly IWebServicesClient webServicesClient;

        public ThumbnailsService(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.thumbnailsCache = serviceLocator.Drive.ImageFileThumbnailsCache;
            this.storageEndpointSet = serviceLocator.Sync.StorageEndpointSet;
            this.syncPointSet = serviceLocator.Sync.SyncPointSet;
            this.webServicesClient = serviceLocator.Sync.WebServicesClient;
        }

        /// <summary>
        /// Besides the requested file, this starts background fetches for other image files in the
        /// same folder that are not pending retry, not in progress and not cached, capped so the
        /// running count stays within MAX_TASKS_IN_PARRALEL: with 3 fetches running, at most 7 more
        /// start, and with 10 or more running, Take gets zero or less and starts none.
        /// </summary>
        public async Task<Stream> GetAsync(TrackedFile trackedFile)
        {
            Task<Stream> callerTask;
            if (filesInProgress.TryGetValue(trackedFile.Id, out Task<Stream> alreadyRunningTask))
            {
                callerTask = alreadyRunningTask;
            }
            else
            {
                // The check above and the add are separate steps, so two callers can both start a
                // task; only the first one is stored.
                callerTask = StartInProgress(trackedFile);
            }

            // Create up to MAX_TASKS_IN_PARRALEL-FilesInProgress().Count()
            serviceLocator.Cache.SyncDataCache.AllTrackedFilesInSyncPoint(trackedFile.SyncPointId)
                          .Where(tf => tf.SyncPath.ParentSyncPath.Equals(trackedFile.SyncPath.ParentSyncPath))
                          .Where(tf => serviceLocator.Drive.ThumbnailsStrategy.HasSupportedImageType(tf.SyncPath.GetExtension()))
                          .Where(tf => !filesPendingRetry.ContainsKey(tf.Id))
                          .Where(tf => !filesInProgress.ContainsKey(tf.Id))
                          .Where(tf => !this.ExistsInCache(tf))
                          .Take(MAX_TASKS_IN_PARRALEL - filesInProgress.Count)
                          .ToList()
                          .ForEach(tf => StartInProgress(tf));

            // Only the requested file's task is awaited; the sibling fetches keep running and fill
            // the cache on their own.
            return await callerTask;
        }

        /// <summary>
        /// The file's task is added to filesInProgress before it starts, so a task that ends at once
        /// still finds the entry it removes.
        /// </summary>
        private Task<Stream> StartInProgress(TrackedFile trackedFile)
        {
            var outerTask = new Task<Task<Stream>>(() => GetAsync_Int(trackedFile));
            // Unwrap gives one task that finishes when the inner GetAsync_Int task does, so
            // callers awaiting it get the stream rather than the inner task.
            var task = outerTask.Unwrap();
            filesInProgress.TryAdd(trackedFile.Id, task);
            outerTask.Start(TaskScheduler.Default);
            return task;
        }

        private async Task<Stream> GetAsync_Int(TrackedFile trackedFile)
        {
            // If there is no thumbnail in cache, get the preview from server, and save to cache.
            // Finally remove the file from InProgress list
            StorageEndpoint storageEndpoint;
            // This exit is outside the try, so it removes its own filesInProgress entry instead of
            // relying on finally.
            if (!CanRequestThumbnail(trackedFile, out storageEndpoint))
            {
                filesInProgress.TryRemove(trackedFile.Id, out Task<Stream> skippedTask);
                return Stream.Null;
            }

            storageEndpointSet
                .TryGetStorageEndpoints(storageEndpoint.RegionalOrchestrationLayerId, false);

            try
            {
                // CloudVersionId.Value throws if the file has no cloud version; that lands in the
                // catch like a server error and starts the retry wait.
                Stream thumbnailStream = await webServicesClient.GetThumbnailAsync(trackedFile.SyncPointId, trackedFile.CloudVersionId.Value, storageEndpoint);

                await thumbnailsCache.AddAsync(trackedFile, new ThumbnailImageCacheItem(thumbnailStream));
                
                log.Debug($"Thumbnails: Retrieved preview of {trackedFile.SyncPath.CalculateOriginalPath()}");

                return thumbnailStream;
            }
            catch (Exception ex)
            {
                log.Debug($"Thumbnails: Failed to get preview of {trackedFile.SyncPath.CalculateOriginalPath()}, reason: {ex.Message}");
                // Any failure returns Stream.Null to the caller and blocks further tries for
                // RETRY_INTERVAL: a failure at time T records T plus five minutes.
                filesPendingRetry.TryAdd(trackedFile.Id, serviceLocator.GetUtcNow() + RETRY_INTERVAL);
                return Stream.Null;
            }
            finally
            {
                // Runs on success and failure alike, so a later GetAsync starts a new fetch rather
                // than reusing a finished task.
                filesInProgress.TryRemove(trackedFile.Id, out Task<Stream> existingTask);
            }                          
        }

        /// <summary>
        /// Returns false while the retry wait has not passed, when the network is down, or when the
        /// sync point or its storage endpoint cannot be found; storageEndpoint is usable only when
        /// true is returned.
        /// </summary>
        private bool CanRequestThumbnail(TrackedFile trackedFile, out StorageEndpoint storageEndpoint)
        {
            storageEndpoint = null;

            if (filesPendingRetry.TryGetValue(trackedFile.Id, out DateTime TimeForNextTry))
            {
                // Once the wait has passed the entry is dropped, so this attempt goes ahead and a
                // new failure can record a fresh time.
                if (serviceLocator.GetUtcNow() > TimeForNextTry)
                {
                    filesPendingRetry.Remove(trackedFile.Id);
                }
                else
                {
                    return false;
                }
            }

            if (!serviceLocator.OS.NetworkController.IsConnected())
                return false;

            if (!syncPointSet.TryGetById(trackedFile.SyncPointId, out SyncPoint syncpoint))
                return false;

            if (!storageEndpointSet.TryGetStorageEndpoint(syncpoint.StorageEndpointId, out storageEndpoint))
                return false;
            
            return true;
        }

        private bool ExistsInCache(TrackedFile trackedFile)
        {
            // Blocks on the cache lookup because it is called inside the synchronous LINQ filter
            // in GetAsync.
            ThumbnailImageCacheItem thumbnailImageCacheItem = thumbnailsCache.GetCachedObjectAsync(trackedFile)
                                                                      .GetAwaiter()
                                                                      .GetResult();
            return thumbnailImageCacheItem.HasThumbnailData;
        }
    }
}
