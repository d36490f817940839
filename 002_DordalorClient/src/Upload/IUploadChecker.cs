using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// Helps with dealing with file checking for conflict without uploading data
    /// </summary>
    public interface IUploadChecker
    {
        /// <summary>
        /// Checks test a file for conflicts without uploading its data. RetryCheckForUploadLater
        /// only queues the file, and CheckFileQueueCount reports the queue size.
        /// </summary>
        event EventHandler<EventArgs<int>> CheckCountChanged;

        /// <summary>
        /// Number of items on File queue to check queue
        /// </summary>
        int CheckFileQueueCount { get; }

        /// <summary>
        /// Add a TrackedFile into the CheckedFiles queue
        /// </summary>
        /// <param name="trackedFile">The file to queue for checking later</param>
        void RetryCheckForUploadLater(TrackedFile trackedFile);

    }
}
