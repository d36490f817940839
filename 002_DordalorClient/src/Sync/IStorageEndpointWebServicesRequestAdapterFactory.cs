/*
 * An initializable factory that builds a request adapter from an endpoint, HTTP method, URL, token
 * and an optional timeout.
 */
using System;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    public interface IStorageEndpointWebServicesRequestAdapterFactory : IInitializable
    {
        IStorageEndpointWebServicesRequestAdapter CreateRequest(StorageEndpoint storageEndpoint, string method, string url, string token,
            TimeSpan? timeout = null);
    }
}
