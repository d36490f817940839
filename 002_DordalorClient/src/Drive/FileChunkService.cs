using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Reads a range of a cloud file's current version from its storage endpoint (the download
    /// request with a start and an end), for readers that need part of a file not on disk, such as
    /// the image thumbnails. The chunk covers from up to to (exclusive) or less at the file's end;
    /// a failed read gives FileChunk.Empty.
    /// </summary>
    public class FileChunkService : IFileChunkService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileChunkService));

        private readonly ServiceLocator serviceLocator;

        public FileChunkService(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public Task<FileChunk> GetAsync(TrackedFile trackedFile, long from, long to)
        {
            return Task.Run(() => Get(trackedFile, from, to));
        }

        private FileChunk Get(TrackedFile trackedFile, long from, long to)
        {
            SyncPoint syncPoint;
            StorageEndpoint storageEndpoint;
            if (to <= from
                || !serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint)
                || !serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(syncPoint.StorageEndpointId, out storageEndpoint))
            {
                return FileChunk.Empty;
            }

            try
            {
                var token = storageEndpoint.RequiresStorageAuthentication ? serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(storageEndpoint.Id) : null;
                long? contentLength;
                HttpStatusCode status;
                Sha256Hash? hash;
                string storageNodeGuid;
                using (var stream = serviceLocator.Download.DownloadRequestAdapter.GetStream(storageEndpoint.GetDownloadUrl(syncPoint.Id, trackedFile.CloudVersionId),
                    storageEndpoint, token, from, to - 1, true, out contentLength, out status, out hash, out storageNodeGuid))
                using (var buffer = new MemoryStream())
                {
                    if (status != HttpStatusCode.PartialContent && status != HttpStatusCode.OK)
                    {
                        log.WarnFormat("Reading {0} from {1} to {2} answered {3}", trackedFile.SyncPath, from, to, status);
                        return FileChunk.Empty;
                    }
                    stream.CopyTo(buffer);
                    var bytes = buffer.ToArray();
                    // A reply with the whole file is cut to the range asked for.
                    if (status == HttpStatusCode.OK && from > 0)
                    {
                        var length = (int)Math.Max(0, Math.Min(bytes.Length - from, to - from));
                        var part = new byte[length];
                        Array.Copy(bytes, from, part, 0, length);
                        bytes = part;
                    }
                    var end = from + bytes.Length;
                    return new FileChunk(from, end, end >= (trackedFile.CloudLength ?? end), bytes);
                }
            }
            catch (Exception ex)
            {
                log.Warn($"Can't read {trackedFile.SyncPath} from {from} to {to}", ex);
                return FileChunk.Empty;
            }
        }
    }
}
