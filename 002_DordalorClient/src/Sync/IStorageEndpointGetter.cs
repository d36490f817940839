/*
 * A disposable holder of storage endpoints keyed by Guid, with members to refresh the set and
 * update one endpoint's authentication or certificate data.
 */
using System;
using System.Collections.Immutable;

namespace Dordalor.Client.Sync
{
    public interface IStorageEndpointGetter : IDisposable
    {
        /// <summary>
        /// Because the dictionary is immutable, a reader holds a snapshot that later updates cannot
        /// change in place.
        /// </summary>
        ImmutableDictionary<Guid, StorageEndpoint> StorageEndpoints { get; }
        void TryGetStorageEndpoints(bool force);
        void UpdateAuthenticationMethodState(Guid storageEndpointId, AuthenticationMethod authenticationMethod);
        StorageEndpoint UpdateCertificateInformation(Guid storageEndpointId, string certificateThumbprint);
    }
}
