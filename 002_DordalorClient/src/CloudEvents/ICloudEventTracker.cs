using System.Collections.Generic;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.CloudEvents
{
    /// <summary>
    /// Tracks change events from the cloud that sync must apply before it reads map files.
    /// </summary>
    public interface ICloudEventTracker
    {
        /// <summary>
        /// Returns true if the cloud event tracker is processing events from the server.
        /// This flag indicates that sync should not process map files since any pending updates need
        /// to be processed first.  Otherwise sync data could become corrupt.
        /// </summary>
        bool ProcessingCloudEvents { get; }
        /// <summary>
        /// Fills both caller-owned dictionaries, keyed by sync path, with files and folders changed
        /// by events for the sync point.
        /// </summary>
        void GetEventsForSyncPoint(SyncPoint syncPoint, Dictionary<SyncPath, TrackedFile> updatedTrackedFiles, Dictionary<SyncPath, TrackedFolder> updatedTrackedFolders);
    }
}
