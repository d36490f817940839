/*
 * Holds a storage quota snapshot: active, previous-version, deleted and available bytes, capacity,
 * owner ids, ownership and allocation type, and a regional orchestration layer id. It can be built
 * from explicit values, from a Rest.Quota plus a separately supplied region id, or from a
 * Serialized.Quota, and it converts back to both contracts. Every field is readonly except the
 * over flag, which the Over getter caches. SetOver returns a new instance instead of changing this
 * one. Equality covers every stored value except that flag.
 */
using System;

namespace Dordalor.Client.Sync
{
    public class Quota
    {
        private readonly long activeBytes;
        private readonly long availableBytes;
        private readonly Guid storageEndpointId;
        private readonly long previousVersionBytes;
        private readonly long deletedBytes;
        private readonly Guid userId;
        private readonly Rest.QuotaOwnership quotaOwnership;
        private readonly Rest.QuotaAllocationType quotaAllocationType;
        private readonly int regionalOrchestrationLayerId;
        private readonly long storageCapacityInBytes;        
        
        /// <summary>
        /// This is the only mutable field. It is set by the value constructor, which SetOver uses,
        /// or lazily by the Over getter.
        /// </summary>
        private bool over;

        /// <summary>
        /// Every argument defaults to zero, Guid.Empty or the enum's zero value, and over defaults
        /// to false. A parameterless call therefore gives an all-zero quota whose Over reads true.
        /// </summary>
        public Quota(long activeBytes = default(long), long availableBytes = default(long), 
            Guid storageEndpointId = default(Guid), int regionalOrchestrationLayerId = default(int),
            long previousVersionBytes = default(long), long deletedBytes = default(long),
            Guid userId = default(Guid),
            Rest.QuotaOwnership quotaOwnership = default(Rest.QuotaOwnership),
            Rest.QuotaAllocationType quotaAllocationType = default(Rest.QuotaAllocationType),
            long storageCapacityInBytes = default(long), bool over = false)
        {
            this.activeBytes = activeBytes;
            this.availableBytes = availableBytes;
            this.storageEndpointId = storageEndpointId;
            this.regionalOrchestrationLayerId = regionalOrchestrationLayerId;
            this.previousVersionBytes = previousVersionBytes;
            this.deletedBytes = deletedBytes;
            this.userId = userId;
            this.quotaOwnership = quotaOwnership;
            this.quotaAllocationType = quotaAllocationType;
            this.storageCapacityInBytes = storageCapacityInBytes;

            this.over = over;
        }

        /// <summary>
        /// Rest.Quota is not read for a region id, so the caller must supply it. The over flag is
        /// not set and stays false until Over computes it.
        /// </summary>
        public Quota(Rest.Quota restQuota, int regionalOrchestrationLayerId)
        {
            this.activeBytes = restQuota.ActiveBytes;
            this.availableBytes = restQuota.AvailableBytes;
            this.storageEndpointId = restQuota.StorageEndpointId;
            this.regionalOrchestrationLayerId = regionalOrchestrationLayerId;
            this.previousVersionBytes = restQuota.PreviousVersionBytes;
            this.deletedBytes = restQuota.DeletedBytes;
            this.userId = restQuota.UserId;
            this.quotaOwnership = restQuota.QuotaOwnership;
            this.quotaAllocationType = restQuota.QuotaAllocationType;
            this.storageCapacityInBytes = restQuota.StorageCapacityInBytes;
        }

        /// <summary>
        /// Unlike the Rest path, the serialized form carries the region id. The over flag is not
        /// restored, so Over recomputes it from AvailableBytes.
        /// </summary>
        public Quota(Serialized.Quota quota)
        {
            this.activeBytes = quota.ActiveBytes;
            this.availableBytes = quota.AvailableBytes;
            this.storageEndpointId = quota.StorageEndpointId;
            this.regionalOrchestrationLayerId = quota.RegionalOrchestrationLayerId;
            this.previousVersionBytes = quota.PreviousVersionBytes;
            this.deletedBytes = quota.DeletedBytes;
            this.userId = quota.UserId;
            this.quotaOwnership = quota.QuotaOwnership;
            this.quotaAllocationType = quota.QuotaAllocationType;
            this.storageCapacityInBytes = quota.StorageCapacityInBytes;
        }

        public long ActiveBytes
        {
            get
            {
                return this.activeBytes;
            }
        }

        public long AvailableBytes
        {
            get
            {
                return this.availableBytes;
            }
        }

        public Guid StorageEndpointId
        {
            get
            {
                return this.storageEndpointId;
            }
        }

        public long PreviousVersionBytes
        {
            get
            {
                return this.previousVersionBytes;
            }
        }

        public long DeletedBytes
        {
            get
            {
                return this.deletedBytes;
            }
        }

        public Guid UserId
        {
            get
            {
                return this.userId;
            }
        }

        public Rest.QuotaOwnership QuotaOwnership
        {
            get
            {
                return this.quotaOwnership;
            }
        }

        public Rest.QuotaAllocationType QuotaAllocationType
        {
            get
            {
                return this.quotaAllocationType;
            }
        }

        public int RegionalOrchestrationLayerId
        {
            get
            {
                return this.regionalOrchestrationLayerId;
            }
        }

        /// <summary>
        /// The over flag is left out, so two quotas that differ only by SetOver compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var quota = obj as Quota;
            return quota != null && quota.activeBytes == this.activeBytes &&
                   quota.availableBytes == this.availableBytes &&
                   quota.storageEndpointId == this.storageEndpointId &&
                   quota.regionalOrchestrationLayerId == this.regionalOrchestrationLayerId &&
                   quota.previousVersionBytes == this.previousVersionBytes &&
                   quota.deletedBytes == this.deletedBytes &&
                   quota.userId == this.userId &&
                   quota.quotaOwnership == this.quotaOwnership &&
                   quota.quotaAllocationType == this.quotaAllocationType &&
                   quota.storageCapacityInBytes == this.storageCapacityInBytes;
        }

        public override int GetHashCode()
        {
            // Hashing only availableBytes stays consistent with Equals, because equal quotas
            // always share that value. Quotas with the same available bytes collide even when
            // other fields differ.
            return this.availableBytes.GetHashCode();
        }

        /// <summary>
        /// The Rest contract is given no region id and no over flag. Rebuilding through the Rest
        /// constructor needs the region id passed in again.
        /// </summary>
        public Rest.Quota ToRestContract()
        {
            return new Rest.Quota
                {
                    ActiveBytes = activeBytes,
                    AvailableBytes = availableBytes,
                    StorageEndpointId = storageEndpointId,
                    PreviousVersionBytes = previousVersionBytes,
                    DeletedBytes = deletedBytes,
                    UserId = userId,
                    QuotaOwnership = quotaOwnership,
                    QuotaAllocationType = quotaAllocationType,
                    StorageCapacityInBytes = storageCapacityInBytes
                };
        }

        /// <summary>
        /// The serialized form keeps the region id but not the over flag. A round trip through the
        /// Serialized constructor restores every value that Equals compares.
        /// </summary>
        public Serialized.Quota ToSerialized()
        {
            return new Serialized.Quota
                {
                    ActiveBytes = activeBytes,
                    AvailableBytes = availableBytes,
                    StorageEndpointId = storageEndpointId,
                    RegionalOrchestrationLayerId = RegionalOrchestrationLayerId,
                    PreviousVersionBytes = previousVersionBytes,
                    DeletedBytes = deletedBytes,
                    UserId = userId,
                    QuotaOwnership = quotaOwnership,
                    QuotaAllocationType = quotaAllocationType,
                    StorageCapacityInBytes = storageCapacityInBytes
                };
        }

        public long StorageCapacityInBytes
        {
            get
            {
                return this.storageCapacityInBytes;
            }
        }

        /// <summary>
        /// Space used: active, previous-version and deleted bytes together (as in the other
        /// version's Quota, which the status window's caller reads).
        /// </summary>
        public long StorageUsage
        {
            get
            {
                // For example, 100 active, 20 previous-version and 5 deleted bytes give 125.
                // Available bytes are not part of this total.
                return this.activeBytes + this.previousVersionBytes + this.deletedBytes;
            }
        }

        public bool Over
        {
            get
            {
                // A true flag is returned immediately and never cleared. A false flag is
                // recomputed on each read. SetOver(true) therefore forces true even when 10 bytes
                // remain, while SetOver(false) still reads true once AvailableBytes is 0 or
                // negative.
                if (this.over)
                {
                    return this.over;
                }

                this.over = this.AvailableBytes <= 0;
                return this.over;
            }
        }

        /// <summary>
        /// This builds a copy with every stored value carried over and the new flag. The receiver
        /// is unchanged, so callers must use the returned instance.
        /// </summary>
        public Quota SetOver(bool over)
        {
            return new Quota(this.activeBytes, this.availableBytes, this.storageEndpointId, this.regionalOrchestrationLayerId, this.previousVersionBytes, this.deletedBytes, this.userId, this.quotaOwnership, this.quotaAllocationType, this.storageCapacityInBytes, over);
        }

        /// <summary>
        /// Non-business users count only active bytes, while business users also count
        /// previous-version and deleted bytes, the same sum as StorageUsage. With 100 active, 20
        /// previous-version and 5 deleted bytes, this gives 100 for a non-business user and 125 for
        /// a business user.
        /// </summary>
        public long CalculateUserStorageBytes(bool isBusinessUser)
        {
            if (!isBusinessUser)
            {
                return this.ActiveBytes;
            }
            return this.ActiveBytes + this.PreviousVersionBytes + this.DeletedBytes;
        }
    }
}
