/*
 * Raised when a path or sync point cannot be shared. It carries the CanShareSyncPathStatus reason
 * plus whatever context the caller had: an exclusion, a conflicting sync point, an inner
 * exception, or the sync point itself. Each constructor builds a readable message from its own
 * arguments and fills only its own subset of properties. The other properties stay null or
 * default.
 */
using System;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    public class CantShareException : Exception
    {
        /// <summary>
        /// Only a DirectoryExclusion adds a path to the message; any other exclusion type, or null,
        /// prints N/A.
        /// </summary>
        public CantShareException(SyncPath syncPath, CanShareSyncPathStatus reason, Exclusion exclusion)
            :
                base(string.Format("Can't share path: {0}, reason: {1}, exclusion: {2}.",
                                   syncPath,
                                   reason,
                                   ((exclusion as DirectoryExclusion) != null) ? ((exclusion as DirectoryExclusion).SyncPath.CalculateOriginalPath()) : (@"N/A")))
        {
            SyncPath = syncPath;
            Reason = reason;
            this.exclusion = exclusion;
        }

        /// <summary>
        /// A null conflictingSyncPoint is accepted and shown as N/A through the null-conditional
        /// chain.
        /// </summary>
        public CantShareException(SyncPath syncPath, CanShareSyncPathStatus reason, SyncPoint conflictingSyncPoint)
            :
                base(string.Format("Can't share path: {0}, reason: {1}, conflicting SyncPoint: {2}.",
                                   syncPath,
                                   reason,
                                   conflictingSyncPoint?.SyncPath.CalculateOriginalPath() ?? "N/A"))
        {
            SyncPath = syncPath;
            Reason = reason;
            this.ConflictingSyncPoint = conflictingSyncPoint;
        }

        public CantShareException(SyncPointId syncPointId, CanShareSyncPathStatus reason, SyncPoint conflictingSyncPoint)
            : base(string.Format("Can't share syncpointId: {0}, reason: {1}, conflicting SyncPoint: {2}.", syncPointId, reason, conflictingSyncPoint?.SyncPath.CalculateOriginalPath() ?? "N/A"))
        {
            this.SyncPointId = syncPointId;
            this.Reason = reason;
            ConflictingSyncPoint = conflictingSyncPoint;
        }
        public CantShareException(SyncPath syncPath, CanShareSyncPathStatus reason, Exception innerException)
            :
                base(string.Format("Can't share path {0}, reason: {1}.", syncPath, reason), innerException)
        {
            SyncPath = syncPath;
            Reason = reason;
        }

        /// <summary>
        /// Reads syncPoint.Id and syncPoint.SyncPath, so syncPoint must not be null; SyncPointId
        /// and SyncPath are both derived from it.
        /// </summary>
        public CantShareException(SyncPoint syncPoint, CanShareSyncPathStatus reason, Exception innerException)
            :
                base(string.Format("Can't share path {0}, reason: {1}.", syncPoint, reason), innerException)
        {
            this.SyncPoint = syncPoint;
            this.SyncPointId = syncPoint.Id;
            // SyncPoint here is the property assigned two lines above, so it holds the syncPoint
            // argument.
            this.SyncPath = SyncPoint.SyncPath;
            this.Reason = reason;
        }

        public SyncPath SyncPath { get; private set; }
        /// <summary>
        /// Reason, unlike the other properties, has a public setter and can be changed after
        /// construction.
        /// </summary>
        public CanShareSyncPathStatus Reason { get; set; }
        public SyncPointId SyncPointId { get; private set; }
        public SyncPoint SyncPoint { get; private set; }
        public SyncPoint ConflictingSyncPoint { get; private set; }
        readonly Exclusion exclusion;
    }
}
