using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Rest.Error
{
    /// <summary>
    /// The service refused to delete a sync point (a 403 telling that it is shared through a
    /// group). The Thrift service hands Reason on to the user interface by member name.
    /// </summary>
    public class CanNotDeleteSyncPointException : Exception
    {
        public enum CanNotDeleteReason
        {
            SharedViaGroup = 0,
            SyncPointSharedViaGroups = 1,
        }

        public CanNotDeleteSyncPointException(SyncPointId syncPointId, CanNotDeleteReason reason)
            : base(string.Format("Sync point {0} can not be deleted: {1}", syncPointId, reason))
        {
            SyncPointId = syncPointId;
            Reason = reason;
        }

        public SyncPointId SyncPointId { get; }

        public CanNotDeleteReason Reason { get; }
    }
}
