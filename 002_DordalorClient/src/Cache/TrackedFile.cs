using System;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Cache
{
    /// <summary>
    /// A tracked file: the local and the cloud side of its content (ids, versions, lengths, hashes,
    /// times), its sync state and the lock held on it in the cloud.
    /// </summary>
    public class TrackedFile : TrackedItem
    {
        /// <summary>
        /// This is the only constructor, and both Construct and Set go through it, so Lock is
        /// always rebuilt from the six flat lock fields by ConstructLock.
        /// </summary>
        private TrackedFile(
            long id,
            long parentId,
            SyncPointId syncPointId,
            SyncPath syncPath,
            long? cloudFileId,
            long? versionId,
            long? cloudVersionId,
            long? length,
            long? cloudLength,
            Sha256Hash? hash,
            Sha256Hash? cloudHash,
            Sha256Hash? downloadingHash,
            DateTime creationTimeUtc,
            DateTime? lastWriteTimeUtc,
            DateTime? lastAccessTimeUtc,
            DateTime? lastSyncErrorTimeUtc,
            DateTime? cloudLastWriteTimeUtc,
            DateTime? dateAddedUtc,
            DateTime? cloudDateAddedUtc,
            DateTime? changeTimeUtc,
            ActiveState active,
            CantChangeReason? cantChangeReason,
            SyncState syncState,
            string eTag,
            string oldName,
            long? oldParentId,
            Favorite favorite,
            long? replacedFileId,
            long? cloudMovedParentId,
            string cloudMovedName,
            ItemFileAttributes attributes,
            DateTime? lockStartDateUtc,
            DateTime? lockExpiresAtUtc,
            Guid? lockOwnerUserId,
            Guid? lockOwnerDeviceId,
            Guid? lockOwnerAppId,
            string lockOwnerAppName)
            : base(id, syncPointId, syncPath, active, favorite, oldName, oldParentId, cloudMovedParentId, cloudMovedName,
                creationTimeUtc, lastWriteTimeUtc, lastAccessTimeUtc, changeTimeUtc, lastSyncErrorTimeUtc, attributes)
        {
            ParentId = parentId;
            CloudFileId = cloudFileId;
            VersionId = versionId;
            CloudVersionId = cloudVersionId;
            Length = length;
            CloudLength = cloudLength;
            Hash = hash;
            CloudHash = cloudHash;
            DownloadingHash = downloadingHash;
            CloudLastWriteTimeUtc = cloudLastWriteTimeUtc;
            DateAddedUtc = dateAddedUtc;
            CloudDateAddedUtc = cloudDateAddedUtc;
            CantChangeReason = cantChangeReason;
            SyncState = syncState;
            ETag = eTag;
            ReplacedFileId = replacedFileId;
            // A combination of lock fields that does not make a valid lock gives a null Lock
            // rather than an exception.
            Lock = ConstructLock(lockStartDateUtc, lockExpiresAtUtc, lockOwnerUserId, lockOwnerDeviceId, lockOwnerAppId, lockOwnerAppName);
        }

        /// <summary>
        /// Takes the fields flat, in the constructor's order, with the lock as its six separate
        /// fields.
        /// </summary>
        public static TrackedFile Construct(
            long id,
            long parentId,
            SyncPointId syncPointId,
            SyncPath syncPath,
            long? cloudFileId,
            long? versionId,
            long? cloudVersionId,
            long? length,
            long? cloudLength,
            Sha256Hash? hash,
            Sha256Hash? cloudHash,
            Sha256Hash? downloadingHash,
            DateTime creationTimeUtc,
            DateTime? lastWriteTimeUtc,
            DateTime? lastAccessTimeUtc,
            DateTime? lastSyncErrorTimeUtc,
            DateTime? cloudLastWriteTimeUtc,
            DateTime? dateAddedUtc,
            DateTime? cloudDateAddedUtc,
            DateTime? changeTimeUtc,
            ActiveState active,
            CantChangeReason? cantChangeReason,
            SyncState syncState,
            string eTag,
            string oldName,
            long? oldParentId,
            Favorite favorite,
            long? replacedFileId,
            long? cloudMovedParentId,
            string cloudMovedName,
            ItemFileAttributes attributes,
            DateTime? lockStartDateUtc,
            DateTime? lockExpiresAtUtc,
            Guid? lockOwnerUserId,
            Guid? lockOwnerDeviceId,
            Guid? lockOwnerAppId,
            string lockOwnerAppName)
        {
            return new TrackedFile(id, parentId, syncPointId, syncPath, cloudFileId, versionId, cloudVersionId, length, cloudLength, hash, cloudHash, downloadingHash, creationTimeUtc, lastWriteTimeUtc, lastAccessTimeUtc, lastSyncErrorTimeUtc, cloudLastWriteTimeUtc, dateAddedUtc, cloudDateAddedUtc, changeTimeUtc, active, cantChangeReason, syncState, eTag, oldName, oldParentId, favorite, replacedFileId, cloudMovedParentId, cloudMovedName, attributes, lockStartDateUtc, lockExpiresAtUtc, lockOwnerUserId, lockOwnerDeviceId, lockOwnerAppId, lockOwnerAppName);
        }

        public long ParentId { get; }

        public long? CloudFileId { get; }

        public long? VersionId { get; }

        public long? CloudVersionId { get; }

        public long? Length { get; }

        public long? CloudLength { get; }

        public Sha256Hash? Hash { get; }

        public Sha256Hash? CloudHash { get; }

        public Sha256Hash? DownloadingHash { get; }

        public DateTime? CloudLastWriteTimeUtc { get; }

        public DateTime? DateAddedUtc { get; }

        public DateTime? CloudDateAddedUtc { get; }

        public CantChangeReason? CantChangeReason { get; }

        public SyncState SyncState { get; }

        public string ETag { get; }

        public long? ReplacedFileId { get; }

        /// <summary>
        /// The lock held on the file in the cloud; null when there is none or the stored lock
        /// fields do not make a valid lock (the cache modifier logs those).
        /// </summary>
        public FileLock Lock { get; }

        public override bool IsDeleted
        {
            get { return SyncState.IsDeleted(); }
        }

        public override long FileSystemFileId
        {
            // Files use Id * 3 and folders use Id * 3 + 1, so a file and a folder with the same Id
            // still get different ids. For Id 5 the file gets 15 and the folder gets 16. The
            // product no longer fits in a long once Id exceeds long.MaxValue / 3.
            get { return Id * 3; }
        }

        /// <summary>
        /// A folder stands at the file's path, so the file is held back (CantChangeReason.ConflictingFolder).
        /// </summary>
        public bool HasConflictingFolder
        {
            get { return CantChangeReason == Cache.CantChangeReason.ConflictingFolder; }
        }

        /// <summary>
        /// True when the cloud holds a version this file does not have locally, the file is active,
        /// no local content change is pending, and no earlier error stopped its download. Files
        /// only shown in the drive are not downloaded.
        /// </summary>
        public bool ShouldDownload
        {
            get
            {
                // The comparison is on nullables, so a file with no local VersionId and
                // CloudVersionId 7 counts as different and qualifies for download. A file with no
                // CloudVersionId never qualifies.
                return IsActive
                       && CloudVersionId.HasValue
                       && VersionId != CloudVersionId
                       && !SyncState.HasLocalChangesInContent()
                       && !SyncState.IsAny(SyncState.CanNotDownload, SyncState.VisibleInSyncDrive,
                           SyncState.Moved_VisibleInSyncDrive, SyncState.ReplacedByMove);
            }
        }

        /// <summary>
        /// In step with the cloud: synchronized, or kept as is because it can't be uploaded, and
        /// with nothing to download.
        /// </summary>
        public bool IsSynchronized
        {
            // A file in Synchronized or CantUpload still counts as unsynchronized while a download
            // is due.
            get { return SyncState.IsAny(SyncState.Synchronized, SyncState.CantUpload) && !ShouldDownload; }
        }

        /// <summary>
        /// The cloud has never had this file.
        /// </summary>
        public bool IsLocalOnly
        {
            get { return !CloudFileId.HasValue; }
        }

        /// <summary>
        /// The file waits for a valid cloud hash before it may be hashed locally.
        /// </summary>
        public bool IsCloudHashNeeded
        {
            get { return CantChangeReason == Cache.CantChangeReason.CloudHashMissing; }
        }

        /// <summary>
        /// Returns a copy with every given argument changed; arguments left out keep their value.
        /// </summary>
        public TrackedFile Set(
            Opt<long> id = default(Opt<long>),
            Opt<long> parentId = default(Opt<long>),
            Opt<SyncPointId> syncPointId = default(Opt<SyncPointId>),
            Opt<SyncPath> syncPath = default(Opt<SyncPath>),
            Opt<long?> cloudFileId = default(Opt<long?>),
            Opt<long?> versionId = default(Opt<long?>),
            Opt<long?> cloudVersionId = default(Opt<long?>),
            Opt<long?> length = default(Opt<long?>),
            Opt<long?> cloudLength = default(Opt<long?>),
            Opt<Sha256Hash?> hash = default(Opt<Sha256Hash?>),
            Opt<Sha256Hash?> cloudHash = default(Opt<Sha256Hash?>),
            Opt<Sha256Hash?> downloadingHash = default(Opt<Sha256Hash?>),
            Opt<DateTime> creationTimeUtc = default(Opt<DateTime>),
            Opt<DateTime?> lastWriteTimeUtc = default(Opt<DateTime?>),
            Opt<DateTime?> lastAccessTimeUtc = default(Opt<DateTime?>),
            Opt<DateTime?> lastSyncErrorTimeUtc = default(Opt<DateTime?>),
            Opt<DateTime?> cloudLastWriteTimeUtc = default(Opt<DateTime?>),
            Opt<DateTime?> dateAddedUtc = default(Opt<DateTime?>),
            Opt<DateTime?> cloudDateAddedUtc = default(Opt<DateTime?>),
            Opt<DateTime?> changeTimeUtc = default(Opt<DateTime?>),
            Opt<ActiveState> active = default(Opt<ActiveState>),
            Opt<CantChangeReason?> cantChangeReason = default(Opt<CantChangeReason?>),
            Opt<SyncState> syncState = default(Opt<SyncState>),
            Opt<string> eTag = default(Opt<string>),
            Opt<string> oldName = default(Opt<string>),
            Opt<long?> oldParentId = default(Opt<long?>),
            Opt<Favorite> favorite = default(Opt<Favorite>),
            Opt<long?> replacedFileId = default(Opt<long?>),
            Opt<long?> cloudMovedParentId = default(Opt<long?>),
            Opt<string> cloudMovedName = default(Opt<string>),
            Opt<ItemFileAttributes> attributes = default(Opt<ItemFileAttributes>),
            Opt<DateTime?> lockStartDateUtc = default(Opt<DateTime?>),
            Opt<DateTime?> lockExpiresAtUtc = default(Opt<DateTime?>),
            Opt<Guid?> lockOwnerUserId = default(Opt<Guid?>),
            Opt<Guid?> lockOwnerDeviceId = default(Opt<Guid?>),
            Opt<Guid?> lockOwnerAppId = default(Opt<Guid?>),
            Opt<string> lockOwnerAppName = default(Opt<string>))
        {
            // An argument left at default keeps the current value. A typed null, such as
            // (long?)null, is a value and does clear the field. The lock fields are read back from
            // Lock rather than stored, so when Lock is null all six start as null. Setting only
            // some of them then gives a combination ConstructLock rejects, and Lock stays null.
            return new TrackedFile(
                id.Or(Id),
                parentId.Or(ParentId),
                syncPointId.Or(SyncPointId),
                syncPath.Or(SyncPath),
                cloudFileId.Or(CloudFileId),
                versionId.Or(VersionId),
                cloudVersionId.Or(CloudVersionId),
                length.Or(Length),
                cloudLength.Or(CloudLength),
                hash.Or(Hash),
                cloudHash.Or(CloudHash),
                downloadingHash.Or(DownloadingHash),
                creationTimeUtc.Or(CreationTimeUtc),
                lastWriteTimeUtc.Or(LastWriteTimeUtc),
                lastAccessTimeUtc.Or(LastAccessTimeUtc),
                lastSyncErrorTimeUtc.Or(LastSyncErrorTimeUtc),
                cloudLastWriteTimeUtc.Or(CloudLastWriteTimeUtc),
                dateAddedUtc.Or(DateAddedUtc),
                cloudDateAddedUtc.Or(CloudDateAddedUtc),
                changeTimeUtc.Or(ChangeTimeUtc),
                active.Or(Active),
                cantChangeReason.Or(CantChangeReason),
                syncState.Or(SyncState),
                eTag.Or(ETag),
                oldName.Or(OldName),
                oldParentId.Or(OldParentId),
                favorite.Or(Favorite),
                replacedFileId.Or(ReplacedFileId),
                cloudMovedParentId.Or(CloudMovedParentId),
                cloudMovedName.Or(CloudMovedName),
                attributes.Or(Attributes),
                lockStartDateUtc.Or(Lock?.StartDateUtc),
                lockExpiresAtUtc.Or(Lock?.ExpiresAtUtc),
                lockOwnerUserId.Or(Lock?.OwnerUserId),
                lockOwnerDeviceId.Or(Lock?.OwnerDeviceId),
                lockOwnerAppId.Or(Lock?.OwnerAppId),
                lockOwnerAppName.Or(Lock?.OwnerAppName));
        }

        /// <summary>
        /// Sets the state and clears the cant-change reason.
        /// </summary>
        public TrackedFile SetSyncState(SyncState syncState)
        {
            // LastSyncErrorTimeUtc keeps its value. The typed null clears the reason instead of
            // being taken as "not given".
            return Set(syncState: syncState, cantChangeReason: (CantChangeReason?)null);
        }

        /// <summary>
        /// Sets the state with the reason the file can't change and when that was seen.
        /// </summary>
        public TrackedFile SetSyncState(SyncState syncState, CantChangeReason? cantChangeReason, DateTime? timeOfObservation)
        {
            // timeOfObservation is passed even when it is null, so a null clears the last error
            // time.
            return Set(syncState: syncState, cantChangeReason: cantChangeReason, lastSyncErrorTimeUtc: timeOfObservation);
        }

        public TrackedFile SetFavorite(Favorite favorite)
        {
            return Set(favorite: favorite);
        }

        public TrackedFile SetActive(ActiveState active)
        {
            return Set(active: active);
        }

        public TrackedFile SetSyncPath(SyncPath syncPath, long parentId)
        {
            return Set(syncPath: syncPath, parentId: parentId);
        }

        public TrackedFile SetOldLocation(string oldName, long? oldParentId)
        {
            return Set(oldName: oldName, oldParentId: oldParentId);
        }

        /// <summary>
        /// Sets the state with the local content fields, clearing or setting the cant-change
        /// reason and the time it was seen.
        /// </summary>
        public TrackedFile Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState syncState, Sha256Hash? hash, long? length,
            DateTime? lastWriteTimeUtc, long? versionId, CantChangeReason? cantChangeReason = null, DateTime? lastSyncErrorTimeUtc = null)
        {
            // When cantChangeReason and lastSyncErrorTimeUtc are left out, their null defaults
            // clear both fields.
            return Set(syncState: syncState, hash: hash, length: length, lastWriteTimeUtc: lastWriteTimeUtc, versionId: versionId,
                cantChangeReason: cantChangeReason, lastSyncErrorTimeUtc: lastSyncErrorTimeUtc);
        }

        /// <summary>
        /// Forgets the cloud copy: the cloud fields and the local version id that named it.
        /// </summary>
        public TrackedFile Set_CloudFields_VersionId_ToNull()
        {
            // CloudFileId becomes null, so IsLocalOnly turns true. With CloudVersionId null,
            // ShouldDownload turns false. ETag and DownloadingHash keep their values.
            return Set(cloudFileId: (long?)null, cloudVersionId: (long?)null, cloudLength: (long?)null, cloudHash: (Sha256Hash?)null,
                cloudLastWriteTimeUtc: (DateTime?)null, cloudDateAddedUtc: (DateTime?)null, versionId: (long?)null);
        }

        public TrackedFile SetCloudFileId(long? cloudFileId)
        {
            return Set(cloudFileId: cloudFileId);
        }

        public TrackedFile SetCloudVersionId(long? cloudVersionId)
        {
            return Set(cloudVersionId: cloudVersionId);
        }

        public TrackedFile SetCloudHash(Sha256Hash? cloudHash)
        {
            return Set(cloudHash: cloudHash);
        }

        public TrackedFile SetCloudLastWriteTimeUtc(DateTime? cloudLastWriteTimeUtc)
        {
            return Set(cloudLastWriteTimeUtc: cloudLastWriteTimeUtc);
        }

        public TrackedFile SetVersionId(long? versionId)
        {
            return Set(versionId: versionId);
        }

        public TrackedFile SetLength(long? length)
        {
            return Set(length: length);
        }

        public TrackedFile SetLastWriteTimeUtc(DateTime? lastWriteTimeUtc)
        {
            return Set(lastWriteTimeUtc: lastWriteTimeUtc);
        }

        public TrackedFile SetETag(string eTag)
        {
            return Set(eTag: eTag);
        }

        public TrackedFile SetDownloadingHash(Sha256Hash? downloadingHash)
        {
            return Set(downloadingHash: downloadingHash);
        }

        public TrackedFile SetHash(Sha256Hash? hash)
        {
            return Set(hash: hash);
        }

        public TrackedFile SetDateAddedUtc(DateTime? dateAddedUtc)
        {
            return Set(dateAddedUtc: dateAddedUtc);
        }

        public TrackedFile SetLock(FileLock fileLock)
        {
            // A null fileLock clears all six fields. A lock that is passed in goes back through
            // ConstructLock, so an inconsistent one leaves Lock null.
            return Set(lockStartDateUtc: fileLock?.StartDateUtc, lockExpiresAtUtc: fileLock?.ExpiresAtUtc,
                lockOwnerUserId: fileLock?.OwnerUserId, lockOwnerDeviceId: fileLock?.OwnerDeviceId,
                lockOwnerAppId: fileLock?.OwnerAppId, lockOwnerAppName: fileLock?.OwnerAppName);
        }

        public TrackedFile Set_LockFields_ToNull()
        {
            return SetLock(null);
        }

        /// <summary>
        /// Every field of the record, for logs that must show the whole state.
        /// </summary>
        public string ToVerboseString()
        {
            // The "o" format gives the round-trip form of each time. Null values print as empty
            // text.
            return string.Format(
                "{0} (Id = {1}, ParentId = {2}, SyncPointId = {3}, SyncState = {4}, CantChangeReason = {5}, Active = {6}, " +
                "CloudFileId = {7}, VersionId = {8}, CloudVersionId = {9}, Length = {10}, CloudLength = {11}, Hash = {12}, " +
                "CloudHash = {13}, DownloadingHash = {14}, CreationTimeUtc = {15:o}, LastWriteTimeUtc = {16:o}, " +
                "CloudLastWriteTimeUtc = {17:o}, LastSyncErrorTimeUtc = {18:o}, OldName = {19}, OldParentId = {20}, " +
                "CloudMovedParentId = {21}, CloudMovedName = {22}, Favorite = {23}, ReplacedFileId = {24}, Lock = {25})",
                SyncPath, Id, ParentId, SyncPointId, SyncState, CantChangeReason, Active,
                CloudFileId, VersionId, CloudVersionId, Length, CloudLength, Hash,
                CloudHash, DownloadingHash, CreationTimeUtc, LastWriteTimeUtc,
                CloudLastWriteTimeUtc, LastSyncErrorTimeUtc, OldName, OldParentId,
                CloudMovedParentId, CloudMovedName, Favorite, ReplacedFileId, Lock);
        }

        private static FileLock ConstructLock(DateTime? startDateUtc, DateTime? expiresAtUtc, Guid? ownerUserId,
            Guid? ownerDeviceId, Guid? ownerAppId, string ownerAppName)
        {
            // A valid lock has both dates and exactly one owner, a device or an app. A device
            // owner also needs a user id, and an app owner needs a non-empty app name. For
            // example, a lock naming both a device and an app gives null, and so does one naming
            // neither.
            if (!startDateUtc.HasValue || !expiresAtUtc.HasValue
                || ownerDeviceId.HasValue == ownerAppId.HasValue
                || (ownerDeviceId.HasValue && !ownerUserId.HasValue)
                || (ownerAppId.HasValue && string.IsNullOrEmpty(ownerAppName)))
            {
                return null;
            }
            return new FileLock(startDateUtc.Value, expiresAtUtc.Value, ownerUserId, ownerDeviceId, ownerAppId, ownerAppName);
        }
    }
}
