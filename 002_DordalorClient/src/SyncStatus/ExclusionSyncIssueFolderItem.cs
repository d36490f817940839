using Dordalor.Client.Cache;

namespace Dordalor.Client.SyncStatus
{
  /// <summary>
  /// Sync issue of a folder held back by an exclusion rule, with who set the rule.
  /// </summary>
  public class ExclusionSyncIssueFolderItem : SyncIssueFolderItem, IExclusionSyncIssueItem
  {
    public ExclusionSyncIssueFolderItem(TrackedFolder trackedFolder, SyncStatusExclusionPolicyType exclusionPolicyType)
      : base(trackedFolder)
    {
      ExclusionPolicyType = exclusionPolicyType;
    }

    public SyncStatusExclusionPolicyType ExclusionPolicyType { get; }
  }
}
