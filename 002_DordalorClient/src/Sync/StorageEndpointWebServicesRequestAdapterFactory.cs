/*
 * Builds storage endpoint request adapters on demand. Each one gets the service locator captured
 * at initialization, plus the caller's endpoint, method, url, token and optional timeout.
 */
using System;

namespace Dordalor.Client.Sync {
	public class StorageEndpointWebServicesRequestAdapterFactory : IStorageEndpointWebServicesRequestAdapterFactory,
		Startup.IInitializable {
		private ServiceLocator serviceLocator;

		public void Initialize(ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;
		}

		/// <summary>
		/// Initialize must run first; until then serviceLocator is null and is passed on to the
		/// adapter as null.
		/// </summary>
		public IStorageEndpointWebServicesRequestAdapter CreateRequest(StorageEndpoint storageEndpoint, string method, string url, string token, TimeSpan? timeout = null)
		{
			return new StorageEndpointWebServicesRequestAdapter(serviceLocator, storageEndpoint, method, url, token, timeout);
		}
	}
}
