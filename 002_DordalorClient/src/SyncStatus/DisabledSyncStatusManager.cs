/*
 * Stands in for sync status tracking when it is turned off: every query answers empty, false or
 * zero, and every command does nothing. Callers can hold it through ISyncStatusManager and call
 * any member in any order without setup, since no state changes after construction.
 */
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;

namespace Dordalor.Client.SyncStatus
{
    public class DisabledSyncStatusManager : ISyncStatusManager
    { 
        public void StartState()
        {
            
        }

        /// <summary>
        /// The private setters are never called in this class, so this count and the three below
        /// always stay at zero.
        /// </summary>
        public int SyncErrorsCount { get; private set; }

        public int MonitoredSyncErrorCount { get; private set; }

        public int SyncIssuesCount { get; private set; }

        public int ExclusionsCount { get; private set; }

        /// <summary>
        /// This is the one member that states the disabled mode directly; every other member only
        /// returns empty or default results.
        /// </summary>
        public bool IsSyncStatusEnabled => false;

        public IEnumerable<SyncIssueItem> GetSyncIssueItems()
        {
            return Enumerable.Empty<SyncIssueItem>();
        }

        /// <summary>
        /// The reason filter is ignored; the result is empty for any argument, including null,
        /// because the argument is never read.
        /// </summary>
        public IEnumerable<SyncIssueItem> GetSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason)
        {
            return Enumerable.Empty<SyncIssueItem>();
        }

        public IEnumerable<SyncIssueItem> GetUploadSyncIssueItems()
        {
            return Enumerable.Empty<SyncIssueItem>();
        }

        public IEnumerable<SyncIssueItem> GetUploadSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason)
        {
            return Enumerable.Empty<SyncIssueItem>();
        }

        public IEnumerable<SyncIssueItem> GetDownloadSyncIssueItems()
        {
            return Enumerable.Empty<SyncIssueItem>();
        }

        public IEnumerable<SyncIssueItem> GetDownloadSyncIssueItems(IEnumerable<SyncIssueReason> syncIssueReason)
        {
            return Enumerable.Empty<SyncIssueItem>();
        }

        public IEnumerable<SyncIssueItem> GetExcludedFiles()
        {
            return Enumerable.Empty<SyncIssueItem>();
        }

        /// <summary>
        /// Empty, which matches the two exclusion checks below that report no reason as excluded.
        /// </summary>
        public IEnumerable<SyncIssueReason> DownloadSyncIssueTypeExcluded => Enumerable.Empty<SyncIssueReason>();
       
        public IEnumerable<SyncIssueReason> UploadSyncIssueTypeExcluded => Enumerable.Empty<SyncIssueReason>();
        

        public bool IsDownloadSyncIssueReasonExcluded(SyncIssueReason issueReason)
        {
            return false;
        }

        public bool IsUploadSyncIssueReasonExcluded(SyncIssueReason issueReason)
        {
            return false;
        }

        public IEnumerable<SyncIssueReason> DownloadSyncIssueReasons => Enumerable.Empty<SyncIssueReason>();

        public IEnumerable<SyncIssueReason> UploadSyncIssueReasons => Enumerable.Empty<SyncIssueReason>();

        public IEnumerable<SyncIssueReason> DownloadUnanticipatedSyncIssueReasons => Enumerable.Empty<SyncIssueReason>();
        
        public IEnumerable<SyncIssueReason> UploadUnanticipatedSyncIssueReasons => Enumerable.Empty<SyncIssueReason>();

        public bool TryGetExclusionRulesBySyncPath(SyncPath syncPath, bool isDirectory, out IEnumerable<Exclusion> exclusions)
        {
            // The out value is an empty sequence rather than null, so a caller that enumerates it
            // even after the false result gets no items instead of a null reference.
            exclusions = Enumerable.Empty<Exclusion>();
            return false;
        }

        public bool IsSyncIssueMonitored(SyncIssueItem issueItem)
        {
            return false;
        }

        /// <summary>
        /// No user settings are touched, so removing an issue has no effect on later queries.
        /// </summary>
        public void RemoveSyncIssueFromUserSettings(SyncIssueItem syncIssue)
        {
            
        }

        /// <summary>
        /// The tracked ids are never read, and nothing is sanitized.
        /// </summary>
        public void SanitizeUserConfigForResolvedIssues(IEnumerable<long> existingIssuesItemTrackedIds)
        {
            
        }
    }
}
