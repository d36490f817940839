/*
 * Holds the tokens from a sign-on response for Json.NET. The two durations are read from the keys
 * refreshduration and accessduration and are converted by SecondsToTimeSpanConverter into nullable
 * TimeSpans.
 */
using System;
using Newtonsoft.Json;

namespace Dordalor.Client.Rest.Json
{
    public class SsoAuthResponse
    {
        public string RefreshToken { get; set; }

        [JsonProperty("refreshduration")]
        [JsonConverter(typeof (SecondsToTimeSpanConverter))]
        public TimeSpan? RefreshTokenDuration { get; set; }

        public string AccessToken { get; set; }

        [JsonProperty("accessduration")]
        [JsonConverter(typeof (SecondsToTimeSpanConverter))]
        public TimeSpan? AccessTokenDuration { get; set; }

        public string Token { get; set; }
    }
}
