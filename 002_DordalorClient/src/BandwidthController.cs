using log4net;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using System;
using System.Text;
using Dordalor.Client.Sync;
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
	/// <summary>
	/// This class controls upload and download bandwidth
	/// This class is designed to be a singleton therefore do not create more than one instance.
	/// </summary>
	public class BandwidthController : IBandwidthController, IInitializable
	{
		#region Private constants

		/// <summary>
		/// Converts megabits per second to bytes per second: 1 Mbps is 1048576 / 8 = 131072 bytes
		/// per second.
		/// </summary>
		protected const double MEGABITS_2_BYTES = 1048576d / 8;

		#endregion

		#region Private fields

		protected static ILog log = LogManager.GetLogger(typeof(BandwidthController));

		// debug purposes
		private static double lastUsedDownloadBytesPerSecond = 0;
		/// <summary>
		/// Static, so these last values are shared by every instance and only drive the debug log
		/// when the limit changes.
		/// </summary>
		private static double lastUsedUploadBytesPerSecond = 0;

		#endregion

		#region Private properties

		private ISession session;
		protected ISettings settings;
		protected ServiceLocator serviceLocator;
		protected bool isPolicyLoaded = false;

		#endregion

		#region Public interface IInitializable

		public void Initialize(ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;

			this.session = serviceLocator.Sync.Session;
			this.settings = serviceLocator.Settings;

			// The policy is read only on the first update; later policy changes are ignored once
			// isPolicyLoaded is set.
			serviceLocator.Events.CompanyPolicyUpdated
				.SubscribeOnce(
					serviceLocator.Threading.CreateNewFiber.Invoke(this),
					// if smth wrong, blow here
					_ =>
					{
						// Guards against a second run on the same fiber.
						if (this.isPolicyLoaded)
						{
							return;
						}

						StringBuilder sb = new StringBuilder();
						var policy = this.session.CompanyPolicy;

						if (policy.BandwidthRestrictionUploadPolicy == BandwidthRestrictionUploadPolicy.Enabled ||
							policy.BandwidthRestrictionDownloadPolicy == BandwidthRestrictionDownloadPolicy.Enabled)
						{
							sb.AppendLine("Bandwidth restrictions policy loaded:");
						}

						if (policy.BandwidthRestrictionDownloadPolicy == BandwidthRestrictionDownloadPolicy.Enabled)
						{
							sb.AppendLine(String.Format("\tDownload bandwidth: {0}mbps", policy.BandwidthRestrictionDownloadSize));
						}

						if (policy.BandwidthRestrictionUploadPolicy == BandwidthRestrictionUploadPolicy.Enabled)
						{
							sb.Append(String.Format("\tUpload bandwidth: {0}mbps", policy.BandwidthRestrictionUploadSize));
						}

						// When neither restriction is enabled the text stays empty and nothing is
						// logged.
						var bandwidthLog = sb.ToString();

						if (!String.IsNullOrEmpty(bandwidthLog))
						{
							BandwidthController.log.Info(bandwidthLog);
						}

						// Set last so the getters apply policy only after it has been read.
						this.isPolicyLoaded = true;
					});
		}

		#endregion

		#region Public interface IBandwidthController

		/// <summary>
		/// Returns the user's download limit lowered to the admin cap; until the policy loads, the
		/// user setting is returned unchanged.
		/// </summary>
		public double DownloadBytesPerSecond
		{
			get
			{
				double newBandwidth = this.settings.DownloadBytesPerSecond;

				if (this.isPolicyLoaded)
				{
					var policy = serviceLocator.Sync.Session.CompanyPolicy;

					// Admin bandwidth restrictions policy has a priority on user preset
					if (policy.BandwidthRestrictionDownloadPolicy == BandwidthRestrictionDownloadPolicy.Enabled)
					{
						// for both Infinity means no restrictions
						double policySize = Double.IsPositiveInfinity(policy.BandwidthRestrictionDownloadSize) ? Double.PositiveInfinity : policy.BandwidthRestrictionDownloadSize * MEGABITS_2_BYTES;

						// Only lowers the limit, so a policy higher than the user setting leaves
						// the user setting in place; 10 Mbps caps at 1310720 bytes per second.
						if (newBandwidth > policySize)
						{
							// admin restrictions policy overwrites user preset
							newBandwidth = policySize;
						}
					} else
						if (newBandwidth > this.DownloadBytesPerSecondPresetByAdmin)
						{
							// The built-in preset applies only when the policy restriction is
							// disabled, not on top of it.
							newBandwidth = this.DownloadBytesPerSecondPresetByAdmin;
						}
				} 

				// Debug purpose:
				if (lastUsedDownloadBytesPerSecond != newBandwidth)
				{
					lastUsedDownloadBytesPerSecond = newBandwidth;
					log.DebugFormat("new DownloadBytesPerSecond is {0} ({1} mbps)", newBandwidth, newBandwidth / MEGABITS_2_BYTES);
				}

				return newBandwidth;
			}
		}

		/// <summary>
		/// Same rules as DownloadBytesPerSecond, using the upload setting and policy.
		/// </summary>
		public double UploadBytesPerSecond
		{
			get
			{
				double newBandwidth = this.settings.UploadBytesPerSecond;

				if (this.isPolicyLoaded)
				{
					var policy = serviceLocator.Sync.Session.CompanyPolicy;

					// Admin bandwidth restrictions policy has a priority on user preset
					if (policy.BandwidthRestrictionUploadPolicy == BandwidthRestrictionUploadPolicy.Enabled)
					{
						// for both Infinity means no restrictions
						double policySize = Double.IsPositiveInfinity(policy.BandwidthRestrictionUploadSize) ? Double.PositiveInfinity : policy.BandwidthRestrictionUploadSize * MEGABITS_2_BYTES;

						// For example, a 2 Mbps policy caps the upload at 262144 bytes per second.
						if (newBandwidth > policySize)
						{
							// admin restrictions policy overwrites user preset
							newBandwidth = policySize;
						}
					} else
						if (newBandwidth > this.UploadBytesPerSecondPresetByAdmin)
						{
							newBandwidth = this.UploadBytesPerSecondPresetByAdmin;
						}
				} 

				// Debug purpose:
				if (lastUsedUploadBytesPerSecond != newBandwidth)
				{
					lastUsedUploadBytesPerSecond = newBandwidth;
					log.DebugFormat("new UploadBytesPerSecond is {0} ({1} mbps)", newBandwidth, newBandwidth / MEGABITS_2_BYTES);
				}

				return newBandwidth;
			}
		}

		#endregion

		#region Protected  interface

		/// <summary>
		/// It should be overriden in certain app version to change the values.
		/// </summary>
		protected virtual double DownloadBytesPerSecondPresetByAdmin
		{
			// Infinity means no cap, so the comparison above never lowers the value.
			get { return Double.PositiveInfinity; }
		}

		/// <summary>
		/// It should be overriden in certain app version to change the values.
		/// </summary>
		protected virtual double UploadBytesPerSecondPresetByAdmin
		{
			get { return Double.PositiveInfinity; }
		}

		#endregion
	}
}
