/*
 * Pairs a cloud file and sync point with the status entries reported for it, with value equality
 * that compares the entries in order.
 */
using Dordalor.Client.Sync;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Events
{
    public sealed class FileInUseSubscriptionMessage
    {
        public FileInUseSubscriptionMessage(long cloudFileId, SyncPointId syncPointId, IReadOnlyCollection<SubscriptionFileStatus> states)
        {
            CloudFileId = cloudFileId;
            SyncPointId = syncPointId;
            States = states;
        }
        public long CloudFileId { get; private set; }
        public SyncPointId SyncPointId { get; private set; }
        public IReadOnlyCollection<SubscriptionFileStatus> States { get; private set; }

        public override bool Equals(object obj)
        {
            var v = obj as FileInUseSubscriptionMessage;
            return v != null &&
                CloudFileId == v.CloudFileId &&
                SyncPointId == v.SyncPointId &&
                ((States == null || v.States == null) ? States == v.States : States.SequenceEqual(v.States));
        }

        public override int GetHashCode()
        {
            int hashCode = CloudFileId.GetHashCode() ^ SyncPointId.GetHashCode();
            if (States == null)
                hashCode ^= 0;
            else
                foreach (var state in States) hashCode ^= (state == null ? 0 : state.GetHashCode());
            return hashCode;
        }
    }
}
