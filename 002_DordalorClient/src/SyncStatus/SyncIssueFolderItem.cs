/*
 * Builds a sync-issue entry for a folder from its tracked cache record. The presence of a cloud
 * folder id decides the direction. A folder with an id is reported as unable to download. A folder
 * without one is reported as unable to upload and is marked local-only. The folder's
 * directory-change reason is translated into a sync issue reason, and a missing or unmapped reason
 * becomes Unanticipated.
 */
using Dordalor.Client.Cache;


namespace Dordalor.Client.SyncStatus
{
  public class SyncIssueFolderItem : SyncIssueItem
  {
    public SyncIssueFolderItem(TrackedFolder trackedFolder)
    {
      SyncPath = trackedFolder.SyncPath;
      this.SyncState = trackedFolder.CloudFolderId.HasValue
                         ? SyncState.CanNotDownload
                         : SyncState.CantUpload;
      // A null CantChangeDirReason is replaced by Unanticipated before mapping, so the switch
      // never receives null.
      this.SyncIssueReason = GetSyncIssueReason(trackedFolder.CantChangeDirReason ?? 
                                                CantChangeDirReason.Unanticipated);
      LastSyncErrorTimeUtc = trackedFolder.LastSyncErrorTimeUtc;

      this.IsLocalOnly = trackedFolder.CloudFolderId.HasValue == false;
      this.TrackedItemId = trackedFolder.Id;
    }


    public override bool IsFolder()
    {
      return true;
    }


    /// <summary>
    /// Five reasons have a direct counterpart. For example, CantChangeDirReason.Excluded becomes
    /// SyncIssueReason.Excluded, while every other value, including Unanticipated, falls to the
    /// default case.
    /// </summary>
    private SyncIssueReason GetSyncIssueReason(CantChangeDirReason cantChangeDirReason)
    {
      // ReSharper disable SwitchStatementMissingSomeCases
      switch (cantChangeDirReason)
      {
        case(CantChangeDirReason.ConflictingFile):
          return SyncIssueReason.ConflictingFile;

        case(CantChangeDirReason.InvalidPath):
          return SyncIssueReason.InvalidPath;

        case(CantChangeDirReason.Excluded):
          return SyncIssueReason.Excluded;

        case(CantChangeDirReason.PathTooLong):
          return SyncIssueReason.PathTooLong;

        case(CantChangeDirReason.UserModifiedFolderInReadOnlySyncPoint):
          return SyncIssueReason.UserModifiedFolderInReadOnlySyncPoint;

        default:
          return SyncIssueReason.Unanticipated;
      }
      // ReSharper restore SwitchStatementMissingSomeCases
    }
  }
}
