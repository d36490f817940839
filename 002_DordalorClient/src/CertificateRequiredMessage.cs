using Dordalor.Client.Certificates;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
	/// <summary>
	/// Requests a certificate for an endpoint, optionally scoped to a sync point.
	/// </summary>
	public class CertificateRequiredMessage
	{
		private readonly StorageEndpoint storageEndpoint;
		private readonly SyncPoint syncPoint;
		private readonly UserNotificationMode userNotificationMode;

		/// <summary>
		/// Notification mode defaults to Once when not given.
		/// </summary>
		public CertificateRequiredMessage(StorageEndpoint storageEndpoint, SyncPoint syncPoint, UserNotificationMode userNotificationMode = UserNotificationMode.Once)
		{
			this.storageEndpoint = storageEndpoint;
			this.userNotificationMode = userNotificationMode;
			this.syncPoint = syncPoint;
		}

		public StorageEndpoint StorageEndpoint
		{
			get
			{
				return storageEndpoint;
			}
		}

		public SyncPoint SyncPoint
		{
			get
			{
				return syncPoint;
			}
		}

		/// <summary>
		/// Specifies whether the user has already been interactively notified of the problem. Should the implementor
		/// wish to repeatedly notify the user of a required certificate that blocks communication the user's experience
		/// may be significantly improved by waiting until the next time the user uses Dordalor before repeatedly
		/// notify that a certificate is required.
		/// </summary>
		public UserNotificationMode UserNotificationMode
		{
			get
			{
				return userNotificationMode;
			}
		}

		public override bool Equals(object obj)
		{
			var other = obj as CertificateRequiredMessage;
			// Endpoint and sync point are compared with ==, which is reference equality unless
			// their types overload it.
			return other != null
				&& storageEndpoint == other.storageEndpoint
				&& syncPoint == other.syncPoint
				&& userNotificationMode == other.userNotificationMode;
		}

		public override int GetHashCode()
		{
			// The sync point may be null and then contributes zero, but a null endpoint throws.
			return this.storageEndpoint.GetHashCode() ^ (this.syncPoint != null ? this.syncPoint.GetHashCode() : 0) ^ userNotificationMode.GetHashCode();
		}
	}
}
