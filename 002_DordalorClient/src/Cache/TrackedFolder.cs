using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Cache
{
    /// <summary>
    /// A tracked folder: its cloud folder id, its sync state and whether its content still has to
    /// be loaded from the cloud. The root folder of a sync point has no parent and no name.
    /// </summary>
    public class TrackedFolder : TrackedItem
    {
        /// <summary>
        /// ParentId is nullable because the root folder of a sync point has no parent. Folders have
        /// no content, version or lock fields.
        /// </summary>
        private TrackedFolder(
            long id,
            SyncPointId syncPointId,
            long? parentId,
            long? cloudFolderId,
            SyncPath syncPath,
            ActiveState active,
            CantChangeDirReason? cantChangeDirReason,
            SyncDirState syncDirState,
            MetaDataRecoveryReason? metaDataRecoveryReason,
            string oldName,
            long? oldParentId,
            Favorite favorite,
            long? cloudMovedParentId,
            string cloudMovedName,
            DateTime creationTimeUtc,
            DateTime? lastWriteTimeUtc,
            ItemFileAttributes attributes,
            DateTime? lastSyncErrorTimeUtc,
            DateTime? lastAccessTimeUtc,
            DateTime? changeTimeUtc)
            : base(id, syncPointId, syncPath, active, favorite, oldName, oldParentId, cloudMovedParentId, cloudMovedName,
                creationTimeUtc, lastWriteTimeUtc, lastAccessTimeUtc, changeTimeUtc, lastSyncErrorTimeUtc, attributes)
        {
            ParentId = parentId;
            CloudFolderId = cloudFolderId;
            CantChangeDirReason = cantChangeDirReason;
            SyncDirState = syncDirState;
            MetaDataRecoveryReason = metaDataRecoveryReason;
        }

        /// <summary>
        /// Takes the fields flat, in the constructor's order.
        /// </summary>
        public static TrackedFolder Construct(
            long id,
            SyncPointId syncPointId,
            long? parentId,
            long? cloudFolderId,
            SyncPath syncPath,
            ActiveState active,
            CantChangeDirReason? cantChangeDirReason,
            SyncDirState syncDirState,
            MetaDataRecoveryReason? metaDataRecoveryReason,
            string oldName,
            long? oldParentId,
            Favorite favorite,
            long? cloudMovedParentId,
            string cloudMovedName,
            DateTime creationTimeUtc,
            DateTime? lastWriteTimeUtc,
            ItemFileAttributes attributes,
            DateTime? lastSyncErrorTimeUtc,
            DateTime? lastAccessTimeUtc,
            DateTime? changeTimeUtc)
        {
            return new TrackedFolder(id, syncPointId, parentId, cloudFolderId, syncPath, active, cantChangeDirReason, syncDirState, metaDataRecoveryReason, oldName, oldParentId, favorite, cloudMovedParentId, cloudMovedName, creationTimeUtc, lastWriteTimeUtc, attributes, lastSyncErrorTimeUtc, lastAccessTimeUtc, changeTimeUtc);
        }

        public long? ParentId { get; }

        public long? CloudFolderId { get; }

        public CantChangeDirReason? CantChangeDirReason { get; }

        public SyncDirState SyncDirState { get; }

        public MetaDataRecoveryReason? MetaDataRecoveryReason { get; }

        public override bool IsDeleted
        {
            get { return SyncDirState.IsDeleted(); }
        }

        public override long FileSystemFileId
        {
            // Offset by one from a file's Id * 3, so folder 5 gets 16 where file 5 gets 15. The
            // product no longer fits in a long once Id exceeds long.MaxValue / 3.
            get { return Id * 3 + 1; }
        }

        /// <summary>
        /// Returns a copy with every given argument changed; arguments left out keep their value.
        /// </summary>
        public TrackedFolder Set(
            Opt<long> id = default(Opt<long>),
            Opt<SyncPointId> syncPointId = default(Opt<SyncPointId>),
            Opt<long?> parentId = default(Opt<long?>),
            Opt<long?> cloudFolderId = default(Opt<long?>),
            Opt<SyncPath> syncPath = default(Opt<SyncPath>),
            Opt<ActiveState> active = default(Opt<ActiveState>),
            Opt<CantChangeDirReason?> cantChangeDirReason = default(Opt<CantChangeDirReason?>),
            Opt<SyncDirState> syncDirState = default(Opt<SyncDirState>),
            Opt<MetaDataRecoveryReason?> metaDataRecoveryReason = default(Opt<MetaDataRecoveryReason?>),
            Opt<string> oldName = default(Opt<string>),
            Opt<long?> oldParentId = default(Opt<long?>),
            Opt<Favorite> favorite = default(Opt<Favorite>),
            Opt<long?> cloudMovedParentId = default(Opt<long?>),
            Opt<string> cloudMovedName = default(Opt<string>),
            Opt<DateTime> creationTimeUtc = default(Opt<DateTime>),
            Opt<DateTime?> lastWriteTimeUtc = default(Opt<DateTime?>),
            Opt<ItemFileAttributes> attributes = default(Opt<ItemFileAttributes>),
            Opt<DateTime?> lastSyncErrorTimeUtc = default(Opt<DateTime?>),
            Opt<DateTime?> lastAccessTimeUtc = default(Opt<DateTime?>),
            Opt<DateTime?> changeTimeUtc = default(Opt<DateTime?>))
        {
            // An argument left at default keeps the current value. A typed null is a value and
            // clears the field, so passing (long?)null for parentId leaves the folder without a
            // parent.
            return new TrackedFolder(
                id.Or(Id),
                syncPointId.Or(SyncPointId),
                parentId.Or(ParentId),
                cloudFolderId.Or(CloudFolderId),
                syncPath.Or(SyncPath),
                active.Or(Active),
                cantChangeDirReason.Or(CantChangeDirReason),
                syncDirState.Or(SyncDirState),
                metaDataRecoveryReason.Or(MetaDataRecoveryReason),
                oldName.Or(OldName),
                oldParentId.Or(OldParentId),
                favorite.Or(Favorite),
                cloudMovedParentId.Or(CloudMovedParentId),
                cloudMovedName.Or(CloudMovedName),
                creationTimeUtc.Or(CreationTimeUtc),
                lastWriteTimeUtc.Or(LastWriteTimeUtc),
                attributes.Or(Attributes),
                lastSyncErrorTimeUtc.Or(LastSyncErrorTimeUtc),
                lastAccessTimeUtc.Or(LastAccessTimeUtc),
                changeTimeUtc.Or(ChangeTimeUtc));
        }

        /// <summary>
        /// Sets the state and clears the cant-change reason.
        /// </summary>
        public TrackedFolder SetSyncDirState(SyncDirState syncDirState)
        {
            // The typed null clears the reason. LastSyncErrorTimeUtc and MetaDataRecoveryReason
            // keep their values.
            return Set(syncDirState: syncDirState, cantChangeDirReason: (CantChangeDirReason?)null);
        }

        /// <summary>
        /// Sets the state with the reason the folder can't change and when that was seen.
        /// </summary>
        public TrackedFolder SetSyncDirState(SyncDirState syncDirState, CantChangeDirReason? cantChangeDirReason, DateTime? timeOfObservation)
        {
            // timeOfObservation is passed even when it is null, so a null clears the last error
            // time. MetaDataRecoveryReason is left as it is.
            return Set(syncDirState: syncDirState, cantChangeDirReason: cantChangeDirReason, lastSyncErrorTimeUtc: timeOfObservation);
        }

        public TrackedFolder SetFavorite(Favorite favorite)
        {
            return Set(favorite: favorite);
        }

        public TrackedFolder SetActive(ActiveState active)
        {
            return Set(active: active);
        }

        /// <summary>
        /// A null cloudFolderId removes the link to the cloud folder.
        /// </summary>
        public TrackedFolder SetCloudFolderId(long? cloudFolderId)
        {
            return Set(cloudFolderId: cloudFolderId);
        }

        public TrackedFolder SetOldLocation(string oldName, long? oldParentId)
        {
            return Set(oldName: oldName, oldParentId: oldParentId);
        }
    }
}
