using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Events;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Retlang.Channels;
using Retlang.Fibers;
using Xunit;

namespace Dordalor.Tests.InUse
{
    /// <summary>
    /// Which files the in-use tracker hears the other machines' states of: InUseMediator over
    /// the event connection, with no event server connection open.
    /// </summary>
    [Collection("Registry")]
    public class InUseSubscriptionTests
    {
        private static readonly SyncPointId SyncPoint = new SyncPointId(7, 1);
        private readonly Dictionary<Type, IFiber> fibers = new Dictionary<Type, IFiber>();
        private readonly ServiceLocator serviceLocator = new ServiceLocator();
        private readonly InUseMediator mediator = new InUseMediator();
        private readonly BlockingCollection<long> handedOn = new BlockingCollection<long>();

        public InUseSubscriptionTests()
        {
            var executor = new Executor();
            this.serviceLocator.Threading.CreateNewFiber = owner =>
            {
                var fiber = new ThreadFiber(executor, owner.GetType().Name, true, ThreadPriority.Normal);
                fiber.Start();
                lock (this.fibers)
                {
                    this.fibers[owner.GetType()] = fiber;
                }
                return fiber;
            };
            this.serviceLocator.Settings.RegistrySettings = new RegistrySettings();
            this.serviceLocator.Sync.SyncPointSet = new SyncPointSet();
            this.serviceLocator.InUseNotifications.InUseMediator = this.mediator;
            var webSocketClientManager = new WebSocketClientManager();
            var eventConnection = new EventConnection();
            this.serviceLocator.Events.WebSocketClientManager = webSocketClientManager;
            this.serviceLocator.Events.EventConnection = eventConnection;
            webSocketClientManager.Initialize(this.serviceLocator);
            eventConnection.Initialize(this.serviceLocator);
            this.mediator.Initialize(this.serviceLocator);
            this.mediator.FileInUseSubscriptionHandled.SubscribeOnProducerThreads(m => this.handedOn.Add(m.CloudFileId));
        }

        private void ServerStates(long cloudFileId)
        {
            this.serviceLocator.Events.FileInUse_Subscribed.Publish(
                new FileInUseSubscriptionMessage(cloudFileId, SyncPoint, new SubscriptionFileStatus[0]));
        }

        /// <summary>Waits until the fiber of owner type T has run all it was given so far.</summary>
        private void Drain<T>()
        {
            var done = new ManualResetEventSlim();
            this.fibers[typeof(T)].Enqueue(done.Set);
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void AnOpenedFileIsSubscribedAClosedOneIsNotAndAnUnsentSubscriptionIsDropped()
        {
            // Held, so the reports and the server's states are taken in this order.
            var hold = new ManualResetEventSlim();
            this.fibers[typeof(InUseMediator)].Enqueue(() => hold.Wait());
            this.mediator.PublishFileStatus(SyncPoint, 5, FileInUseStatus.Opened);
            this.mediator.PublishFileStatus(SyncPoint, 6, FileInUseStatus.Closed);
            ServerStates(6);
            ServerStates(5);
            hold.Set();

            long file;
            Assert.True(this.handedOn.TryTake(out file, TimeSpan.FromSeconds(10)));
            Assert.Equal(5, file);

            // The event connection has no event server for the sync point: it cannot send the
            // subscription and cancels it, so later states of the file are not handed on.
            Drain<EventConnection>();
            Drain<InUseMediator>();
            ServerStates(5);
            Drain<InUseMediator>();
            Assert.Empty(this.handedOn);
        }
    }
}
