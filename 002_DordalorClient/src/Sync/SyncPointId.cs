using System;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Identifies a sync point: its id within one regional orchestration layer, together with that
    /// layer's id. Both parts must match for two ids to be equal.
    /// </summary>
    public struct SyncPointId : IEquatable<SyncPointId>
    {
        private readonly long id;
        private readonly int regionalOrchestrationLayerId;

        public SyncPointId(long id, int regionalOrchestrationLayerId)
        {
            this.id = id;
            this.regionalOrchestrationLayerId = regionalOrchestrationLayerId;
        }

        public long Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// The id the regional layer gives the sync point; the same value as Id.
        /// </summary>
        public long RegionalSyncpointId
        {
            get { return this.id; }
        }

        public int RegionalOrchestrationLayerId
        {
            get { return this.regionalOrchestrationLayerId; }
        }

        public bool Equals(SyncPointId other)
        {
            return this.id == other.id && this.regionalOrchestrationLayerId == other.regionalOrchestrationLayerId;
        }

        public override bool Equals(object obj)
        {
            return obj is SyncPointId && Equals((SyncPointId)obj);
        }

        public override int GetHashCode()
        {
            return (this.id.GetHashCode() * 397) ^ this.regionalOrchestrationLayerId;
        }

        public static bool operator ==(SyncPointId x, SyncPointId y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(SyncPointId x, SyncPointId y)
        {
            return !x.Equals(y);
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", this.regionalOrchestrationLayerId, this.id);
        }
    }
}
