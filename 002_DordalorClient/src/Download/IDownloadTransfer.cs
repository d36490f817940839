/*
 * Transfer copies data from a URL on a storage endpoint into a destination stream and reports
 * success as a bool.
 */
using System;
using System.IO;

using Dordalor.Client.Sync;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Download
{
    public interface IDownloadTransfer
    {
        /// <summary>
        /// fileNeeded is passed by ref, so an implementation may replace the caller's tracked file;
        /// isForegroundDownload is a function, so it can be asked at any point during the transfer.
        /// </summary>
        bool Transfer(
            ref TrackedFile fileNeeded,
            string url,
            StorageEndpoint storageEndpoint,
            long expectedLength,
            int bufferSize,
            Stream dest,
            Action<int> dataTransferredCallback,
            Func<bool> isForegroundDownload);
    }
}
