/*
 * An enumerable collection of storage endpoints that also manages each endpoint's token and
 * cookie. Single-endpoint lookups follow the Try pattern, returning a bool with the endpoint as an
 * out value. A token can be set directly, or obtained through a password or a confirmation code. A
 * confirmation-code email can also be requested for a given sync point.
 */
using System;
using System.Collections.Generic;

namespace Dordalor.Client.Sync
{
    public interface IStorageEndpointSet : IEnumerable<StorageEndpoint>
    {
        void StartState();
        /// <summary>
        /// The forceUpdate flag asks for the lookup to happen at once rather than being left until
        /// later.
        /// </summary>
        void TryGetStorageEndpoints(int regionalOrchestrationLayerId, bool forceUpdate);
        bool TryGetStorageEndpoint(Guid storageEndpointId, out StorageEndpoint storageEndpoint);
        bool TryGetStorageEndpointWithTokenOrBlock(Guid storageEndpointId, out StorageEndpoint storageEndpoint);
        string GetStorageEndpointToken(Guid storageEndpointId);
        void SetStorageEndpointToken(Guid storageEndpointId, string storageEndpointToken);
        void SendExternalUserConfirmationCodeEmail(Guid storageEndpointId, SyncPointId syncPointId);
        void ObtainAndSetTokenViaPassword(Guid storageEndpointId, string password);
        bool ValidateConfirmationCode(Guid storageEndpointId, string confirmationCode);
        /// <summary>
        /// Takes a password as well as the confirmation code, so both must be available to get a
        /// token this way.
        /// </summary>
        void ObtainAndSetTokenViaConfirmationCode(Guid storageEndpointId, string confirmationCode, string password);
        string GetStorageEndpointCookie(Guid storageEndpoint);
        bool TryGetDefaultStorageEndpoint(out StorageEndpoint storageEndpoint);
        void UpdateStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint);
    }
}
