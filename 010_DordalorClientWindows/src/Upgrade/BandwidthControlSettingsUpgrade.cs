/*
 * Runs a one-time upgrade that reads the old upload and download limits from the registry and
 * converts them from kilobits to bytes per second. It stores the converted limits for every
 * network type except Spare, then deletes the old registry values. The upgrade tracker is checked
 * before the work and marked complete afterwards. That means the upgrade runs at most once, even
 * if the conversion throws.
 */
using System;
using System.Linq;
using log4net;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Upgrade;

namespace Dordalor.Client.Windows.Upgrade
{
    /// <summary>
    /// Class responsible for converting the bandwidth upload/download limit settings into bytes/second units and
    /// removing the old settings.
    /// </summary>
    public class BandwidthControlSettingsUpgrade : global::Dordalor.Client.Upgrade.BandwidthControlSettingsUpgrade
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BandwidthControlSettingsUpgrade));

        /// <summary>
        /// Name of the old registry key for download bandwidth.
        /// </summary>
        public const string DOWNLOAD_BANDWIDTH_VALUE_NAME = "DownloadBandwidth";

        /// <summary>
        /// Name of the old registry key for upload bandwidth.
        /// </summary>
        public const string UPLOAD_BANDWIDTH_VALUE_NAME = "UploadBandwidth";

        /// <summary>
        /// Constant multiplier for converting kilobits to bytes.
        /// </summary>
        internal const double KILOBITS_2_BYTES = 1024 / 8 /* kilo-bits-per-second to bytes-per-second */;

        private readonly IRegistryProvider registryProvider;

        public BandwidthControlSettingsUpgrade(IRegistryProvider registryProvider)
        {
            this.registryProvider = registryProvider;
        }

        protected override void UpgradeIfNeeded()
        {
            // Returns without touching the registry once the tracker reports that this upgrade has
            // already been done.
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.BandwidthControlSettings_KilobitsToBytesPerSecond))
                return;

            try
            {
                log.Info("Upgrading bandwidth control settings");

                // A missing value falls back to positive infinity, which converts to infinity and
                // so means no limit.
                var uploadBandwidth = this.registryProvider.Registry_GetValue("HKEY_CURRENT_USER\\Software\\Dordalor\\1.0", UPLOAD_BANDWIDTH_VALUE_NAME,
                                                                              double.PositiveInfinity);
                var downloadBandwidth = this.registryProvider.Registry_GetValue("HKEY_CURRENT_USER\\Software\\Dordalor\\1.0", DOWNLOAD_BANDWIDTH_VALUE_NAME,
                                                                                double.PositiveInfinity);

                var downloadLimit = RegistryValueToBytesPerSecond(downloadBandwidth);
                var uploadLimit = RegistryValueToBytesPerSecond(uploadBandwidth);

                // Both limits are written for each network type, so every type ends up with the
                // same migrated limits.
                foreach (var val in Enum.GetValues(typeof(NetworkType)).Cast<NetworkType>())
                {
                    if (val == NetworkType.Spare)
                        continue;

                    /* Convert from kbits/second to bytes/second - set for each network type */
                    serviceLocator.Settings.SetDownloadBytesPerSecond(val, downloadLimit);
                    serviceLocator.Settings.SetUploadBytesPerSecond(val, uploadLimit);
                }

                /* Delete old settings */
                this.registryProvider.Registry_DeleteValue("Software\\Dordalor\\1.0", DOWNLOAD_BANDWIDTH_VALUE_NAME);
                this.registryProvider.Registry_DeleteValue("Software\\Dordalor\\1.0", UPLOAD_BANDWIDTH_VALUE_NAME);
            }
            catch (Exception ex)
            {
                log.Error("Unexpected error during bandwidth control settings upgrade", ex);
            }

            // This is reached even after an exception, because the catch only logs. A failed
            // upgrade is therefore still recorded as complete and will not be retried.
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.BandwidthControlSettings_KilobitsToBytesPerSecond);
        }

        private double RegistryValueToBytesPerSecond(object registryValue)
        {
            double limit = double.PositiveInfinity;
            // Only numeric registry types are converted; any other value, such as a string, leaves
            // the limit at infinity. KILOBITS_2_BYTES is 1024 / 8 = 128 in integer arithmetic, so
            // a stored int of 100 becomes 12800 bytes per second.
            if (registryValue is int
                || registryValue is long
                || registryValue is double
                || registryValue is float)
            {
                /* Convert from kbits/second to bytes/second */
                limit = Convert.ToDouble(registryValue) * KILOBITS_2_BYTES;
            }

            return limit;
        }
    }
}
