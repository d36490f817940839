using Dordalor.Client.Rest;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// A web socket connection to one event server of one regional orchestration layer.
    /// </summary>
    public interface IWebSocketClient
    {
        EventServer EventServer { get; }

        int RegionalOrchestrationLayerId { get; }

        bool IsAlive { get; }

        void Send(string message);
    }
}
