/*
 * Exception whose message reports that a request for a given storage endpoint timed out, keeping
 * that endpoint's Guid.
 */
using System;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    public class GettingStorageEndpointTimeoutException : Exception
    {
        public GettingStorageEndpointTimeoutException(Guid storageEndpointId)
            : base(string.Format("Getting storage endpoint {0} request timed out.", storageEndpointId))
        {
            StorageEndpointId = storageEndpointId;
        }

        /// <summary>
        /// Same Guid that is formatted into the exception message.
        /// </summary>
        public Guid StorageEndpointId { get; }
    }
}
