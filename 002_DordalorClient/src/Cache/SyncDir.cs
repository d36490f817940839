using System;

namespace Dordalor.Client.Cache
{
    /// <summary>
    /// Represents a local Dordalor Dir.
    /// </summary>
    public struct SyncDir : IEquatable<SyncDir>
    {
        /// <summary>
        /// Syncdir Id
        /// </summary>
        public long id;

        /// <summary>
        /// Local cache id of the parent folder.
        /// </summary>
        public long? parentId;

        /// <summary>
        /// The qlobal file id.
        /// </summary>
        public long? cloudFolderId;

        /// <summary>
        /// The name of the dir.
        /// </summary>
        public string name;

        /// <summary>
        /// The active state of the dir.
        /// </summary>
        public ActiveState active;

        /// <summary>
        /// Point ID to which this syncdir belongs.
        /// </summary>
        public long syncPointId;

        /// <summary>
        /// Id of regional orchestration record on SP DB.
        /// </summary>
        public int regionalOrchestrationId;

        /// <summary>
        /// The state the syncdir is in while being synced.
        /// </summary>
        public SyncDirState syncDirState;

        /// <summary>
        /// Gets the reason why the syncdir move failed or null in case the syncdir move is not in an error state.
        /// </summary>
        public CantChangeDirReason? cantChangeDirReason;

        /// <summary>
        /// Get the reason why the current local folder needs recovery or null if above is not applicable 
        /// </summary>
        public MetaDataRecoveryReason? metaDataRecoveryReason;
       

        /// <summary>
        /// Gets the old name of this syncdir.
        /// </summary>
        public string oldName;

        /// <summary>
        /// Gets the old parent id of this syncdir.
        /// </summary>
        public long? oldParentId;

        /// <summary>
        /// Gets the favorite status of this syncdir.
        /// </summary>
        public Favorite favorite;

        /// <summary>
        /// Cloud ID of the move parent folder.
        /// </summary>
        public long? cloudMovedParentId;

        /// <summary>
        /// New name of cloud folder.
        /// </summary>
        public string cloudMovedName;

        /// <summary>
        /// Gets the UTC creation time.
        /// </summary>
        public DateTime creationTimeUtc;

        /// <summary>
        /// Gets the UTC last write time.
        /// </summary>
        public DateTime? lastWriteTimeUtc;
        
        /// <summary>
        /// Gets the UTC last access time.
        /// </summary>
        public DateTime? lastAccessTimeUtc;

        /// <summary>
        /// Gets the UTC change time (last meta data change time).
        /// </summary>
        public DateTime? changeTimeUtc;

        /// <summary>
        /// Gets the file attributes.
        /// </summary>
        public ItemFileAttributes attributes;

        /// <summary>
        /// Gets the time when last error occurred while sync.
        /// </summary>
        public DateTime? lastSyncErrorTimeUtc;

        /// <summary>
        /// Indicates whether the current System.ValueType object is equal to another System.ValueType object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True if the value parameter equals the value of the current System.ValueType instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A null argument or any other type fails this test, so Equals(null) returns false
            // rather than throwing. A boxed nullable SyncDir that has a value also passes.
            if (!(obj is SyncDir))
            {
                return false;
            }

            // Unboxing copies the struct, so the comparison below works on a copy and never
            // affects the boxed value passed in.
            SyncDir syncDir = (SyncDir)obj;

            return Equals(syncDir);
        }

        /// <summary>
        /// Indicates whether the current SyncDir is equal to another SyncDir.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>true if the current t object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(SyncDir other)
        {
            // Every field takes part in equality, so two records for the same folder are unequal
            // once any sync detail differs. A new field must be added here as well, or records
            // differing only in it will compare equal.
            if (id != other.id)
            {
                return false;
            }

            // Nullable comparisons treat two nulls as equal and a null against a value as unequal.
            // This applies to every long?, enum? and DateTime? field below.
            if (parentId != other.parentId)
            {
                return false;
            }
            
            if (cloudFolderId != other.cloudFolderId)
            {
                return false;
            }
            
            // String comparison here is ordinal and case sensitive, so names differing only in
            // letter case are unequal. A null name equals only another null name.
            if (name != other.name)
            {
                return false;
            }

            if (active != other.active)
            {
                return false;
            }

            if (syncPointId != other.syncPointId)
            {
                return false;
            }

            if (regionalOrchestrationId != other.regionalOrchestrationId)
            {
                return false;
            }

            if (syncDirState != other.syncDirState)
            {
                return false;
            }

            if (cantChangeDirReason != other.cantChangeDirReason)
            {
                return false;
            }

            if (metaDataRecoveryReason != other.metaDataRecoveryReason)
            {
                return false;
            }

            if (oldName != other.oldName)
            {
                return false;
            }

            if (oldParentId != other.oldParentId)
            {
                return false;
            }

            if (favorite != other.favorite)
            {
                return false;
            }

            if (cloudMovedParentId != other.cloudMovedParentId)
            {
                return false;
            }

            if (cloudMovedName != other.cloudMovedName)
            {
                return false;
            }

            // DateTime equality compares ticks and ignores Kind, so a Utc value and a Local value
            // with the same ticks compare equal.
            if (creationTimeUtc != other.creationTimeUtc)
            {
                return false;
            }

            if (lastWriteTimeUtc != other.lastWriteTimeUtc)
            {
                return false;
            }

            // Attributes must match exactly; records whose flags differ by one bit are unequal.
            if (attributes != other.attributes)
            {
                return false;
            }

            if (lastSyncErrorTimeUtc != other.lastSyncErrorTimeUtc)
            {
                return false;
            }

            if (lastAccessTimeUtc != other.lastAccessTimeUtc)
            {
                return false;
            }

            if (changeTimeUtc != other.changeTimeUtc)
            {
                return false;
            }

            // Reached only when all fields match.
            return true;
        }

        /// <summary>
        /// Gets the id as hashcode.
        /// </summary>
        /// <returns>Hash code of the file id.</returns>
        public override int GetHashCode()
        {
            // Hashing only id keeps GetHashCode consistent with Equals: any two equal records
            // share an id, so they hash alike. Records that differ in other fields but share an id
            // collide, which is allowed. A changed field alters equality but not the hash bucket.
            return this.id.GetHashCode();
        }
    }
}
