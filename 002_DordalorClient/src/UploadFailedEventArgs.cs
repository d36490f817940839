/*
 * Immutable event data for a failed upload, holding the quota, storage endpoint, sync point and
 * failure reason. Each value is set once by the constructor and exposed read-only. Equality is not
 * overridden, so two instances with identical values are unequal under Equals.
 */
namespace Dordalor.Client
{
	public class UploadFailedEventArgs
	{
		private readonly Dordalor.Client.Sync.Quota quota;
		private readonly Dordalor.Client.Sync.StorageEndpoint storageEndpoint;
		private readonly Dordalor.Client.Sync.SyncPoint syncPoint;
		/// <summary>
		/// The reason is stored as given, and the constructor does not check it against the quota
		/// or endpoint.
		/// </summary>
		private readonly UploadFailureReason uploadFailureReason;

		public UploadFailedEventArgs(Dordalor.Client.Sync.Quota quota, Dordalor.Client.Sync.StorageEndpoint storageEndpoint, Dordalor.Client.Sync.SyncPoint syncPoint, UploadFailureReason uploadFailureReason)
		{
			this.quota = quota;
			this.storageEndpoint = storageEndpoint;
			this.syncPoint = syncPoint;
			this.uploadFailureReason = uploadFailureReason;
		}

		public Dordalor.Client.Sync.Quota Quota
		{
			get
			{
				return quota;
			}
		}

		public Dordalor.Client.Sync.StorageEndpoint StorageEndpoint
		{
			get
			{
				return storageEndpoint;
			}
		}

		public Dordalor.Client.Sync.SyncPoint SyncPoint
		{
			get
			{
				return syncPoint;
			}
		}

		public UploadFailureReason UploadFailureReason
		{
			get
			{
				return uploadFailureReason;
			}
		}
	}
}
