using Dordalor.Client.Cache;

namespace Dordalor.Client.SyncStatus
{
  /// <summary>
  /// Sync issue of a file held back by an exclusion rule, with who set the rule.
  /// </summary>
  public class ExclusionSyncIssueFileItem : SyncIssueFileItem, IExclusionSyncIssueItem
  {
    public ExclusionSyncIssueFileItem(TrackedFile trackedFile, SyncStatusExclusionPolicyType exclusionPolicyType)
      : base(trackedFile)
    {
      ExclusionPolicyType = exclusionPolicyType;
    }

    public SyncStatusExclusionPolicyType ExclusionPolicyType { get; }
  }
}
