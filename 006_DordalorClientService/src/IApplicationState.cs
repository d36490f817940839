/*
 * Contract for starting state tracking, reading a snapshot on demand, and subscribing to snapshot
 * changes.
 */
using Retlang.Channels;

namespace Dordalor.Client.Service {
    public interface IApplicationState {
        void StartState();

        TransferInformation GetCurrentState();

        ISubscriber<TransferInformation> Changed { get; }
    }
}
