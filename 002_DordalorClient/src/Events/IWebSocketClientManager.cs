/*
 * Hands out websocket clients per regional orchestration layer id and event server id. It exposes
 * byte and bool message channels through Retlang, and broadcasts strings.
 */
using System;
using Retlang.Channels;

namespace Dordalor.Client.Events
{
    public interface IWebSocketClientManager
    {
        IChannel<ChannelMessage<byte[]>> PublicMessageChannel { get; }

        IChannel<ChannelMessage<bool>> PublicConnectionCloseEventChannel { get; }

        void OpenAllConnectionsOrUpdateTokens();

        void BroadcastMessage(string message);

        void Disconnect();

        IWebSocketClient GetOrCreateWebSocketClient(int regionalOrchestrationLayerId, Guid eventServerId);
    }
}
