/*
 * Holds one storage quota: byte counts, endpoint and user ids, ownership, allocation type and
 * capacity. It is built from arguments or from a Rest.Quota, and ToRestContract converts it back.
 * Every field is readonly except over, which Over caches and SetOver sets by making a copy.
 * Equality covers every field except over, and capacity and usage are refused for shared
 * ownership.
 */
using System;
using Dordalor.Client.Rest;

namespace Dordalor.Client
{
    public class Quota
    {
        private readonly long activeBytes;
        private readonly long availableBytes;
        private readonly Guid storageEndpointId;
        private readonly long previousVersionBytes;
        private readonly long deletedBytes;
        private readonly Guid userId;
        private readonly QuotaOwnership quotaOwnership;
        private readonly QuotaAllocationType quotaAllocationType;
        private readonly long storageCapacityInBytes;
        private bool over;

        /// <summary>
        /// Every argument defaults to zero, an empty Guid or Unknown, so new Quota() carries no
        /// quota data; SetOver uses this constructor to copy all fields.
        /// </summary>
        public Quota(long activeBytes = 0L, long availableBytes = 0L, Guid storageEndpointId = new Guid(),
            long previousVersionBytes = 0L, long deletedBytes = 0L, Guid userId = new Guid(),
            QuotaOwnership quotaOwnership = QuotaOwnership.Unknown, QuotaAllocationType quotaAllocationType = QuotaAllocationType.Unknown, long storageCapacityInBytes = 0L, bool over = false)
        {
            this.activeBytes = activeBytes;
            this.availableBytes = availableBytes;
            this.storageEndpointId = storageEndpointId;
            this.previousVersionBytes = previousVersionBytes;
            this.deletedBytes = deletedBytes;
            this.userId = userId;
            this.quotaOwnership = quotaOwnership;
            this.quotaAllocationType = quotaAllocationType;
            this.storageCapacityInBytes = storageCapacityInBytes;
            this.over = over;
        }

        /// <summary>
        /// The rest contract has no over flag, so over stays false here and Over falls back to
        /// AvailableBytes.
        /// </summary>
        public Quota(Rest.Quota restQuota)
        {
            activeBytes = restQuota.ActiveBytes;
            availableBytes = restQuota.AvailableBytes;
            storageEndpointId = restQuota.StorageEndpointId;
            previousVersionBytes = restQuota.PreviousVersionBytes;
            deletedBytes = restQuota.DeletedBytes;
            userId = restQuota.UserId;
            quotaOwnership = restQuota.QuotaOwnership;
            quotaAllocationType = restQuota.QuotaAllocationType;
            storageCapacityInBytes = restQuota.StorageCapacityInBytes;
        }

        public long ActiveBytes
        {
            get { return activeBytes; }
        }

        public long AvailableBytes
        {
            get { return availableBytes; }
        }

        public Guid StorageEndpointId
        {
            get { return storageEndpointId; }
        }

        public long PreviousVersionBytes
        {
            get { return previousVersionBytes; }
        }

        public long DeletedBytes
        {
            get { return deletedBytes; }
        }

        public Guid UserId
        {
            get { return userId; }
        }

        public QuotaOwnership QuotaOwnership
        {
            get { return quotaOwnership; }
        }

        public QuotaAllocationType QuotaAllocationType
        {
            get { return quotaAllocationType; }
        }

        /// <summary>
        /// Compares nine fields but not over, so a copy made by SetOver(true) still equals its
        /// source.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj.IfIs<Quota>(quota =>
                                   quota.activeBytes == activeBytes &&
                                   quota.availableBytes == availableBytes &&
                                   quota.storageEndpointId == storageEndpointId &&
                                   quota.previousVersionBytes == previousVersionBytes &&
                                   quota.deletedBytes == deletedBytes &&
                                   quota.userId == userId &&
                                   quota.quotaOwnership == quotaOwnership &&
                                   quota.quotaAllocationType == quotaAllocationType &&
                                   quota.storageCapacityInBytes == storageCapacityInBytes);
        }

        /// <summary>
        /// Hashing only availableBytes agrees with Equals, because equal quotas always share that
        /// value.
        /// </summary>
        public override int GetHashCode()
        {
            return availableBytes.GetHashCode();
        }

        /// <summary>
        /// The over flag is not part of the contract, so converting and rebuilding drops a flag set
        /// by SetOver.
        /// </summary>
        public Rest.Quota ToRestContract()
        {
            return new Rest.Quota(){ActiveBytes = activeBytes,
                AvailableBytes = availableBytes,
                StorageEndpointId = storageEndpointId,
                PreviousVersionBytes = previousVersionBytes,
                DeletedBytes = deletedBytes,
                UserId = userId,
                QuotaOwnership = quotaOwnership,
                QuotaAllocationType = quotaAllocationType,
                StorageCapacityInBytes = storageCapacityInBytes};
        }

        /// <summary>
        /// A Shared quota throws NotSupportedException on read instead of returning the stored
        /// capacity.
        /// </summary>
        public long StorageCapacityInBytes
        {
            get
            {
                if(QuotaOwnership == QuotaOwnership.Shared)
                    throw new NotSupportedException("StorageCapacity Cannot be calculated for shared storageVault");

                return storageCapacityInBytes;
            }
        }

        /// <summary>
        /// Adds active, previous-version and deleted bytes, e.g. 700 + 200 + 100 = 1000; available
        /// bytes are not included. Shared quotas throw, as for capacity.
        /// </summary>
        public long StorageUsage
        {
            get
            {
                if(QuotaOwnership == QuotaOwnership.Shared)
                    throw new NotSupportedException("StorageCapacity Cannot be calculated for shared storageVault");

                return ActiveBytes + PreviousVersionBytes + DeletedBytes;
            }
        }

        /// <summary>
        /// Once true, the flag stays true. Otherwise it is computed as AvailableBytes &lt;= 0 and
        /// stored: 0 or -5 available gives true, 1 gives false.
        /// </summary>
        public bool Over
        {
            get 
            {
                if (over)
                    return over;

                over = AvailableBytes <= 0;

                return over;
            }
        }

        /// <summary>
        /// Returns a new Quota and leaves this one unchanged. SetOver(false) only clears the stored
        /// flag, so Over still reports true when AvailableBytes is zero or less.
        /// </summary>
        public Quota SetOver(bool over)
        {
           return new Quota(activeBytes, availableBytes, storageEndpointId, previousVersionBytes, deletedBytes, userId, quotaOwnership, quotaAllocationType, storageCapacityInBytes, over);
        }
    }
}
