/*
 * Keeps an in-memory map of storage quotas, keyed by storage endpoint, user and ownership, and
 * keeps it in a file. Initialize must run first: it sets up the file and subscribes to
 * quota-related upload failures. StartState runs upgrades and then loads the map from the file.
 * GetQuotas replaces one regional orchestration layer's quotas with fresh ones from the sync
 * session and saves them. It then compares them with the previous map and publishes freed-storage,
 * threshold, usage and over-quota messages. The shared map is never edited in place; each change
 * builds a new dictionary and swaps the reference, so readers work on a stable snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.Rest;
using Dordalor.Client.Serializers;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync.Serialized;
using log4net;

namespace Dordalor.Client.Sync
{
    using Resources = Dordalor.Client.Properties.Resources;
    public class QuotaSet : IQuotaSet, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QuotaSet));
        private ServiceLocator serviceLocator;
        /// <summary>
        /// Stays true until the first GetQuotas call ends. While true, a quota that is already over
        /// publishes its messages even though nothing changed, so an over state found at startup is
        /// reported once.
        /// </summary>
        private bool firstTime = true;
        /// <summary>
        /// Replaced as a whole, never modified in place. Because ownership is part of the key, one
        /// endpoint and user can hold both an owned and a shared entry.
        /// </summary>
        private Dictionary<StorageEndPointIdAndUserID, Quota> quotasByStorageEndpointIdAndUserId = new Dictionary<StorageEndPointIdAndUserID, Quota>();
        /// <summary>
        /// The default endpoint as last seen by UpdateQuotas. It stays null until the endpoint set
        /// first reports a default, and it decides which quota raises UsageChanged and threshold
        /// messages.
        /// </summary>
        private StorageEndpoint defaultStorageEndpoint;
        private readonly XmlSerializer<Serialized.Quota[]> quotasSerializer = new XmlSerializer<Serialized.Quota[]>();
        private const HttpStatusCode OVER_QUOTA_STATUS = HttpStatusCode.PaymentRequired;
        private PersistedStateInFile persistedState;

        #region Public Methods

        /// <summary>
        /// Occurs when [usage changed].
        /// </summary>
        public event EventHandler<EventArgs<Quota>> UsageChanged;

        /// <summary>
        /// Initializes the specified service locator.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Loads and saves of the quota map go through this object, backed by the configured
            // quotas path.
            this.persistedState = new PersistedStateInFile(this.serviceLocator.Paths.QuotasPath, log, Resources.Svc_ClientRegistrationService_QuotasFilePath, this.serviceLocator);

            // The handler runs on a new fiber made for this object, so quota state changes happen
            // off the uploader's thread.
            var onUploadFailureSubscription = new ChannelSubscription<FileUploadFailed>(this.serviceLocator.Threading.CreateNewFiber(this), x => OnFileUploadFailure(x.StorageEndpoint, x.SyncPoint));

            //only want to attempt any state changes on failures  related to quotas.
            onUploadFailureSubscription.FilterOnProducerThread = x => x.Status == HttpStatusCode.PaymentRequired || x.UploadFailureReason == UploadFailureReason.OverQuota;
            // The filter runs on the producer thread, so failures that are neither 402 nor
            // OverQuota are dropped before they are queued to the fiber.
            serviceLocator.Upload.FileUploadFailed.SubscribeOnProducerThreads(onUploadFailureSubscription);
        }

        /// <summary>
        /// Starts the state.
        /// </summary>
        public void StartState()
        {
            // Upgrades are performed before the quota file is read.
            this.serviceLocator.Upgrade.QuotaSetUpgrade.PerformUpgrades();
            LoadQuotas();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the quota.
        /// </summary>
        private void LoadQuotas()
        {
            persistedState.Load(stream =>
            {
                var quotas = quotasSerializer.Deserialize(stream).Select(q => new Quota(q));

                // The loaded map replaces whatever is in memory. If the file holds duplicate keys,
                // the last one wins.
                this.quotasByStorageEndpointIdAndUserId = CreateStorageEndPointIdAndUserIdDictionary(quotas);
            });
        }

        /// <summary>
        /// Saves the quota.
        /// </summary>
        private void SaveQuotas()
        {
            // Written sorted by layer id and then endpoint id, taken from a snapshot of the
            // current map.
            var serializedQuotas = quotasByStorageEndpointIdAndUserId.Values.Select(q => q.ToSerialized()).OrderBy(q => q.RegionalOrchestrationLayerId).ThenBy(q => q.StorageEndpointId).ToArray();

            persistedState.Save(stream =>
            {
                quotasSerializer.Serialize(stream, serializedQuotas);
            });
        }

        #endregion

        #region IQuotaSet Members

        /// <summary>
        /// Gets the quotas for the given Regional Orchestration Layer.
        /// </summary>
        /// <param name="regionalOrchestrationLayerId">The regional orchestration layer id.</param>
        public void GetQuotas(int regionalOrchestrationLayerId)
        {
            // ToList matters here. Select creates new Quota objects, and without it the map and
            // the loop below would each enumerate separately and hold different instances.
            var newRegionalOrchestrationLayerQuotas = serviceLocator.Sync.Session.GetQuotas(regionalOrchestrationLayerId, true).Select(q => new Quota(q, regionalOrchestrationLayerId)).ToList();
            Quota oldDefaultQuota;
            IEnumerable<Quota> oldQuotas;

            // The map is swapped and saved before any comparison. The old values come back from
            // the map as it was just before the swap.
            UpdateQuotas(regionalOrchestrationLayerId, newRegionalOrchestrationLayerQuotas, out oldQuotas, out oldDefaultQuota);

            // Only this layer's previous quotas are compared; other layers' entries are carried
            // over unchanged.
            var oldRegionalOrchestrationLayerQuotas = oldQuotas.Where(q => q.RegionalOrchestrationLayerId == regionalOrchestrationLayerId).ToArray();
            
            // Duplicates, by Quota's own equality, are handled once.
            foreach (var quota in newRegionalOrchestrationLayerQuotas.Distinct())
            {
                // Matches on the same three fields that make up the dictionary key.
                var oldQuota = oldRegionalOrchestrationLayerQuotas
                    .FirstOrDefault(q => q.StorageEndpointId == quota.StorageEndpointId && q.UserId == quota.UserId && q.QuotaOwnership == quota.QuotaOwnership);
                
                // Freed storage is reported only for a quota that was already known and whose
                // available bytes grew. For example, 100 to 250 logs and publishes QuotaChanged,
                // while a brand-new quota publishes nothing here.
                if (oldQuota != null && quota.AvailableBytes > oldQuota.AvailableBytes)
                {
                    log.Info(string.Format(Resources.Sync_QuotaSet_UserFreedUpStorage, quota.UserId, serviceLocator.Settings.RegistrySettings.UserId == quota.UserId ? Resources.Words_You : Resources.Sync_QuotaSet_ThisComputer, quota.StorageEndpointId, oldQuota.AvailableBytes, quota.AvailableBytes));
                    serviceLocator.Sync.QuotaChanged.Publish(quota);
                }

                // Only the owned quota on the default endpoint qualifies. UsageChanged fires for
                // it on every refresh, whether or not anything changed.
                if (defaultStorageEndpoint != null &&
                    defaultStorageEndpoint.Id == quota.StorageEndpointId &&
                    quota.QuotaOwnership == QuotaOwnership.Owned)
                {
                    if (UsageChanged != null) UsageChanged(this, new EventArgs<Quota>(quota));

                    // The threshold message is sent when there was no earlier default quota, when
                    // Over flipped, or on the first call if the quota is over. For example, if
                    // Over is true before and after on a later call, nothing is sent.
                    if (oldDefaultQuota == null ||
                        quota.Over != oldDefaultQuota.Over ||
                        (firstTime && quota.Over) )
                    {
                        log.Info(string.Format(Resources.Sync_QuotaSet_DefaultQuota, quota.Over, quota.UserId, serviceLocator.Settings.RegistrySettings.UserId == quota.UserId ? Resources.Words_You : Resources.Sync_QuotaSet_ThisComputer, defaultStorageEndpoint));

                        var message = new QuotaThresholdMessage(quota.Over);
                        serviceLocator.Events.QuotaThresholdMessage.Publish(message);
                    }
                }

                StorageEndpoint storageEndpoint;

                // The same change rule is applied per quota, but only for endpoints the endpoint
                // set knows about; quotas on unknown endpoints publish nothing.
                if ((oldQuota == null ||
                     quota.Over != oldQuota.Over ||
                     (firstTime && quota.Over)) &&
                     serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(quota.StorageEndpointId, out storageEndpoint))
                {
                    log.Info(string.Format(Resources.Sync_QuotaSet_NewQuota, quota.Over, quota.UserId, serviceLocator.Settings.RegistrySettings.UserId == quota.UserId ? Resources.Words_You : Resources.Sync_QuotaSet_ThisComputer, storageEndpoint));
                    
                    var eventArgs = new OverQuotaEventArgs(quota, quota.Over, storageEndpoint);
                    serviceLocator.Sync.IsOverQuota.Publish(eventArgs);
                }
            }
            // Cleared only after the whole loop, so every quota in the first call gets first-time
            // treatment. Later calls for other layers do not re-report quotas that are already
            // over.
            firstTime = false;
        }

        private void UpdateQuotas(int regionalOrchestrationLayerId, IEnumerable<Quota> newRegionalOrchestrationLayerQuotas, out IEnumerable<Quota> oldQuotas, out Quota oldDefaultQuota)
        {
            // Keeps the other layers' entries and appends the new ones. Since the new ones come
            // last, they overwrite any key collision in the dictionary builder.
            var newQuotas = quotasByStorageEndpointIdAndUserId.Values.Where(q => q.RegionalOrchestrationLayerId != regionalOrchestrationLayerId).Concat(newRegionalOrchestrationLayerQuotas);
            var newQuotasByStorageEndpointIdAndUserId = CreateStorageEndPointIdAndUserIdDictionary(newQuotas);
            // Atomically installs the new map and returns the previous one for the caller's
            // comparison.
            var oldQuotasByStorageEndpointIdAndUserId = Interlocked.Exchange(ref quotasByStorageEndpointIdAndUserId, newQuotasByStorageEndpointIdAndUserId);
            
            oldQuotas = oldQuotasByStorageEndpointIdAndUserId.Values;

            StorageEndpoint oldDefaultStorageEndpoint = null;
            StorageEndpoint newDefaultStorageEndpoint;

            // If no default is found, the cached default keeps its value and
            // oldDefaultStorageEndpoint stays null, which makes oldDefaultQuota null.
            if (this.serviceLocator.Sync.StorageEndpointSet.TryGetDefaultStorageEndpoint(out newDefaultStorageEndpoint))
            {
                oldDefaultStorageEndpoint = Interlocked.Exchange(ref defaultStorageEndpoint, newDefaultStorageEndpoint);
            }

            // Saving happens after the swap, so the file holds the new map.
            SaveQuotas();

            // Looks up the owned quota of the endpoint that was default before this call, taken
            // from the old map. It is null when there was none.
            oldDefaultQuota = oldDefaultStorageEndpoint != null ? oldQuotas.FirstOrDefault(q => q.StorageEndpointId == oldDefaultStorageEndpoint.Id && q.QuotaOwnership == QuotaOwnership.Owned) : null;
        }

        private Dictionary<StorageEndPointIdAndUserID, Quota> CreateStorageEndPointIdAndUserIdDictionary(
            IEnumerable<Quota> quotas)
        {
            if (quotas == null)
                throw new ArgumentNullException("quotas");

            var newQuotasByStorageEndpointIdAndUserId = new Dictionary<StorageEndPointIdAndUserID, Quota>();
            foreach ( var quota in quotas )
            {
                var key = new StorageEndPointIdAndUserID( 
                    quota.StorageEndpointId, 
                    quota.UserId, 
                    quota.QuotaOwnership ) ;
                // The indexer overwrites, so duplicate keys keep the last quota seen.
                newQuotasByStorageEndpointIdAndUserId[key] = quota ;
            }
            return newQuotasByStorageEndpointIdAndUserId;
        }

        private void OnFileUploadFailure(StorageEndpoint storageEndpoint, SyncPoint syncPoint)
        {
            // Failures without an endpoint or sync point are ignored.
            if (storageEndpoint == null || syncPoint == null)
            {
                return;
            }

            Quota quota;
            // The key uses the sync point's owner as the user id, with Owned only when the current
            // user is that owner.
            var quotaOwnership = syncPoint.IsCurrentUserOwner ? QuotaOwnership.Owned : QuotaOwnership.Shared;

            // With no matching quota in the map, the failure publishes nothing.
            if (TryGetQuota(syncPoint.StorageEndpointId, syncPoint.OwnerId, quotaOwnership, out quota))
            {
                // The reason is taken from the stored Over flag before it is updated. A 402 on a
                // quota still recorded as under is reported as InsufficientRightsForVersion.
                var uploadFailedMessage = new UploadFailedEventArgs(quota, storageEndpoint, syncPoint, quota.Over ? UploadFailureReason.OverQuota : UploadFailureReason.InsufficientRightsForVersion);
                serviceLocator.Sync.UploadFailed.Publish(uploadFailedMessage);

                // The quota is marked over in the map only after UploadFailed is published. The
                // IsOverQuota message below carries the quota object from before this update.
                UpdateOverQuotaState(quota, true);

                var quotaChangedMessage = new OverQuotaEventArgs(quota, true, storageEndpoint);
                serviceLocator.Sync.IsOverQuota.Publish(quotaChangedMessage);
            }
        }

        private void UpdateOverQuotaState(Quota quota, bool over)
        {
            Quota oldQuota;
            // Looks the quota up again. If a concurrent refresh removed it, nothing changes.
            if (TryGetQuota(quota.StorageEndpointId, quota.UserId, quota.QuotaOwnership, out oldQuota))
            {
                // The value stored is whatever SetOver returns.
                var newQuota = oldQuota.SetOver(over);
                var key = new StorageEndPointIdAndUserID(newQuota.StorageEndpointId, newQuota.UserId, newQuota.QuotaOwnership);

                Dictionary<StorageEndPointIdAndUserID, Quota> oldQuotasByStorageEndpointIdAndUserId;
                Dictionary<StorageEndPointIdAndUserID, Quota> newQuotasByStorageEndpointIdAndUserId;
                // Copy-on-write loop: it copies the current map, sets the entry, and installs the
                // copy only if the map was not swapped in the meantime. Otherwise it retries on
                // the newer map, so a concurrent refresh is not lost.
                do
                {
                    oldQuotasByStorageEndpointIdAndUserId = this.quotasByStorageEndpointIdAndUserId;
                    newQuotasByStorageEndpointIdAndUserId = new Dictionary<StorageEndPointIdAndUserID, Quota>(oldQuotasByStorageEndpointIdAndUserId);

                    newQuotasByStorageEndpointIdAndUserId[key] = newQuota;

                } while (oldQuotasByStorageEndpointIdAndUserId != Interlocked.CompareExchange(ref quotasByStorageEndpointIdAndUserId, newQuotasByStorageEndpointIdAndUserId, oldQuotasByStorageEndpointIdAndUserId));
            }
        }

        /// <summary>
        /// Tries to get the owned quota.
        /// </summary>
        /// <param name="storageEndpointId">The storage endpoint id.</param>
        /// <param name="quota">The quota.</param>
        /// <returns>True if successful.</returns>
        public bool TryGetOwnedQuota(Guid storageEndpointId, out Quota quota)
        {
            // Linear scan that ignores the user id and returns the first owned match on the
            // endpoint.
            quota = quotasByStorageEndpointIdAndUserId.Values.FirstOrDefault(q => q.StorageEndpointId == storageEndpointId && q.QuotaOwnership == QuotaOwnership.Owned);
            
            return quota != null ;
        }

        /// <summary>
        /// Attempt to retreive the shared quota for a specific user of this storage endpoint.
        /// </summary>
        public bool TryGetSharedQuota(Guid storageEndpointId, Guid userId, out Quota quota)
        {
            // Linear scan that needs all three fields to match, with ownership Shared.
            quota = quotasByStorageEndpointIdAndUserId.Values.FirstOrDefault(q => q.StorageEndpointId == storageEndpointId && q.UserId == userId && q.QuotaOwnership == QuotaOwnership.Shared);
            return quota != null;
        }

        /// <summary>
        /// Tries to get the quota for the given user.
        /// </summary>
        /// <param name="storageEndpointId">The storage endpoint id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="quotaOwnership">The quota ownership.</param>
        /// <param name="quota">The quota.</param>
        /// <returns>True if successful.</returns>
        public bool TryGetQuota(Guid storageEndpointId, Guid userId, QuotaOwnership quotaOwnership, out Quota quota)
        {
            var key = new StorageEndPointIdAndUserID(storageEndpointId, userId, quotaOwnership);
            // Hashed lookup that needs all three key fields to match exactly.
            return quotasByStorageEndpointIdAndUserId.TryGetValue(key, out quota);
        }

        /// <summary>
        /// Gets a value indicating whether [is over quota].
        /// </summary>
        /// <value><c>true</c> if [is over quota]; otherwise, <c>false</c>.</value>
        public bool IsDefaultStorageVaultOverQuota
        {
            get
            {
                var quota = GetDefaultStorageEndpointQuota();
                // Returns false when there is no default endpoint or no owned quota for it.
                return quota != null && quota.Over ;
            }
        }

        /// <summary>
        /// Gets the default storage vault quota.
        /// </summary>
        /// <returns>The default storage vault quota.</returns>
        public Quota GetDefaultStorageEndpointQuota()
        {
            // This local shadows the cached field, so the default is read fresh from the endpoint
            // set rather than from the last refresh.
            StorageEndpoint defaultStorageEndpoint = null;

            Quota quota = null;
            if (this.serviceLocator.Sync.StorageEndpointSet.TryGetDefaultStorageEndpoint(out defaultStorageEndpoint))
            {
                this.TryGetOwnedQuota(defaultStorageEndpoint.Id, out quota);
                if (quota == null)
                {
                    // Logged when a default endpoint exists but has no owned quota; null is
                    // returned.
                    log.Error(Resources.Sync_QuotaSet_DefaultStorageVaultQuotaNotFoundState);
                }
            }

            return quota;
        }

        /// <summary>
        /// Gets a list of all quotas for owned storage endpoints.
        /// </summary>
        /// <returns>List of owned storage endpoint quotas.</returns>
        public IEnumerable<Quota> GetOwnedStorageEndpointsQuota()
        {
            // ToList returns a snapshot, so callers are unaffected by later swaps of the map.
            return quotasByStorageEndpointIdAndUserId.Values.Where(q => q.QuotaOwnership == QuotaOwnership.Owned).ToList();
        }

        /// <summary>
        /// Gets a list of all quotas for shared storage endpoints.
        /// </summary>
        /// <returns>List of shared storage endpoint quotas.</returns>
        public IEnumerable<Quota> GetSharedStorageEndpointsQuota()
        {
            return quotasByStorageEndpointIdAndUserId.Values.Where(q => q.QuotaOwnership == QuotaOwnership.Shared).ToList();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Quota> GetEnumerator()
        {
            // Enumerates the map current at call time. A later swap installs a new dictionary, so
            // this enumeration keeps running over its snapshot.
            return this.quotasByStorageEndpointIdAndUserId.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Dictionary key for the quota map. Equality, hashing and the == and != operators all
        /// compare user id, endpoint id and ownership.
        /// </summary>
        protected class StorageEndPointIdAndUserID : IComparable<StorageEndPointIdAndUserID>
        {
            private readonly QuotaOwnership quotaOwnership;
            private readonly Guid storageEndpointId;
            private readonly Guid userId;

            /// <summary>
            /// Leaves ownership at the enum's default value.
            /// </summary>
            public StorageEndPointIdAndUserID(Guid storageEndpointId, Guid userId)
            {
                this.storageEndpointId = storageEndpointId;
                this.userId = userId;
            }

            public StorageEndPointIdAndUserID(Guid storageEndpointId, Guid userId, QuotaOwnership quotaOwnership)
            {
                this.storageEndpointId = storageEndpointId;
                this.userId = userId;
                this.quotaOwnership = quotaOwnership;
            }

            public Guid StorageEndpointId
            {
                get { return storageEndpointId; }
            }

            public Guid UserId
            {
                get { return userId; }
            }

            public override bool Equals(object obj)
            {
                var l = obj as StorageEndPointIdAndUserID;
                var r = this;

                // Any non-key object, including null, is unequal.
                return l != null && l.userId == r.userId && l.storageEndpointId == r.storageEndpointId && l.quotaOwnership == r.quotaOwnership;
            }

            public override int GetHashCode()
            {
                // XOR of the three field hashes, so keys that are equal always hash the same.
                return UserId.GetHashCode() ^ storageEndpointId.GetHashCode() ^ quotaOwnership.GetHashCode();
            }

            public static bool operator ==(StorageEndPointIdAndUserID r, StorageEndPointIdAndUserID l)
            {
                // Two nulls are equal; a single null is unequal to any key.
                if ((object)r == null)
                {
                    if ((object)l == null) return true;
                    return false;
                }
                if ((object)l == null)
                    return false;
                return r.userId == l.userId && r.storageEndpointId == l.storageEndpointId && r.quotaOwnership == l.quotaOwnership;
            }

            public static bool operator !=(StorageEndPointIdAndUserID r, StorageEndPointIdAndUserID l)
            {
                if ((object)r == null)
                {
                    if ((object)l == null) return false;
                    return true;
                }
                if ((object)l == null)
                    return true;
                return r.userId != l.userId || r.storageEndpointId != l.storageEndpointId || r.quotaOwnership != l.quotaOwnership;
            }

            /// <summary>
            /// Orders by user id and then endpoint id. Ownership is not compared, so keys that
            /// differ only in ownership compare as 0 while not being Equal.
            /// </summary>
            public int CompareTo(StorageEndPointIdAndUserID other)
            {
                var result = UserId.CompareTo(other.UserId);
                if (result == 0)
                    result = storageEndpointId.CompareTo(other.storageEndpointId);
                return result;
            }
        }
    }
}
