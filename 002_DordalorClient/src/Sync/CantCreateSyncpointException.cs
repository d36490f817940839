using System;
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

        public SyncPath SyncPath { get; }
        public CanMapAtPathStatus Reason { get; }
        public SyncPoint ConflictingSyncPoint { get; }
        public Exclusion Exclusion { get; }
    }
}
