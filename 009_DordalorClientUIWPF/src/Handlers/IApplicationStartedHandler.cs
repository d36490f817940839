using Dordalor.Client.Events;

namespace Dordalor.Client.UI.WPF.Handlers
{
    public interface IApplicationStartedHandler
    {
        void HandleApplicationStarted(ClientStartedMessage clientStartedMessage);
    }
}
