namespace Dordalor.Client.Windows
{
    using slf = Dordalor.Client.Upgrade.UpgradeFromNestedSyncpoints;

    /// <summary> Upgrades all nested syncpoints for Dordalor.Client.Windows. Removes any reference to AllowNestedSyncpoints.</summary>
    public class UpgradeFromNestedSyncpoints : slf
    {
        /// <summary>
        /// Registry value name deleted during upgrade; it must match the name the settings store
        /// used, or the obsolete value stays behind.
        /// </summary>
        private const string AllowNestedSyncpointsName = "AllowNestedSyncpoints";

        /// <summary>
        /// Only registry-backed settings hold this value; other settings types are left untouched.
        /// </summary>
        protected override void CleanUpAllowNestedSyncpoints() => serviceLocator.Settings.RegistrySettings.IfIs<RegistrySettings>(
            registrySettings => registrySettings.Registry_DeleteValue(
                "Software\\Dordalor\\1.0", AllowNestedSyncpointsName));
    }
}
