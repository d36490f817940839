using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Events;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Between the in-use tracker and the event connection: a file this machine reports in use is
    /// subscribed to, so the other machines' states of it come back; the subscriptions are ended
    /// with their sync point, dropped when refused or not sent, and the connection is closed a
    /// while after the last one has gone.
    /// </summary>
    public class InUseMediator : IInUseMediator, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(InUseMediator));
        private static readonly TimeSpan DISCONNECT_DELAY = TimeSpan.FromMinutes(1);

        private readonly HashSet<Tuple<SyncPointId, long>> subscriptions = new HashSet<Tuple<SyncPointId, long>>();
        private ServiceLocator serviceLocator;
        private IFiber fiber;
        private Retlang.Core.ITimerControl scheduledDisconnect;

        public IChannel<FileInUseSubscriptionMessage> FileInUseSubscriptionHandled { get; } = new Channel<FileInUseSubscriptionMessage>();

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            serviceLocator.Events.FileInUse_Subscribed.Subscribe(this.fiber, message =>
            {
                if (this.subscriptions.Contains(Tuple.Create(message.SyncPointId, message.CloudFileId)))
                {
                    this.FileInUseSubscriptionHandled.Publish(message);
                }
            });
        }

        public void PublishFileStatus(SyncPointId syncPointId, long cloudFileId, FileInUseStatus status)
        {
            this.fiber.Enqueue(() =>
            {
                var connection = this.serviceLocator.Events.EventConnection;
                connection.PublishFileInUse(syncPointId, cloudFileId, status, this.serviceLocator.GetUtcNow());
                if (status != FileInUseStatus.Closed && this.subscriptions.Add(Tuple.Create(syncPointId, cloudFileId)))
                {
                    this.CancelScheduledDisconnect();
                    connection.SubscribeFileInUse(syncPointId, cloudFileId);
                }
            });
        }

        public void UnsubscribeSyncpointFiles(SyncPointId syncPointId, bool syncPointDeleted)
        {
            this.fiber.Enqueue(() =>
            {
                foreach (var subscription in this.subscriptions.Where(s => s.Item1.Equals(syncPointId)).ToArray())
                {
                    // A deleted sync point has no files left on the server to end a subscription for.
                    if (!syncPointDeleted)
                    {
                        this.serviceLocator.Events.EventConnection.EndSubscribeFileInUse(subscription.Item1, subscription.Item2);
                    }
                    this.subscriptions.Remove(subscription);
                }
            });
        }

        public void ScheduleDisconnectIfNoSubcriptions()
        {
            this.fiber.Enqueue(() =>
            {
                this.CancelScheduledDisconnect();
                this.scheduledDisconnect = this.fiber.Schedule(() =>
                {
                    this.scheduledDisconnect = null;
                    if (this.subscriptions.Count == 0)
                    {
                        log.Debug("No file in use is subscribed to: disconnecting from the event server");
                        this.serviceLocator.Events.EventConnection.Disconnect();
                    }
                }, (long)DISCONNECT_DELAY.TotalMilliseconds);
            });
        }

        public void DenySubscription(SyncPointId syncPointId, long cloudFileId)
        {
            this.fiber.Enqueue(() => this.subscriptions.Remove(Tuple.Create(syncPointId, cloudFileId)));
        }

        public void CancelSubscription(SyncPointId syncPointId, long cloudFileId)
        {
            this.fiber.Enqueue(() => this.subscriptions.Remove(Tuple.Create(syncPointId, cloudFileId)));
        }

        /// <summary>
        /// The event server's connection closed: its subscriptions ended with it, so a file is
        /// subscribed to again when its state is next reported.
        /// </summary>
        public void Clear(Guid eventServerId)
        {
            this.fiber.Enqueue(() =>
            {
                log.DebugFormat("Event server {0} closed: {1} subscriptions dropped", eventServerId, this.subscriptions.Count);
                this.subscriptions.Clear();
            });
        }

        private void CancelScheduledDisconnect()
        {
            this.scheduledDisconnect?.Cancel();
            this.scheduledDisconnect = null;
        }
    }
}
