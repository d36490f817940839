// The user settings store that UserSettings/UserXmlSettings reads and writes (the designer class
// of the project's Settings.settings, in its plain form): per-user scoped values kept in
// user.config by the standard settings provider.
using System.Configuration;

namespace Dordalor.Client.UI.WPF.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool WasSyncDriveEnabledOnPreviousRun
        {
            get { return (bool)this[nameof(WasSyncDriveEnabledOnPreviousRun)]; }
            set { this[nameof(WasSyncDriveEnabledOnPreviousRun)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OverridenRegistryItemSyncIssues
        {
            get { return (string)this[nameof(OverridenRegistryItemSyncIssues)]; }
            set { this[nameof(OverridenRegistryItemSyncIssues)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ManageFoldersSettings
        {
            get { return (string)this[nameof(ManageFoldersSettings)]; }
            set { this[nameof(ManageFoldersSettings)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SyncStatusSettings
        {
            get { return (string)this[nameof(SyncStatusSettings)]; }
            set { this[nameof(SyncStatusSettings)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ApplicationVersion
        {
            get { return (string)this[nameof(ApplicationVersion)]; }
            set { this[nameof(ApplicationVersion)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool HideDownloadNotification
        {
            get { return (bool)this[nameof(HideDownloadNotification)]; }
            set { this[nameof(HideDownloadNotification)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SecurityOnForSharedLinks
        {
            get { return (bool)this[nameof(SecurityOnForSharedLinks)]; }
            set { this[nameof(SecurityOnForSharedLinks)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool TutorialShown
        {
            get { return (bool)this[nameof(TutorialShown)]; }
            set { this[nameof(TutorialShown)] = value; }
        }
    }
}
