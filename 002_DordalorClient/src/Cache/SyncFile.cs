/*
 * Holds one cached record of a synced item. It pairs the local facts about the item (name, hash,
 * length, times) with the matching cloud facts, and adds move, lock and error details. Equality is
 * by value across all the fields. Hashing uses only the id, so records for the same id share a
 * bucket in a hash set or dictionary whatever else has changed.
 */
using System;

namespace Dordalor.Client.Cache
{
  /// <summary>Files, directories...</summary>
  public struct SyncFile : IEquatable<SyncFile>
  {
    public long id;
    public long parentId;
    public long? cloudFileId;
    public long? versionId;
    public long? cloudVersionId;
    public string name;
    public string hash;
    public string cloudHash;
    public string downloadingHash;
    public long? length;
    public long? cloudLength;

    public DateTime creationTimeUtc;
    public DateTime? lastAccessTimeUtc;
    public DateTime? lastSyncErrorTimeUtc;
    public DateTime? lastWriteTimeUtc;
    public DateTime? changeTimeUtc;
    public DateTime? cloudLastWriteTimeUtc;
    public DateTime? dateAddedUtc;
    public DateTime? cloudDateAddedUtc;
    public ActiveState active;
    public string eTag;
    public SyncState syncState;
    public CantChangeReason? cantChangeReason;
    public string oldName;
    public long? oldParentId;
    public Favorite favorite;
    public long? replacedFileId;
    public long? cloudMovedParentId;
    public string cloudMovedName;
    public ItemFileAttributes attributes;

    public DateTime? lockStartDateUtc;
    public DateTime? lockExpiresAtUtc;
    public Guid? lockOwnerUserId;
    public Guid? lockOwnerDeviceId;
    public Guid? lockOwnerAppId;
    public string lockOwnerAppName;

    /// <summary>
    /// Anything that is not a SyncFile, null included, is unequal; otherwise the value is unboxed
    /// and passed to the typed overload.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!(obj is SyncFile)) return false;
      return Equals((SyncFile)obj);
    }

    public bool Equals(SyncFile other)
    {
      // The id is checked first as a cheap early exit, since records with different ids are never
      // equal.
      if (this.id != other.id) {
        return false;
      }
      // Every other field must match too. Strings compare with ==, so ordinally and
      // case-sensitively ("A.txt" differs from "a.txt"). Nullable fields count as equal when both
      // are null. DateTime comparison looks at ticks only, not Kind. A new field must be added
      // here as well, or two records differing only in it will compare equal.
      if ((this.parentId == other.parentId) &&
          (this.cloudFileId == other.cloudFileId) &&
          (this.versionId == other.versionId) &&
          (this.cloudVersionId == other.cloudVersionId) &&
          (this.name == other.name) &&
          (this.hash == other.hash) &&
          (this.cloudHash == other.cloudHash) &&
          (this.downloadingHash == other.downloadingHash) &&
          (this.length == other.length) &&
          (this.cloudLength == other.cloudLength) &&
          (this.creationTimeUtc == other.creationTimeUtc) &&
          (this.lastWriteTimeUtc == other.lastWriteTimeUtc) &&
          (this.lastAccessTimeUtc == other.lastAccessTimeUtc) &&
          (this.cloudLastWriteTimeUtc == other.cloudLastWriteTimeUtc) &&
          (this.active == other.active) &&
          (this.eTag == other.eTag) &&
          (this.syncState == other.syncState) &&
          (this.cantChangeReason == other.cantChangeReason) &&
          (this.oldName == other.oldName) &&
          (this.oldParentId == other.oldParentId) &&
          (this.dateAddedUtc == other.dateAddedUtc) &&
          (this.cloudDateAddedUtc == other.cloudDateAddedUtc) &&
          (this.favorite == other.favorite) &&
          (this.replacedFileId == other.replacedFileId) &&
          (this.cloudMovedParentId == other.cloudMovedParentId) &&
          (this.cloudMovedName == other.cloudMovedName) &&
          (this.attributes == other.attributes) &&
          (this.lastSyncErrorTimeUtc == other.lastSyncErrorTimeUtc) &&
          (this.changeTimeUtc == other.changeTimeUtc) &&
          (this.lockStartDateUtc == other.lockStartDateUtc) &&
          (this.lockExpiresAtUtc == other.lockExpiresAtUtc) &&
          (this.lockOwnerUserId == other.lockOwnerUserId) &&
          (this.lockOwnerDeviceId == other.lockOwnerDeviceId) &&
          (this.lockOwnerAppId == other.lockOwnerAppId) &&
          (this.lockOwnerAppName == other.lockOwnerAppName)) {
        return true;
      }
      return false;
    }

    public override int GetHashCode()
    {
      // Hashing only the id stays consistent with Equals, because equal records always share an
      // id; the cost is that every version of one item collides.
      return this.id.GetHashCode();
    }
  }
}
