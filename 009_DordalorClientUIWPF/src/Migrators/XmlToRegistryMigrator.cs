/*
 * Copies the hide-download-notification preference from the user settings into the UI settings
 * when no registry value for it exists yet. Initialize must run first, because it supplies the
 * locator that MigrateUserSettings reads both settings objects from.
 */
using Microsoft.Win32;
using log4net;

namespace Dordalor.Client.UI.WPF.Migrators
{
	public class XmlToRegistryMigrator : IXmlToRegistryMigrator, IUIInitializable
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(XmlToRegistryMigrator)); 
		UILocator uILocator;

		public void Initialize(UILocator uILocator)
		{
			this.uILocator = uILocator;
		}

		public void MigrateUserSettings()
		{
			string HIDE_DOWNLOAD_NOTIFICATION = "HideDownloadNotification";

			object hideDownloadNotificationForHKCU = Registry.CurrentUser.OpenSubKey(@"Software\Dordalor\1.0")?.GetValue("HideDownloadNotifications");
			object hideDownloadNotificationForHKLM = Registry.LocalMachine.OpenSubKey(@"Software\Dordalor\1.0")?.GetValue("HideDownloadNotifications");

			// A HideDownloadNotifications value in either the current-user or the local-machine
			// hive counts as already migrated, and it is left untouched.
			if (hideDownloadNotificationForHKCU == null && hideDownloadNotificationForHKLM == null)
			{
				bool hideDownloadNotificationFilter = uILocator.UserSettings.HideDownloadNotification;
				uILocator.UISettings.HideDownloadNotifications = hideDownloadNotificationFilter;
				log.Info(string.Format("User setting {0} migrated to OS registries. Value: {1}", HIDE_DOWNLOAD_NOTIFICATION, hideDownloadNotificationFilter));
			}
		}
	}
}
