using System;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The secure session token a storage endpoint holds (StorageEndpoint.SecureSessionToken): its id
    /// is sent as the endpoint's access token, and the storage endpoint set renews it by the times below.
    /// </summary>
    public class Token
    {
        public Token(string id, DateTime obtainedDateTime, DateTime nextRefreshTime, DateTime? validUntil)
        {
            Id = id;
            ObtainedDateTime = obtainedDateTime;
            NextRefreshTime = nextRefreshTime;
            ValidUntil = validUntil;
        }

        public string Id { get; }
        public DateTime ObtainedDateTime { get; }
        public DateTime NextRefreshTime { get; }
        public DateTime? ValidUntil { get; }
    }
}
