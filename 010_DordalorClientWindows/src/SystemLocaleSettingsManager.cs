/*
 * Tracks the user's locale and reports changes. After Start, it listens to system settings
 * notifications and reacts only to user changes in the intl area. It then refreshes or replaces
 * its culture and raises SettingsChanged with a read-only copy. The manager owns the settings
 * source and disposes it.
 */
using System;
using System.Globalization;
using log4net;
using Dordalor.Client.Events;
using Dordalor.Client.Startup;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows
{
	public sealed class SystemLocaleSettingsChangedEventArgs : EventArgs
	{
		private readonly CultureInfo culture;

		public SystemLocaleSettingsChangedEventArgs(CultureInfo culture)
		{
			this.culture = culture;
		}

		public CultureInfo Culture
		{
			get { return culture; }
		}
	}

	public sealed class SystemLocaleSettingsManager : IStartable, IDisposable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof (SystemLocaleSettingsManager));

		private readonly SystemSettingsManager ssm;
		private CultureInfo culture;

		public SystemLocaleSettingsManager(SystemSettingsManager ssm)
		{
			if (ssm == null)
			{
				throw new ArgumentNullException("ssm");
			}
			this.ssm = ssm;
		}

		public void Dispose()
		{
			ssm.Dispose();
		}

		public void Start()
		{
			var currentCulture = CultureInfo.DefaultThreadCurrentCulture ?? CultureInfo.CurrentCulture;
			// Passing true honours the user's overrides of the regional defaults, so formats match
			// what the user set.
			culture = new CultureInfo(currentCulture.Name, true);
			ssm.SettingsChanged += OnSystemSettingsChanged;
		}

		private void OnSystemSettingsChanged(object sender, SystemSettingsChangedEventArgs e)
		{
			// Only user setting changes in the "intl" area are treated as locale changes.
			if (e.PolicyType != SystemSettingsPolicyType.User || e.Area != "intl")
			{
				// Ignore the change
				return;
			}
			// locale setting could have changed
			string localeName = null;
			try
			{
				localeName = NativeMethods.GetUserDefaultLocaleName();
			}
			catch (Win32Exception ex)
			{
				// Falls back to the culture the process already uses, so the handler still
				// completes and raises the event.
				localeName = (CultureInfo.DefaultThreadCurrentCulture ?? CultureInfo.CurrentCulture).Name;
				log.ErrorFormat("Can not get the user's default locale name. Locale {0} will be used.", localeName, ex);
			}

			if (culture.Name != localeName)
			{
				culture = new CultureInfo(localeName, true);
			}
			else
			{
				// An unchanged locale name means only user overrides, such as formats, changed.
				// Clearing the cached data makes the existing object reread them.
				culture.ClearCachedData();
			}
			log.DebugFormat(CultureInfo.InvariantCulture, "System culture settings changed [Locale Name={0}]", localeName);

			if (SettingsChanged != null)
			{
				// Handlers get a read-only culture, so they cannot alter the instance this manager
				// keeps and compares against on later changes.
				SettingsChanged(this, new SystemLocaleSettingsChangedEventArgs(CultureInfo.ReadOnly(culture)));
			}
		}

		public event EventHandler<SystemLocaleSettingsChangedEventArgs> SettingsChanged;
	}
}
