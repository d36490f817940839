/*
 * Tracks whether metadata streaming is enabled by company policy and keeps the local database from
 * holding too many items that cannot be purged. Initialize must run first: it wires the
 * dependencies, clamps the configured item limit and subscribes to cache modifications and policy
 * updates. Policy changes are handled on the IO fiber; they rewrite the metadata recovery reason
 * of the affected folders and publish the new state. Cache modifications are batched on the
 * controller's own fiber and trigger a recount. While the limit stays exceeded, an alert is
 * published and a growing timer drives the rechecks instead, until the count falls back below the
 * limit.
 */
using System;
using System.Linq;
using log4net;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MetaData
{
    public sealed class MetaDataStreamingController : IMetaDataStreamingController, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MetaDataStreamingController));
        /// <summary>
        /// Bounds for the recheck delay used while the item limit is exceeded; ScheduleNextCheck
        /// grows the delay between them.
        /// </summary>
        internal static readonly TimeSpan MIN_DELAY_ON_META_DATA_LIMIT_ERROR = TimeSpan.FromMinutes(1);
        internal static readonly TimeSpan MAX_DELAY_ON_META_DATA_LIMIT_ERROR = TimeSpan.FromMinutes(15);
        /// <summary>
        /// Batching interval for cache modification events: only the last event in each interval
        /// reaches the recount, so a burst of edits causes one recount.
        /// </summary>
        internal static readonly TimeSpan CHECK_LIMIT_BATCH_DELAY = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Cap on the error counter so the backoff coefficient stays bounded; the delay itself
        /// reaches its maximum long before this.
        /// </summary>
        private const int MAX_NUM_ERRORS = 1000;
        /// <summary>
        /// Used when no setting is stored; Initialize clamps any value into the lower and upper
        /// bounds below.
        /// </summary>
        internal const int MAX_NON_PURGEABLE_ITEMS_IN_DB_DEFAULT = 750000;
        internal const int MAX_NON_PURGEABLE_ITEMS_IN_DB_LOWER_LIMIT = 50000;
        internal const int MAX_NON_PURGEABLE_ITEMS_IN_DB_UPPER_LIMIT = 2000000;

        private ISession session;
        private ISyncDataCache syncDataCache;
        private ISyncPointSet syncPointSet;
        private ISettings settings;
        
        private IFiber fiber;

        private IChannel<bool> metaDataStreamingStateChanged;
        private IChannel<AlertMessage> alertMessage;

        /// <summary>
        /// Consecutive over-limit checks, which drive the backoff; reset to zero once the count
        /// drops below the limit.
        /// </summary>
        private int numErrors;
        /// <summary>
        /// Counts from the latest recount, kept in fields so the log lines can report them.
        /// </summary>
        private int localItemsCount;
        private int favoriteItemsCount;
        /// <summary>
        /// Pending recheck while over the limit; while it is non-null, the timer drives the
        /// rechecks rather than modification events.
        /// </summary>
        private ITimerControl recalculateItemsCountAndShowNotificationTimer;
        private IDriveHandler driveHandler;

        public void Initialize(ServiceLocator serviceLocator)
        {
            metaDataStreamingStateChanged = serviceLocator.MetaData.MetaDataStreamingStateChanged;
            alertMessage = serviceLocator.Events.AlertMessage;
            session = serviceLocator.Sync.Session;
            syncDataCache = serviceLocator.Cache.SyncDataCache;
            syncPointSet = serviceLocator.Sync.SyncPointSet;
            settings = serviceLocator.Settings.RegistrySettings;
            driveHandler = serviceLocator.Drive.DriveHandler;
            // This fiber serializes the recount, the timer callbacks and the counters they share.
            fiber = serviceLocator.Threading.CreateNewFiber(this);

            // Example: a stored 10000 is raised to 50000 with a warning, 3000000 is lowered to
            // 2000000, and a missing setting gives 750000.
            var maxNonPurgeableItemsInDb = settings.MaxNonPurgeableItemsInDb ?? MAX_NON_PURGEABLE_ITEMS_IN_DB_DEFAULT;
            if (maxNonPurgeableItemsInDb < MAX_NON_PURGEABLE_ITEMS_IN_DB_LOWER_LIMIT)
            {
                log.Warn($"Max non purgeable items in db limit is {maxNonPurgeableItemsInDb}. It's set to minimum allowed {MAX_NON_PURGEABLE_ITEMS_IN_DB_LOWER_LIMIT}");
                maxNonPurgeableItemsInDb = MAX_NON_PURGEABLE_ITEMS_IN_DB_LOWER_LIMIT;
            }
            else if (maxNonPurgeableItemsInDb > MAX_NON_PURGEABLE_ITEMS_IN_DB_UPPER_LIMIT)
            {
                log.Warn($"Max non purgeable items in db limit is {maxNonPurgeableItemsInDb}. It's set to maximum allowed {MAX_NON_PURGEABLE_ITEMS_IN_DB_UPPER_LIMIT}");
                maxNonPurgeableItemsInDb = MAX_NON_PURGEABLE_ITEMS_IN_DB_UPPER_LIMIT;
            }
            MaxNonPurgeableItemsInDb = maxNonPurgeableItemsInDb;
            log.Info($"Max non purgeable items in db is {MaxNonPurgeableItemsInDb}");

            // Skipped while a recheck timer is pending, because that timer already repeats the
            // recount; a null timer means the last check was under the limit or no check has run
            // yet.
            serviceLocator.Cache.SyncDataModified.SubscribeToLast(fiber, _ =>
            {
                if (recalculateItemsCountAndShowNotificationTimer == null)
                {
                    RecalculateItemsCountAndShowNotification();
                }
            }, CHECK_LIMIT_BATCH_DELAY);

            // Policy updates run on the IO fiber, not on the controller's own fiber.
            serviceLocator.Events.CompanyPolicyUpdated.Subscribe(serviceLocator.IO.Fiber.WithMessage("Handle changing of metadata streaming policy."), o =>
            {
                HandleChangeMetadataStreamingPolicy();
            });
        }

        public bool IsEnabled
        {
            get
            {
                // False when the session has no company policy yet, so streaming stays off until a
                // policy with LoadAllDynamically is present.
                return session.TryGetCompanyPolicy(out var companyPolicy)
                    && companyPolicy.MetadataStreamingPolicy == MetadataStreamingPolicy.LoadAllDynamically;
            }
        }

        internal void HandleChangeMetadataStreamingPolicy()
        {
            TrackedFolder[] trackedFoldersToUpdateMetaDataRecoveryReason;
            if (IsEnabled)
            {
                log.Info("New policy is switched on for metadata streaming");
                // Turning on: folders inside the drive's sync path that have no recovery reason
                // are marked MetadataNotLoaded.
                trackedFoldersToUpdateMetaDataRecoveryReason = syncDataCache
                    .GetFoldersByMetaDataRecoveryReason(null)
                    .Where(f => f.SyncPath.IsContainedWithin(driveHandler.SyncPath))
                    .ToArray();
            }
            else
            {
                log.Info("New policy is switched off for metadata streaming");
                // Turning off: folders left in any of the three not-loaded states are moved to
                // MapSyncPoint; Union drops any folder returned by more than one query.
                trackedFoldersToUpdateMetaDataRecoveryReason = syncDataCache
                    .GetFoldersByMetaDataRecoveryReason(MetaDataRecoveryReason.MetadataNotLoaded)
                    .Union(syncDataCache.GetFoldersByMetaDataRecoveryReason(MetaDataRecoveryReason.SkippedMetaDataNotLoaded))
                    .Union(syncDataCache.GetFoldersByMetaDataRecoveryReason(MetaDataRecoveryReason.RepairMetaDataNotLoaded))
                    .ToArray();
                log.InfoFormat("Metadata recovery of {0} folders skipped by previous policy will be migrated to normal metadata recovery", trackedFoldersToUpdateMetaDataRecoveryReason.Length);
            }
            if (trackedFoldersToUpdateMetaDataRecoveryReason.Length > 0)
            {
                // All updates go through one ModifySyncData call; IsEnabled is read again for each
                // folder, so the reason written follows the policy at that moment.
                syncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    foreach (var trackedFolder in trackedFoldersToUpdateMetaDataRecoveryReason)
                    {
                        syncDataCacheModifier.UpdateRecord(trackedFolder.Set(metaDataRecoveryReason: IsEnabled
                            ? MetaDataRecoveryReason.MetadataNotLoaded
                            : MetaDataRecoveryReason.MapSyncPoint));
                    }
                });
            }
            // Published on every call, even when no folder changed, so listeners learn the current
            // state.
            metaDataStreamingStateChanged.Publish(IsEnabled);
        }

        /// <summary>
        /// When streaming is off, the limit never counts as exceeded and the count fields keep
        /// their previous values. Otherwise it sums the files and folders of every sync point whose
        /// state is local, plus all favorited or inherited items. Example: with a 750000 limit,
        /// 500000 local and 250000 favorite items give 750000, which is not over; one more item is
        /// over.
        /// </summary>
        private bool IsLimitNonPurgeableItemsInDbExceeded()
        {
            if (!IsEnabled)
            {
                return false;
            }
            localItemsCount = 0;
            foreach (var syncPoint in syncPointSet)
            {
                if (syncPoint.State.IsLocal())
                {
                    localItemsCount += syncDataCache.AllTrackedFilesCountInSyncPoint(syncPoint.Id);
                    localItemsCount += syncDataCache.AllTrackedFoldersCountInSyncPoint(syncPoint.Id);
                }
            }
            favoriteItemsCount = syncDataCache.GetFoldersCountByFavorite(Favorite.Favorited, Favorite.Inherited);
            favoriteItemsCount += syncDataCache.GetFilesCountByFavorite(Favorite.Favorited, Favorite.Inherited);
            return (favoriteItemsCount + localItemsCount) > MaxNonPurgeableItemsInDb;
        }

        /// <summary>
        /// Set by Initialize to the clamped limit; the internal setter lets other code in the
        /// assembly replace it.
        /// </summary>
        public long MaxNonPurgeableItemsInDb { get; internal set; }

        public bool IsNonPurgeableItemsInDbLimitExceeded { get; private set; }

        /// <summary>
        /// Runs on the controller fiber, called both from modification events and from the recheck
        /// timer.
        /// </summary>
        private void RecalculateItemsCountAndShowNotification()
        {
            IsNonPurgeableItemsInDbLimitExceeded = IsLimitNonPurgeableItemsInDbExceeded();
            if (IsNonPurgeableItemsInDbLimitExceeded)
            {
                log.Warn($"Size of db is over limit with counts of locally changed items {localItemsCount} and favorited or transparently cached items {favoriteItemsCount}");
                ShowNotification();
                // The timer is replaced on every over-limit check, so the alert repeats at each
                // recheck until the count falls.
                ScheduleNextCheck();
            }
            else
            {
                numErrors = 0;
                // A null timer means the limit was not exceeded before, so the below-limit message
                // is logged only on the transition.
                if (recalculateItemsCountAndShowNotificationTimer != null)
                {
                    recalculateItemsCountAndShowNotificationTimer.Cancel();
                    recalculateItemsCountAndShowNotificationTimer = null;
                    log.Info($"Size of non purgeable items in db dropped below limit with counts of locally changed items {localItemsCount} and favorited or transparently cached items {favoriteItemsCount}");
                }

            }
        }

        private void ShowNotification()
        {
            var message = new AlertMessage(AlertType.MaxNonPurgeableItemsInDbReached);
            alertMessage.Publish(message);
        }

        /// <summary>
        /// The delay grows linearly, not exponentially. numErrors of 0, 1, 2 and 3 give
        /// coefficients 1, 2, 4 and 6, which means 60 s, 120 s, 240 s and 360 s. From numErrors 8
        /// on, the 960 s result is capped at 900 s.
        /// </summary>
        private void ScheduleNextCheck()
        {
            var errorCoefficient = numErrors == 0 ? 1 : 2 * numErrors;
            if (numErrors < MAX_NUM_ERRORS)
            {
                numErrors++;
            }

            var time = MIN_DELAY_ON_META_DATA_LIMIT_ERROR.TotalSeconds * errorCoefficient;
            time = Math.Min(MAX_DELAY_ON_META_DATA_LIMIT_ERROR.TotalSeconds, time);
            var delay = TimeSpan.FromSeconds(time);

            // Scheduled on the same fiber, so a recheck never overlaps a recount triggered by
            // modification events.
            recalculateItemsCountAndShowNotificationTimer = fiber.Schedule(RecalculateItemsCountAndShowNotification, delay);
        }
    }
}
