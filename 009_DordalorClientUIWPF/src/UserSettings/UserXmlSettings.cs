/*
 * Persists per-user application settings through the generated Settings.Default store, and each
 * setter saves to disk right after writing. Complex settings are kept as JSON strings and
 * deserialized again on every read. The constructor reads several properties to force the user
 * config to load, so a corrupt file throws a ConfigurationException there. Recovery then copies
 * user.config from the newest sibling version folder, or deletes the corrupt file and kills the
 * process when the exception named no file. A SettingChanging handler logs each change with its
 * old and new value.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.AccessControl;
using log4net;
using Dordalor.Client.UserSettings;
using Newtonsoft.Json;
using Dordalor.Client.UI.WPF.Properties;
using System.IO;
using System.Diagnostics;
using System.Collections;

namespace Dordalor.Client.UI.WPF.UserSettings
{
    public class UserXmlSettings : IUserSettings
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UserXmlSettings));
        private string userConfigPath;
        private readonly string USER_CONFIG_FILENAME = "user.config";

        public UserXmlSettings()
        {
            try
            {
                // The path is stored before any property is read, so the catch block can still use
                // it when the exception carries no file name.
                userConfigPath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
                // These discarded reads make Settings.Default load the user config now, so any
                // corruption throws inside this try and not at some later point.
                _ = WasSyncDriveEnabledOnPreviousRun;
                _ = TutorialShown;
                _ = ApplicationVersion;
                _ = OverridenRegistryItemSyncIssues;
                
                // The change logger is attached only when loading succeeded, so after a recovery
                // changes are not logged.
                Settings.Default.SettingChanging += Default_SettingChanging;
            }
            catch (ConfigurationException ex)
            {
                log.Error($"Exception occured while loading user config, application will try to recover. Exception: {ex}");

                // With no file name, the path from OpenExeConfiguration is repaired and the
                // process is killed. Otherwise the file named by the exception is repaired and the
                // process keeps running.
                if (string.IsNullOrEmpty(ex.Filename))
                {
                    TryRecoveringUserConfig(userConfigPath, true);
                }
                else
                {
                    TryRecoveringUserConfig(ex.Filename, false);
                }
            }
        }

        public bool WasSyncDriveEnabledOnPreviousRun
        {
            get { return Settings.Default.WasSyncDriveEnabledOnPreviousRun; }
            set
            {
                Settings.Default.WasSyncDriveEnabledOnPreviousRun = value;
                Save();
            }
        }

        public IList<OverridenRegistryItemSyncIssue> OverridenRegistryItemSyncIssues
        {
            // Each read builds a new list, so changes to the returned list are not stored until it
            // is assigned back.
            get { return DeserializeSettings<List<OverridenRegistryItemSyncIssue>>(Settings.Default.OverridenRegistryItemSyncIssues); }
            set
            {
                // Null values, and values that fail JSON serialization, are ignored. The stored
                // JSON is left unchanged and nothing is saved.
                if (value != null && IsSerializable(value))
                {
                    Settings.Default.OverridenRegistryItemSyncIssues = JsonConvert.SerializeObject(value);
                    Save();
                }
            }
        }

        public ManageFoldersSettings ManageFoldersSettings
        {
            get { return DeserializeSettings<ManageFoldersSettings>(Settings.Default.ManageFoldersSettings); }
            set
            {
                if (value != null && IsSerializable(value))
                {
                    Settings.Default.ManageFoldersSettings = JsonConvert.SerializeObject(value);
                    Save();
                }
            }
        }

        public SyncStatusSettings SyncStatusSettings
        {
            get
            {
                return DeserializeSettings<SyncStatusSettings>(Settings.Default.SyncStatusSettings);
            }
            set
            {
                if (value != null && IsSerializable(value))
                {
                    Settings.Default.SyncStatusSettings = JsonConvert.SerializeObject(value);
                    Save();
                }
            }
        }

        public string ApplicationVersion
        {
            get { return Settings.Default.ApplicationVersion; }
            set
            {
                Settings.Default.ApplicationVersion = value;
                Save();
            }
        }
        public bool HideDownloadNotification
        {
            get { return Settings.Default.HideDownloadNotification; }
            set
            {
                Settings.Default.HideDownloadNotification = value;
                Save();
            }
        }
        public bool SecurityOnForSharedLinks
        {
            get { return Settings.Default.SecurityOnForSharedLinks; }
            set
            {
                Settings.Default.SecurityOnForSharedLinks = value;
                Save();
            }
        }
        public bool TutorialShown
        {
            get { return Settings.Default.TutorialShown; }
            set
            {
                Settings.Default.TutorialShown = value;
                Save();
            }
        }

        public bool TryGetApplicationVersion(out Version applicationVersion)
        {
            return Version.TryParse(Settings.Default.ApplicationVersion, out applicationVersion);
        }

        public bool TryGetPreviousApplicationVersion(out Version previousApplicationVersion)
        {
            // GetPreviousVersion returns the value stored by the previous application version. A
            // non-string result becomes null through the cast, and Version.TryParse then returns
            // false.
            return Version.TryParse(Settings.Default.GetPreviousVersion("ApplicationVersion") as string, out previousApplicationVersion);
        }

        public void Save()
        {
            Settings.Default.Save();
        }

        public void Reset()
        {
            Settings.Default.Reset();
        }

        public void Reload()
        {
            Settings.Default.Reload();
        }

        public void Upgrade()
        {
            // Copies setting values from the previous application version's store into the current
            // one.
            Settings.Default.Upgrade();
        }

        private void Default_SettingChanging(object sender, SettingChangingEventArgs e)
        {
            // Only defined settings are indexed. An unknown name logs an empty string as the old
            // value.
            var currentSetting = Settings.Default.Properties.Cast<SettingsProperty>().Any(prop => prop.Name == e.SettingName) ? Settings.Default[e.SettingName] : string.Empty;
            log.Debug($"User setting {e.SettingName} changing from: {currentSetting} to: {e.NewValue}");
        }

        private void TryRecoveringUserConfig(string userConfigPath, bool killProcess)
        {
            var corruptedSettingsParentFolder = Directory.GetParent(userConfigPath);
            var validConfigFolders = Directory.GetParent(corruptedSettingsParentFolder.FullName).GetDirectories().Where(x => x.Name != corruptedSettingsParentFolder.Name);

            if (validConfigFolders.Any())
            {
                // Only the most recently created sibling folder is searched. If it has no
                // user.config, the corrupt file is deleted.
                var foundUserConfig = validConfigFolders.OrderByDescending(x => x.CreationTimeUtc).First().GetFiles().FirstOrDefault(x => x.Name == USER_CONFIG_FILENAME);
                if (foundUserConfig != null)
                {
                    // Passing true overwrites the corrupt file in place.
                    File.Copy(foundUserConfig.FullName, userConfigPath, true);
                    log.Info($"Recovering with user.config from previous version {foundUserConfig.FullName}");
                    return;
                }
            }

            log.Info($"Previous verison of Dordalor was not found. Deleting the corrupted user.config.");
            File.Delete(userConfigPath);

            if (killProcess)
            {
                log.Info($"Dordalor process was stopped as it was hanging, please restart the application.");
                // Kill ends the process at once, with no normal shutdown.
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Returns true when serialization yields a non-null string. A JsonSerializationException
        /// is logged and gives false, while other exceptions are passed to the caller.
        /// </summary>
        private bool IsSerializable(object value)
        {
            try
            {
                if (JsonConvert.SerializeObject(value) != null)
                {
                    return true;
                }
            }
            catch (JsonSerializationException ex)
            {
                log.Error($"Serialization exception occured for {value.GetType().FullName}. Exception: {ex}");
            }
            return false;
        }

        private T DeserializeSettings<T>(string json) where T : new()
        {
            var result = JsonConvert.DeserializeObject<T>(json);
            // When the JSON yields no object, for example the literal null, a new default T is
            // returned instead, so getters never hand back null.
            return (result != null) ? result : new T();
        }
    }
}
