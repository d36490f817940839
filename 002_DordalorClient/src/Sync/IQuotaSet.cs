using System;
using System.Collections.Generic;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// This contains a set of Quotas, and provides access to those Quotas
    /// </summary>
    public interface IQuotaSet : IEnumerable<Quota>
    {
        /// <summary>
        /// Checks if we're Storage Vault over quota.
        /// </summary>
        bool IsDefaultStorageVaultOverQuota { get; }

        /// <summary>
        /// Event fires when usage has changed (but quota has not). 
        /// </summary>
        event EventHandler<EventArgs<Quota>> UsageChanged;

        /// <summary>
        /// Start state. 
        /// </summary>
        void StartState();

        /// <summary>
        /// Rebuilds quotas list due to changes in syncpoints.
        /// </summary>
        /// <param name="regionalOrchestrationLayerId">regionalOrchestrationLayerId</param>
        void GetQuotas(int regionalOrchestrationLayerId);

        /// <summary>
        /// Checks if we have an owned Quota with given storage endpoint id.
        /// </summary>
        /// <param name="storageEndpointId">storage endpoint id</param>
        /// <param name="quota">quota</param>
        /// <returns>true if found, false otherwise</returns>
        bool TryGetOwnedQuota(Guid storageEndpointId, out Quota quota);

        /// <summary>
        /// Checks if we have a shared Quota with given storage endpoint id.
        /// </summary>
        /// <param name="storageEndpointId">storage endpoint id</param>
        /// <param name="quota">quota</param>
        /// <param name="userId">userId</param>
        /// <returns>true if found, false otherwise</returns>
        bool TryGetSharedQuota(Guid storageEndpointId, Guid userId, out Quota quota);

        /// <summary>
        /// Checks if we have a Quota with given storage endpoint id.
        /// </summary>
        /// <param name="storageEndpointId">storage endpoint id</param>
        /// <param name="userId">userId</param>
        /// <param name="quotaOwnership">Ownership to use to look up the quota</param>
        /// <param name="quota">quota</param>
        /// <returns>true if found, false otherwise</returns>
        bool TryGetQuota(Guid storageEndpointId, Guid userId, QuotaOwnership quotaOwnership, out Quota quota);

        /// <summary>
        /// Returns the quota usage for the Storage Vault. May be null if there is no quota for this storage endpoint (there should be!).
        /// </summary>
        /// <returns>default storage endpoint quota</returns>
        Quota GetDefaultStorageEndpointQuota();

        /// <summary>
        /// Gets a list of owned quotas.
        /// </summary>
        IEnumerable<Quota> GetOwnedStorageEndpointsQuota();

        /// <summary>
        /// Gets a list of shared quotas.
        /// </summary>
        IEnumerable<Quota> GetSharedStorageEndpointsQuota();
    }
}
