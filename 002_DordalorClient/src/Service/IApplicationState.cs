/*
 * State source that is started, queried for transfer information, and publishes change
 * notifications to subscribers.
 */
using Retlang.Channels;

namespace Dordalor.Client.Service {
    public interface IApplicationState {
        void StartState();

        TransferInformation GetCurrentState();

        ISubscriber<object> Changed { get; }
    }
}
