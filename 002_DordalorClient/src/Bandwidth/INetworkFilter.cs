/*
 * Pairs a bandwidth network rule with a test of whether one network matches it.
 */
using Dordalor.Client.OS;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Bandwidth
{
    public interface INetworkFilter
    {
        BandwidthNetworkRule Rule { get; }

        bool IsMatch(NetworkInfo networkInfo);
    }
}
