using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Thrown by SyncPointStrategy.CreateSyncPoint when no sync point can be mapped at the path:
    /// Reason tells why, with the sync point or exclusion that is in the way where there is one.
    /// </summary>
    public class CantCreateSyncpointException : Exception
    {
        public CantCreateSyncpointException(SyncPath syncPath, CanMapAtPathStatus reason)
            : base(string.Format("{0}: {1}", reason, syncPath))
        {
            SyncPath = syncPath;
            Reason = reason;
        }

        public CantCreateSyncpointException(SyncPath syncPath, CanMapAtPathStatus reason, SyncPoint conflictingSyncPoint)
            : this(syncPath, reason)
        {
            ConflictingSyncPoint = conflictingSyncPoint;
        }

        public CantCreateSyncpointException(SyncPath syncPath, CanMapAtPathStatus reason, Exclusion exclusion)
            : this(syncPath, reason)
        {
            Exclusion = exclusion;
        }

        /// <summary>
        /// Mapping syncPoint at syncPath was refused; the sync points in the way are listed, the
        /// first of them also as ConflictingSyncPoint.
        /// </summary>
        public CantCreateSyncpointException(CanMapAtPathStatus reason, SyncPoint syncPoint, SyncPath syncPath, IReadOnlyList<SyncPoint> conflictingSyncPoints)
            : this(syncPath, reason, conflictingSyncPoints?.FirstOrDefault())
        {
            SyncPoint = syncPoint;
            ConflictingSyncPoints = conflictingSyncPoints;
        }

        public SyncPath SyncPath { get; }
        public SyncPoint SyncPoint { get; }
        public IReadOnlyList<SyncPoint> ConflictingSyncPoints { get; }
        public CanMapAtPathStatus Reason { get; }
        public SyncPoint ConflictingSyncPoint { get; }
        public Exclusion Exclusion { get; }
    }
}
