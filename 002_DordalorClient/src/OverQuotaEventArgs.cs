/*
 * Immutable event data holding a quota, the storage endpoint it applies to and the Over flag; the
 * constructor takes the flag second, between quota and endpoint, unlike the field order.
 */
using System;

namespace Dordalor.Client
{
	public class OverQuotaEventArgs
	{
		private readonly Dordalor.Client.Sync.Quota quota;
		private readonly Dordalor.Client.Sync.StorageEndpoint storageEndpoint;
		private readonly Boolean over;

		public OverQuotaEventArgs(Dordalor.Client.Sync.Quota quota, Boolean over, Dordalor.Client.Sync.StorageEndpoint storageEndpoint)
		{
			this.quota = quota;
			this.over = over;
			this.storageEndpoint = storageEndpoint;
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

		public Boolean Over
		{
			get
			{
				return over;
			}
		}
	}
}
