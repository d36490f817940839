using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// Keeps one web socket connection per event server that the user's sync points name, opens
    /// them once the session has started, and hands on what they receive.
    /// </summary>
    public class WebSocketClientManager : IWebSocketClientManager, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WebSocketClientManager));

        /// <summary>
        /// Keyed by event server id only, so the first regional layer asked for a server is the one
        /// the client keeps.
        /// </summary>
        private readonly Dictionary<Guid, WebSocketClient> clients = new Dictionary<Guid, WebSocketClient>();
        private ServiceLocator serviceLocator;

        public IChannel<ChannelMessage<byte[]>> PublicMessageChannel { get; } = new Channel<ChannelMessage<byte[]>>();

        public IChannel<ChannelMessage<bool>> PublicConnectionCloseEventChannel { get; } = new Channel<ChannelMessage<bool>>();

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Connects to the event server of every sync point, or renews the token of a connection
        /// already open. A server that cannot be reached is logged and tried again on the next
        /// call.
        /// </summary>
        public void OpenAllConnectionsOrUpdateTokens()
        {
            // Sync points with an empty event server id are skipped. Distinct compares the
            // anonymous pairs by value, so two sync points on one layer and server give one entry.
            var eventServers = serviceLocator.Sync.SyncPointSet
                .Where(sp => sp.EventServerId != Guid.Empty)
                .Select(sp => new { sp.Id.RegionalOrchestrationLayerId, sp.EventServerId })
                .Distinct()
                .ToList();
            foreach (var server in eventServers)
            {
                GetOrCreateWebSocketClient(server.RegionalOrchestrationLayerId, server.EventServerId);
            }
        }

        public IWebSocketClient GetOrCreateWebSocketClient(int regionalOrchestrationLayerId, Guid eventServerId)
        {
            WebSocketClient client;
            // Lookup and creation happen under the lock so that one client is made per server.
            // Connecting happens outside it, so a slow server does not hold up the others.
            lock (clients)
            {
                if (!clients.TryGetValue(eventServerId, out client))
                {
                    EventServer eventServer;
                    try
                    {
                        // A single attempt. On failure nothing is cached, so the next call asks
                        // again.
                        eventServer = serviceLocator.Sync.Session.GetEventServerInfo(regionalOrchestrationLayerId, eventServerId, autoRetry: false);
                    }
                    catch (Exception e) when (e is WebErrorException || e is System.Net.WebException || e is InvalidOperationException)
                    {
                        log.Warn(string.Format("Event server {0} is unknown to the service", eventServerId), e);
                        return null;
                    }
                    // A server without an endpoint is not cached either and is asked for again on
                    // the next call.
                    if (eventServer == null || string.IsNullOrEmpty(eventServer.WebSocketEndpointUrl))
                        return null;
                    client = new WebSocketClient(eventServer, regionalOrchestrationLayerId,
                        (c, data) => PublicMessageChannel.Publish(new ChannelMessage<byte[]>(c, data)),
                        (c, byServer) => PublicConnectionCloseEventChannel.Publish(new ChannelMessage<bool>(c, byServer)));
                    // Stored before connecting. A failed connect keeps the client, and the next
                    // call retries Connect with the current token.
                    clients[eventServerId] = client;
                }
            }

            try
            {
                // Does nothing when already open with this token, and reconnects when the token
                // has changed.
                client.Connect(serviceLocator.Sync.Session.TokenId);
            }
            catch (Exception e) when (e is System.Net.WebSockets.WebSocketException || e is OperationCanceledException || e is UriFormatException)
            {
                log.Warn(string.Format("Could not connect to event server {0}", eventServerId), e);
            }
            // May be a client whose connect failed. Check IsAlive before use.
            return client;
        }

        public void BroadcastMessage(string message)
        {
            List<WebSocketClient> open;
            // Sends run outside the lock on a snapshot, so a slow send does not block other
            // callers.
            lock (clients)
                open = clients.Values.Where(c => c.IsAlive).ToList();
            foreach (var client in open)
                client.Send(message);
        }

        public void Disconnect()
        {
            List<WebSocketClient> all;
            lock (clients)
            {
                all = clients.Values.ToList();
                // Cleared so that the next open creates new clients. Close(false) publishes no
                // close event.
                clients.Clear();
            }
            foreach (var client in all)
                client.Close(false);
        }
    }
}
