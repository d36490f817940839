using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Rest.Json;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The regional orchestration layers of the account, as the global orchestration service
    /// lists them for the user's email, stored in their file so the client starts without the
    /// service. Refresh asks again and tells the layers added, removed and changed.
    /// </summary>
    public class RegionalOrchestrationLayerSet : IRegionalOrchestrationLayerSet, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RegionalOrchestrationLayerSet));
        private static readonly Serializers.XmlSerializer<Serialized.RegionalOrchestrationLayer[]> serializer = new Serializers.XmlSerializer<Serialized.RegionalOrchestrationLayer[]>();

        /// <summary>
        /// Set once the first layers are known, from the file or from the service, and never reset.
        /// </summary>
        private readonly ManualResetEventSlim initialized = new ManualResetEventSlim();
        private ServiceLocator serviceLocator;
        private PersistedStateInFile persistedState;
        private IFiber fiber;
        /// <summary>
        /// The array is always replaced whole and never changed in place. Readers on other threads
        /// therefore see either the full old set or the full new one without locking.
        /// </summary>
        private volatile RegionalOrchestrationLayer[] layers = new RegionalOrchestrationLayer[0];

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Refreshes queued on this fiber, from polling and from the rescheduling loop, run one
            // after another.
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.persistedState = new PersistedStateInFile(serviceLocator.Paths.RegionalOrchestrationLayersPath, log,
                "Loading the regional orchestration layers failed", serviceLocator);
            // A poll request triggers an extra refresh. Its returned interval is ignored; the
            // scheduled loop keeps its own timing.
            serviceLocator.Sync.PollRegionalOrchestrationLayersRequired.Subscribe(this.fiber, _ => Refresh());
        }

        /// <summary>
        /// Starts from the stored layers and then keeps them up to date from the service.
        /// </summary>
        public void StartState()
        {
            // If nothing is loaded, the layers stay empty and initialization waits for the first
            // successful update from the service.
            this.persistedState.Load(stream =>
            {
                this.layers = ((Serialized.RegionalOrchestrationLayer[])serializer.Deserialize(stream))
                    .Select(l => new RegionalOrchestrationLayer(l)).ToArray();
            });
            // An empty stored list doesn't count as initialized.
            if (this.layers.Length > 0)
            {
                SetInitialized();
            }
            // The first refresh is queued at once, not after an interval.
            this.fiber.Enqueue(RefreshAndReschedule);
        }

        /// <summary>
        /// Reads the layers at once on the calling thread, for the email given at installation.
        /// </summary>
        public void LoadDuringInstallation(string email)
        {
            // No catch here: a failure reaches the installer. sendETag is false, so the reply is a
            // full list and never null.
            Update(this.serviceLocator.Sync.GlobalOrchestrationWebServicesClient.GetRegionalOrchestrationLayers(EmailHash(email), false));
        }

        public RegionalOrchestrationLayer GetRegionalOrchestrationLayerById(int regionalOrchestrationLayerId)
        {
            return this.layers.FirstOrDefault(l => l.Id == regionalOrchestrationLayerId);
        }

        public RegionalOrchestrationLayer HomeRegionalOrchestrationLayer
        {
            get { return this.layers.FirstOrDefault(l => l.IsHome); }
        }

        /// <summary>
        /// Asks the service for the layers; returns how long to wait before asking again.
        /// </summary>
        public TimeSpan Refresh()
        {
            var client = this.serviceLocator.Sync.GlobalOrchestrationWebServicesClient;
            try
            {
                var response = client.GetRegionalOrchestrationLayers(EmailHash(this.serviceLocator.Settings.RegistrySettings.Email));
                // Null means 304: the list is unchanged, so the current layers and file are kept.
                if (response != null)
                {
                    Update(response);
                }
            }
            catch (Exception ex)
            {
                // On any failure the previous layers are kept, and the interval is still returned
                // so polling goes on.
                log.Warn("Refreshing the regional orchestration layers failed", ex);
            }
            // Taken from the last 200 reply; after a failure or a 304 it is the previous value.
            return client.UpdateInterval;
        }

        public void BlockWhileNotInitialized(ILog callerLog)
        {
            // Waits with no time limit, logging every 30 seconds.
            while (!this.initialized.Wait(TimeSpan.FromSeconds(30)))
            {
                callerLog.Info("Waiting for the regional orchestration layers");
            }
        }

        public IEnumerator<RegionalOrchestrationLayer> GetEnumerator()
        {
            return ((IEnumerable<RegionalOrchestrationLayer>)this.layers).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void RefreshAndReschedule()
        {
            var interval = Refresh();
            // A zero or negative interval would reschedule immediately in a tight loop, so one
            // hour is used instead.
            this.fiber.Schedule(RefreshAndReschedule, interval > TimeSpan.Zero ? interval : TimeSpan.FromHours(1));
        }

        private void Update(IEnumerable<RolResponse> response)
        {
            // XmlUrl becomes ServiceBaseUrl and MyUrl becomes MyWebsiteBaseUrl.
            var received = response.Select(r => new RegionalOrchestrationLayer(r.Id, r.Name, r.ExtendedMetadataUrl, r.XmlUrl, r.MyUrl, r.IsHome, r.HasData)).ToArray();
            // The old array is read once, so all three comparisons use the same snapshot.
            var old = this.layers;
            // Layers are matched by Id. With old {1, 2} and received {2, 3}, where layer 2's name
            // changed: added {3}, removed {1}, modified {2}.
            var added = received.Where(l => old.All(o => o.Id != l.Id)).ToArray();
            var removed = old.Where(o => received.All(l => l.Id != o.Id)).ToArray();
            var modified = received.Where(l => old.Any(o => o.Id == l.Id && !Same(o, l))).ToArray();
            // Replaced before the event is published, so listeners reading the set already see the
            // new layers.
            this.layers = received;
            // Saved after every full reply, even when nothing changed.
            this.persistedState.Save(stream => serializer.Serialize(stream, received.Select(l => l.ToSerialized()).ToArray()));
            if (added.Length + removed.Length + modified.Length > 0)
            {
                this.serviceLocator.Sync.RegionalOrchestrationLayersChanged.Publish(new RegionalOrchestrationLayersChangedArgs(added, removed, modified));
            }
            // An empty reply still marks the set initialized.
            SetInitialized();
        }

        private void SetInitialized()
        {
            if (!this.initialized.IsSet)
            {
                this.initialized.Set();
                this.serviceLocator.Sync.RegionalOrchestrationLayersInitialized.Publish(null);
            }
        }

        private static bool Same(RegionalOrchestrationLayer x, RegionalOrchestrationLayer y)
        {
            // Id is left out because the layers are already matched by it. Strings compare
            // ordinally, so a change of case counts as a modification.
            return x.Name == y.Name && x.ExtendedMetadataUrl == y.ExtendedMetadataUrl && x.ServiceBaseUrl == y.ServiceBaseUrl
                   && x.MyWebsiteBaseUrl == y.MyWebsiteBaseUrl && x.IsHome == y.IsHome && x.HasData == y.HasData;
        }

        /// <summary>
        /// The service is asked by the SHA-256 of the lower-cased email, in hex.
        /// </summary>
        private static string EmailHash(string email)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes((email ?? string.Empty).Trim().ToLowerInvariant()));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }
    }
}
