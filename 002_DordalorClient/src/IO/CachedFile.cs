/*
 * Holds a fixed snapshot of one file's stored sync record: its id, parent folder id, path, hash,
 * length and last write time. The base type covers the plain synchronized case and returns
 * defaults for ETag, deletion, sync state, source ids and unsubmitted sync point ids. Construct
 * returns this type only when every one of those extra values is at its default, and returns
 * CachedFile_WithState otherwise. Creating files through Construct rather than the constructor
 * keeps that choice in one place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.IO
{
    public class CachedFile : CachedItem
    {
        protected readonly long parentId;
        private readonly string hash;
        private readonly long length;
        private readonly DateTime lastWriteTimeUtc;

        public CachedFile(
            long id,
            long parentId,
            SyncPath syncPath,
            string hash,
            long length,
            DateTime lastWriteTimeUtc
        ) : base(id, syncPath)
        {
            this.parentId = parentId;
            this.hash = hash;
            this.length = length;
            this.lastWriteTimeUtc = lastWriteTimeUtc;
        }

        public long ParentId
        {
            get { return parentId; }
        }

        public string Hash
        {
            get { return hash; }
        }

        public long Length
        {
            get { return length; }
        }

        public DateTime LastWriteTimeUtc
        {
            get { return lastWriteTimeUtc; }
        }

        public virtual string ETag
        {
            get { return null; }
        }

        public override bool Synchronized
        {
            get { return true; }
        }

        public virtual bool Deleted
        {
            get { return false; }
        }

        public virtual SyncState SyncState
        {
            get { return SyncState.Synchronized; }
        }

        public virtual int? SourceSyncPointId
        {
            get { return null; }
        }

        public virtual int? SourceVersionId
        {
            get { return null; }
        }

        /// <summary>
        /// Yields an empty sequence rather than null, so callers can build a set from it directly,
        /// as SetFileSynchronized does.
        /// </summary>
        public virtual IEnumerable<int> UnsubmittedSyncPointIds
        {
            get { yield break; }
        }

        /// <summary>
        /// Compares ids, paths, hash, length, write time, ETag, Deleted and Synchronized through
        /// the virtual members, so the two concrete types can compare equal. SyncState, the source
        /// ids and the unsubmitted ids are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var f = obj as CachedFile;
            if (f == null)
                return false;
            return (
                Id == f.Id &&
                ParentId == f.ParentId &&
                this.SyncPath == f.SyncPath &&
                Deleted == f.Deleted &&
                Hash == f.Hash &&
                Length == f.Length &&
                LastWriteTimeUtc == f.LastWriteTimeUtc &&
                ETag == f.ETag &&
                Synchronized == f.Synchronized
            );
        }

        /// <summary>
        /// Uses the id alone, which stays consistent with Equals because equal files must have
        /// equal ids.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        public static CachedFile Construct(
             long id,
             long parentId,
             SyncPath syncPath,
             SyncState syncState,
             int? sourceSyncPointId,
             int? sourceVersionId,
             string hash,
             long length,
             DateTime lastWriteTimeUtc,
             string eTag,
             IEnumerable<int> unsubmittedSyncPointIds
        )
        {
            // Count enumerates the sequence; an empty one is treated like null, so a file whose
            // last unsubmitted sync point was cleared can go back to the plain type.
            if (unsubmittedSyncPointIds != null && unsubmittedSyncPointIds.Count() == 0)
                unsubmittedSyncPointIds = null;

            // For example, a Synchronized state with no eTag, no source ids and no unsubmitted ids
            // gives a plain CachedFile, while any non-null eTag or source id gives
            // CachedFile_WithState.
            if (unsubmittedSyncPointIds == null && syncState == SyncState.Synchronized && eTag == null &&
                sourceSyncPointId == null && sourceVersionId == null)
                return new CachedFile(id, parentId, syncPath, hash, length, lastWriteTimeUtc);
            return new CachedFile_WithState(id, parentId, syncPath, syncState, sourceSyncPointId, sourceVersionId, hash, length, lastWriteTimeUtc, eTag, unsubmittedSyncPointIds);
        }

        public virtual bool IsUnsubmittedDownload
        {
            get { return false; }
        }
    }
}
