/*
 * Holds the two bandwidth services and the channel on which the controller publishes profile
 * changes, including null when no network is available.
 */
using System.Collections;

using Retlang.Channels;

using Dordalor.Client.Startup;

namespace Dordalor.Client.Bandwidth
    {
        public class BandwidthLocator
    {
        public IBandwidthController BandwidthController { get; set; }
        public IEnterpriseNetworkFilter EnterpriseNetworkFilter { get; set; }

        /// <summary>
        /// Yields both services in order, including a null one if it is unset.
        /// </summary>
        public IEnumerable Objects
        {
                get
                {
                    yield return this.BandwidthController;
                    yield return this.EnterpriseNetworkFilter;
                }
            }

        public IChannel<BandwidthProfile> BandwidthProfileChanged { get; set; } = new Threading.NamedChannel<BandwidthProfile>(".NET UI");
        }
    }
