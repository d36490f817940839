/*
 * Exception thrown when a sync point has no entry in the meta-data cache indices; it keeps that
 * sync point so a handler can read which one failed.
 */
namespace Dordalor.Client.MetaData
{
    using System;

    using Dordalor.Client.Sync;

    public class SyncPointNotMappedException : Exception
    {
        public SyncPointNotMappedException(SyncPoint syncPoint)
            : base($"Sync point [{syncPoint}] cannot be found in the current meta-data cache indices")
        {
            this.NotMappedSyncPoint = syncPoint;
        }

        public SyncPoint NotMappedSyncPoint { get; }
    }
}
