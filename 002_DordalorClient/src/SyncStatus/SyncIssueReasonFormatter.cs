/*
 * Turns a sync issue reason and the direction of its operation into a short or a long localized
 * explanation. Both methods switch on the reason, and most reasons map to one fixed message.
 * InvalidPath, NetworkErrors and CertificateRequired also switch on the operation to choose an
 * upload or download variant. Seven reasons share the generic Unanticipated text. A reason without
 * a case, or one of the three with an operation other than Upload or Download, leaves the switch
 * and returns null.
 */
using Dordalor.Client.Resources;


namespace Dordalor.Client.SyncStatus
{
  public static class SyncIssueReasonFormatter
  {
    /// <summary>
    /// Returns the list-length text for a reason, or null when no case produces one.
    /// </summary>
    public static string FormatShort(SyncIssueReason value, SyncStatusItemOperation itemOperation)
    {
      // ReSharper disable SwitchStatementMissingSomeCases
      switch(value)
      {
        case(SyncIssueReason.Excluded):
          return Messages.SyncStatus_Reasons_Excluded;

        // An invalid path during Upload is shown with the generic Unanticipated text, and only
        // Download gets the invalid-path message.
        case(SyncIssueReason.InvalidPath):
          switch (itemOperation)
          {
            case (SyncStatusItemOperation.Upload):
              return Messages.SyncStatus_Reasons_Unanticipated;
            case (SyncStatusItemOperation.Download):
              return Messages.SyncStatus_Reasons_InvalidPath;
          }
          // Reached when the operation is neither Upload nor Download; break leaves the outer
          // switch and the method returns null.
          break;

        case(SyncIssueReason.PathTooLong):
          return Messages.SyncStatus_Reasons_PathTooLong;

        // Network failures get separate upload and download wording, so the operation must be set
        // for this reason to produce text.
        case(SyncIssueReason.NetworkErrors):
          switch (itemOperation)
          {
            case (SyncStatusItemOperation.Upload):
              return Messages.SyncStatus_Reasons_NetworkErrors_Upload;
            case (SyncStatusItemOperation.Download):
              return Messages.SyncStatus_Reasons_NetworkErrors_Download;
          }
          break;

        case(SyncIssueReason.CanNotModify):
          return Messages.SyncStatus_Reasons_CanNotModify;

        // In the short form, file and folder changes in a read-only sync point have separate
        // texts; FormatLong merges them.
        case(SyncIssueReason.UserModifiedInReadOnlySyncPoint):
          return Messages.SyncStatus_Reasons_UserModifiedInReadOnlySyncPoint;

        case(SyncIssueReason.UserModifiedFolderInReadOnlySyncPoint):
          return Messages.SyncStatus_Reasons_UserModifiedFolderInReadOnlySyncPoint;

        case(SyncIssueReason.ParentFolderMissing):
          return Messages.SyncStatus_Reasons_ParentFolderMissing;

        case(SyncIssueReason.DriveIsFull):
          return Messages.SyncStatus_Reasons_DriveIsFull;

        case(SyncIssueReason.FileInUse):
          return Messages.SyncStatus_Reasons_FileInUse;
          
        case(SyncIssueReason.Branched):
          return Messages.SyncStatus_Reasons_Branched;

        case(SyncIssueReason.ConflictingFolder):
          return Messages.SyncStatus_Reasons_ConflictingFolder;
        
        case(SyncIssueReason.ConflictingFile):
          return Messages.SyncStatus_Reasons_ConflictingFile;
        
        case(SyncIssueReason.InDLPScanQueue):
          return Messages.SyncStatus_Reasons_InDLPScanQueue;

        case(SyncIssueReason.DLPProhibited):
          return Messages.SyncStatus_Reasons_DLPSensitive;

        case(SyncIssueReason.InAVSScanQueue):
          return Messages.SyncStatus_Reasons_InAVSScanQueue;

        case(SyncIssueReason.AVSProhibited):
          return Messages.SyncStatus_Reasons_AVSInfected;

        // Queued for both scans at once uses the single policy-scan-queue text rather than either
        // of the individual queue messages.
        case(SyncIssueReason.InAvsAndDlpScanQueue):
          return Messages.SyncStatus_Reasons_InPolicyScanQueue;

        case(SyncIssueReason.ProhibitedByAVSAndDLP):
          return Messages.SyncStatus_Reasons_InfectedAndSensitive;

        // Like NetworkErrors, a certificate requirement depends on direction; any other operation
        // value falls out through break to null.
        case(SyncIssueReason.CertificateRequired):
          switch (itemOperation)
          {
            case (SyncStatusItemOperation.Upload):
              return Messages.SyncStatus_Reasons_CertificateRequired_Upload;
            case (SyncStatusItemOperation.Download):
              return Messages.SyncStatus_Reasons_CertificateRequired_Download;
          }
          break;

        case(SyncIssueReason.OverQuota):
          return Messages.SyncStatus_Reasons_OverQuota;

        case(SyncIssueReason.TooLargeForRemainingQuota):
          return Messages.SyncStatus_Reasons_TooLargeForRemainingQuota;

          case(SyncIssueReason.FileTooLargeForDrive):
              return Messages.SyncStatus_Reasons_FileTooLargeForDrive;


        // These seven reasons share the generic text. A new reason added here gets that text,
        // while one left out of every case makes the method return null.
        case(SyncIssueReason.EmbeddedSyncpoint):
        case(SyncIssueReason.Unanticipated):
        case(SyncIssueReason.InDefaultSyncPointLocation):
        case(SyncIssueReason.FileNotStoredInDatastore):
        case(SyncIssueReason.SyncDriveError):
        case(SyncIssueReason.StorageTokenRequired):
        case(SyncIssueReason.CloudHashMissing):
          return Messages.SyncStatus_Reasons_Unanticipated;

      }
      // ReSharper restore SwitchStatementMissingSomeCases

      return null;
    }


    /// <summary>
    /// Follows the same mapping as FormatShort using the ReasonLong resources. The case order
    /// differs, but each case label is distinct, so order does not change the result.
    /// </summary>
    public static string FormatLong(SyncIssueReason value, SyncStatusItemOperation itemOperation)
    {
      // ReSharper disable SwitchStatementMissingSomeCases
      switch(value)
      {
        case(SyncIssueReason.Excluded):
          return Messages.SyncStatus_ReasonLong_Excluded;

        // Upload again falls back to the generic Unanticipated long text, matching FormatShort's
        // rule for invalid paths.
        case(SyncIssueReason.InvalidPath):
          switch (itemOperation)
          {
            case (SyncStatusItemOperation.Upload):
              return Messages.SyncStatus_ReasonLong_Unanticipated;
            case (SyncStatusItemOperation.Download):
              return Messages.SyncStatus_ReasonLong_InvalidPath;
          }
          break;

        case(SyncIssueReason.PathTooLong):
          return Messages.SyncStatus_ReasonLong_PathTooLong;

        case(SyncIssueReason.NetworkErrors):
          switch (itemOperation)
          {
            case (SyncStatusItemOperation.Upload):
              return Messages.SyncStatus_ReasonLong_NetworkErrors_Upload;
            case (SyncStatusItemOperation.Download):
              return Messages.SyncStatus_ReasonLong_NetworkErrors_Download;
          }
          break;

        case(SyncIssueReason.ConflictingFolder):
          return Messages.SyncStatus_ReasonLong_ConflictingFolder;

        case(SyncIssueReason.ConflictingFile):
          return Messages.SyncStatus_ReasonLong_ConflictingFile;

        case(SyncIssueReason.InDLPScanQueue):
          return Messages.SyncStatus_ReasonLong_InDLPScanQueue;

        case(SyncIssueReason.DLPProhibited):
          return Messages.SyncStatus_ReasonLong_DLPSensitive;

        case(SyncIssueReason.InAVSScanQueue):
          return Messages.SyncStatus_ReasonLong_InAVSScanQueue;

        case(SyncIssueReason.AVSProhibited):
          return Messages.SyncStatus_ReasonLong_AVSInfected;

        case(SyncIssueReason.InAvsAndDlpScanQueue):
          return Messages.SyncStatus_ReasonLong_InPolicyScanQueue;

        case(SyncIssueReason.ProhibitedByAVSAndDLP):
          return Messages.SyncStatus_ReasonLong_InfectedAndSensitive;

        case(SyncIssueReason.CanNotModify):
          return Messages.SyncStatus_ReasonLong_CanNotModify;

        // Both read-only sync point reasons share one long message here, unlike the short form.
        case(SyncIssueReason.UserModifiedInReadOnlySyncPoint):
        case(SyncIssueReason.UserModifiedFolderInReadOnlySyncPoint):
          return Messages.SyncStatus_ReasonLong_UserModifiedInReadOnlySyncPoint;

        case(SyncIssueReason.ParentFolderMissing):
          return Messages.SyncStatus_ReasonLong_ParentFolderMissing;

        case(SyncIssueReason.DriveIsFull):
          return Messages.SyncStatus_ReasonLong_DriveIsFull;

        case(SyncIssueReason.FileInUse):
          return Messages.SyncStatus_ReasonLong_FileInUse;
          
        case(SyncIssueReason.Branched):
          return Messages.SyncStatus_ReasonLong_Branched;

        // Only Upload and Download have long certificate texts; other operation values break out
        // to null.
        case(SyncIssueReason.CertificateRequired):
          switch (itemOperation)
          {
            case (SyncStatusItemOperation.Upload):
              return Messages.SyncStatus_ReasonLong_CertificateRequired_Upload;
            case (SyncStatusItemOperation.Download):
              return Messages.SyncStatus_ReasonLong_CertificateRequired_Download;
          }
          break;

        case(SyncIssueReason.OverQuota):
          return Messages.SyncStatus_ReasonLong_OverQuota;

        case(SyncIssueReason.TooLargeForRemainingQuota):
          return Messages.SyncStatus_ReasonLong_TooLargeForRemainingQuota;

          case(SyncIssueReason.FileTooLargeForDrive):
              return Messages.SyncStatus_ReasonLong_FileTooLargeForDrive;


        // The same seven reasons as in FormatShort get the generic long text, so the two methods
        // treat these reasons alike.
        case(SyncIssueReason.EmbeddedSyncpoint):
        case(SyncIssueReason.Unanticipated):
        case(SyncIssueReason.InDefaultSyncPointLocation):
        case(SyncIssueReason.FileNotStoredInDatastore):
        case(SyncIssueReason.SyncDriveError):
        case(SyncIssueReason.StorageTokenRequired):
        case(SyncIssueReason.CloudHashMissing):
          return Messages.SyncStatus_ReasonLong_Unanticipated;

      }
      // ReSharper restore SwitchStatementMissingSomeCases

      return null;
    }
  }
}
