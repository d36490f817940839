/*
 * Declares the checks that decide whether a tracked file or folder may be uploaded or only checked
 * for upload, each answering with a CanUpload value.
 */
using Dordalor.Client.Sync;
using Dordalor.Client.IO;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// Determine whether a file should be uploaded or checked for upload
    /// </summary>
    public interface IUploadStrategy
    {
        /// <summary>
        /// The file checks also hand back an IFileAdapter and a nullable CantChangeReason through
        /// out parameters.
        /// </summary>
        CanUpload CanUpload(TrackedFile trackedFile, StorageEndpoint storageEndpoint, out IFileAdapter file, out CantChangeReason? cantChangeReason);

        CanUpload CanCheckForUpload(TrackedFile trackedFile, out IFileAdapter file, out CantChangeReason? cantChangeReason);

        CanUpload CanUpload(TrackedFolder trackedFolder, out CantChangeDirReason? cantChangeDirReason);

        CanUpload IsQuotaAvailableToUpload(StorageEndpoint storageEndpoint, SyncPoint syncPoint, long fileLength);
    }
}
