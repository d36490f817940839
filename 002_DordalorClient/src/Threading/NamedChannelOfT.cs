using Retlang.Channels;
using Retlang.Core;

namespace Dordalor.Client.Threading {
    /// <summary>
    /// A channel with a name (the locators' channels): it delivers like a plain channel and tells
    /// NamedChannel.MessagePublished of every message published on it.
    /// </summary>
    public class NamedChannel<T> : NamedChannel, IChannel<T> {
        private readonly Channel<T> channel = new Channel<T>();

        public NamedChannel() : this(typeof(T).Name) {
        }

        public NamedChannel(string name) : base(name) {
        }

        public bool Publish(T msg) {
            OnMessagePublished(msg);
            return this.channel.Publish(msg);
        }

        public IUnsubscriber SubscribeOnProducerThreads(IProducerThreadSubscriber<T> subscriber) {
            return this.channel.SubscribeOnProducerThreads(subscriber);
        }

        public IUnsubscriber Subscribe(IDisposingExecutor fiber, System.Action<T> receive) {
            return this.channel.Subscribe(fiber, receive);
        }

        public IUnsubscriber SubscribeOnProducerThreads(System.Action<T> receive) {
            return this.channel.SubscribeOnProducerThreads(receive);
        }

        public void ClearSubscribers() {
            this.channel.ClearSubscribers();
        }
    }
}
