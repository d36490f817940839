/*
 * Removes a leftover per-user mapped-drive registry entry once, as an upgrade step. Initialize
 * subscribes to the service locator's ReadyForUpgrade event, and the handler asks the upgrade
 * tracker whether this step is still pending. If it is, the code picks a drive letter and reads
 * that drive's ProviderName under HKCU\Network. It deletes the drive key only when the name
 * matches exactly, then marks the step complete. Registry access goes through virtual methods so
 * tests can override them.
 */
using System;
using System.IO;
using log4net;
using Microsoft.Win32;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
    public class WebDriveUnmapper : IInitializable
    {
        public const string NETWORK_KEY_NAME = "Network";
        public const string PROVIDER_NAME_VALUE_NAME = "ProviderName";
        public const string WEBDRIVE_PROVIDER_NAME = "Dordalor Network";
        /// <summary>
        /// The doubled braces survive formatting as a placeholder, giving for example "Network\{0}"
        /// on Windows, later filled to "Network\S".
        /// </summary>
        private static readonly string DRIVE_KEY_RELATIVE_PATH_FORMAT = String.Format(@"{0}{1}{{0}}", NETWORK_KEY_NAME, Path.DirectorySeparatorChar);

        private static readonly ILog log = LogManager.GetLogger(typeof (WebDriveUnmapper));
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Initialize must run before the event fires, because the handler reads
            // serviceLocator.
            this.serviceLocator.ReadyForUpgrade += _ => RunUpgradeIfNeeded();
        }

        internal void RunUpgradeIfNeeded()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UnmapWebDrive))
            {
                return;
            }
            log.Debug("Attempting unmap WebDrive");
            SyncPath syncPath = serviceLocator.Settings.RegistrySettings.ActualUsedDrivePath ?? serviceLocator.Settings.RegistrySettings.DefaultDrivePath;
            // With no configured path the letter defaults to 'S'; otherwise a root such as "s:\"
            // becomes 'S'.
            char driveLetter = syncPath == null ? 'S' : Char.ToUpperInvariant(syncPath.Root.OriginalName[0]);

            string driveKeyRelativePath = String.Format(DRIVE_KEY_RELATIVE_PATH_FORMAT, driveLetter);

            // A missing key or value yields null, which never equals the provider name, so nothing
            // is deleted.
            if (String.Equals(Registry_GetValue(Path.Combine(Registry.CurrentUser.Name, driveKeyRelativePath), PROVIDER_NAME_VALUE_NAME, null) as string, WEBDRIVE_PROVIDER_NAME, StringComparison.Ordinal))
            {
                // It is us
                Registry_DeleteHkcuSubkey(driveKeyRelativePath);
                log.Info(String.Format("Removed {0}:. It was redirected till 3.7.5v", driveLetter));
            }

            // Marked complete even when nothing matched, so the check is not repeated.
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UnmapWebDrive);
        }

        #region External dependencies (mockable)

        public virtual object Registry_GetValue(string keyPath, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyPath, valueName, defaultValue);
        }

        public virtual void Registry_DeleteHkcuSubkey(string keyRelativePath)
        {
            Registry.CurrentUser.DeleteSubKey(keyRelativePath, false/*do not throw exception*/);
        }

        #endregion External dependencies (mockable)
    }
}
