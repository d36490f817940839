using System;
using System.IO;
using System.Net;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Download
{
    /// <summary>
    /// Streams a file's content from its storage endpoint into dest, resuming after what dest
    /// already holds (a part file left by an earlier attempt): the request asks for the rest from
    /// dest's length, and a reply with the whole content (200 instead of 206) starts dest over.
    /// Every chunk goes through the download throttler, is reported to the callback and on
    /// DownloadDataTransferred. True when dest ends with the expected length.
    /// </summary>
    public class DownloadTransfer : IDownloadTransfer, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DownloadTransfer));

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public bool Transfer(ref TrackedFile fileNeeded, string url, StorageEndpoint storageEndpoint, long expectedLength, int bufferSize, Stream dest,
            Action<int> dataTransferredCallback, Func<bool> isForegroundDownload)
        {
            var start = dest.Length;
            if (start > expectedLength)
            {
                // More than the file holds: what is there is not a part of this version.
                dest.SetLength(0);
                start = 0;
            }
            dest.Position = start;
            if (start == expectedLength && expectedLength > 0)
            {
                return true;
            }

            var storageEndpointToken = storageEndpoint.RequiresStorageAuthentication
                ? serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(storageEndpoint.Id)
                : null;
            long? contentLength;
            HttpStatusCode status;
            Sha256Hash? hash;
            string storageNodeGuid;
            using (var source = serviceLocator.Download.DownloadRequestAdapter.GetStream(url, storageEndpoint, storageEndpointToken, start, null, true,
                out contentLength, out status, out hash, out storageNodeGuid))
            {
                if (status == HttpStatusCode.OK && start > 0)
                {
                    log.InfoFormat("{0}: the storage endpoint sent the whole file, the part downloaded before is dropped", fileNeeded.SyncPath);
                    dest.SetLength(0);
                    dest.Position = start = 0;
                }
                else if (status != HttpStatusCode.OK && status != HttpStatusCode.PartialContent)
                {
                    serviceLocator.Download.ErrorLog.WarnFormat("Downloading {0} from {1} answered {2}", fileNeeded.SyncPath, url, status);
                    return false;
                }

                var buffer = new byte[Math.Max(bufferSize, 4096)];
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Foreground downloads are not held back by the bandwidth limit.
                    if (!isForegroundDownload())
                    {
                        serviceLocator.Download.DownloadThrottler?.Throttle(read);
                    }
                    dest.Write(buffer, 0, read);
                    dataTransferredCallback?.Invoke(read);
                    serviceLocator.Download.DownloadDataTransferred.Publish(new TrackedFileAndPosition(fileNeeded, dest.Position));
                }
            }
            dest.Flush();
            if (dest.Length != expectedLength)
            {
                serviceLocator.Download.ErrorLog.WarnFormat("Downloading {0} ended at {1} of {2} bytes", fileNeeded.SyncPath, dest.Length, expectedLength);
                return false;
            }
            return true;
        }
    }
}
