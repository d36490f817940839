/*
 * Fetches an update-info XML document from the configured update URL and acts on it. Initialize
 * does nothing when UpdateUrl is null. Otherwise it creates a fiber, starts a daily check after
 * the first CompanyPolicyUpdated event, and runs a forced check on every UpgradeRequiredMessage.
 * Each check runs in a fixed order. First comes a banned-build entry for this platform, then a
 * "toolow" minimum version, then the "lastsupported" and "newest" versions weighed against the
 * company's auto-update policy, ending in an UpdateAvailable publication. Every termination goes
 * through the settable KillAction.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml;

using log4net;

using Retlang.Fibers;

using Dordalor.Client.Rest;
using Dordalor.Client.Startup;

namespace Dordalor.Client
{
	public class UpdateChecker : IUpdateChecker, IInitializable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(UpdateChecker));

		private static readonly TimeSpan CHECK_INTERVAL = TimeSpan.FromDays(1);

		private const string HTTPS_URL_PREFIX = "https://";
		private const string HTTP_URL_PREFIX = "http://";
		private const string BANNEDCLIENT_ELEMENT = "bannedClient";
		private const string BUILDID_ATTRIBUTE = "buildId";
		private const string URL_ATTRIBUTE = "url";
		private const string KILL_ATTRIBUTE = "kill";
		/// <summary>
		/// The prefix is joined with PlatformTagName, giving for example "version_windows".
		/// </summary>
		private const string VERSION_ELEMENT = "version_";
		private const string TOOLOW_ATTRIBUTE = "toolow";
		private const string TOOLOWURL_ATTRIBUTE = "toolowUrl";
		private const string LASTSUPPORTTED_ATTRIBUTE = "lastsupported";
		private const string LASTSUPPORTTEDURL_ATTRIBUTE = "lastsupportedUrl";
		private const string NEWEST_ATTRIBUTE = "newest";
		private const string NEWESTURL_ATTRIBUTE = "newestUrl";

		protected ServiceLocator serviceLocator;
		private IFiber fiber;

		public UpdateChecker()
		{
			// The default action waits 0.25 s through the locator's sleeper, then kills the
			// current process. It reads serviceLocator only when invoked, so it relies on
			// Initialize having set it.
			this.KillAction = () =>
			{
				this.serviceLocator.Threading.Sleeper.Sleep(TimeSpan.FromSeconds(.25));
				Process.GetCurrentProcess().Kill();
			};
		}

		public void Initialize(ServiceLocator serviceLocator)
		{
			// When UpdateUrl is null, serviceLocator and fiber stay unset, and no check is ever
			// scheduled.
			if (serviceLocator.ServerUrls.UpdateUrl != null)
			{
				this.serviceLocator = serviceLocator;
				this.fiber = serviceLocator.Threading.CreateNewFiber(this);
				// SubscribeOnce means only the first policy update starts the schedule, and
				// TimeSpan.Zero runs the first check at once. Waiting for this event puts the
				// first check after a company policy arrives, which CheckForUpdates reads.
				this.serviceLocator.Events.CompanyPolicyUpdated.SubscribeOnce(
					this.fiber, x => this.fiber.ScheduleOnInterval(() => this.CheckForUpdates(), TimeSpan.Zero, CHECK_INTERVAL));

				// A check triggered this way passes true, so the company policy is ignored and an
				// update is offered.
				this.serviceLocator.Events.UpgradeRequiredMessage.Subscribe(this.fiber, _ => this.CheckForUpdates(true));
			}
		}

		/// <summary>
		/// Overriding this changes both the bannedClient child element and the version element that
		/// are looked up.
		/// </summary>
		protected virtual string PlatformTagName
		{
			get { return "windows"; }
		}

		internal Action KillAction { get; set; }

		public void CheckForUpdates()
		{
			this.CheckForUpdates(false);
		}
		public void CheckForUpdates(bool forceClientUpgrade)
		{
			log.InfoFormat("Checking for updates from server. Current app version: {0}", serviceLocator.Application.Version);

			XmlDocument xmlDocument;
			// Any load or parse failure is logged and this check is abandoned. The interval
			// schedule tries again the next day.
			try
			{
				xmlDocument = XmlDocumentSecureLoader.LoadFromFile(this.serviceLocator.ServerUrls.UpdateUrl, false);
			}
			catch (Exception e)
			{
				log.ErrorFormat("Failed to load update info document from {0}. Caught exception saying {1}", this.serviceLocator.ServerUrls.UpdateUrl, e.Message);
				return;
			}

			// Check for blockers

			foreach (XmlNode bannedClient in xmlDocument.GetElementsByTagName(BANNEDCLIENT_ELEMENT))
			{
				XmlAttribute buildIdAttribute = bannedClient.Attributes[BUILDID_ATTRIBUTE];
				if (buildIdAttribute != null && buildIdAttribute.Value == serviceLocator.Application.BuildId)
				{
					XmlElement platformElement = bannedClient[this.PlatformTagName];
					if (platformElement != null)
					{
						XmlAttribute urlAttribute = platformElement.Attributes[URL_ATTRIBUTE];
						if (urlAttribute != null)
						{
							this.serviceLocator.Events.BrowseUrlRequested.Publish(urlAttribute.Value);
						}

						XmlAttribute kill = platformElement.Attributes[KILL_ATTRIBUTE];
						bool killBool;
						// The process is killed only when the attribute parses as true. Any text
						// Boolean.TryParse rejects is ignored.
						if (kill != null && Boolean.TryParse(kill.Value, out killBool))
						{
							if (killBool)
							{
								this.KillAction();
							}
						}
						return;
					}
				}
			}

			// Handle toolow
			XmlNode versionElement = xmlDocument.GetElementsByTagName(VERSION_ELEMENT + this.PlatformTagName).Cast<XmlNode>().FirstOrDefault();
			if (versionElement == null)
			{
				log.Warn("Did not find version element in update XML. Not checking for update.");
				return;
			}
			XmlAttribute toLowAttribute = versionElement.Attributes[TOOLOW_ATTRIBUTE];
			if (toLowAttribute != null)
			{
				Version toLow = new Version(toLowAttribute.Value);
				if (serviceLocator.Application.Version < toLow)
				{
					log.WarnFormat("The version of app is older than the toLow version provided by server: {0}. Clear the Dordalor.Cache folder and redownload Dordalor.", toLow);
					XmlAttribute toLowUrlAttribute = versionElement.Attributes[TOOLOWURL_ATTRIBUTE];
					if (toLowUrlAttribute != null)
					{
						this.serviceLocator.Events.BrowseUrlRequested.Publish(toLowUrlAttribute.Value);
					}
					KillAction();
					return;
				}
			}

			// handle update or dropdead
			string optionalParameter = null;

			Version latestVersion;
			XmlAttribute latestVersionAttribute = versionElement.Attributes[LASTSUPPORTTED_ATTRIBUTE];
			bool clientUpgradeRequired;
			// For example, app 2.0 with lastsupported 2.1 requires an upgrade. With lastsupported
			// 1.9, the upgrade is required only when the check is forced.
			if (latestVersionAttribute != null)
			{
				latestVersion = new Version(latestVersionAttribute.Value);
				clientUpgradeRequired = serviceLocator.Application.Version < latestVersion;
				if (clientUpgradeRequired)
				{
					log.WarnFormat("The update URL server requires upgrade to: {0}.", latestVersion);
				}
				else if(forceClientUpgrade)
				{
					clientUpgradeRequired = true;
					log.Warn("The client upgrade is required by the server.Forcing a client upgrade.");
				}
			}
			else
			{
				// Without lastsupported, no upgrade is ever required, even on a forced check, and
				// the reported version starts at 0.0.0.0.
				latestVersion = new Version(0, 0, 0, 0);
				clientUpgradeRequired = false;
			}

			XmlAttribute latestVersionUrlAttribute = versionElement.Attributes[LASTSUPPORTTEDURL_ATTRIBUTE];
			if (latestVersionUrlAttribute != null)
			{
				optionalParameter = latestVersionUrlAttribute.Value;
			}

			bool criticalOnly = false;
			bool isUpdateEnabled = true;
			// Forced checks skip the policy entirely. Otherwise a policy of None disables updates,
			// and CriticalOnly suppresses optional ones.
			if (!forceClientUpgrade)
			{
				ClientAutoUpdatePolicy policy = serviceLocator.Sync.Session.CompanyPolicy.ClientAutoUpdatePolicy;
				isUpdateEnabled = policy != ClientAutoUpdatePolicy.None;
				criticalOnly = policy == ClientAutoUpdatePolicy.CriticalOnly;
			}

			if (isUpdateEnabled)
			{
				// Starts as the lastsupported version, so a required upgrade with no newest
				// attribute reports that version.
				Version recommendedVersion = latestVersion;
				bool recommendedVersionAvailable = false;
				// if we see a newer optional version, then notify, but not force download
				XmlAttribute recommendedVersionAttribute = versionElement.Attributes[NEWEST_ATTRIBUTE];
				if (recommendedVersionAttribute != null)
				{
					// update if its can't dropdead, but can update (lastSupported < newest)
					recommendedVersion = new Version(recommendedVersionAttribute.Value);
					// Example: app 3.0 with newest 3.1 under CriticalOnly is not offered, but a
					// required upgrade still publishes. A forced check marks a version available
					// even when the app is already at or above newest.
					if ((serviceLocator.Application.Version < recommendedVersion && !criticalOnly) || forceClientUpgrade)
					{
						recommendedVersionAvailable = true;
					}
				}

				if (clientUpgradeRequired || recommendedVersionAvailable)
				{
					XmlAttribute recommendedVersionUrlAttribute = versionElement.Attributes[NEWESTURL_ATTRIBUTE];
		
					// The URL is null when newestUrl is missing. optionalParameter carries the
					// lastsupportedUrl value, if one was present.
					var update = new UpdateAvailable(
						recommendedVersion,
						recommendedVersionUrlAttribute != null ? recommendedVersionUrlAttribute.Value : null,
						clientUpgradeRequired,
						optionalParameter,
						forceClientUpgrade,
						xmlDocument);

					log.Info(String.Format("{0}. {1}. {2}{3}", recommendedVersionAvailable, latestVersion, Environment.NewLine, update));
					this.serviceLocator.UpdateAvailable.Publish(update);
				}
			}
		}
	}
}
