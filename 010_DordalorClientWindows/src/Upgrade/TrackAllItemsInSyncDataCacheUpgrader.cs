using log4net;
using Dordalor.Client.Startup;
using Dordalor.Client.Upgrade;
using Dordalor.Client.Windows.WebDrive;

namespace Dordalor.Client.Windows.Upgrade
{
    /// <summary>
    /// WebDrive only upgrade - queues the full scan request to happen if the WebDrive is running
    /// </summary>
    public class TrackAllItemsInSyncDataCacheUpgrader : IInitializable
    {
        /// <summary>
        /// Logger shared by all instances of this upgrader.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(TrackAllItemsInSyncDataCacheUpgrader));
        private readonly IDistributedTransactionService distributedTransactionService;
        /// <summary>
        /// Null until Initialize runs; UpgradeIfRequired must not run before that.
        /// </summary>
        private ServiceLocator serviceLocator;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="distributedTransactionService">to check if WebDrive is running</param>
        public TrackAllItemsInSyncDataCacheUpgrader(IDistributedTransactionService distributedTransactionService)
        {
            this.distributedTransactionService = distributedTransactionService;
        }

        /// <summary>
        /// Handles the UI's intention to upgrade
        /// </summary>
        /// <param name="serviceLocator"></param>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // The check runs only when the locator raises ReadyForUpgrade, not at initialization.
            this.serviceLocator.ReadyForUpgrade += (_) =>
            {
                UpgradeIfRequired();
            };
        }

        /// <summary>
        /// Is separated in order to facilitate unit testing
        /// </summary>
        internal void UpgradeIfRequired()
        {
            // Once marked complete, later ReadyForUpgrade events do nothing, so the scan is
            // requested once.
            if (serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeToTrackAllItemsInCache))
            {
                log.Info("Scheduling full scanning of WebDrive in order to start tracking all items");
                // This only sets the flag; the scan itself is left to the transaction service.
                this.distributedTransactionService.IsScanningForMissedItemsRequired = true;

                // Set infrastructure to say this upgrade is done.
                serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeToTrackAllItemsInCache);
            }
        }
    }
}
