/*
 * Keeps the company's bandwidth network rules as an ordered array of filters and finds the first
 * rule that matches any of the current networks. UpdateFilters rebuilds the array from the
 * session's policy, building one filter per rule through the injected delegate, and swaps the
 * array under a lock. TryGetEnterpriseProfile reads it under the same lock, so a lookup never sees
 * a half-replaced set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.OS;

namespace Dordalor.Client.Bandwidth
{
    public class EnterpriseNetworkFilter : IEnterpriseNetworkFilter, IInitializable
    {
        public delegate INetworkFilter ConstructNetworkFilter(BandwidthNetworkRule rule);

        /// <summary>
        /// Starts empty, so lookups before the first UpdateFilters report no match.
        /// </summary>
        private INetworkFilter[] networkFilters = new INetworkFilter[0];
        private readonly Object sync = new Object();

        private ISession session;
        private readonly ConstructNetworkFilter constructNetworkFilter;

        public EnterpriseNetworkFilter(ConstructNetworkFilter constructNetworkFilter)
        {
            this.constructNetworkFilter = constructNetworkFilter;
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.session = serviceLocator.Sync.Session;
        }

        public void UpdateFilters()
        {
            Policy policy;

            // Without a policy the previous filters are kept. A policy that lacks a bandwidth
            // section or rules clears them.
            if (this.session.TryGetCompanyPolicy(out policy))
            {
                // Sorted by ascending Priority, so a rule with a lower value is tried first.
                var result = policy.BandwidthPolicy?.BandwidthNetworkRules?.OrderBy(rule => rule.Priority)
                    .Select(rule => this.constructNetworkFilter(rule))
                    .ToArray();

                INetworkFilter[] filters = null;
                if (result != null)
                {
                    filters = result.ToArray();
                }

                filters = filters ?? new INetworkFilter[0];

                lock (this.sync)
                {
                    this.networkFilters = filters;
                }
            }
        }

        public bool TryGetEnterpriseProfile(IEnumerable<NetworkInfo> networkInfos, out BandwidthProfile bandwidthProfile)
        {
            bandwidthProfile = null;

            if (networkInfos == null)
            {
                throw new ArgumentNullException(MessageStrings.NetworkInfos);
            }

            lock (this.sync)
            {
                if (this.networkFilters.Length == 0)
                {
                    return false;
                }

                // Rule order outranks network order: the first rule that matches any network wins,
                // and within that rule the first matching network names the profile.
                foreach (var filter in this.networkFilters)
                {
                    foreach (var networkInfo in networkInfos)
                    {
                        if (filter.IsMatch(networkInfo))
                        {
                            // A rule limit of zero or less means unlimited; for example, 5 Mbps
                            // becomes 655,360 bytes per second.
                            var maxDownloadBytesPerSecond = filter.Rule.DownloadLimitSpeedMbps <= 0 ? double.PositiveInfinity : filter.Rule.DownloadLimitSpeedMbps * BandwidthProfile.MEGABITS_2_BYTES;
                            var maxUploadBytesPerSecond = filter.Rule.UploadLimitSpeedMbps <= 0 ? double.PositiveInfinity : filter.Rule.UploadLimitSpeedMbps * BandwidthProfile.MEGABITS_2_BYTES;

                            bandwidthProfile = new BandwidthProfile(networkInfo.Name, NetworkType.Enterprise, maxDownloadBytesPerSecond, maxUploadBytesPerSecond);

                            return true;
                        }
                    }
                }

                return false;
            }
        }
    }
}
