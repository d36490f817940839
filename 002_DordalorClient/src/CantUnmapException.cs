using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    /// <summary>
    /// Thrown by SyncPointStrategy when a sync point can't be unmapped: Reason tells why.
    /// </summary>
    public class CantUnmapException : Exception
    {
        public CantUnmapException(SyncPoint syncPoint, CanUnmap reason)
            : base(string.Format("Can't unmap sync point: {0}, reason: {1}.", syncPoint, reason))
        {
            SyncPoint = syncPoint;
            Reason = reason;
        }

        public SyncPoint SyncPoint { get; }

        public CanUnmap Reason { get; }
    }
}
