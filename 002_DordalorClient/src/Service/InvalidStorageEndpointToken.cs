using System;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// The storage endpoint refused its token: the service-layer form of
    /// StorageEndpointWebServicesClient.InvalidStorageEndpointToken, into which the UI's share-link
    /// call (009 Module) rewraps it and which ThriftSyncClient throws for the service's refusal.
    /// </summary>
    public class InvalidStorageEndpointToken : Exception
    {
        public InvalidStorageEndpointToken(string message) : base(message)
        {
        }

        public InvalidStorageEndpointToken(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
