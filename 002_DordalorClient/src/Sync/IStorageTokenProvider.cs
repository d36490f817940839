/*
 * Reads and stores the token for a storage endpoint, set from an SSO auth response or from a raw
 * token string, and updates the endpoint's access token.
 */
using System.Security.Cryptography.X509Certificates;
using Dordalor.Client.Rest.Json;

namespace Dordalor.Client.Sync
{
    public interface IStorageTokenProvider
    {
        string GetStorageEndpointToken(StorageEndpoint storageEndpoint);
        void SetStorageEndpointToken(StorageEndpoint storageEndpoint, SsoAuthResponse ssoAuthResponse);
        void SetStorageEndpointTokenFromTokenString(StorageEndpoint storageEndpoint, string token);
        void UpdateStorageEndpointAccessToken(StorageEndpoint storageEndpoint);
    }
}
