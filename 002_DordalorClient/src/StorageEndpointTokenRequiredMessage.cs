/*
 * Immutable message saying a storage endpoint needs a token, with flags for whether the request is
 * mandatory (default true) and user-initiated (default false).
 */
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
	public class StorageEndpointTokenRequiredMessage
	{
		public StorageEndpointTokenRequiredMessage(StorageEndpoint storageEndpoint, bool mandatory = true, bool isUserRequest = false)
		{
			StorageEndpoint = storageEndpoint;
			IsUserRequest = isUserRequest;
			Mandatory = mandatory;
		}

		public StorageEndpoint StorageEndpoint { get; }

		public bool IsUserRequest { get; }

		public bool Mandatory { get; }

		public override bool Equals(object obj)
		{
			var other = obj as StorageEndpointTokenRequiredMessage;
			// StorageEndpoint.Equals is called on this instance's endpoint, so it must be
			// non-null.
			return
				other != null &&
				StorageEndpoint.Equals(other.StorageEndpoint) &&
				IsUserRequest == other.IsUserRequest &&
				Mandatory == other.Mandatory;
		}

		public override int GetHashCode()
		{
			// Only the endpoint is hashed; messages differing just in the flags share a hash but
			// compare unequal.
			return StorageEndpoint.GetHashCode();
		}
	}
}
