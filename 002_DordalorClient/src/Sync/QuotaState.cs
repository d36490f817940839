/*
 * Keeps sync quotas current by polling, on its own fiber, every regional orchestration layer that
 * has data and calling QuotaSet.GetQuotas for each one. Initialize must run first: it creates the
 * fiber, and it waits for the first storage endpoints message before polling starts. Poll hands
 * the Poller base a short interval after any failed fetch or while the default storage vault is
 * over quota, and a long interval otherwise. RefreshQuotas(int) queues a fetch for a single layer
 * on the same fiber.
 */
using System;
using System.Linq;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync {
    using g = global::g.awv;
    using Retlang.Core;

    public class QuotaState : Poller, IQuotaState, IInitializable {
        private ServiceLocator serviceLocator;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof (QuotaState));
        /// <summary>
        /// Used when every fetch succeeded and the default vault is under quota; the constructor
        /// also sets it as the first interval.
        /// </summary>
        public static readonly TimeSpan UNDER_QUOTA_INTERVAL = TimeSpan.FromMinutes(10d);
        /// <summary>
        /// Used after any failed fetch, or while the default vault is over quota.
        /// </summary>
        public static readonly TimeSpan OVER_QUOTA_INTERVAL = TimeSpan.FromMinutes(2d);

        public QuotaState() {
            Interval = UNDER_QUOTA_INTERVAL;
        }

        public void Initialize(ServiceLocator serviceLocator) {
            // The base is initialized before the subscription below uses the inherited fiber.
            base.Initialize(serviceLocator, serviceLocator.Threading.CreateNewFiber(this));
            this.serviceLocator = serviceLocator;
            // SubscribeOnce means only the first storage endpoints message starts polling, and the
            // callback runs on the fiber.
            this.serviceLocator.Sync.StorageEndpointsRecieved.SubscribeOnce(fiber, _ => RefreshQuotas());
        }

        public void RefreshQuotas() {
            Start();
        }

        public void RefreshQuotas(int regionalOrchestrationLayerId) {
            // The result of TryGetQuotas is dropped, so a failure here is only logged and the
            // polling interval does not change.
            fiber.Enqueue(() => TryGetQuotas(regionalOrchestrationLayerId));
        }

        protected override TimeSpan Poll() {
            // Layers without data are skipped, and ToArray takes a snapshot before the loop. If no
            // layer qualifies, only the over-quota flag picks the interval.
            var regionalOrchestrationLayers = serviceLocator.Sync.RegionalOrchestrationLayerSet.Where(rol => rol.HasData).ToArray();
            var anyException = false;
            foreach (var regionalOrchestrationLayer in regionalOrchestrationLayers) {
                // Every layer is still tried after an earlier failure, and a single failure is
                // enough to pick the short interval.
                if(!TryGetQuotas(regionalOrchestrationLayer.Id))
                    anyException = true;
            }
            if (anyException) {
                log.Error(string.Format(g.nkd(), DateTime.Now.Add(OVER_QUOTA_INTERVAL)));
                return OVER_QUOTA_INTERVAL;
            } 
            // With all fetches successful, an over-quota default vault gives 2 minutes and an
            // under-quota vault gives 10.
            return serviceLocator.Sync.QuotaSet.IsDefaultStorageVaultOverQuota
                       ? OVER_QUOTA_INTERVAL
                       : UNDER_QUOTA_INTERVAL;
        }

        /// <summary>
        /// Any exception from GetQuotas is caught and logged with the layer id, and false is
        /// returned. True only means the call returned without throwing.
        /// </summary>
        protected bool TryGetQuotas(int regionalOrchestrationLayerId) {
            try {
                serviceLocator.Sync.QuotaSet.GetQuotas(regionalOrchestrationLayerId);
            }
            catch (Exception ex) {
                log.Error(string.Format(g.nke(), regionalOrchestrationLayerId), ex);
                return false;
            }
            return true;
        }
    }
}
