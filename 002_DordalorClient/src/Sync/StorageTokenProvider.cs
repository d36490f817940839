using System;
using System.Collections.Concurrent;
using System.Text;
using log4net;
using Newtonsoft.Json;
using Dordalor.Client.Rest.Json;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Keeps each storage endpoint's token, encrypted in the registry through the settings. An
    /// endpoint that supports storage access tokens stores its refresh token (as the settings
    /// read it: Base64 of a RefreshTokenCacheEntry) and gets short-lived access tokens for it,
    /// kept in memory until they expire; other endpoints store their token as it is.
    /// </summary>
    public class StorageTokenProvider : IStorageTokenProvider, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StorageTokenProvider));

        private readonly ConcurrentDictionary<Guid, StorageToken> accessTokens = new ConcurrentDictionary<Guid, StorageToken>();
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>The endpoint's valid access token where it uses them, else its stored token.</summary>
        public string GetStorageEndpointToken(StorageEndpoint storageEndpoint)
        {
            if (storageEndpoint.IsStorageAccessTokenSupported
                && this.accessTokens.TryGetValue(storageEndpoint.Id, out var accessToken)
                && (accessToken.ValidUntilUtc == null || accessToken.ValidUntilUtc > this.serviceLocator.GetUtcNow()))
            {
                return accessToken.Token;
            }
            return this.serviceLocator.Settings.RegistrySettings.GetStorageEndpointToken(storageEndpoint);
        }

        public void SetStorageEndpointToken(StorageEndpoint storageEndpoint, SsoAuthResponse ssoAuthResponse)
        {
            // No response (an endpoint that takes no storage token) clears the endpoint's token.
            if (ssoAuthResponse == null)
            {
                SetStorageEndpointTokenFromTokenString(storageEndpoint, null);
                return;
            }
            if (!storageEndpoint.IsStorageAccessTokenSupported)
            {
                this.serviceLocator.Settings.RegistrySettings.SetStorageEndpointToken(storageEndpoint, ssoAuthResponse.Token);
                return;
            }
            var now = this.serviceLocator.GetUtcNow();
            this.Store(storageEndpoint, ssoAuthResponse.RefreshToken, now + ssoAuthResponse.RefreshTokenDuration);
            if (ssoAuthResponse.AccessToken != null)
            {
                this.accessTokens[storageEndpoint.Id] = new StorageToken(ssoAuthResponse.AccessToken, now, ssoAuthResponse.AccessTokenDuration);
            }
        }

        public void SetStorageEndpointTokenFromTokenString(StorageEndpoint storageEndpoint, string token)
        {
            this.accessTokens.TryRemove(storageEndpoint.Id, out _);
            if (storageEndpoint.IsStorageAccessTokenSupported && token != null)
            {
                this.Store(storageEndpoint, token, null);
            }
            else
            {
                this.serviceLocator.Settings.RegistrySettings.SetStorageEndpointToken(storageEndpoint, token);
            }
        }

        /// <summary>Exchanges the stored refresh token for a new access token.</summary>
        public void UpdateStorageEndpointAccessToken(StorageEndpoint storageEndpoint)
        {
            var refreshToken = this.serviceLocator.Settings.RegistrySettings.GetStorageEndpointToken(storageEndpoint);
            if (refreshToken == null)
            {
                log.WarnFormat("No refresh token stored for storage endpoint {0}", storageEndpoint);
                this.serviceLocator.Sync.StorageEndpointTokenRequired.Publish(new StorageEndpointTokenRequiredMessage(storageEndpoint));
                return;
            }
            var accessToken = this.serviceLocator.Sync.StorageEndpointWebServicesClient.GetAccessToken(storageEndpoint, refreshToken);
            this.accessTokens[storageEndpoint.Id] = accessToken;
        }

        private void Store(StorageEndpoint storageEndpoint, string refreshToken, DateTime? validUntilUtc)
        {
            var entry = new RefreshTokenCacheEntry { Token = refreshToken, ValidUntilUtc = validUntilUtc };
            var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(entry)));
            this.serviceLocator.Settings.RegistrySettings.SetStorageEndpointToken(storageEndpoint, encoded);
        }
    }
}
