/*
 * Lists the reasons a sync item can become an issue and declares the manager that counts, filters
 * and tracks those issues. Issue getters come in pairs, one returning every item of its kind and
 * one narrowing to the given reasons. Download and upload reason sets are exposed as properties
 * next to per-direction exclusion checks.
 */
using System.Collections.Generic;

using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;

namespace Dordalor.Client.SyncStatus
{
    /// <summary>
    /// Every value is explicit, so reordering members keeps their numbers; 7, 10, 11 and 200 to 208
    /// are not assigned.
    /// </summary>
    public enum SyncIssueReason
    {
        #region Client Exclusion Reasons (start with 0)

        Excluded = 0,
        PathTooLong = 1,
        InvalidPath = 2,
        EmbeddedSyncpoint = 3,
        Unanticipated = 4,
        NetworkErrors = 5,
        CanNotModify = 6,
        UserModifiedInReadOnlySyncPoint = 8,
        InDefaultSyncPointLocation = 9,

        ParentFolderMissing = 12,

        #endregion

        #region Server Exclusion Reasons (start with 1)

        DriveIsFull = 13,
        FileNotStoredInDatastore = 14,
        FileInUse = 15,
        Branched = 16,
        SyncDriveError = 17,
        ConflictingFolder = 18,
        InDLPScanQueue = 19,
        DLPProhibited = 20,
        CertificateRequired = 21,
        OverQuota = 22,
        TooLargeForRemainingQuota = 23,
        FileTooLargeForDrive = 24,
        StorageTokenRequired = 25,
        CloudHashMissing = 26,
        InAVSScanQueue = 27,
        AVSProhibited = 28,
        ProhibitedByAVSAndDLP = 29,
        InAvsAndDlpScanQueue = 30,

        #endregion

        #region Client exclusion reasons (start with 2)

        /// <summary>
        /// Numbering jumps from 30 to 209 for the last two reasons.
        /// </summary>
        ConflictingFile = 209,
        UserModifiedFolderInReadOnlySyncPoint = 210,

        #endregion

    }


    public interface ISyncStatusManager
    {
        void StartState();

        int SyncErrorsCount { get; }
        int MonitoredSyncErrorCount { get; }
        int SyncIssuesCount { get; }
        int ExclusionsCount { get; }
        bool IsSyncStatusEnabled { get; }

        /// <summary>
        /// Generic issue getter
        /// </summary>
        IEnumerable<SyncIssueItem> GetSyncIssueItems();
        IEnumerable<SyncIssueItem> GetSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason);

        /// <summary>
        /// ISyncIssueUploadItem getters
        /// </summary>
        IEnumerable<SyncIssueItem> GetUploadSyncIssueItems();
        IEnumerable<SyncIssueItem> GetUploadSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason);

        /// <summary>
        /// ISyncIssueDownloadItem getters
        /// </summary>
        IEnumerable<SyncIssueItem> GetDownloadSyncIssueItems();
        IEnumerable<SyncIssueItem> GetDownloadSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason);

        /// <summary>
        /// ISyncIssueExclusionItem getters
        /// </summary>
        IEnumerable<SyncIssueItem> GetExcludedFiles();

        /// <summary>
        /// Follows the Try pattern: the bool result tells whether the out exclusions were found for
        /// the path, which is matched as a file or directory per isDirectory.
        /// </summary>
        bool TryGetExclusionRulesBySyncPath(SyncPath syncPath, bool isDirectory, 
            out IEnumerable<Dordalor.Client.Exclude.Exclusion> exclusions);

        IEnumerable<SyncIssueReason> DownloadSyncIssueTypeExcluded { get; }
        IEnumerable<SyncIssueReason> UploadSyncIssueTypeExcluded { get; }

        IEnumerable<SyncIssueReason> DownloadSyncIssueReasons { get; }
        IEnumerable<SyncIssueReason> UploadSyncIssueReasons { get; }
        IEnumerable<SyncIssueReason> DownloadUnanticipatedSyncIssueReasons { get; }
        IEnumerable<SyncIssueReason> UploadUnanticipatedSyncIssueReasons { get; }

        /// <summary>
        /// Each direction has its own check, matching the separate DownloadSyncIssueTypeExcluded
        /// and UploadSyncIssueTypeExcluded lists.
        /// </summary>
        bool IsDownloadSyncIssueReasonExcluded(SyncIssueReason issueReason);

        bool IsUploadSyncIssueReasonExcluded(SyncIssueReason issueReason);

        bool IsSyncIssueMonitored(SyncIssueItem issueItem);

        void RemoveSyncIssueFromUserSettings(SyncIssueItem syncIssue);

        /// <summary>
        /// Receives tracked ids as longs rather than SyncIssueItem objects.
        /// </summary>
        void SanitizeUserConfigForResolvedIssues(IEnumerable<long> existingIssuesItemTrackedIds);
    }

}
