using System;
using System.Net;

namespace Dordalor.Client
{
    /// <summary>
    /// What transfers with a storage endpoint share: the storage node a reply came from, and what a
    /// reply tells about the storage token the request carried.
    /// </summary>
    public static class Transfer
    {
        /// <summary>
        /// The reply header naming the storage node that served the request.
        /// </summary>
        public const string STORAGE_NODE_GUID_HEADER = "Dordalor-Storage-Node-Guid";

        // The bodies of a 401 from a storage endpoint, by the token it refused.
        public const string EXPIRED_TOKEN = "Expired Token";
        public const string UNAUTHORIZED_TOKEN = "Unauthorized Token";
        public const string EXPIRED_ACCESS_TOKEN = "Expired Access Token";
        public const string INVALID_ACCESS_TOKEN = "Invalid Access Token";
        public const string EXPIRED_REFRESH_TOKEN = "Expired Refresh Token";
        public const string INVALID_REFRESH_TOKEN = "Invalid Refresh Token";

        public enum StorageTokenVerificationResult
        {
            Valid,
            ExpiredToken,
            UnauthorizedToken,
            ExpiredOrInvalidAccessToken,
            ExpiredOrInvalidRefreshToken,
        }

        /// <summary>
        /// Null when the reply names no storage node.
        /// </summary>
        public static string GetStorageNodeGuid(Func<string, string> getHeader)
        {
            var value = getHeader(STORAGE_NODE_GUID_HEADER);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// Only a 401 whose body names a token counts against the token; any other reply leaves it
        /// valid. A storage endpoint token the endpoint calls expired (or whose refresh token it
        /// refused) is dropped from the settings, unless another one was stored meanwhile.
        /// </summary>
        public static StorageTokenVerificationResult VerifyStorageToken(HttpStatusCode statusCode, string body, Sync.StorageEndpoint storageEndpoint, string storageEndpointToken, ServiceLocator serviceLocator)
        {
            if (statusCode != HttpStatusCode.Unauthorized)
            {
                return StorageTokenVerificationResult.Valid;
            }

            StorageTokenVerificationResult result;
            switch (body?.Trim())
            {
                case EXPIRED_TOKEN:
                    result = StorageTokenVerificationResult.ExpiredToken;
                    break;
                case UNAUTHORIZED_TOKEN:
                    return StorageTokenVerificationResult.UnauthorizedToken;
                case EXPIRED_ACCESS_TOKEN:
                case INVALID_ACCESS_TOKEN:
                    return StorageTokenVerificationResult.ExpiredOrInvalidAccessToken;
                case EXPIRED_REFRESH_TOKEN:
                case INVALID_REFRESH_TOKEN:
                    result = StorageTokenVerificationResult.ExpiredOrInvalidRefreshToken;
                    break;
                default:
                    return StorageTokenVerificationResult.Valid;
            }

            if (storageEndpointToken != null)
            {
                serviceLocator.Settings.RegistrySettings.InvalidateStorageEndpointToken(storageEndpoint, storageEndpointToken);
            }

            return result;
        }
    }
}
