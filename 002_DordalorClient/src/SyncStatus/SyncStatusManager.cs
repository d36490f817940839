/*
 * Tracks files and folders that the sync engine could not download, upload or create, turns them
 * into sync issue items and keeps three running counts: errors, exclusions and monitored errors.
 * Initialize subscribes to sync data changes on a dedicated fiber, and StartState does a full
 * recount through GetSyncIssueItems. After that, OnSyncDataModified adjusts the counts by deltas
 * and publishes newly raised and resolved items; it falls back to a full recount when the
 * registry's excluded reason lists change. Excluded reason lists are reread from registry settings
 * at most about once a second. Per-item user overrides can flip whether an ignored reason applies
 * to one item. Counts and reason sets are replaced under one lock, and count changes are published
 * on SyncStatus channels.
 */
using log4net;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Collections;
using Dordalor.Client.Exclude;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client.SyncStatus
{
    public class SyncStatusManager : ISyncStatusManager, IInitializable
    {
        /// <summary>
        /// Folder reasons that make a folder in CantCreate or CantSyncWithCloud count as an issue;
        /// folders with any other reason, or with no reason, are left out of both the full scan and
        /// the delta updates.
        /// </summary>
        public static readonly ImmutableHashSet<CantChangeDirReason> CANT_CHANGE_DIR_REASONS = 
            new[]
            {
                CantChangeDirReason.InvalidPath,
                CantChangeDirReason.ConflictingFile,
                CantChangeDirReason.Excluded,
                CantChangeDirReason.PathTooLong,
                CantChangeDirReason.UserModifiedFolderInReadOnlySyncPoint
            }
            .ToImmutableHashSet();

        /// <summary>
        /// Default download reasons that are always monitored; the registry's excluded download
        /// reasons are unioned onto this set to form monitoredDownloadIssueReasons.
        /// </summary>
        private static readonly ImmutableHashSet<SyncIssueReason> DOWNLOAD_SYNC_ISSUE_REASONS = new[]
        {
            SyncIssueReason.PathTooLong,
            SyncIssueReason.InvalidPath,
            SyncIssueReason.Unanticipated,
            SyncIssueReason.NetworkErrors,
            SyncIssueReason.CanNotModify,
            SyncIssueReason.UserModifiedInReadOnlySyncPoint,
            SyncIssueReason.ParentFolderMissing,
            SyncIssueReason.DriveIsFull,
            SyncIssueReason.FileInUse,
            SyncIssueReason.Branched,
            SyncIssueReason.ConflictingFolder,
            SyncIssueReason.ConflictingFile,
            SyncIssueReason.InDLPScanQueue,
            SyncIssueReason.DLPProhibited,
            SyncIssueReason.InAVSScanQueue,
            SyncIssueReason.AVSProhibited,
            SyncIssueReason.InAvsAndDlpScanQueue,
            SyncIssueReason.ProhibitedByAVSAndDLP,
            SyncIssueReason.CertificateRequired,
            SyncIssueReason.FileTooLargeForDrive
        }.ToImmutableHashSet();
        
        /// <summary>
        /// Default upload reasons that are always monitored, combined with the registry's excluded
        /// upload reasons in the same way as the download set.
        /// </summary>
        private static readonly ImmutableHashSet<SyncIssueReason> UPLOAD_SYNC_ISSUE_REASONS = new[]
        {
            SyncIssueReason.PathTooLong,
            SyncIssueReason.Unanticipated,
            SyncIssueReason.NetworkErrors,
            SyncIssueReason.UserModifiedInReadOnlySyncPoint,
            SyncIssueReason.UserModifiedFolderInReadOnlySyncPoint,
            SyncIssueReason.Branched,
            SyncIssueReason.CertificateRequired,
            SyncIssueReason.OverQuota,
            SyncIssueReason.TooLargeForRemainingQuota
        }.ToImmutableHashSet();

        /// <summary>
        /// Download reasons that IssueMonitored first maps to Unanticipated before any exclusion or
        /// monitoring lookup. For example, CloudHashMissing is treated as Unanticipated, which is
        /// in the default download set.
        /// </summary>
        private static readonly ImmutableHashSet<SyncIssueReason> DOWNLOAD_UNANICIPATED_SYNC_ISSUE_REASONS = new[]
        {
            SyncIssueReason.EmbeddedSyncpoint,
            SyncIssueReason.InDefaultSyncPointLocation,
            SyncIssueReason.FileNotStoredInDatastore,
            SyncIssueReason.SyncDriveError,
            SyncIssueReason.StorageTokenRequired,
            SyncIssueReason.CloudHashMissing
        }.ToImmutableHashSet();

        /// <summary>
        /// Upload reasons mapped to Unanticipated before lookup; an upload InvalidPath is therefore
        /// judged as Unanticipated, while a download InvalidPath keeps its own reason.
        /// </summary>
        private static readonly ImmutableHashSet<SyncIssueReason> UPLOAD_UNANTICIPATED_SYNC_ISSUE_REASONS = new[]
        {
            SyncIssueReason.InvalidPath,
            SyncIssueReason.FileNotStoredInDatastore,
            SyncIssueReason.StorageTokenRequired
        }.ToImmutableHashSet();

        /// <summary>
        /// Minimum time between two registry reloads of the excluded reason lists; calls in between
        /// reuse the current sets.
        /// </summary>
        private static readonly TimeSpan EXCLUDED_SYNC_ISSUE_TYPES_CACHE_EXPIRATION = TimeSpan.FromSeconds(1);

        private static readonly string FIRST_IGNORED_FILE_NAME = "";
        private static readonly string SECOND_IGNORED_FILE_NAME = "";
        
        protected static readonly ILog log = LogManager.GetLogger(typeof(SyncStatusManager));
        /// <summary>
        /// These four sets are never changed in place: LoadExcludedSyncIssueTypesFromRegistry
        /// builds new sets and swaps the references under the lock.
        /// </summary>
        private HashSet<SyncIssueReason> excludedDownloadIssueReasons = new HashSet<SyncIssueReason>();
        private HashSet<SyncIssueReason> excludedUploadIssueReasons = new HashSet<SyncIssueReason>();
        
        private HashSet<SyncIssueReason> monitoredDownloadIssueReasons = new HashSet<SyncIssueReason>();
        private HashSet<SyncIssueReason> monitoredUploadIssueReasons = new HashSet<SyncIssueReason>();
        /// <summary>
        /// Guards the swap of the reason sets and the joint update of issuesCount, exclusionsCount
        /// and MonitoredSyncErrorCount.
        /// </summary>
        private readonly object sync = new object();

        protected ServiceLocator serviceLocator;
        protected IFiber fiber;
        
        /// <summary>
        /// Counts only non-exclusion issues; items whose reason is Excluded are tallied in
        /// exclusionsCount instead.
        /// </summary>
        private int issuesCount;
        private int exclusionsCount;

        /// <summary>
        /// Reload deadline for the excluded reason lists; the registry is read again only once the
        /// current UTC time is past it.
        /// </summary>
        private DateTime excludedSyncIssueTypesCacheExpirationTime;

        private int monitoredSyncErrorCount;

        private readonly IEnumerable<SyncIssueReason> excludedReasons = new[] { SyncIssueReason.Excluded };
        /// <summary>
        /// File sync states that make a tracked file an issue, used both for the cache query and
        /// for detecting transitions in OnSyncDataModified.
        /// </summary>
        private readonly SyncState[] syncIssueStates = new[] { SyncState.CanNotDownload, SyncState.CantUpload };
        private readonly SyncDirState[] syncDirIssueStates = new[] { SyncDirState.CantCreate, SyncDirState.CantSyncWithCloud };

        /// <summary>
        /// Must run before any other member, since every method reaches settings, cache and
        /// channels through serviceLocator.
        /// </summary>
        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            // Setting the deadline one millisecond in the past makes the first
            // LoadExcludedSyncIssueTypesFromRegistry call read the registry.
            excludedSyncIssueTypesCacheExpirationTime = serviceLocator.GetUtcNow().AddMilliseconds(-1);

            // OnSyncDataModified runs on this fiber, so delta updates are serialized with each
            // other but not with callers of the public methods, which is why shared counts are
            // written under the lock.
            serviceLocator.Cache.SyncDataModified.Subscribe(fiber, OnSyncDataModified);
        }

        /// <summary>
        /// Resets all counts and then rebuilds them from the cache. The force flag only makes the
        /// load report a change; the registry is still reread only if the reload deadline has
        /// passed.
        /// </summary>
        public void StartState()
        {
            issuesCount = 0;
            exclusionsCount = 0;
            MonitoredSyncErrorCount = 0;
            LoadExcludedSyncIssueTypesFromRegistry(forceUpdateCache: true);
            ReloadCache();
        }

        public int SyncErrorsCount
        {
            get { return issuesCount; }
        }

        public int MonitoredSyncErrorCount
        {
            get
            {
                return monitoredSyncErrorCount;
            }
            // A negative value is stored as 0. Publishing happens only when the assigned value
            // differs from the stored one, and the clamped value is what gets published.
            private set
            {
                if (monitoredSyncErrorCount != value)
                {
                    monitoredSyncErrorCount = value > 0 ? value : 0;
                    serviceLocator.SyncStatus.MonitoredSyncErrorsCountChanged.Publish(monitoredSyncErrorCount);
                }
            }
        }

        public int SyncIssuesCount
        {
            get { return SyncErrorsCount + ExclusionsCount; }
        }

        /// <summary>
        /// The registry setting wins when it is on; otherwise the company policy, if the session
        /// has one, must have SyncHealthStatus enabled.
        /// </summary>
        public bool IsSyncStatusEnabled
        {
            get
            {
                if (serviceLocator.Settings.RegistrySettings.IsSyncStatusEnabled) return true;
                return serviceLocator.Sync.Session.TryGetCompanyPolicy(out Policy policy) && policy.SyncHealthStatus == SyncHealthStatus.Enabled;
            }
        }

        public int ExclusionsCount
        {
            get { return exclusionsCount; }
        }

        /// <summary>
        /// Reloads the excluded lists first if the one-second deadline has passed, so the result
        /// can lag registry edits by up to that interval.
        /// </summary>
        public IEnumerable<SyncIssueReason> DownloadSyncIssueTypeExcluded
        {
            get
            {
                LoadExcludedSyncIssueTypesFromRegistry();
                return excludedDownloadIssueReasons.Enumerate();
            }
        }

        public IEnumerable<SyncIssueReason> UploadSyncIssueTypeExcluded
        {
            get
            {
                LoadExcludedSyncIssueTypesFromRegistry();
                return excludedUploadIssueReasons.Enumerate();
            }
        }

        public bool IsDownloadSyncIssueReasonExcluded(SyncIssueReason issueReason)
        {
            LoadExcludedSyncIssueTypesFromRegistry();
            return excludedDownloadIssueReasons.Contains(issueReason);
        }

        public bool IsUploadSyncIssueReasonExcluded(SyncIssueReason issueReason)
        {
            LoadExcludedSyncIssueTypesFromRegistry();
            return excludedUploadIssueReasons.Contains(issueReason);
        }

        public IEnumerable<SyncIssueReason> DownloadSyncIssueReasons { get { return DOWNLOAD_SYNC_ISSUE_REASONS; } }
        public IEnumerable<SyncIssueReason> UploadSyncIssueReasons { get { return UPLOAD_SYNC_ISSUE_REASONS; } }
        
        public IEnumerable<SyncIssueReason> DownloadUnanticipatedSyncIssueReasons { get { return DOWNLOAD_UNANICIPATED_SYNC_ISSUE_REASONS; } }
        public IEnumerable<SyncIssueReason> UploadUnanticipatedSyncIssueReasons { get { return UPLOAD_UNANTICIPATED_SYNC_ISSUE_REASONS; } }
        

        /// <summary>
        /// Full rescan: collects all file and folder issues from the sync data cache, builds items
        /// for them and replaces the three counts. The flags that IssueMonitored sets on each item
        /// are part of the result.
        /// </summary>
        public IEnumerable<SyncIssueItem> GetSyncIssueItems()
        {
            var trackedFiles = serviceLocator.Cache.SyncDataCache.GetFilesBySyncState(syncIssueStates);
            int exclusionsCount = 0;
            int sesictedWarningsCount = 0;
            int nonExcludedNonExistentIssuesCount = 0;
            LoadExcludedSyncIssueTypesFromRegistry();
            var syncIssueItems = new List<SyncIssueItem>();

            foreach (TrackedFile trackedFile in trackedFiles)
            {
                // Items whose parent folder matches an exclusion rule are dropped from the list
                // and from every count.
                if (IsInExcludedFolder(trackedFile.SyncPath, out SyncStatusExclusionPolicyType exclusionPolicyType)) continue;
                // Items whose original name matches either ignored-name constant are left out of
                // the list and all counts.
                if (trackedFile.SyncPath.OriginalName == FIRST_IGNORED_FILE_NAME || trackedFile.SyncPath.OriginalName == SECOND_IGNORED_FILE_NAME) continue;

                SyncIssueFileItem syncIssue = new SyncIssueFileItem(trackedFile);

                // A file reported as Excluded becomes an exclusion item only when exclusion rules
                // still match its path. If no rule matches, it stays a plain issue item and is
                // added to neither the exclusion nor the error count.
                if (trackedFile.CantChangeReason == CantChangeReason.Excluded)
                {
                    if (IsFileExcluded(trackedFile.SyncPath, out SyncStatusExclusionPolicyType fileExclusionPolicyType))
                    {
                        syncIssue = new ExclusionSyncIssueFileItem(trackedFile, fileExclusionPolicyType);
                        exclusionsCount++;
                    }
                }
                else
                {
                    nonExcludedNonExistentIssuesCount++;
                }
                // IssueMonitored returns 1 or 0 and also sets IsReasonIgnored and
                // IsInstanceIgnored on the item.
                sesictedWarningsCount += IssueMonitored(syncIssue);
                syncIssueItems.Add(syncIssue);
            }

            // Only folders whose reason is in CANT_CHANGE_DIR_REASONS are taken, matching the test
            // inside TryGetFolderSyncIssueByTrackedFolder.
            var foldersWithProblemSyncDir = serviceLocator.Cache.SyncDataCache.GetFoldersBySyncDirState(syncDirIssueStates).Where(tf => tf.CantChangeDirReason != null && CANT_CHANGE_DIR_REASONS.Contains(tf.CantChangeDirReason.Value));
            foreach (var folder in foldersWithProblemSyncDir)
            {
                if (!TryGetFolderSyncIssueByTrackedFolder(trackedFolder: folder, syncIssue: out var syncIssue)) continue;
                if (IsInExcludedFolder(folder.SyncPath, out var exclusionPolicyType)) continue;
                // Unlike files, a folder whose reason is Excluded counts as an exclusion whether
                // or not exclusion rules still match its path.
                if (folder.CantChangeDirReason == CantChangeDirReason.Excluded)
                {
                    exclusionsCount++;
                }
                else
                {
                    nonExcludedNonExistentIssuesCount++;
                }
                sesictedWarningsCount += IssueMonitored(syncIssue);
                syncIssueItems.Add(syncIssue);
            }

            // Atomic update of all exclusions at once
            lock (sync)
            {
                // GetErrorsCountAndNotifySubscribersIfChanged compares against the old
                // issuesCount, so it must run before this assignment.
                issuesCount = GetErrorsCountAndNotifySubscribersIfChanged(nonExcludedNonExistentIssuesCount);
                this.exclusionsCount = exclusionsCount;
                // Goes through the property setter, which clamps the value and publishes
                // MonitoredSyncErrorsCountChanged when it changes.
                MonitoredSyncErrorCount = sesictedWarningsCount;
            }

            return syncIssueItems;
        }

        /// <summary>
        /// Each filtering overload runs a complete rescan first, so every call also recounts and
        /// may publish count changes.
        /// </summary>
        public IEnumerable<SyncIssueItem> GetSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason)
        {
            return GetSyncIssueItems().Where(si => syncIssueReason.Contains(si.SyncIssueReason));
        }

        public IEnumerable<SyncIssueItem> GetUploadSyncIssueItems()
        {
            return GetSyncIssueItems().Where(si => si.SyncState == SyncState.CantUpload);
        }

        public IEnumerable<SyncIssueItem> GetUploadSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason)
        {
            return GetSyncIssueItems().Where(si => si.SyncState == SyncState.CantUpload && syncIssueReason.Contains(si.SyncIssueReason));
        }

        public IEnumerable<SyncIssueItem> GetDownloadSyncIssueItems()
        {
            return GetSyncIssueItems().Where(si => si.SyncState == SyncState.CanNotDownload);
        }

        public IEnumerable<SyncIssueItem> GetDownloadSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason)
        {
            return GetSyncIssueItems().Where(si => si.SyncState == SyncState.CanNotDownload && syncIssueReason.Contains(si.SyncIssueReason));
        }

        public IEnumerable<SyncIssueItem> GetExcludedFiles()
        {
            return GetSyncIssueItems(excludedReasons);
        }

        public bool TryGetExclusionRulesBySyncPath(SyncPath syncPath, bool isDirectory, out IEnumerable<Exclusion> exclusions)
        {
            return serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, isDirectory, out exclusions);
        }
        
        /// <summary>
        /// Calling GetSyncIssueItems recomputes and publishes all counts; the returned items are
        /// discarded.
        /// </summary>
        private void ReloadCache()
        {
            foreach (var syncIssueItem in GetSyncIssueItems())
            {
            }
        }

        /// <summary>
        /// Returns true when a reload happened and found a registry reason not already in the
        /// current sets, or when forceUpdateCache is true. Only newly added reasons set the flag; a
        /// reason dropped from the registry does not. Example: after a reload at t=10.0s, calls
        /// before t=11.0s return forceUpdateCache without reading the registry.
        /// </summary>
        private bool LoadExcludedSyncIssueTypesFromRegistry(bool forceUpdateCache = false)
        {
            var isModified = forceUpdateCache;
            if (serviceLocator.GetUtcNow() > excludedSyncIssueTypesCacheExpirationTime) 
            {
                var excludedDownloads = new HashSet<SyncIssueReason>();
                var excludedUploads = new HashSet<SyncIssueReason>();

                foreach (var excluded in serviceLocator.Settings.RegistrySettings.ExcludedSyncStatusDownloadIssueTypes)
                {
                    excludedDownloads.Add(excluded);
                    if (!isModified && !excludedDownloadIssueReasons.Contains(excluded))
                    {
                        isModified = true;
                    }
                }

                foreach (var excluded in serviceLocator.Settings.RegistrySettings.ExcludedSyncStatusUploadIssueTypes)
                {
                    excludedUploads.Add(excluded);
                    if (!isModified && !excludedUploadIssueReasons.Contains(excluded))
                    {
                        isModified = true;
                    }
                }

                // The monitored sets are the default reasons plus any reasons the registry
                // excludes. An excluded reason therefore stays monitored, and whether an item
                // counts is decided by IsInstanceIgnored.
                var monitoredDownloadReasons = DownloadSyncIssueReasons.Union(excludedDownloads);
                var monitoredUploadReasons = UploadSyncIssueReasons.Union(excludedUploads);

                lock (sync)
                {
                    excludedDownloadIssueReasons = excludedDownloads;
                    excludedUploadIssueReasons = excludedUploads;
                    monitoredDownloadIssueReasons = monitoredDownloadReasons.ToHashSet();
                    monitoredUploadIssueReasons = monitoredUploadReasons.ToHashSet();

                    // Runs after the swap so that stale user overrides are checked against the
                    // newly loaded excluded sets.
                    SanitizeUserConfigBasedOnRegistry();

                    excludedSyncIssueTypesCacheExpirationTime =  
                        serviceLocator.GetUtcNow().Add(EXCLUDED_SYNC_ISSUE_TYPES_CACHE_EXPIRATION);
                }
            }
            return isModified;
        }

        /// <summary>
        /// Returns 1 when the item counts toward MonitoredSyncErrorCount and 0 otherwise; items in
        /// any state other than CanNotDownload or CantUpload always return 0. IsReasonIgnored must
        /// be set before IsInstanceIgnored, because the instance check reads it.
        /// </summary>
        protected int IssueMonitored(SyncIssueItem issueItem)
        {
            if (issueItem.SyncState == SyncState.CanNotDownload)
            {
                // Example: a download item with SyncDriveError is looked up as Unanticipated, so
                // excluding Unanticipated in the registry also ignores it.
                var normalizedReason = DOWNLOAD_UNANICIPATED_SYNC_ISSUE_REASONS.Contains(issueItem.SyncIssueReason) 
                    ? SyncIssueReason.Unanticipated 
                    : issueItem.SyncIssueReason;
                    
                issueItem.IsReasonIgnored = excludedDownloadIssueReasons.Contains(normalizedReason);
                issueItem.IsInstanceIgnored = IsSyncIssueInstanceIgnored(issueItem);
                // The flags are set before this return, so an Excluded item shown in a list still
                // has correct ignore flags.
                if (issueItem.SyncIssueReason == SyncIssueReason.Excluded)
                    return 0; // Excluded items are not part of error monitoring

                // Example: the registry ignores DriveIsFull, so IsReasonIgnored is true. Without a
                // user override the instance is ignored and the result is 0; with an override
                // IsInstanceIgnored becomes false and the result is 1.
                if (monitoredDownloadIssueReasons.Contains(normalizedReason) && !issueItem.IsInstanceIgnored)
                    return 1;
            }
            else if (issueItem.SyncState == SyncState.CantUpload)
            {
                var normalzedReason = UPLOAD_UNANTICIPATED_SYNC_ISSUE_REASONS.Contains(issueItem.SyncIssueReason)
                    ? SyncIssueReason.Unanticipated
                    : issueItem.SyncIssueReason;

                issueItem.IsReasonIgnored = excludedUploadIssueReasons.Contains(normalzedReason);
                issueItem.IsInstanceIgnored = IsSyncIssueInstanceIgnored(issueItem);

                if (issueItem.SyncIssueReason == SyncIssueReason.Excluded)
                    return 0; // Excluded items are not part of error monitoring

                if (monitoredUploadIssueReasons.Contains(normalzedReason) && !issueItem.IsInstanceIgnored)
                    return 1;
            }

            return 0;
        }

        public bool IsSyncIssueMonitored(SyncIssueItem issueItem)
        {
            return IssueMonitored(issueItem) == 1;
        }

        /// <summary>
        /// A folder counts as an issue only when its dir state is CantCreate or CantSyncWithCloud
        /// and its reason is in CANT_CHANGE_DIR_REASONS. An Excluded folder becomes an exclusion
        /// item only if exclusion rules still match it.
        /// </summary>
        private bool TryGetFolderSyncIssueByTrackedFolder(TrackedFolder trackedFolder, out SyncIssueItem syncIssue)
        {
            if (trackedFolder.SyncDirState.IsAny(syncDirIssueStates) &&
                trackedFolder.CantChangeDirReason != null && CANT_CHANGE_DIR_REASONS.Contains(trackedFolder.CantChangeDirReason.Value))
            {
                if (trackedFolder.CantChangeDirReason == CantChangeDirReason.Excluded && IsFolderExcluded(trackedFolder.SyncPath, out var exclusionPolicyType))
                {
                    syncIssue = new ExclusionSyncIssueFolderItem(trackedFolder, exclusionPolicyType);
                }
                else
                {
                    syncIssue = new SyncIssueFolderItem(trackedFolder);
                }
                return true;
            }
            
            syncIssue = null;
            return false;
        }

        /// <summary>
        /// Delta update for one batch of cache changes: each item that enters an issue state adds
        /// 1, and each that leaves one or is removed while in one subtracts 1. An item that stays
        /// in an issue state, even with a new reason, changes nothing.
        /// </summary>
        private void OnSyncDataModified(SyncDataModifiedMessage modifiedMessage)
        {
            // When the excluded reason lists gained an entry, deltas could be wrong for items
            // already counted, so a full recount replaces them; no occurred or resolved items are
            // published for this batch.
            if (LoadExcludedSyncIssueTypesFromRegistry())
            {
                ReloadCache();
                return;
            }
            var issueTrackedItems = new List<SyncIssueItem>();
            var resolvedTrackedItems = new List<SyncIssueItem>();
            int issueChangeBy = 0;
            int exclusionsChangeBy = 0;
            int monitoredIssuesChangeBy = 0;
            foreach (var fileModification in modifiedMessage.FileModifications)
            {
                TrackedFile oldFile = fileModification.Original;
                TrackedFile newFile = fileModification.New;

                TrackedFile trackedFile = null;
                int change = 0;

                if (newFile == null)
                {
                    if (fileModification.IsRemoved && oldFile != null && oldFile.SyncState.IsAny(syncIssueStates))
                    {
                        trackedFile = oldFile;
                        change = -1;
                    }
                }
                else if ((oldFile == null || !oldFile.SyncState.IsAny(syncIssueStates)) && newFile.SyncState.IsAny(syncIssueStates))
                {
                    trackedFile = newFile;
                    change = 1;
                }
                else if (oldFile != null && oldFile.SyncState.IsAny(syncIssueStates) && !newFile.SyncState.IsAny(syncIssueStates))
                {
                    trackedFile = oldFile;
                    change = -1;
                }

                // Removal and resolution items are built from the old record, so they carry the
                // reason the item had while it was counted.
                if (trackedFile == null || IsInExcludedFolder(trackedFile.SyncPath, out var exclusionPolicyType)) continue;

                SyncIssueFileItem syncIssue = new SyncIssueFileItem(trackedFile);
                
                if (trackedFile.CantChangeReason == CantChangeReason.Excluded)
                {
                    if (IsFileExcluded(trackedFile.SyncPath, out SyncStatusExclusionPolicyType fileExclusionPolicyType))
                    {
                        syncIssue = new ExclusionSyncIssueFileItem(trackedFile, fileExclusionPolicyType);
                    }
                    // An Excluded file changes the exclusion delta even when no exclusion rule
                    // matches it any more, unlike the full scan, which counts it in neither.
                    exclusionsChangeBy += change;
                }
                else
                {
                    issueChangeBy += change;
                }
                // Multiplying by change lets the same IssueMonitored result add to the monitored
                // count on arrival and subtract on resolution.
                monitoredIssuesChangeBy += change * IssueMonitored(syncIssue);
                if (change > 0) issueTrackedItems.Add(syncIssue);
                else resolvedTrackedItems.Add(syncIssue);
            }

            // Process folder modifications
            foreach (var folderModification in modifiedMessage.FolderModifications)
            {
                TrackedFolder oldFolder = folderModification.Original;
                TrackedFolder newFolder = folderModification.New;

                TrackedFolder trackedFolder = null;
                int change = 0;

                SyncIssueItem syncIssue = null;
                
                if (newFolder == null)
                {
                    // The out syncIssue comes from whichever record decided the transition: the
                    // new folder for +1 and the old folder for -1.
                    if (folderModification.IsRemoved && TryGetFolderSyncIssueByTrackedFolder(oldFolder, out syncIssue))
                    {
                        trackedFolder = oldFolder;
                        change = -1;
                    }
                }
                else if ((oldFolder == null || !TryGetFolderSyncIssueByTrackedFolder(trackedFolder: oldFolder, out var oldSyncIssue)) &&
                         TryGetFolderSyncIssueByTrackedFolder(trackedFolder: newFolder, out syncIssue))
                {
                    trackedFolder = newFolder;
                    change = 1;
                }
                else if (oldFolder != null && TryGetFolderSyncIssueByTrackedFolder(trackedFolder: oldFolder, out syncIssue) &&
                         !TryGetFolderSyncIssueByTrackedFolder(trackedFolder: newFolder, out var newSyncIssue))
                {
                    trackedFolder = oldFolder;
                    change = -1;
                }

                // Exclusion checks use the record that decided the transition, matching the file
                // loop.
                if (trackedFolder == null || IsInExcludedFolder(trackedFolder.SyncPath, out var exclusionPolicyType)) continue;

                if (trackedFolder.CantChangeDirReason == CantChangeDirReason.Excluded)
                {
                    if (IsFolderExcluded(trackedFolder.SyncPath, out var folderExclusionPolicyType))
                    {
                        syncIssue = new ExclusionSyncIssueFolderItem(trackedFolder, folderExclusionPolicyType);
                    }
                    exclusionsChangeBy += change;
                }
                else
                {
                    issueChangeBy += change;
                }
                monitoredIssuesChangeBy += change * IssueMonitored(syncIssue);
                if (change > 0) issueTrackedItems.Add(syncIssue);
                else resolvedTrackedItems.Add(syncIssue);
            }

            // Deltas are applied to the stored counts together, and each result is clamped at 0,
            // so a resolution for an item never counted cannot drive a count negative.
            lock (sync)
            {
                issuesCount = GetErrorsCountAndNotifySubscribersIfChanged(issuesCount + issueChangeBy);
                exclusionsChangeBy = exclusionsCount + exclusionsChangeBy;
                exclusionsCount = exclusionsChangeBy > 0 ? exclusionsChangeBy : 0;
                MonitoredSyncErrorCount += monitoredIssuesChangeBy;
            }

            // Items are published after the lock is released, with additions and resolutions on
            // separate channels.
            if (issueTrackedItems.Any())
            {
                serviceLocator.SyncStatus.SyncIssueOccured.Publish(issueTrackedItems);
            }

            if (resolvedTrackedItems.Any())
            {
                serviceLocator.SyncStatus.SyncIssueResolved.Publish(resolvedTrackedItems);
            }
        }

        /// <summary>
        /// Clamps negative values to 0 and publishes SyncIssuesCountChanged only when the clamped
        /// value differs from the current issuesCount; the caller stores the returned value.
        /// </summary>
        private int GetErrorsCountAndNotifySubscribersIfChanged(int updatedIssuesCount)
        {
            int result = updatedIssuesCount;
            if (result < 0) result = 0;
            if (issuesCount != result)
            {
                serviceLocator.SyncStatus.SyncIssuesCountChanged.Publish(result);
            }
            return result;
        }

        /// <summary>
        /// Removes every user override for the item's tracked id by writing back a filtered list. A
        /// null item, or an id without overrides, leaves the list's contents unchanged.
        /// </summary>
        public void RemoveSyncIssueFromUserSettings(SyncIssueItem syncIssue)
        {
            if (syncIssue == null) return;
            
            var overridedIssues = serviceLocator.Settings.UserSettings.OverridenRegistryItemSyncIssues;
            overridedIssues = overridedIssues.Where(x => x.Id != syncIssue.TrackedItemId).ToList();
            serviceLocator.Settings.UserSettings.OverridenRegistryItemSyncIssues = overridedIssues;
        }

        /// <summary>
        /// Keeps only overrides whose id is in the given collection; an empty collection clears all
        /// overrides.
        /// </summary>
        public void SanitizeUserConfigForResolvedIssues(IEnumerable<long> existingIssuesItemTrackedIds)
        {
            serviceLocator.Settings.UserSettings.OverridenRegistryItemSyncIssues = 
                serviceLocator.Settings.UserSettings.OverridenRegistryItemSyncIssues.Where(x => existingIssuesItemTrackedIds.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Checks only the immediate parent folder against exclusion rules; an item with no parent
        /// is never treated as being in an excluded folder.
        /// </summary>
        private bool IsInExcludedFolder(SyncPath syncPath, out SyncStatusExclusionPolicyType exclusionPolicyType)
        {
            exclusionPolicyType = SyncStatusExclusionPolicyType.None;
            return syncPath.ParentSyncPath != null && IsFolderExcluded(syncPath.ParentSyncPath, out exclusionPolicyType);
        }

        /// <summary>
        /// When several rules match, platform-specific wins over mandatory, which wins over user
        /// rules. Example: one mandatory rule plus one platform-specific rule gives
        /// PlatformSpecific.
        /// </summary>
        private bool IsFileExcluded(SyncPath syncPath, out SyncStatusExclusionPolicyType exclusionPolicyType)
        {
            exclusionPolicyType = SyncStatusExclusionPolicyType.None;
            if (!TryGetExclusionRulesBySyncPath(syncPath, isDirectory: false, exclusions: out var exclusions)) return false;

            if (exclusions.Any(e => e.IsPlatformSpecific))
            {
                exclusionPolicyType = SyncStatusExclusionPolicyType.PlatformSpecific;
                return true;
            }
            if (exclusions.Any(e => e.Mandatory))
            {
                exclusionPolicyType = SyncStatusExclusionPolicyType.Administrator;
                return true;
            }
            exclusionPolicyType = SyncStatusExclusionPolicyType.User;
            return true;
        }

        /// <summary>
        /// Same precedence as IsFileExcluded, but rules are matched with isDirectory set to true.
        /// </summary>
        private bool IsFolderExcluded(SyncPath syncPath, out SyncStatusExclusionPolicyType exclusionPolicyType)
        {
            exclusionPolicyType = SyncStatusExclusionPolicyType.None;
            if (!TryGetExclusionRulesBySyncPath(syncPath, isDirectory: true, exclusions: out var exclusions)) return false;

            if (exclusions.Any(e => e.IsPlatformSpecific))
            {
                exclusionPolicyType = SyncStatusExclusionPolicyType.PlatformSpecific;
                return true;
            }
            if (exclusions.Any(e => e.Mandatory))
            {
                exclusionPolicyType = SyncStatusExclusionPolicyType.Administrator;
                return true;
            }
            exclusionPolicyType = SyncStatusExclusionPolicyType.User;
            return true;
        }

        /// <summary>
        /// A user override flips the registry decision for one item: ignored reasons become shown
        /// for that item, and shown reasons become ignored.
        /// </summary>
        private bool IsSyncIssueInstanceIgnored(SyncIssueItem syncIssueItem)
        {
            bool hasItemOverrideReasonInRegistryInfo = serviceLocator.Settings.UserSettings.OverridenRegistryItemSyncIssues.Any(x => x.Id == syncIssueItem.TrackedItemId);

            return hasItemOverrideReasonInRegistryInfo ? !syncIssueItem.IsReasonIgnored : syncIssueItem.IsReasonIgnored;
        }

        /// <summary>
        /// Each override stores whether its reason was ignored in the registry when it was made.
        /// Example: an override recorded with IsReasonIgnoredInRegistry true for a download reason
        /// is removed once the registry no longer excludes that reason. Overrides for other states
        /// are kept.
        /// </summary>
        private void SanitizeUserConfigBasedOnRegistry()
        {
            var currentOverrides = serviceLocator.Settings.UserSettings.OverridenRegistryItemSyncIssues;

            var overridenItemsForCantDownloadReasonsToBeRemoved = currentOverrides
                .Where(i => i.State == SyncState.CanNotDownload)
                .Where(x => x.IsReasonIgnoredInRegistry != excludedDownloadIssueReasons.Contains(x.Reason));

            var overridenItemsForCantUploadReasonsToBeRemoved = currentOverrides
                .Where(i => i.State == SyncState.CantUpload)
                .Where(x => x.IsReasonIgnoredInRegistry != excludedUploadIssueReasons.Contains(x.Reason));
            
            var overridedIssuesToBeRemoved = overridenItemsForCantDownloadReasonsToBeRemoved.Concat(overridenItemsForCantUploadReasonsToBeRemoved).ToList();

            if (!overridedIssuesToBeRemoved.Any()) return;
            
            // Removal is by id, so every override sharing an id with a stale one is dropped as
            // well.
            serviceLocator.Settings.UserSettings.OverridenRegistryItemSyncIssues = currentOverrides
                .Where(x => !overridedIssuesToBeRemoved.Any(i => i.Id == x.Id))
                .ToList();
        }

        /// <summary>
        /// Value key that pairs an item type with a tracked id; two keys are equal only when both
        /// fields match.
        /// </summary>
        private struct TrackedItemKey : IEquatable<TrackedItemKey>
        {
            private readonly TrackedItemType type;
            private readonly long id;

            public TrackedItemKey(TrackedItemType type, long id)
            {
                this.type = type;
                this.id = id;
            }

            public bool Equals(TrackedItemKey other)
            {
                return type.Equals(other.type) && id.Equals(other.id);
            }

            public override bool Equals(object obj)
            {
                return obj is TrackedItemKey && Equals((TrackedItemKey)obj);
            }

            /// <summary>
            /// Multiplies and XORs in each field's hash. The unchecked block lets the products wrap
            /// on overflow and allows the uint constant to be cast to int.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    int hash = (int)2166136261;
                    hash = (hash * 16777619) ^ type.GetHashCode();
                    hash = (hash * 16777619) ^ id.GetHashCode();
                    return hash;
                }
            }
        }

        private enum TrackedItemType
        {
            File,
            Folder
        }
    }
}
