/*
 * Declares the client's set of sync points. It can be enumerated, exposes a Retlang fiber, loads
 * entries from the server, and adds, updates, deletes and unmaps them. It also resolves which sync
 * point belongs to a given path or id, with separate variants for mapped, immediate and
 * upload-and-submit lookups.
 */
using System.Collections.Generic;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    public interface ISyncPointSet : IEnumerable<SyncPoint>
    {
        /// <summary>
        /// A Retlang IFiber, which runs queued actions one after another.
        /// </summary>
        IFiber Fiber { get; }

        void StartState();

        void SetDriveLetter();

        void GetSyncPoints();

        /// <summary>
        /// This overload narrows the load to one region; the one above takes no region.
        /// </summary>
        void GetSyncPoints(int regionalOrchestrationLayerId);

        /// <summary>
        /// The type may be null, the state defaults to MappedLocally, and participants are
        /// optional.
        /// </summary>
        SyncPoint AddSyncPoint(
            SyncPath syncPath,
            string name,
            SyncPointType? type,
            SyncPointState state = SyncPointState.MappedLocally,
            IEnumerable<Participant> participants = null);

        void UpdateSyncPoint(SyncPoint updatedSyncPoint);

        /// <summary>
        /// This overload also exposes the retry flag and a migration flag, which defaults to false.
        /// </summary>
        void UpdateSyncPoint(SyncPoint updatedSyncPoint, bool autoRetry, bool migration = false);

        void DeleteSyncPoint(SyncPoint syncPoint);

        bool TryGetById(SyncPointId id, out SyncPoint syncPoint);

        SyncPoint GetById(SyncPointId id);

        SyncPoint RefreshSyncPoint(SyncPoint syncPoint);

        void UnmapDueToNotFound(SyncPointId id);

        SyncPoint GetSyncPointForPath(SyncPath syncPath);

        bool HasSyncPointWithId(SyncPointId id);

        IEnumerable<SyncPoint> SyncPointsOnExternalDrives { get; }

        SyncPoint GetSyncPointFromMappedPath(SyncPath syncPath);

        SyncPoint GetImmediateSyncPointForPath(SyncPath syncPath);

        IEnumerable<SyncPoint> GetExplicitlyMappedDescendentsForSyncPoint(SyncPoint syncPoint);

        SyncPoint GetSyncPointForPathForUploadAndSubmit(SyncPath syncPath);

        IEnumerable<SyncPoint> GetDescendentsForSyncPoint(SyncPoint parentSyncPoint);

        SyncPoint GetRootSyncPoint(SyncPoint syncPoint);

        void UnmapSyncPoints(int regionalOrchestrationLayerId);

        /// <summary>
        /// The parent sync point id and the root folder id must both be given for the new
        /// sub-folder sync point.
        /// </summary>
        SyncPoint AddSubFolderAsSyncPoint(
            SyncPointId parentSyncPointId,
            string name,
            SyncPath syncPath,
            long rootFolderId,
            IEnumerable<Participant> participants = null);
    }
}
