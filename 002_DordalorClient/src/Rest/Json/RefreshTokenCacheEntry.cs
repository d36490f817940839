/*
 * Stores a refresh token and an optional UTC time until which it remains valid.
 */
using System;

namespace Dordalor.Client.Rest.Json
{
    public class RefreshTokenCacheEntry
    {
        public string Token { get; set; }

        public DateTime? ValidUntilUtc { get; set; }
    }
}
