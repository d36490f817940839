/*
 * Serves reads of an image file through one of three sources, chosen per request by the calling
 * process's name and the request size: the whole file through the base FileReadWriter, byte ranges
 * from cached or freshly downloaded chunks, or a thumbnail from the thumbnails cache or the
 * thumbnails service. Every path runs under one per-instance semaphore, so requests to the same
 * instance are handled one at a time. The sync ReadOrBlock waits on the async read, which fetches
 * the cache item once and passes it to the thumbnail or chunk helpers. Exceptions are logged and
 * rethrown.
 */
namespace Dordalor.Client.Drive
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Dordalor.Client.Cache;
    using Dordalor.Client.Sync;
    using log4net;
    using System.Linq;

    public class ImageFileThumbnailReaderWriter : FileReadWriter
    {
        /// <summary>
        /// Requests larger than this (32 KiB), or covering the whole file, from any process other
        /// than svchost are treated as full copies and go to the base reader.
        /// </summary>
        private const int EXPLORER_COPY_THRESSHOLD = 32 * 1024;

        /// <summary>
        /// More cached chunks than this, so four or more, make Microsoft.Photos reads fall back to
        /// the base reader instead of reading chunk by chunk.
        /// </summary>
        private const int FILE_CHUNKS_COPY_THRESSHOLD = 3;

        private static readonly ILog log = LogManager.GetLogger(typeof(ImageFileThumbnailReaderWriter));

        private readonly ServiceLocator serviceLocator;

        private readonly IThumbnailsCache<ThumbnailImageCacheItem> thumbnailsCache;

        private readonly IThumbnailsService thumbnailsService;

        private readonly IFileChunkService fileChunkService;

        private readonly TrackedFile trackedFile;

        private readonly bool isImageRotationEnabled;

        /// <summary>
        /// With an initial and maximum count of one, the semaphore acts as an async mutex around
        /// each read.
        /// </summary>
        private readonly SemaphoreSlim thumbnailSemaphore = new SemaphoreSlim(1, 1);

        public ImageFileThumbnailReaderWriter(ServiceLocator serviceLocator, SyncPath pathInCache, TrackedFile trackedFile, long fullLength)
            : base(pathInCache, fullLength)
        {
            this.serviceLocator = serviceLocator;
            this.trackedFile = trackedFile;

            this.thumbnailsService = this.serviceLocator.Drive.ThumbnailsService;
            this.fileChunkService = this.serviceLocator.Drive.FileChunkService;

            this.thumbnailsCache = this.serviceLocator.Drive.ImageFileThumbnailsCache;

            // Fixed at construction from the registry setting for the file's extension; it decides
            // whether Microsoft.Photos requests take the chunk path.
            this.isImageRotationEnabled = this.serviceLocator.Settings.RegistrySettings.IsImageRotationEnabled(this.trackedFile.SyncPath.GetExtension());
        }

        public override int ReadOrBlock(byte[] buffer, long position, int offset, int count, int? processId)
        {
            // Blocks the calling thread until the async read below finishes.
            return TaskEx.WaitAndThrow(this.ReadOrBlockAsync(buffer, position, offset, count, processId));
        }

        public override async Task<int> ReadOrBlockAsync(byte[] buffer, long position, int offset, int count, int? processId = 0)
        {
            try
            {
                // The process name is looked up before the lock is taken; every branch below
                // compares it as an exact string such as svchost, explorer, Microsoft.Photos or
                // Microsoft.SharePoint.
                var processName = this.serviceLocator.OS.ProcessUtil.GetProcessName(processId);
                this.CheckDisposed();

                using (await this.thumbnailSemaphore.LockAsync())
                {
                    // Example: explorer asking for 65536 bytes exceeds 32768 and reads the real
                    // file, while svchost asking for the same 65536 bytes still goes on to the
                    // thumbnail logic.
                    if (processName != "svchost" && (count > EXPLORER_COPY_THRESSHOLD || count == this.FullLength))
                    {
                        return await base.ReadOrBlockAsync(buffer, position, offset, count, processId);
                    }

                    // handle thumbnail thresholds
                    var cachedItem = await this.thumbnailsCache.GetCachedObjectAsync(this.trackedFile);

                    // add image rotation functionality
                    if (this.isImageRotationEnabled && processName == "Microsoft.Photos")
                    {
                        // With no cache item the null-conditional comparison is false, so the
                        // chunk path is taken. Example: three cached chunks stay on the chunk
                        // path, four switch to the base reader.
                        if (cachedItem?.FileChunks.Count > FILE_CHUNKS_COPY_THRESSHOLD)
                        {
                            // in case of number of chunk threshold reached. Read the whole file from http.
                            ImageFileThumbnailReaderWriter.log.Debug(
                                string.Format("Thumbnail file {0} has reached the chunk count threshold = {1}, switching to base reader",
                                    this.trackedFile.SyncPath.CalculateOriginalPath(),
                                    FILE_CHUNKS_COPY_THRESSHOLD));
                            return await base.ReadOrBlockAsync(buffer, position, offset, count, processId);
                        }
                        else
                        {
                            // Chunk data goes into a scratch array of the requested size first,
                            // then only the bytes actually produced are copied into the caller's
                            // buffer at offset.
                            var chunkPart = new byte[count];
                            var chunkBytes = await this.ReadFileChunkOrBlock(cachedItem, chunkPart, position, count);
                            Array.Copy(chunkPart, 0, buffer, offset, chunkBytes);
                            return chunkBytes;
                        }
                    }
                    else if (processName == "explorer" || processName == "Microsoft.SharePoint")
                    {
                        // Send data from the original file
                        return await base.ReadOrBlockAsync(buffer, position, offset, count, processId);
                    }

                    // Any other process, svchost included, gets thumbnail bytes in place of the
                    // file contents.
                    return await this.ReadThumbnailOrBlockAsync(cachedItem, buffer, position, offset, count);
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
        /// The cached thumbnail is served at the requested position. Without it, the service stream is
        /// read at the requested position.
        /// </summary>
        private async Task<int> ReadThumbnailOrBlockAsync(ThumbnailImageCacheItem cachedItem, byte[] buffer, long position, int offset, int count)
        {
            this.CheckDisposed();

            // The requested buffer fits to thumbnail.
            var thumbPart = new byte[cachedItem?.HasThumbnailData == true ? Math.Max(0, Math.Min(position + count, cachedItem.ThumbnailBytes.Length)) : 0];
            // thumbPart holds at most position + count bytes of the thumbnail, capped at its
            // length, and is empty when there is no thumbnail data; TryToReadThumbnailPart fills
            // it from the start of the thumbnail.
            if (this.TryToReadThumbnailPart(cachedItem, thumbPart, out var bytesRead))
            {
                // Only the part past position is returned, and it never exceeds count because
                // thumbPart was capped at position + count. Example: a 10000-byte thumbnail read
                // at position 8192 with count 4096 copies 1808 bytes; at position 12000 it returns
                // 0, marking the end of the thumbnail.
                var copied = (int)Math.Max(0, bytesRead - position);
                if (copied > 0)
                {
                    Array.Copy(thumbPart, position, buffer, offset, copied);
                }

                return copied;
            }

            // Without cached thumbnail bytes the thumbnail comes from the service as a stream,
            // positioned at the request offset and read for up to count bytes.
            var response = await this.thumbnailsService.GetAsync(this.trackedFile);
            response.Position = position;
            return await response.ReadAsync(buffer, offset, count);
        }

        /// <summary>
        /// Copies the leading bytes of the cached thumbnail into buffer, as many as fit, and
        /// reports false with zero bytes when the item is null or holds no thumbnail data.
        /// </summary>
        private bool TryToReadThumbnailPart(ThumbnailImageCacheItem cachedITem, byte[] buffer, out int bytesRead)
        {
            if (cachedITem?.HasThumbnailData == true)
            {
                var thumbBytes = cachedITem.ThumbnailBytes;

                var count = thumbBytes.Length > buffer.Length ? buffer.Length : thumbBytes.Length;

                Array.Copy(thumbBytes, buffer, count);

                bytesRead = count;
                return true;
            }

            bytesRead = 0;
            return false;
        }

        /// <summary>
        /// Serves a byte range on the Microsoft.Photos path: a cached chunk covering the range is
        /// used first, otherwise the range from position to position + count is requested from the
        /// file chunk service.
        /// </summary>
        private async Task<int> ReadFileChunkOrBlock(ThumbnailImageCacheItem cachedItem, byte[] buffer, long position, int count)
        {
            if (this.TryToReadChunksPart(cachedItem, buffer, position, count, out var bytesToCopy1))
            {
                return bytesToCopy1;
            }

            var from = position;
            var to = position + count;
            var totalBytesDownload = 0;

            var chunk = await this.fileChunkService.GetAsync(this.trackedFile, from, to);

            // FileChunk.Empty means nothing came back, and 0 is returned. The returned chunk may
            // begin before position, so the copy skips position - chunk.Start bytes and takes at
            // most count; a chunk starting at 4096 read at position 6144 skips 2048 bytes.
            if (chunk != FileChunk.Empty)
            {
                var startFromPos = position - chunk.Start;

                var data = chunk.Buffer.Skip((int)startFromPos).Take(count).ToArray();

                Array.Copy(data, buffer, data.Length);
                totalBytesDownload = data.Length;
            }

            return totalBytesDownload;
        }

        /// <summary>
        /// Finds the first cached chunk whose IsInRange accepts position and count and copies from
        /// it the same way; a null item, an item without chunk data or no matching chunk give false
        /// and zero bytes.
        /// </summary>
        private bool TryToReadChunksPart(ThumbnailImageCacheItem cacheItem, byte[] buffer, long position, int count, out int bytesRead)
        {
            var ext = this.trackedFile.SyncPath.CalculateOriginalPath();

            if (cacheItem?.HasChunkData == true)
            {
                var chunk = cacheItem.FileChunks.FirstOrDefault(x => x.IsInRange(position, count));
                {
                    if (chunk != null)
                    {
                        var startFromPos = position - chunk.Start;

                        var data = chunk.Buffer.Skip((int)startFromPos).Take(count).ToArray();

                        Array.Copy(data, buffer, data.Length);
                        bytesRead = data.Length;
                        return true;
                    }
                }
            }

            bytesRead = 0;
            return false;
        }
    }
}
