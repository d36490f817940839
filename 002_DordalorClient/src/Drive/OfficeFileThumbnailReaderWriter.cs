/*
 * Serves small reads of an Office file from byte-range chunks kept in the Office thumbnails cache,
 * downloading missing ranges and storing each downloaded chunk back into that cache. Requests
 * above 64 KiB skip this and go to the ChunkedFileReaderWriter base. A smaller request is answered
 * from a cached chunk when one covers it. Otherwise, under a per-instance semaphore, a read at
 * position 0 also fetches the file's last 20 KiB, then a chunk of at least 16 KiB around the
 * request is downloaded, cached and announced through the FileChunkDownloaded publisher.
 */
namespace Dordalor.Client.Drive
{
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Dordalor.Client.Cache;
    using Dordalor.Client.Sync;
    using log4net;
    using Retlang.Channels;
    using System;

    public class OfficeFileThumbnailReaderWriter : ChunkedFileReaderWriter
    {
        /// <summary>
        /// Requests larger than 64 KiB are handed to the base reader and never touch the thumbnail
        /// cache.
        /// </summary>
        private const int EXPLORER_COPY_REQUEST_THRESHOLD = 64 * 1024;

        /// <summary>
        /// Minimum download size: any request of 16 KiB or less is widened to a 16 KiB chunk.
        /// </summary>
        private const int DEFAULT_CHUNK_COUNT = 16 * 1024;

        /// <summary>
        /// Size of the tail chunk fetched along with a read at position 0; files shorter than this
        /// get no tail chunk.
        /// </summary>
        private const int LAST_FILE_CHUNK_COUNT = 20 * 1024;

        private static readonly ILog log = LogManager.GetLogger(typeof(OfficeFileThumbnailReaderWriter));

        private readonly IThumbnailsCache<ThumbnailOfficeCacheItem> thumbnailsCache;

        private readonly SemaphoreSlim thumbnailSemaphore = new SemaphoreSlim(1, 1);

        public OfficeFileThumbnailReaderWriter(ServiceLocator serviceLocator, SyncPath pathInCache, TrackedFile trackedFile, long fullLength)
            : base(serviceLocator, trackedFile, pathInCache, fullLength)
        {
            this.thumbnailsCache = this.serviceLocator.Drive.OfficeFileThumbnailsCache;
        }

        public override int ReadOrBlock(byte[] buffer, long position, int offset, int count, int? processId)
        {
            return TaskEx.WaitAndThrow(this.ReadOrBlockAsync(buffer, position, offset, count, processId));
        }

        public override async Task<int> ReadOrBlockAsync(byte[] buffer, long position, int offset, int count, int? processId = 0)
        {
            // check explorer requests, don't mark preview.
            if (count > EXPLORER_COPY_REQUEST_THRESHOLD)
            {
                return await base.ReadOrBlockAsync(buffer, position, offset, count, processId);
            }

            // handle thumbnail thresholds
            var thumbnailBuffer = new byte[count];
            // The helper writes from index 0 of its own buffer, so a scratch array is used and
            // only its filled bytes are copied to the caller's offset.
            var thumbnailRead = await this.ReadThumbnailOrBlock(thumbnailBuffer, position, count);
            Array.Copy(thumbnailBuffer, 0, buffer, offset, thumbnailRead);
            return thumbnailRead;
        }

        private async Task<int> ReadThumbnailOrBlock(byte[] buffer, long position, int count)
        {
            this.CheckDisposed();

            // In case of thumbnail
            try
            {
                // Only one lookup and download runs at a time per instance, so a second request
                // waits and can then be served from the chunk the first one cached.
                using (await this.thumbnailSemaphore.LockAsync())
                {
                    var cachedItem = await this.thumbnailsCache.GetCachedObjectAsync(this.trackedFile);

                    // Try to get the chunk
                    if (this.TryToReadChunksPart(cachedItem, buffer, position, count, out var bytesReadFromChunk))
                    {
                        return bytesReadFromChunk;
                    }

                    // 2. Validate request
                    if (!this.CanDownload(out var downloadUrl, out var storageEndpoint, out var storageEndpointToken))
                    {
                        // In case of error, can't download, we should return 0
                        return 0;
                    }

                    // 3. Download the last chunk in case of start position
                    await this.DownloadLastChunkIfNeededAsync(position, downloadUrl, storageEndpoint, storageEndpointToken);

                    // 4. Calculate chunk size, validate thresholds and re-calculate start position.
                    var chunkCount = this.GetChunkCount(count);
                    // Example: FullLength 100000, position 95000, count 4096 gives chunkCount
                    // 16384 and start 83616, so the chunk ends at the file end 100000.
                    var start = this.GetStartPosition(position, chunkCount);
                    var end = start + chunkCount;

                    // 5. Do the new chunk request
                    var chunkBuffer = new byte[chunkCount];
                    // byteRead can be smaller than chunkCount, and the amounts below use it rather
                    // than chunkCount.
                    var byteRead = await this.DownloadFileChunkAsync(chunkBuffer, downloadUrl, storageEndpoint, storageEndpointToken, start, end);

                    // 6. Send data to the Shell client.
                    var available = (int)Math.Max(0, Math.Min(count, start + byteRead - position));
                    // available is what the chunk holds from position onward, capped at count and
                    // never negative. In the example above, a full 16384-byte download gives 5000,
                    // so 4096 bytes are copied from chunk index 11384.
                    Array.Copy(chunkBuffer, (int)(position - start), buffer, 0, available);

                    // 7. Add to existing chunks
                    var newChunk = new FileChunk(start, start + byteRead, this.FullLength <= end, chunkBuffer);
                    // The chunk is marked as the file's last one when its end reaches FullLength.
                    // It is wrapped in a single-chunk item, and how it combines with chunks
                    // already cached is decided by the item's CopyFrom in the cache.
                    await this.thumbnailsCache.AddAsync(
                        this.trackedFile,
                        new ThumbnailOfficeCacheItem(newChunk.ToEnumerable()));

                    OfficeFileThumbnailReaderWriter.log.Debug(
                        string.Format("New chunk is added to thumbs from {0}, newChunk = {1}",
                        this.trackedFile.SyncPath.CalculateOriginalPath(),
                        newChunk));

                    // 8. Raise the event that the new chunk size has beed added to thumbnails list
                    ((IPublisher<TrackedFile>)this.serviceLocator.Drive.FileChunkDownloaded).Publish(this.trackedFile);
                    return available;
                }
            }
            catch (Exception ex)
            {
                log.Warn($"Unable to read thumbnail from {this.trackedFile.SyncPath.CalculateOriginalPath()}. Error: {ex.Message}");
                // Failures reach the caller, which answers the shell with an error status.
                throw;
            }
        }

        /// <summary>
        /// Example: count 4096 gives 16384; count 40000 gives 40000, since requests above 64 KiB
        /// never reach this point.
        /// </summary>
        private int GetChunkCount(int count)
        {
            return (count <= OfficeFileThumbnailReaderWriter.DEFAULT_CHUNK_COUNT) ?
                OfficeFileThumbnailReaderWriter.DEFAULT_CHUNK_COUNT : count;
        }

        /// <summary>
        /// Shifts the chunk back so it ends at FullLength when it would run past the file, clamped
        /// at 0. Example: FullLength 5000 with a 16384-byte chunk gives start 0.
        /// </summary>
        private long GetStartPosition(long position, int chunkCount)
        {
            var start = position;

            if (position + chunkCount > this.FullLength)
            {
                start = this.FullLength - chunkCount;
                if (start < 0)
                {
                    start = 0;
                }
            }

            return start;
        }

        /// <summary>
        /// Runs only for reads at position 0 of files at least 20480 bytes long, downloading
        /// FullLength - 20480 up to FullLength and caching it flagged as last, since end always
        /// equals FullLength here. Nothing is copied to the caller and no event is published.
        /// </summary>
        private async Task DownloadLastChunkIfNeededAsync(long pos, string downloadUrl, StorageEndpoint storageEndpoint, string storageEndpointToken)
        {
            // check the position. In case of pos != 0 we should not add it.
            if (pos != 0)
            {
                return;
            }

            // check the file length, never download in case of len < 20k
            if (FullLength < LAST_FILE_CHUNK_COUNT)
            {
                return;
            }

            var start = FullLength - LAST_FILE_CHUNK_COUNT;
            var end = this.FullLength;

            // 5. Do the new chunk request
            var chunkBuffer = new byte[LAST_FILE_CHUNK_COUNT];
            var byteRead = await this.DownloadFileChunkAsync(chunkBuffer, downloadUrl, storageEndpoint, storageEndpointToken, start, end);

            // 6. Add to existing chunks
            var newChunk = new FileChunk(start, start + byteRead, this.FullLength <= end, chunkBuffer);
            await this.thumbnailsCache.AddAsync(
                this.trackedFile,
                new ThumbnailOfficeCacheItem(newChunk.ToEnumerable()));

            OfficeFileThumbnailReaderWriter.log.Debug(
                string.Format("New chunk is added to thumbs from {0}, newChunk = {1}",
                this.trackedFile.SyncPath.CalculateOriginalPath(),
                newChunk));
        }

        /// <summary>
        /// Takes the first cached chunk whose IsInRange accepts the request, skips position -
        /// chunk.Start bytes and copies at most count; no match, or no chunk list, gives false and
        /// zero bytes.
        /// </summary>
        private bool TryToReadChunksPart(ThumbnailOfficeCacheItem cachedItem, byte[] buffer, long position, int count, out int bytesRead)
        {
            var chunk = cachedItem.FileChunks?.FirstOrDefault(a => a.IsInRange(position, count));
            if (chunk != null)
            {
                var startFromPos = position - chunk.Start;

                var data = chunk.Buffer.Skip((int)startFromPos).Take(count).ToArray();

                Array.Copy(data, buffer, data.Length);
                bytesRead = data.Length;
                return true;
            }

            bytesRead = 0;
            return false;
        }
    }
}
