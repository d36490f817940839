using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Cache
{
    /// <summary>
    /// What the cache knows of one file or folder inside a mapped sync point: its record id, the
    /// sync point, its path, and the state it shares with the other kind. Instances never change;
    /// the Set methods of TrackedFile and TrackedFolder return changed copies, which the cache
    /// modifier then stores.
    /// </summary>
    public abstract class TrackedItem
    {
        protected TrackedItem(long id, SyncPointId syncPointId, SyncPath syncPath, ActiveState active, Favorite favorite,
            string oldName, long? oldParentId, long? cloudMovedParentId, string cloudMovedName, DateTime creationTimeUtc,
            DateTime? lastWriteTimeUtc, DateTime? lastAccessTimeUtc, DateTime? changeTimeUtc,
            DateTime? lastSyncErrorTimeUtc, ItemFileAttributes attributes)
        {
            Id = id;
            SyncPointId = syncPointId;
            SyncPath = syncPath;
            Active = active;
            Favorite = favorite;
            OldName = oldName;
            OldParentId = oldParentId;
            CloudMovedParentId = cloudMovedParentId;
            CloudMovedName = cloudMovedName;
            CreationTimeUtc = creationTimeUtc;
            LastWriteTimeUtc = lastWriteTimeUtc;
            LastAccessTimeUtc = lastAccessTimeUtc;
            ChangeTimeUtc = changeTimeUtc;
            LastSyncErrorTimeUtc = lastSyncErrorTimeUtc;
            Attributes = attributes;
        }

        /// <summary>
        /// The id of the record in the data store.
        /// </summary>
        public long Id { get; }

        public SyncPointId SyncPointId { get; }

        public SyncPath SyncPath { get; }

        public ActiveState Active { get; }

        public bool IsActive
        {
            get { return Active == ActiveState.True; }
        }

        public Favorite Favorite { get; }

        /// <summary>
        /// Name and parent before a local move or rename that the cloud has not yet been told of.
        /// </summary>
        public string OldName { get; }

        public long? OldParentId { get; }

        /// <summary>
        /// Parent and name the item was moved to in the cloud, not yet applied on disk.
        /// </summary>
        public long? CloudMovedParentId { get; }

        public string CloudMovedName { get; }

        /// <summary>
        /// A non-empty moved name or a moved parent id; an empty name alone does not count.
        /// </summary>
        public bool IsMovedInCloud
        {
            get { return !string.IsNullOrEmpty(CloudMovedName) || CloudMovedParentId.HasValue; }
        }

        /// <summary>
        /// Name or parent kept from before a local move or rename the cloud has not yet been told of.
        /// </summary>
        public bool IsMovedLocally
        {
            get { return !string.IsNullOrEmpty(OldName) || OldParentId.HasValue; }
        }

        /// <summary>
        /// Removed from disk, whether or not the removal is confirmed.
        /// </summary>
        public abstract bool IsDeleted { get; }

        /// <summary>
        /// The id the drive gives the item. Files and folders are stored in separate tables, so
        /// their record ids are spread over every third number (files at Id * 3, folders at
        /// Id * 3 + 1), leaving Id * 3 + SyncPointLink.ID_OFFSET to the sync point links.
        /// </summary>
        public abstract long FileSystemFileId { get; }

        public DateTime CreationTimeUtc { get; }

        public DateTime? LastWriteTimeUtc { get; }

        public DateTime? LastAccessTimeUtc { get; }

        public DateTime? ChangeTimeUtc { get; }

        public DateTime? LastSyncErrorTimeUtc { get; }

        public ItemFileAttributes Attributes { get; }

        public override string ToString()
        {
            return string.Format("{0} (Id = {1}, SyncPointId = {2}, Active = {3})", SyncPath, Id, SyncPointId, Active);
        }
    }
}
