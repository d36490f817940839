/*
 * Base for file readers that fetch a tracked file's content from cloud storage in byte ranges.
 * CanDownload works out where and how to download, and DownloadFileChunkAsync fills one buffer
 * from a range. A caller first calls CanDownload and, only when it returns true, passes its three
 * out values on to DownloadFileChunkAsync.
 */
using System;
using System.Threading.Tasks;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    public class ChunkedFileReaderWriter : FileReadWriter
    {
        protected readonly ServiceLocator serviceLocator;
        protected readonly TrackedFile trackedFile;

        public ChunkedFileReaderWriter(ServiceLocator serviceLocator, TrackedFile trackedFile, SyncPath pathInCache, long fullLength)
            : base(pathInCache, fullLength)
        {
            this.serviceLocator = serviceLocator;
            this.trackedFile = trackedFile;
        }

        /// <summary>
        /// Each check must pass in turn: the network is connected, a sync point is found by the
        /// file's SyncPointId, then its storage endpoint is found. On any failure it returns false
        /// with all three outputs null. On success the URL is built from the sync point id and the
        /// file's CloudVersionId.
        /// </summary>
        protected bool CanDownload(out string downloadUrl, out StorageEndpoint storageEndpoint, out string storageEndpointToken)
        {
            downloadUrl = null;
            storageEndpoint = null;
            storageEndpointToken = null;
            if (!this.serviceLocator.OS.NetworkController.IsConnected())
            {
                return false;
            }

            if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(this.trackedFile.SyncPointId, out var syncPoint))
            {
                return false;
            }

            if (!this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(syncPoint.StorageEndpointId, out storageEndpoint))
            {
                return false;
            }

            storageEndpointToken = this.serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(storageEndpoint.Id);
            downloadUrl = storageEndpoint.GetDownloadUrl(syncPoint.Id, this.trackedFile.CloudVersionId);

            return true;
        }

        protected async Task<int> DownloadFileChunkAsync(byte[] chunkBuffer, string downloadUrl, StorageEndpoint storageEndpoint, string storageEndpointToken, long start, long end)
        {
            using (var downloadStream = serviceLocator.Download.DownloadRequestAdapter.GetStream(downloadUrl, storageEndpoint, storageEndpointToken, start, end, true, out var actualDownloadedLength, out var httpStatus, out var sha256, out var failedReason))
            {
                var totalBytesDownloaded = 0;
                var totalBytesRemaining = chunkBuffer.Length;
                // One read may return fewer bytes than asked, so reading continues until the
                // buffer is full or the stream ends. For example, a 4096-byte buffer filled by
                // reads of 1500, 1500 and 1096 returns 4096, while a stream that ends after 3000
                // bytes returns 3000.
                while (totalBytesDownloaded < chunkBuffer.Length)
                {
                    var bytesDownloaded = await downloadStream.ReadAsync(chunkBuffer, totalBytesDownloaded, totalBytesRemaining);
                    if (bytesDownloaded == 0)
                    {
                        break;
                    }

                    totalBytesDownloaded += bytesDownloaded;
                    totalBytesRemaining -= bytesDownloaded;
                }

                return totalBytesDownloaded;
            }
        }
    }
}
