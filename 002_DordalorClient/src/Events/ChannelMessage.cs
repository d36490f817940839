namespace Dordalor.Client.Events
{
    using Retlang.Channels;

    /// <summary>
    /// Pairs message data with the web socket client it belongs to.
    /// </summary>
    public sealed class ChannelMessage<T>
    {
        /// <summary>
        /// Both values are stored as given; neither is checked for null.
        /// </summary>
        public ChannelMessage(IWebSocketClient client, T data)
        {
            this.Client = client;
            this.Data = data;
        }

        public IWebSocketClient Client { get; private set; }

        public T Data { get; private set; }
    }
}
