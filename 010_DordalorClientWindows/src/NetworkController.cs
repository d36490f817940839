/*
 * Keeps a snapshot of the active networks, each described by its Network List Manager name, DNS
 * suffix, first IPv4 address and a metered, public or private type. Change signals are posted to a
 * channel and coalesced into one UpdateState call per 200 ms window on a single fiber. UpdateState
 * joins NetworkInterface entries with Network List Manager connections on the adapter GUID, and it
 * replaces and publishes the stored set only when the set differs. Failed Network List Manager
 * queries are retried on the same fiber with a growing delay. Initialize must run first, because
 * it creates the fiber and the manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using log4net;
using NETWORKLIST;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client;
using Dordalor.Client.OS;
using Dordalor.Client.Startup;
using Dordalor.Client.Windows.Interop;
using Dordalor.Client.Service;

namespace Dordalor.Client.Windows
{
    /// <summary>
    /// Controllers encapsulating interaction with the Windows' Network List Manager and NetworkInterface, updating the state of the network in response to OS events.
    /// </summary>
    public class NetworkController : INetworkController, IInitializable, IStartable, IDisposable
    {
        /// <summary>
        /// Called on every update to list adapters, whose results are then filtered and matched
        /// against Network List Manager data.
        /// </summary>
        private readonly GetAllNetworkInterfacesDelegate getAllNetworkInterfaces;
        /// <summary>
        /// Invoked once in Initialize; the manager it returns is released in Dispose.
        /// </summary>
        private readonly ConstructNetworkListManager constructNetworkListManager;
        private static readonly ILog log = LogManager.GetLogger(typeof(NetworkController));

        private static readonly TimeSpan NETWORK_INFO_CHANGED_BATCH_DELAY = TimeSpan.FromMilliseconds(200);
        private static readonly TimeSpan MAX_UPDATE_DELAY = TimeSpan.FromMinutes(16);
        /// <summary>
        /// Carries no data: a posted message only signals that the state should be recomputed.
        /// </summary>
        private readonly IChannel<object> networkInfoChangedChannel = new Channel<object>();
        private ServiceLocator serviceLocator;
        private IFiber fiber;
        /// <summary>
        /// Replaced as a whole and never changed in place, so Networks always copies a complete
        /// set. Empty until the first update that finds a change.
        /// </summary>
        private HashSet<NetworkInfo> networks = new HashSet<NetworkInfo>();
        /// <summary>
        /// Counts consecutive failed updates, drives the retry delay and returns to zero after any
        /// successful update.
        /// </summary>
        private int errorAttemptsCount = 0;
        private NetworkListManager networkListManager = null;
        /// <summary>
        /// Holds the one pending retry, or null when none is scheduled.
        /// </summary>
        private ITimerControl updateStateOnErrorTimer;

        private struct NetworkNameType
        {
            public string NetworkName { get; }
            public OsNetworkType NetworkType { get; }

            public NetworkNameType(string name, OsNetworkType type)
            {
                NetworkName = name;
                NetworkType = type;
            }
        }

        public delegate NetworkListManager ConstructNetworkListManager();
        public delegate NetworkInterface[] GetAllNetworkInterfacesDelegate();

        public NetworkController(GetAllNetworkInterfacesDelegate getAllNetworkInterfaces, ConstructNetworkListManager constructNetworkListManager)
        {
            this.getAllNetworkInterfaces = getAllNetworkInterfaces;
            this.constructNetworkListManager = constructNetworkListManager;
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Updates and retry timers all run on this fiber, so they never overlap each other.
            this.fiber = this.serviceLocator.Threading.CreateNewFiber(this);

            networkListManager = constructNetworkListManager();

            // Disposal is tied to application exit, which disposes the fiber and releases the
            // manager.
            this.serviceLocator.Application.Exiting += (_, __) => Dispose();
            // Best effort, INetworkEvents events might be sent concurrently, so weed out duplicates by 
            // subscribing to our network info event channel and limiting frequency of the updates to NETWORK_INFO_CHANGED_BATCH_DELAY
            networkInfoChangedChannel.SubscribeToLast(fiber, _ => UpdateState(), NETWORK_INFO_CHANGED_BATCH_DELAY);

            // We do NOT need any extra step to update state after subscribing
            // since UpdateState() will be invoked as soon as network change notification is posted
        }

        public void Dispose()
        {
            // The null check lets Dispose run even if Initialize never did.
            fiber?.Dispose();
            COMInterop.SafeReleaseComObject(this.networkListManager);
        }

        /// <summary>
        /// Network id as returned by operating system.
        /// Can be empty if network controller failed to initialize (i.e. <see cref="INetworkController"/> is not available via serviceLocator.OS.Network).
        /// </summary>
        public IEnumerable<NetworkInfo> Networks => networks?.ToImmutableHashSet();

        internal void UpdateState()
        {
            try
            {
                // Cancel pending timer even after initial update unless it was triggered by timer
                if (this.updateStateOnErrorTimer != null)
                {
                    // Any update, whether from a change signal or the timer, drops the pending
                    // retry so that at most one stays queued; a new failure schedules a fresh one.
                    this.updateStateOnErrorTimer.Cancel();
                    this.updateStateOnErrorTimer = null;
                }

                var actualNetworks = GetNetworksInfo();

                // Publishing happens only on a real change, so an identical set found after a
                // retry is not announced again.
                if (!networks.SetEquals(actualNetworks))
                {
                    if (actualNetworks.Count > 0)
                    {
                        log.Info("Discovered networks:\n\t" + String.Join("\n\t", actualNetworks.Select(n => n.ToString())));
                    }
                    else
                    {
                        log.Info("No network discovered");
                    }

                    // Update networks in a thread-safe way.
                    networks = actualNetworks;

                    // Notify anyone who may be interested
                    serviceLocator.OS.NetworkInfoChanged.Publish(this.Networks);
                }

                // Reset error attempts count on successfull update
                errorAttemptsCount = 0;
            }
            catch (CantGetNetworkInfoException e)
            {
                log.Warn("Can not get network information", e);

                // Only failures wrapped as CantGetNetworkInfoException are retried here;
                // exceptions from listing the interfaces propagate out of UpdateState.
                ScheduleNetworkInfoUpdate();
            }

        }

        /// <summary>
        /// Schedule another update of the network state with exponentially increasing delay
        /// </summary>
        private void ScheduleNetworkInfoUpdate()
        {
            // The delay is 0.5 min times 2 to the power of the attempt count, and the count is
            // read before it is incremented. So 0 gives 30 s, 1 gives 1 min, 4 gives 8 min and 5
            // gives 16 min. From 6 on the result exceeds MAX_UPDATE_DELAY and is clamped to 16
            // min, while Math.Min keeps the power bounded.
            TimeSpan delay = TimeSpan.FromMinutes(0.5 * Math.Pow(2, Math.Min(errorAttemptsCount, 10)));

            if (delay > MAX_UPDATE_DELAY)
            {
                delay = MAX_UPDATE_DELAY;
            }

            // Increment only on failures, but not when UpdateState() was called from other places.
            ++errorAttemptsCount;

            log.Debug($"Scheduling network information update due to an error. Next update will happen in {delay}");

            // Schedule new attempt
            updateStateOnErrorTimer = fiber.Schedule(UpdateState, delay);
        }

        /// <summary>
        /// Gets the info of all network interfaces.
        /// </summary>
        private HashSet<NetworkInfo> GetNetworksInfo()
        {
            HashSet<NetworkInfo> discoveredNetworks = new HashSet<NetworkInfo>();

            IDictionary<Guid, NetworkNameType> namesAndTypes = CollectNetworksNameAndType();

            // Only adapters that are up and not loopback are considered.
            IEnumerable<NetworkInterface> networkInterfaces = getAllNetworkInterfaces()
                .Where(ni => ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                Guid networkGuid;
                // The Id must parse as a GUID to be matched with the adapter IDs from Network List
                // Manager; adapters with any other Id format are logged and skipped.
                if (Guid.TryParse(networkInterface.Id, out networkGuid))
                {
                    NetworkNameType nameAndType;
                    // Adapters without a matching Network List Manager connection are dropped
                    // without logging.
                    if (namesAndTypes.TryGetValue(networkGuid, out nameAndType))
                    {
                        // The address is the adapter's first IPv4 unicast address, or an address
                        // of four zero bytes when it has none.
                        NetworkInfo networkInfo = new NetworkInfo(nameAndType.NetworkName,
                            networkInterface.GetIPProperties().DnsSuffix,
                            networkInterface.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)?.Address ?? new IPAddress(new byte[4]),
                            nameAndType.NetworkType);

                        discoveredNetworks.Add(networkInfo);
                    }
                }
                else
                {
                    log.Warn("Can not get network information for network interface with Id=" + networkInterface.Id);
                }
            }

            return discoveredNetworks;
        }

        private IDictionary<Guid, NetworkNameType> CollectNetworksNameAndType()
        {
            Dictionary<Guid, NetworkNameType> namesAndTypes = new Dictionary<Guid, NetworkNameType>();

            try
            {
                // Any exception from the manager or the connections becomes
                // CantGetNetworkInfoException, which UpdateState answers by scheduling a retry.
                foreach (INetworkConnection connection in networkListManager.GetNetworkConnections())
                {
                    var network = connection.GetNetwork();
                    Guid adapterId = connection.GetAdapterId();
                    string name = network.GetName();
                    var osNetworkType = GetOsNetworkType(connection, network);

                    // When several connections share one adapter, the last one enumerated wins.
                    namesAndTypes[adapterId] = new NetworkNameType(name, osNetworkType);
                }
            }
            catch (Exception ex)
            {
                throw new CantGetNetworkInfoException(ex);
            }

            return namesAndTypes;
        }

        private OsNetworkType GetOsNetworkType(INetworkConnection connection, INetwork network)
        {
            // Cost is checked before category, so a fixed-cost public network is reported as
            // Metered; connections without the cost interface go straight to the category check.
            if (connection is INetworkConnectionCost columnConnectionCost)
            {
                columnConnectionCost.GetCost(out uint cost);
                if (((NLM_CONNECTION_COST)cost).HasFlag(NLM_CONNECTION_COST.NLM_CONNECTION_COST_FIXED))
                {
                    return OsNetworkType.Metered;
                }
            }
            // NLM_NETWORK_CATEGORY enum on connection isn't used since windows 8+
            if (network.GetCategory() == NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PUBLIC)
            {
                return OsNetworkType.Public;
            }
            return OsNetworkType.Private;
        }

        private void networkListManager_NetworkConnectivityChanged(Guid networkConnectionId, NLM_CONNECTIVITY newConnectivity)
        {
            // Each of these handlers ignores its arguments and only posts a signal; the 200 ms
            // batching set up in Initialize collapses a burst of signals into one UpdateState.
            networkInfoChangedChannel.Publish(null);
        }

        private void networkListManager_NetworkPropertyChanged(Guid networkId, NLM_NETWORK_PROPERTY_CHANGE flags)
        {
            networkInfoChangedChannel.Publish(null);
        }

        private void networkListManager_ConnectivityChanged(Guid network, uint flags)
        {
            networkInfoChangedChannel.Publish(null);
        }

        private void networkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            networkInfoChangedChannel.Publish(null);
        }
    }
}
