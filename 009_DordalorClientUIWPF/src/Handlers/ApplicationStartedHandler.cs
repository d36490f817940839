/*
 * Startup handler that needs Initialize to store the UILocator first. On start it migrates user
 * settings after an upgrade, then decides whether to move local sync points into the sync drive.
 * It records whether the drive was enabled and saves the settings on every run.
 */
using Dordalor.Client.Events;
using log4net;
using System;
using System.Reflection;
namespace Dordalor.Client.UI.WPF.Handlers
{
	public class ApplicationStartedHandler : IApplicationStartedHandler, IUIInitializable
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Previous-version threshold: an upgrade from this version or later skips the sync point
		/// move, unless the drive was off on the last run.
		/// </summary>
		private static readonly Version minPreviousApplicationVersion = new Version(6, 3, 0);

		private UILocator uILocator;

		public void Initialize(UILocator uILocator)
		{
			this.uILocator = uILocator;
		}

		public void HandleApplicationStarted(ClientStartedMessage clientStartedMessage)
		{
			MigrateUserSettingsToRegistry(clientStartedMessage);
			ShowConvertToSyncDriveDialog(clientStartedMessage);
		}

		/// <summary>
		/// Checks for sync points that can be moved to the sync drive after an upgrade of the sync drive based client.
		/// </summary>
		/// <param name="clientStartedMessage">Client started message.</param>
		internal void ShowConvertToSyncDriveDialog(ClientStartedMessage clientStartedMessage)
		{
			if (!this.uILocator.IsDriveEnabled)
			{
				// sync drive is not enabled - nothing to convert
				this.uILocator.UserSettings.WasSyncDriveEnabledOnPreviousRun = false;
			}
			else
			{
				this.uILocator.UserSettings.TryGetPreviousApplicationVersion(out Version previousApplicationVersion);
				// False when no previous version is stored. For example, a previous version of
				// 6.2.0 gives false, and 6.3.0 or later gives true.
				bool doSyncPointsConvert = (previousApplicationVersion != null) && (previousApplicationVersion >= minPreviousApplicationVersion);

				log.Info(String.Format("Intelligent notifications: Is upgrade: {0}; Convert syncpoints shown: {1}", clientStartedMessage.IsUpgrade, doSyncPointsConvert));

				// The move runs after an upgrade from an older or unknown version, or whenever the
				// drive was off on the last run. An upgrade from 6.2.0 moves; an upgrade from
				// 6.4.0 with the flag true does not.
				if ((clientStartedMessage.IsUpgrade && !doSyncPointsConvert) || this.uILocator.UserSettings.WasSyncDriveEnabledOnPreviousRun == false)
				{
					log.Info(String.Format("Intelligent notifications: checking for sync points that can be converted from 'custom' to 'sync drive'. Is upgrade: {0}. Was sync drive enabled on previous run: {1}.", clientStartedMessage.IsUpgrade, this.uILocator.UserSettings.WasSyncDriveEnabledOnPreviousRun));
					this.uILocator.MoveLocalSyncPointsToSyncDrive(true);
				}

				this.uILocator.UserSettings.WasSyncDriveEnabledOnPreviousRun = true;
			}
			// Save properties
			this.uILocator.UserSettings.Save();
		}

		internal void MigrateUserSettingsToRegistry(ClientStartedMessage clientStartedMessage)
		{
			if (clientStartedMessage.IsUpgrade)
			{
				try
				{
					// Only upgrades migrate, and a failure is logged and swallowed, so the sync
					// drive check still runs.
					this.uILocator.XmlToRegistryMigrator.MigrateUserSettings();
				}
				catch (Exception e)
				{
					log.Error("Upgrading user settings to registry settings failed.", e);
				}
			}
		}
	}
}
