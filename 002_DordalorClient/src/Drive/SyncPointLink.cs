using System;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Represents a Drive view of a sync point. 
    /// Either a folder for a mapped link, or a binary content for an unmapped link.
    /// </summary>
    public class SyncPointLink : IEquatable<SyncPointLink>
    {
        /// <summary>
        /// Offset is used to create the file id of the hydrated file (Hydrated File Id = Link Id + 2).
        /// </summary>
        public const long ID_OFFSET = 2;

        public SyncPointLink(SyncPoint syncPoint, SyncPath syncPath, DateTime creationTimeUtc, byte[] shortcutBytes)
        {
            SyncPoint = syncPoint;
            SyncPath = syncPath;
            ShortcutBytes = shortcutBytes;
            CreationTimeUtc = creationTimeUtc;
        }

        public SyncPoint SyncPoint { get; }

        public SyncPath SyncPath { get; }

        /// <summary>
        /// Example: sync point id 5 gives 5 * 3 + 2 = 17. Ids above long.MaxValue / 3 wrap in the
        /// default unchecked context.
        /// </summary>
        public long FileSystemFileId => SyncPoint.Id.Id * 3 + ID_OFFSET;

        public DateTime CreationTimeUtc { get; }

        public byte[] ShortcutBytes { get; }

        public override string ToString()
        {
            return $"SyncPoint ID: {SyncPoint.Id.Id}, Layer ID: {SyncPoint.Id.RegionalOrchestrationLayerId}, LinkPath: {SyncPath}, TargetPath: {SyncPoint.SyncPath}";
        }

        public bool Equals(SyncPointLink other)
        {
            // Creation time and byte content are compared too, so two links built at different
            // times are unequal. Null bytes equal only null bytes.
            return other != null && Equals(SyncPoint, other.SyncPoint) && Equals(SyncPath, other.SyncPath) && CreationTimeUtc == other.CreationTimeUtc && (ShortcutBytes == null && other.ShortcutBytes == null || ShortcutBytes != null && other.ShortcutBytes != null && ShortcutBytes.SequenceEqual(other.ShortcutBytes));
        }

        public override bool Equals(object obj)
        {
            if (obj is SyncPointLink link)
                return Equals(link);
            return false;
        }

        /// <exclude />
        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes only the fields Equals also compares, so equal links get equal hashes.
                // Links differing only in time or bytes share a hash.
                return (SyncPoint?.GetHashCode() ?? 0) ^ (SyncPath?.GetHashCode() ?? 0);
            }
        }
    }
}
