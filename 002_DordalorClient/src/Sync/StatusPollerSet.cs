using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Events;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Keeps one StatusPoller for each regional orchestration layer that holds the user's data
    /// (and for the home layer), following the layer set as it is loaded and changes. The pollers
    /// poll once a session has started. Layers without data get no poller and are reported by
    /// GotNoDataROLs.
    /// </summary>
    public class StatusPollerSet : IStatusPollerSet, IInitializable, IDisposable
    {
        /// <summary>
        /// All three handlers below run on this one fiber, so Update never runs twice at once and
        /// pollers is changed one Update at a time.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(StatusPollerSet));

        private readonly Dictionary<int, StatusPoller> pollers = new Dictionary<int, StatusPoller>();
        private ServiceLocator serviceLocator;
        private IFiber fiber;
        private bool sessionStarted;

        public event EventHandler<NoDataROLsEventArgs> GotNoDataROLs;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            serviceLocator.Sync.RegionalOrchestrationLayersInitialized.Subscribe(this.fiber, _ => this.Update());
            serviceLocator.Sync.RegionalOrchestrationLayersChanged.Subscribe(this.fiber, _ => this.Update());
            serviceLocator.Sync.SessionStarted.Subscribe(this.fiber, _ =>
            {
                // Set before Update so that pollers created by this Update start polling as well.
                this.sessionStarted = true;
                this.Update();
                foreach (var poller in this.pollers.Values)
                {
                    poller.EnqueueStatusPoller();
                }
            });
        }

        private void Update()
        {
            var layers = this.serviceLocator.Sync.RegionalOrchestrationLayerSet.ToArray();
            // The home layer always gets a poller, even when it holds no data.
            var wanted = layers.Where(l => l.HasData || l.IsHome).Select(l => l.Id).ToArray();

            // ToArray takes a copy of the keys first, because removing from the dictionary while
            // enumerating its Keys throws.
            foreach (var id in this.pollers.Keys.Except(wanted).ToArray())
            {
                log.DebugFormat("Stopping the status poller of layer {0}", id);
                this.pollers[id].Dispose();
                this.pollers.Remove(id);
            }
            foreach (var layer in layers.Where(l => wanted.Contains(l.Id) && !this.pollers.ContainsKey(l.Id)))
            {
                log.DebugFormat("Starting a status poller for layer {0}", layer.Id);
                var poller = new StatusPoller(this.serviceLocator, layer.Id, layer.IsHome, new ManualResetEvent(false));
                this.pollers.Add(layer.Id, poller);
                if (this.sessionStarted)
                {
                    poller.EnqueueStatusPoller();
                }
            }

            // Raised on every Update that finds a layer without data, so the same layers can be
            // reported many times; nothing is raised when every layer has a poller.
            var noData = layers.Where(l => !wanted.Contains(l.Id)).Select(l => l.Id).ToArray();
            if (noData.Length > 0)
            {
                this.GotNoDataROLs?.Invoke(this, new NoDataROLsEventArgs(noData));
            }
        }

        public void Dispose()
        {
            foreach (var poller in this.pollers.Values)
            {
                poller.Dispose();
            }
            this.pollers.Clear();
            this.fiber?.Dispose();
        }
    }
}
