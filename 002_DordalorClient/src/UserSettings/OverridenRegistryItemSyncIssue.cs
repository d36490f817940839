/*
 * Data holder that pairs an item id with its sync issue reason, sync state, folder flag and
 * registry-ignore flag.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.SyncStatus;

namespace Dordalor.Client.UserSettings
{
    public class OverridenRegistryItemSyncIssue
    {
        public long Id { get; set; }
        public SyncIssueReason Reason { get; set; }
        public SyncState State { get; set; }
        public bool IsFolder { get; set; }
        public bool IsReasonIgnoredInRegistry { get; set; }
    }
}
