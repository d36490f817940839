/*
 * Declares the transfer of one buffer of a tracked file to a storage endpoint, and a query
 * returning an IUploadQueryResult for the same file and URL.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// Handles the Uploading a file from the request factory via queueing
    /// </summary>
    public interface IUploadTransfer
    {
        /// <summary>
        /// Only the first sourceLength bytes of sourceBuffer are sent, and isLastSourcePart marks
        /// the final part. Progress is reported as an int through dataTransferredCallback. Both the
        /// mapped sync point and the upload sync point are passed.
        /// </summary>
        IUploadResponse Transfer(
            StorageEndpoint storageEndpoint,
            TrackedFile trackedFile,
            DateTime creationTimeUtc,
            string url,
            byte[] sourceBuffer,
            int sourceLength,
            bool isLastSourcePart,
            int bufferSize,
            WebHeaderCollection headers,
            SyncPoint mappedSyncPoint,
            SyncPoint uploadSyncPoint,
            Action<int> dataTransferredCallback);

        TimeSpan Timeout { get; }

        IUploadQueryResult Query(
            TrackedFile trackedFile,
            string url,
            WebHeaderCollection headers,
            StorageEndpoint storageEndpoint,
            SyncPoint syncPoint);
    }
}
