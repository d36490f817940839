using System;
using Retlang.Channels;
using Dordalor.Client.Events;
using Dordalor.Client.Sync;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Carries this machine's in-use states of cloud files to the event server and keeps the
    /// subscriptions for other machines' states.
    /// </summary>
    public interface IInUseMediator
    {
        /// <summary>
        /// Published when the event server has handled a subscription for a file's in-use state.
        /// </summary>
        IChannel<FileInUseSubscriptionMessage> FileInUseSubscriptionHandled { get; }

        void PublishFileStatus(SyncPointId syncPointId, long cloudFileId, FileInUseStatus status);

        void UnsubscribeSyncpointFiles(SyncPointId syncPointId, bool syncPointDeleted);

        void ScheduleDisconnectIfNoSubcriptions();

        void DenySubscription(SyncPointId syncPointId, long cloudFileId);

        void CancelSubscription(SyncPointId syncPointId, long cloudFileId);

        void Clear(Guid eventServerId);
    }
}
