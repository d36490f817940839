/*
 * Turns a tracked file's cache record into a sync-issue entry, copying its error time, path and
 * state, and marking it local-only when it has no cloud file id.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.SyncStatus
{
  public class SyncIssueFileItem : SyncIssueItem
  {
    public SyncIssueFileItem(TrackedFile trackedFile)
    {
      LastSyncErrorTimeUtc = trackedFile.LastSyncErrorTimeUtc;
      SyncPath = trackedFile.SyncPath;
      SyncState = trackedFile.SyncState;
      IsLocalOnly = !trackedFile.CloudFileId.HasValue;

      SyncIssueReason = trackedFile.CantChangeReason != null
        ? GetSyncIssueReason((CantChangeReason) trackedFile.CantChangeReason)
        : SyncIssueReason.Unanticipated;

      TrackedItemId = trackedFile.Id;
    }

    public override bool IsFolder()
    {
      return false;
    }

    private SyncIssueReason GetSyncIssueReason(CantChangeReason cantChangeReason)
    {
      SyncIssueReason reason;
      // Reasons are matched by member name, so a reason with no same-named SyncIssueReason member
      // ends up as Unanticipated, as a null reason does.
      var success = System.Enum.TryParse(cantChangeReason.ToString(), out reason);
      return success ? reason : SyncIssueReason.Unanticipated;
    }
  }
}
