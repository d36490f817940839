/*
 * Moves the upload and download bandwidth limits from two registry values into per-network-type
 * settings, once. Initialize stores the service locator and hooks UpgradeIfNeeded to its
 * ReadyForUpgrade event; the registry provider comes from the constructor. UpgradeIfNeeded first
 * checks the upgrade tracker. It then reads both values and scales them to bytes per second. It
 * writes them for each network type except Enterprise and deletes the two value names under
 * Constants.TOOLS_REGISTRY_KEY_INTERNAL. Finally it marks the upgrade complete.
 */
using System;
using System.Linq;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using log4net;

namespace Dordalor.Client.Upgrade
{
    public class BandwidthControlSettingsUpgrade : IBandwidthControlSettingsUpgrade, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (BandwidthControlSettingsUpgrade));

        public const string DOWNLOAD_BANDWIDTH_VALUE_NAME = "DownloadBandwidth";
        public const string UPLOAD_BANDWIDTH_VALUE_NAME = "UploadBandwidth";

        // registry value is in kilobits per second, BytesPerSecond property wants bytes per second so multiply by this to
        // convert from one to the other
        public const double KILOBITS_2_BYTES = 128.0;


        private readonly IRegistryProvider registryProvider;
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Runs on every ReadyForUpgrade raise; once the tracker records completion, later
            // raises return at the first check.
            this.serviceLocator.ReadyForUpgrade += (_) => UpgradeIfNeeded();
        }

        public BandwidthControlSettingsUpgrade(IRegistryProvider registryProvider)
        {
            this.registryProvider = registryProvider;
        }

        protected void UpgradeIfNeeded()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeBandwidthControlSettings))
            {
                return;
            }
            try
            {
                log.Info("Upgrading settings.BandwidthControlSettings of type BandwidthControlSettings");
                // Positive infinity is the default for a missing value; passed through
                // RegistryValueToBytesPerSecond it stays infinity, so no limit is applied.
                object uploadMaxRateData = registryProvider.Registry_GetValue(Constants.TOOLS_REGISTRY_FOLDER_NAME, UPLOAD_BANDWIDTH_VALUE_NAME, double.PositiveInfinity);
                object downloadMaxRateData= registryProvider.Registry_GetValue(Constants.TOOLS_REGISTRY_FOLDER_NAME, DOWNLOAD_BANDWIDTH_VALUE_NAME, double.PositiveInfinity);

                double maxDownloadRate = RegistryValueToBytesPerSecond(downloadMaxRateData);
                double maxUploadRate = RegistryValueToBytesPerSecond(uploadMaxRateData);

                // Enterprise is skipped, so its limits keep whatever the settings already hold.
                foreach (NetworkType networkType in Enum.GetValues(typeof (NetworkType)).Cast<NetworkType>().Where(val => val != NetworkType.Enterprise))
                {
                    this.serviceLocator.Settings.RegistrySettings.SetDownloadBytesPerSecond(networkType, maxDownloadRate);
                    this.serviceLocator.Settings.RegistrySettings.SetUploadBytesPerSecond(networkType, maxUploadRate);
                }

                registryProvider.Registry_DeleteValue(Constants.TOOLS_REGISTRY_KEY_INTERNAL, DOWNLOAD_BANDWIDTH_VALUE_NAME);
                registryProvider.Registry_DeleteValue(Constants.TOOLS_REGISTRY_KEY_INTERNAL, UPLOAD_BANDWIDTH_VALUE_NAME);
            }
            catch (Exception ex)
            {
                log.Error("Failed to upgrade bandwidth control settings", ex);
            }

            // Outside the try, so a failure is logged but the upgrade is still recorded as done
            // and not retried.
            this.serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeBandwidthControlSettings);
        }

        /// <summary>
        /// Only int, long, double or float values are scaled; anything else, null included, gives
        /// positive infinity. Example: a stored 1000 becomes 1000 * 128 = 128000 bytes per second.
        /// </summary>
        private double RegistryValueToBytesPerSecond(object registryValue)
        {
            double maxRate = double.PositiveInfinity;

            if (registryValue is int || registryValue is long || registryValue is double || registryValue is float)
            {
                maxRate = Convert.ToDouble(registryValue) * KILOBITS_2_BYTES;
            }

            return maxRate;
        }
    }
}
