// Stand-in for the Retlang library (namespace Retlang.Channels): a small working replacement
// written from this program's calls, not the library's code. A channel hands each published
// message to its subscribers on the publishing thread; a fiber subscription queues it on the
// subscriber's fiber, the batch and last-value subscriptions gather messages for an interval and
// deliver them on the scheduler's fiber.
using System;
using System.Collections.Generic;
using Retlang.Core;

namespace Retlang.Channels
{
    public interface IPublisher<T>
    {
        /// <summary>Returns whether any subscriber received the message.</summary>
        bool Publish(T msg);
    }

    /// <summary>Receives messages on the publishing thread.</summary>
    public interface IProducerThreadSubscriber<T>
    {
        void ReceiveOnProducerThread(T msg);
    }

    public interface ISubscriber<T>
    {
        /// <summary>Delivers each message on the given fiber.</summary>
        IUnsubscriber Subscribe(IDisposingExecutor fiber, Action<T> receive);

        IUnsubscriber SubscribeOnProducerThreads(IProducerThreadSubscriber<T> subscriber);

        /// <summary>Runs receive on the publishing thread.</summary>
        IUnsubscriber SubscribeOnProducerThreads(Action<T> receive);
    }

    public interface IChannel<T> : ISubscriber<T>, IPublisher<T>
    {
        void ClearSubscribers();
    }

    public class Channel<T> : IChannel<T>
    {
        private readonly object sync = new object();
        private List<IProducerThreadSubscriber<T>> subscribers = new List<IProducerThreadSubscriber<T>>();

        public bool Publish(T msg)
        {
            // The list is replaced, never changed, so it is read without the lock.
            var current = subscribers;
            foreach (var subscriber in current)
            {
                subscriber.ReceiveOnProducerThread(msg);
            }
            return current.Count > 0;
        }

        public IUnsubscriber SubscribeOnProducerThreads(IProducerThreadSubscriber<T> subscriber)
        {
            lock (sync)
            {
                subscribers = new List<IProducerThreadSubscriber<T>>(subscribers) { subscriber };
            }
            var unsubscriber = new Unsubscriber(this, subscriber);
            // A subscription that delivers on a fiber ends when that fiber is disposed.
            (subscriber as BaseSubscription<T>)?.Registry?.Add(unsubscriber);
            return unsubscriber;
        }

        public IUnsubscriber Subscribe(IDisposingExecutor fiber, Action<T> receive)
        {
            return SubscribeOnProducerThreads(new ChannelSubscription<T>(fiber, receive));
        }

        public IUnsubscriber SubscribeOnProducerThreads(Action<T> receive)
        {
            return SubscribeOnProducerThreads(new ActionSubscription<T>(receive));
        }

        public void ClearSubscribers()
        {
            lock (sync)
            {
                subscribers = new List<IProducerThreadSubscriber<T>>();
            }
        }

        private void Unsubscribe(IProducerThreadSubscriber<T> subscriber)
        {
            lock (sync)
            {
                var list = new List<IProducerThreadSubscriber<T>>(subscribers);
                list.Remove(subscriber);
                subscribers = list;
            }
        }

        private sealed class Unsubscriber : IUnsubscriber
        {
            private readonly Channel<T> channel;
            private readonly IProducerThreadSubscriber<T> subscriber;

            public Unsubscriber(Channel<T> channel, IProducerThreadSubscriber<T> subscriber)
            {
                this.channel = channel;
                this.subscriber = subscriber;
            }

            public void Dispose()
            {
                channel.Unsubscribe(subscriber);
                (subscriber as BaseSubscription<T>)?.Registry?.Remove(this);
            }
        }
    }

    /// <summary>A subscription whose messages pass FilterOnProducerThread (when set) first.</summary>
    public abstract class BaseSubscription<T> : IProducerThreadSubscriber<T>
    {
        public Predicate<T> FilterOnProducerThread { get; set; }

        /// <summary>The fiber the subscription delivers on, which ends it when disposed.</summary>
        internal IDisposingExecutor Registry { get; set; }

        public void ReceiveOnProducerThread(T msg)
        {
            var filter = FilterOnProducerThread;
            if (filter == null || filter(msg))
            {
                OnMessageOnProducerThread(msg);
            }
        }

        protected abstract void OnMessageOnProducerThread(T msg);
    }

    /// <summary>Queues each message's receive on the fiber.</summary>
    public class ChannelSubscription<T> : BaseSubscription<T>
    {
        private readonly IDisposingExecutor fiber;
        private readonly Action<T> receive;

        public ChannelSubscription(IDisposingExecutor fiber, Action<T> receive)
        {
            this.fiber = fiber;
            this.receive = receive;
            Registry = fiber;
        }

        protected override void OnMessageOnProducerThread(T msg)
        {
            fiber.Enqueue(() => receive(msg));
        }
    }

    /// <summary>
    /// Gathers messages from the first one on for intervalInMs, then hands them over on the
    /// scheduler's fiber in one call; the next message starts a new interval.
    /// </summary>
    internal abstract class GatheringSubscription<T, TGathered> : BaseSubscription<T>
    {
        private readonly object sync = new object();
        private readonly IScheduler scheduler;
        private readonly long intervalInMs;
        private TGathered gathered;
        private bool pending;

        protected GatheringSubscription(IScheduler scheduler, long intervalInMs)
        {
            this.scheduler = scheduler;
            this.intervalInMs = intervalInMs;
            Registry = scheduler as IDisposingExecutor;
        }

        protected abstract TGathered Empty();

        protected abstract void Gather(TGathered gathered, T msg);

        protected abstract TGathered Take(TGathered gathered);

        protected abstract void Deliver(TGathered gathered);

        protected override void OnMessageOnProducerThread(T msg)
        {
            lock (sync)
            {
                if (!pending)
                {
                    pending = true;
                    gathered = Empty();
                    scheduler.Schedule(Flush, intervalInMs);
                }
                Gather(gathered, msg);
            }
        }

        private void Flush()
        {
            TGathered toDeliver;
            lock (sync)
            {
                toDeliver = Take(gathered);
                gathered = default(TGathered);
                pending = false;
            }
            Deliver(toDeliver);
        }
    }

    internal sealed class BatchSubscription<T> : GatheringSubscription<T, List<T>>
    {
        private readonly Action<IList<T>> receive;

        public BatchSubscription(IScheduler scheduler, Action<IList<T>> receive, long intervalInMs)
            : base(scheduler, intervalInMs)
        {
            this.receive = receive;
        }

        protected override List<T> Empty() => new List<T>();

        protected override void Gather(List<T> gathered, T msg) => gathered.Add(msg);

        protected override List<T> Take(List<T> gathered) => gathered;

        protected override void Deliver(List<T> gathered) => receive(gathered);
    }

    /// <summary>Keeps the newest message per key.</summary>
    internal sealed class KeyedBatchSubscription<TKey, T> : GatheringSubscription<T, Dictionary<TKey, T>>
    {
        private readonly Converter<T, TKey> keyResolver;
        private readonly Action<IDictionary<TKey, T>> receive;

        public KeyedBatchSubscription(IScheduler scheduler, Converter<T, TKey> keyResolver, Action<IDictionary<TKey, T>> receive, long intervalInMs)
            : base(scheduler, intervalInMs)
        {
            this.keyResolver = keyResolver;
            this.receive = receive;
        }

        protected override Dictionary<TKey, T> Empty() => new Dictionary<TKey, T>();

        protected override void Gather(Dictionary<TKey, T> gathered, T msg) => gathered[keyResolver(msg)] = msg;

        protected override Dictionary<TKey, T> Take(Dictionary<TKey, T> gathered) => gathered;

        protected override void Deliver(Dictionary<TKey, T> gathered) => receive(gathered);
    }

    /// <summary>Keeps only the newest message.</summary>
    internal sealed class LastSubscription<T> : GatheringSubscription<T, T[]>
    {
        private readonly Action<T> receive;

        public LastSubscription(IScheduler scheduler, Action<T> receive, long intervalInMs)
            : base(scheduler, intervalInMs)
        {
            this.receive = receive;
        }

        protected override T[] Empty() => new T[1];

        protected override void Gather(T[] gathered, T msg) => gathered[0] = msg;

        protected override T[] Take(T[] gathered) => gathered;

        protected override void Deliver(T[] gathered) => receive(gathered[0]);
    }

    /// <summary>Runs receive on the publishing thread.</summary>
    internal sealed class ActionSubscription<T> : BaseSubscription<T>
    {
        private readonly Action<T> receive;

        public ActionSubscription(Action<T> receive)
        {
            this.receive = receive;
        }

        protected override void OnMessageOnProducerThread(T msg) => receive(msg);
    }

    /// <summary>The ways to subscribe, each built on SubscribeOnProducerThreads.</summary>
    public static class SubscriberExtensions
    {
        public static IUnsubscriber SubscribeToBatch<T>(this ISubscriber<T> channel, IScheduler scheduler, Action<IList<T>> receive, int intervalInMs)
        {
            return channel.SubscribeOnProducerThreads(new BatchSubscription<T>(scheduler, receive, intervalInMs));
        }

        public static IUnsubscriber SubscribeToKeyedBatch<T, K>(this ISubscriber<T> channel, IScheduler scheduler, Converter<T, K> keyResolver, Action<IDictionary<K, T>> receive, int intervalInMs)
        {
            return channel.SubscribeOnProducerThreads(new KeyedBatchSubscription<K, T>(scheduler, keyResolver, receive, intervalInMs));
        }
    }
}

/// <summary>
/// Retlang declares SubscribeToLast on ISubscriber itself, so its callers reach it without importing
/// Retlang.Channels; as an extension it stands in the global namespace for the same reach.
/// </summary>
public static class RetlangSubscribeToLastExtension
{
    public static Retlang.Core.IUnsubscriber SubscribeToLast<T>(this Retlang.Channels.ISubscriber<T> channel, Retlang.Core.IScheduler scheduler, System.Action<T> onMessage, int timeoutMs)
    {
        return channel.SubscribeOnProducerThreads(new Retlang.Channels.LastSubscription<T>(scheduler, onMessage, timeoutMs));
    }
}
