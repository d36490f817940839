/*
 * One-time upgrade triggered by the first company policy update. If the tracker says the upgrade
 * is needed and the session's policy has file exclusions enabled, it publishes
 * UpgradeToPolicyExclusionsRequired. The upgrade is marked complete either way, so a disabled
 * policy at that moment still finishes it.
 */
using log4net;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Upgrade
{
    public class UpgradeToPolicyExclusions : IUpgradeToPolicyExclusions
    {
        private readonly ILog log = LogManager.GetLogger(typeof( UpgradeToPolicyExclusions ));
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.serviceLocator.Events.CompanyPolicyUpdated.SubscribeOnce(
                serviceLocator.Threading.CreateNewFiber(this),
                _ => PerformUpgrade());
        }

        private void PerformUpgrade()
        {
            if (serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeToPolicyExclusions))
            {
                log.Info("Upgrade to policy exclusions is performing");
                if (serviceLocator.Sync.Session.CompanyPolicy.FileExclusionPolicy == FileExclusionPolicy.Enabled)
                {
                    // The message carries a null payload; its arrival is the whole signal.
                    serviceLocator.Upgrade.UpgradeToPolicyExclusionsRequired.Publish(null);
                }

                serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeToPolicyExclusions);
            }
        }
    }
}
