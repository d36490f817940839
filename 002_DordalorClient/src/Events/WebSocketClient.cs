using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using log4net;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// One web socket connection to an event server, authorized with the session token. Received
    /// messages and the closing of the connection are handed to the callbacks; a ping is sent every
    /// heartbeat interval the server asked for.
    /// </summary>
    public sealed class WebSocketClient : IWebSocketClient, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WebSocketClient));
        /// <summary>
        /// A connect that takes longer is cancelled, and the OperationCanceledException reaches the
        /// caller of Connect.
        /// </summary>
        private static readonly TimeSpan CONNECT_TIMEOUT = TimeSpan.FromSeconds(30);

        private readonly Action<WebSocketClient, byte[]> onMessage;
        private readonly Action<WebSocketClient, bool> onClosed;
        private readonly IMessageSerializer messageSerializer = new MessageSerializer();
        private readonly object sendSync = new object();
        private ClientWebSocket socket;
        private CancellationTokenSource cancellation;
        private Timer heartbeat;

        public WebSocketClient(EventServer eventServer, int regionalOrchestrationLayerId, Action<WebSocketClient, byte[]> onMessage, Action<WebSocketClient, bool> onClosed)
        {
            EventServer = eventServer;
            RegionalOrchestrationLayerId = regionalOrchestrationLayerId;
            this.onMessage = onMessage;
            this.onClosed = onClosed;
        }

        public EventServer EventServer { get; }

        public int RegionalOrchestrationLayerId { get; }

        public string Token { get; private set; }

        /// <summary>
        /// False before the first Connect and after Close, since Close clears the socket.
        /// </summary>
        public bool IsAlive => socket != null && socket.State == WebSocketState.Open;

        /// <summary>
        /// Opens the connection with the given token; an open connection with another token is
        /// closed and opened again.
        /// </summary>
        public void Connect(string token)
        {
            // Only an open connection with the same token is kept. A dropped connection is rebuilt
            // even when the token has not changed.
            if (IsAlive && token == Token)
                return;
            // Cancelling the old receive loop first keeps its exit from raising onClosed for a
            // close the client asked for.
            Close(false);
            Token = token;
            cancellation = new CancellationTokenSource();
            socket = new ClientWebSocket();
            // Headers must be set before ConnectAsync; ClientWebSocket options cannot change after
            // connecting.
            socket.Options.SetRequestHeader("Authorization", "Bearer " + token);
            using (var timeout = new CancellationTokenSource(CONNECT_TIMEOUT))
                socket.ConnectAsync(new Uri(EventServer.WebSocketEndpointUrl), timeout.Token).GetAwaiter().GetResult();
            // The loop keeps its own reference because Close and later reconnects replace the
            // field.
            var receiving = socket;
            // A background thread does not keep the process alive.
            new Thread(() => ReceiveLoop(receiving, cancellation.Token)) { IsBackground = true, Name = "Event server " + EventServer.Id }.Start();
            // The interval is in seconds, and zero or less sends no pings. With 30, the first ping
            // goes 30 s after connecting and then every 30 s.
            if (EventServer.HeartBeatInterval > 0)
            {
                var interval = TimeSpan.FromSeconds(EventServer.HeartBeatInterval);
                heartbeat = new Timer(_ => SendPing(), null, interval, interval);
            }
            log.InfoFormat("Connected to event server {0}", EventServer.Id);
        }

        /// <summary>
        /// Runs on a timer thread. A send that fails because the connection is going down is only
        /// logged; the receive loop reports the close.
        /// </summary>
        private void SendPing()
        {
            try
            {
                if (IsAlive)
                    Send(messageSerializer.Serialize(new Message { Uuid = Guid.NewGuid().ToString(), Type = MessageType.Ping }));
            }
            catch (Exception e) when (e is WebSocketException || e is InvalidOperationException || e is ObjectDisposedException)
            {
                log.Debug("Heartbeat failed", e);
            }
        }

        public void Send(string message)
        {
            var bytes = Encoding.UTF8.GetBytes(message);
            // ClientWebSocket allows one send at a time, and the heartbeat and callers may send at
            // once.
            lock (sendSync)
            {
                socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        private void ReceiveLoop(ClientWebSocket receiving, CancellationToken token)
        {
            // A message longer than the buffer is gathered over several reads until EndOfMessage.
            var buffer = new byte[8192];
            var closedByServer = false;
            try
            {
                while (receiving.State == WebSocketState.Open && !token.IsCancellationRequested)
                {
                    using (var message = new MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            result = receiving.ReceiveAsync(new ArraySegment<byte>(buffer), token).GetAwaiter().GetResult();
                            // A close frame ends the loop without calling onMessage and marks the
                            // close as the server's.
                            if (result.MessageType == WebSocketMessageType.Close)
                            {
                                closedByServer = true;
                                break;
                            }
                            message.Write(buffer, 0, result.Count);
                        }
                        while (!result.EndOfMessage);

                        if (closedByServer)
                            break;
                        // Runs on the receive thread, so the next read waits for the handler.
                        onMessage(this, message.ToArray());
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException || e is ObjectDisposedException)
            {
                log.Debug("Event server connection ended", e);
            }

            // A cancelled token means Close or a reconnect ended the loop, which is not reported
            // here. Otherwise the flag is true only for a server close frame and false for errors.
            if (!token.IsCancellationRequested)
                onClosed(this, closedByServer);
        }

        /// <summary>
        /// Closes the connection; the close callback runs only for a close the client did not ask
        /// for.
        /// </summary>
        public void Close(bool notify)
        {
            // The heartbeat is stopped first so that no ping is sent while the connection closes.
            heartbeat?.Dispose();
            heartbeat = null;
            cancellation?.Cancel();
            // Clearing the field first makes IsAlive false at once, and a later Connect starts
            // afresh.
            var closing = socket;
            socket = null;
            if (closing == null)
                return;
            try
            {
                // The close handshake is given at most 5 s and the socket is disposed either way.
                // Wait wraps failures in AggregateException.
                if (closing.State == WebSocketState.Open)
                    closing.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).Wait(TimeSpan.FromSeconds(5));
            }
            catch (Exception e) when (e is WebSocketException || e is AggregateException || e is ObjectDisposedException)
            {
                log.Debug("Closing the event server connection failed", e);
            }
            closing.Dispose();
            if (notify)
                onClosed(this, false);
        }

        public void Dispose()
        {
            Close(false);
        }
    }
}
