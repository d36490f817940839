/*
 * Runs a one-time settings migration that turns on the download and upload rate-limit flags for
 * every network type except Enterprise when that type already stores a finite limit. Initialize
 * must run first: it keeps the service locator and subscribes to ReadyForUpgrade, whose raises
 * drive UpgradeIfNeeded. UpgradeIfNeeded asks the upgrade tracker whether the migration is still
 * pending and returns at once if not. Completion is recorded only after every type is processed;
 * an exception is logged and leaves the upgrade unmarked.
 */
using log4net;
using System;
using System.Linq;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
    public class BandwidthControlSettingsRateLimitEnabledUpgrade : IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BandwidthControlSettingsRateLimitEnabledUpgrade));

        public const string DOWNLOAD_BANDWIDTH_ENABLED_KEY = "DownloadBandwidthLimitEnabled";

        public const string UPLOAD_BANDWIDTH_ENABLED_KEY = "UploadBandwidthLimitEnabled";

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // The event argument is ignored. Every raise calls UpgradeIfNeeded, which depends on
            // the tracker check to make repeat raises do nothing once the upgrade is marked
            // complete.
            this.serviceLocator.ReadyForUpgrade += (a) => this.UpgradeIfNeeded();
        }

        public void UpgradeIfNeeded()
        {
            if(!this.serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeBandwidthControlSettingsRateLimitEnabled))
            {
                return;
            }

            try
            {
                log.Info("(r) Setting up bandwidth control settings");
                // Enterprise is filtered out; each other NetworkType value is visited in enum
                // order.
                foreach(NetworkType type in Enum.GetValues(typeof(NetworkType)).Cast<NetworkType>().Where(val => val != NetworkType.Enterprise))
                {
                    var downloadLimit = this.serviceLocator.Settings.RegistrySettings.GetDownloadBytesPerSecond(type);
                    // Positive infinity stands for no limit, so the enabled flag is left
                    // untouched. Any finite value, zero included, sets the flag to true; for
                    // example, a stored 51200 writes true for this type.
                    if(!double.IsPositiveInfinity(downloadLimit))
                    {
                        bool downloadLimitEnabled = true;
                        this.serviceLocator.Settings.RegistrySettings.SetDownloadLimitEnabled(type, downloadLimitEnabled);
                        log.Info(
                            string.Format(
                                "(r) Read {0} type download limit = {1} KB/S, setting {2} {3} to {4}",
                                type,
                                downloadLimit,
                                type,
                                DOWNLOAD_BANDWIDTH_ENABLED_KEY,
                                downloadLimitEnabled));
                    }

                    var uploadLimit = this.serviceLocator.Settings.RegistrySettings.GetUploadBytesPerSecond(type);
                    if(!double.IsPositiveInfinity(uploadLimit))
                    {
                        bool uploadLimitEnabled = true;
                        this.serviceLocator.Settings.RegistrySettings.SetUploadLimitEnabled(type, uploadLimitEnabled);
                        log.Info(
                            string.Format(
                                "(r) Read {0} type upload limit = {1} KB/S, setting {2} {3} to {4}",
                                type,
                                uploadLimit,
                                type,
                                UPLOAD_BANDWIDTH_ENABLED_KEY,
                                uploadLimitEnabled));
                    }
                }

                // Reached only if no type threw. A failure partway leaves the earlier types' flags
                // written but the upgrade not marked complete.
                this.serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeBandwidthControlSettingsRateLimitEnabled);
            }
            catch(System.Exception exception)
            {
                log.Error("(r) Error tyring to upgrade bandwidth control settings rate limit enabled", exception);
            }
        }
    }
}
