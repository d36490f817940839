/*
 * Tracks the set of active networks and publishes it, along with internet connectivity, whenever
 * it changes. It joins the adapter list with each adapter's name and cost or category from the
 * Windows Network List Manager COM API. Initialize must run before Start, because it creates the
 * fiber and the list manager and subscribes the debounced change channel. Start hooks
 * address-change events and publishes once, so the first scan happens; bursts of signals collapse
 * into one UpdateState on the fiber. When network data can't be read, retries follow with
 * exponential backoff capped at 16 minutes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using log4net;
using NETWORKLIST;
using OperationalStatus = System.Net.NetworkInformation.OperationalStatus;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.OS;
using Dordalor.Client.Startup;

namespace Dordalor.Client
{
    public class NetworkController : INetworkController, IInitializable, IStartable, IDisposable
    {
        /// <summary>
        /// Both delegates are injected through the constructor instead of calling the system APIs
        /// directly; Initialize and GetNetworksInfo invoke them.
        /// </summary>
        public delegate NetworkInterface[] GetAllNetworkInterfacesDelegate();
        public delegate NetworkListManager ConstructNetworkListManager();
        
        private static readonly ILog log = LogManager.GetLogger(typeof(NetworkController));
        /// <summary>
        /// This is the batching window for SubscribeToLast. Signals arriving within 200 ms of the
        /// first one lead to a single UpdateState, after the window ends.
        /// </summary>
        private static readonly TimeSpan NETWORK_INFO_CHANGED_BATCH_DELAY = TimeSpan.FromMilliseconds(200);
        private static readonly TimeSpan MAX_UPDATE_DELAY = TimeSpan.FromMinutes(16);

        private readonly GetAllNetworkInterfacesDelegate getAllNetworkInterfaces;
        private readonly ConstructNetworkListManager constructNetworkListManager;

        private ServiceLocator serviceLocator;
        private IFiber fiber;
        
        /// <summary>
        /// Holds the last published set. It is replaced as a whole rather than mutated, and the
        /// Networks property hands out immutable copies of it.
        /// </summary>
        private HashSet<NetworkInfo> networks = new HashSet<NetworkInfo>();
        /// <summary>
        /// Counts consecutive failed reads and serves as the backoff exponent. It goes back to 0
        /// after any successful update.
        /// </summary>
        private int errorAttemptsCount;
        private NetworkListManager networkListManager;
        /// <summary>
        /// Holds the pending retry, if any. UpdateState cancels it so that a retry and a fresh
        /// event never both run for the same change.
        /// </summary>
        private ITimerControl updateStateOnErrorTimer;
        private readonly IChannel<object> networkInfoChangedChannel = new Channel<object>();

        public NetworkController(GetAllNetworkInterfacesDelegate getAllNetworkInterfaces, ConstructNetworkListManager constructNetworkListManager)
        {
            this.getAllNetworkInterfaces = getAllNetworkInterfaces;
            this.constructNetworkListManager = constructNetworkListManager;
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.fiber = this.serviceLocator.Threading.CreateNewFiber(this);
            networkListManager = constructNetworkListManager();
            
            // The controller releases its COM object and fiber when the application exits, even if
            // nobody else disposes it.
            this.serviceLocator.Application.Exiting += (_, __) => Dispose();

            // Channel signals and scheduled retries both execute on this fiber, so they run one
            // after another, never in parallel.
            networkInfoChangedChannel.SubscribeToLast(fiber, _ =>
            {
                UpdateState();
            }, NETWORK_INFO_CHANGED_BATCH_DELAY);
        }

        private void NLAServiceNetworkConnectivityChanged(Guid arg1, NLM_CONNECTIVITY arg2)
        {
            // The published value is ignored; only the signal matters to the subscriber.
            networkInfoChangedChannel.Publish(null);
        }

        private void NLAServiceNetworkCostChanged(Guid arg1, NLM_NETWORK_PROPERTY_CHANGE arg2)
        {
            networkInfoChangedChannel.Publish(null);
        }

        private void NLAServiceNetworkAdded(Guid arg1, uint arg2)
        {
            networkInfoChangedChannel.Publish(null);
        }

        private void NetworkAddressChanged(object sender, EventArgs e)
        {
            networkInfoChangedChannel.Publish(null);
        }

        public void Start()
        {
            NetworkChange.NetworkAddressChanged += NetworkAddressChanged;
            // This first signal triggers the initial scan, about 200 ms later.
            networkInfoChangedChannel.Publish(null);
        }

        public void Dispose()
        {
            NetworkChange.NetworkAddressChanged -= NetworkAddressChanged;
            // The null-conditional covers Dispose running before Initialize has created the fiber.
            fiber?.Dispose();
            COMInterop.SafeReleaseComObject(networkListManager);
        }

        /// <summary>
        /// Callers get an immutable snapshot, so a later replacement of networks does not change
        /// what they already hold.
        /// </summary>
        public IEnumerable<NetworkInfo> Networks => networks?.ToImmutableHashSet();

        public bool IsConnected()
        {
            // This only asks whether any interface is available. It is independent of the tracked
            // set and of internet reachability.
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public void UpdateState()
        {
            try
            {
                if (updateStateOnErrorTimer != null)
                {
                    updateStateOnErrorTimer.Cancel();
                    updateStateOnErrorTimer = null;
                }
                var nets = GetNetworksInfo();
                // Nothing is published when the new set equals the old one, so repeated events for
                // an unchanged network stay silent.
                if (!networks.SetEquals(nets))
                {
                    if (nets.Count > 0)
                    {
                        log.Info("We have " + nets.Select(n => n.ToString()).Join(" "));
                    }
                    else
                    {
                        log.Info("No networks available");
                    }
                    networks = nets;
                    serviceLocator.OS.NetworkInfoChanged.Publish(Networks);
                    // Internet connectivity comes from the list manager, not from the adapter
                    // scan.
                    serviceLocator.OS.SystemConnectionMessage
                        .Publish(new ConnectionMessage(networkListManager.IsConnectedToInternet));
                }

                // A success resets the backoff, so the next failure starts again at 30 seconds.
                errorAttemptsCount = 0;
            }
            catch (CantGetNetworkInfoException cante)
            {
                log.Warn("No information about networks, predict no internet connection", cante);
                ScheduleNetworkInfoUpdate();
            }
        }

        private void ScheduleNetworkInfoUpdate()
        {
            // The delay doubles from half a minute: 0 failures give 0.5 min, 1 gives 1, 2 gives 2,
            // 3 gives 4, 4 gives 8, and 5 gives 16. From 6 onward Math.Min holds it at 16 minutes.
            TimeSpan delay = TimeSpan.FromMinutes(Math.Min(0.5 * Math.Pow(2, errorAttemptsCount), MAX_UPDATE_DELAY.TotalMinutes));
            if (delay > MAX_UPDATE_DELAY)
            {
                delay = MAX_UPDATE_DELAY;
            }

            // The counter increments after the delay is computed, so the first retry waits 30
            // seconds.
            errorAttemptsCount += 1;

            log.Debug($"Scheduling network info update in {delay}");

            // The handle is kept so the next UpdateState can cancel this retry.
            updateStateOnErrorTimer = fiber.Schedule(UpdateState, delay);
        }
        
        private readonly struct NetworkNameType
        {
            public NetworkNameType(string name, OsNetworkType type)
            {
                NetworkName = name;
                NetworkType = type;
            }

            public string NetworkName { get; }
            public OsNetworkType NetworkType { get; }
        }

        /// <summary>
        /// Keeps only adapters that are up, are not loopback and have an entry from the list
        /// manager. Adapters that have no entry are skipped without a log message.
        /// </summary>
        private HashSet<NetworkInfo> GetNetworksInfo()
        {
            var res = new HashSet<NetworkInfo>();
            
            var networksNameType = CollectNetworksNameAndType();

            foreach (var ni in getAllNetworkInterfaces().Where(ni => ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback))
            {
                // The adapter id is parsed as a GUID so it can be matched against the adapter ids
                // the list manager reports.
                if (Guid.TryParse(ni.Id, out var niId))
                {
                    if (networksNameType.TryGetValue(niId, out var nameType))
                    {
                        var info = new NetworkInfo(
                            nameType.NetworkName,
                            ni.GetIPProperties().DnsSuffix,
                            ni.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)?.Address ?? new IPAddress(new byte[4]),
                            nameType.NetworkType);
                        res.Add(info);
                    }
                }
                else
                {
                    log.Warn("Got wrong id for network from nla service:" + ni.Id);
                }
            }
            return res;
        }

        private IDictionary<Guid, NetworkNameType> CollectNetworksNameAndType()
        {
            var result = new Dictionary<Guid, NetworkNameType>();
            // Any failure while querying COM is wrapped in CantGetNetworkInfoException.
            // UpdateState catches that exception and schedules a retry.
            try
            {
                foreach (INetworkConnection connection in networkListManager.GetNetworkConnections())
                {
                    INetwork network = connection.GetNetwork();
                    Guid id = connection.GetAdapterId();
                    string name = network.GetName();
                    var netType = GetOsNetworkType(connection, network);

                    // The indexer overwrites earlier entries, so when several connections share
                    // one adapter, the last one wins.
                    result[id] = new NetworkNameType(name, netType);
                }
            }
            catch (Exception ex)
            {
                throw new CantGetNetworkInfoException(ex);
            }

            return result;
        }

        private OsNetworkType GetOsNetworkType(INetworkConnection connection, INetwork network)
        {
            // The cost interface is optional. Connections that don't expose it skip straight to
            // the category check.
            if (connection is INetworkConnectionCost costApi)
            {
                costApi.GetCost(out uint cost);

                // Metered is checked first, so a fixed-cost connection reports Metered even when
                // its category is public.
                if (((NLM_CONNECTION_COST) cost).HasFlag(NLM_CONNECTION_COST.NLM_CONNECTION_COST_FIXED))
                {
                    return OsNetworkType.Metered;
                }
            }

            if (network.GetCategory() == NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PUBLIC)
            {
                return OsNetworkType.Public;
            }

            // Every category other than public, including domain-authenticated networks, is
            // reported as Private.
            return OsNetworkType.Private;
        }
    }
}
