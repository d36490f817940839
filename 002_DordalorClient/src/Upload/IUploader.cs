/*
 * Declares the uploader's views of queued and current uploads, its progress counts and its
 * duplicate handling. GetUploadStatus returns four counters through out parameters, with file
 * counts as int and byte counts as long.
 */
using System.Collections.Generic;
using Dordalor.Client.Sync;
using Dordalor.Client.Upload;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// File Uploader
    /// </summary>
    public interface IUploader
    {
        void GetUploadStatus(
            out int numFilesUploaded,
            out int numFilesToUpload,
            out long numBytesUploaded,
            out long numBytesToUpload);

        IEnumerable<UploadItem> UploadQueue { get; }
        IEnumerable<UploadItem> CurrentUploads { get; }
        bool Errors { get; }

        /// <summary>
        /// Matches on hash, length and storage endpoint id together and returns whether the file
        /// was added.
        /// </summary>
        bool AddToUploadQueueIfHashAlreadyInQueue(
            TrackedFile trackedFile,
            HashAndLengthAndStorageEndpointId hashAndLengthAndStorageEndpointId);

        /// <summary>
        /// Works through the given cache modifier and passes back, via out, the tracked file
        /// already holding the same cloud file id.
        /// </summary>
        void ResolveDuplicateCloudFileId(
            ISyncDataCacheModifier syncDataCacheModifier,
            SyncPoint syncPoint,
            TrackedFile trackedFile,
            long cloudFileId,
            out TrackedFile originalTrackedFileWithSameCloudId);
    }
}
