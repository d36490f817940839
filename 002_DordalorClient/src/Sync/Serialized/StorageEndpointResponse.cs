using System;
using Dordalor.Client.Rest;

// ReSharper disable InconsistentNaming

namespace Dordalor.Client.Sync.Serialized
{
    public class Quota
    {
        /// <summary>
        /// Byte counts are longs, so totals above 2 GB do not overflow.
        /// </summary>
        public long ActiveBytes;
        public long AvailableBytes;
        public Guid StorageEndpointId;
        public int RegionalOrchestrationLayerId;
        public long PreviousVersionBytes;
        public long DeletedBytes;
        public Guid UserId;
        public QuotaOwnership QuotaOwnership;
        public QuotaAllocationType QuotaAllocationType;

        public long StorageCapacityInBytes;
    }

    public class StorageEndpoint
    {
        public Guid Id;
        public string Name;
        public TransferHttpProtocolVersion TransferHttpProtocolVersion;
        /// <summary>
        /// An endpoint can list several URLs.
        /// </summary>
        public string[] Urls;
        public AuthenticationMethod AuthenticationMethod;
        public bool IsDefault;
        public bool IsIrmEnabled;
        public int RegionalOrchestrationLayerId;
        public string CertificateThumbprint;
        public CertificateAuthenticationStatus CertificateRequirementStatus;

        public bool SupportsWopi;
    }
}
