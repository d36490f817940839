/*
 * Tries to find an enterprise bandwidth profile for a set of networks and returns it through an
 * out parameter; a separate call updates the filters.
 */
using System.Collections.Generic;

using Dordalor.Client.OS;

namespace Dordalor.Client.Bandwidth
{
    public interface IEnterpriseNetworkFilter
    {
        bool TryGetEnterpriseProfile(IEnumerable<NetworkInfo> networkInfos, out BandwidthProfile bandwidthProfile);

        void UpdateFilters();
    }
}
