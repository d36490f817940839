/*
 * Exposes the known networks and a connectivity check that callers can poll.
 */
using System.Collections.Generic;

namespace Dordalor.Client.OS
{
    public interface INetworkController
    {
        IEnumerable<NetworkInfo> Networks { get; }
    
        bool IsConnected();
    }
}
