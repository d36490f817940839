/*
 * Builds support links by filling one of two URL format strings with two integers. Exclusion links
 * get a policy code and the numeric value of a single exclusion flag. That flag is chosen in the
 * same policy and flag order that SyncIssueExclusionFormatter uses. Error links get the numeric
 * operation and reason. Neither method returns null: unmatched exclusion input gets the generic
 * unanticipated-failure link, and unmatched error input gets the issue link with reason
 * Unanticipated.
 */
using Dordalor.Client.Resources;


namespace Dordalor.Client.SyncStatus
{
  public static class SyncStatusSupportUrlFormatter
  {
    /// <summary>
    /// Codes filled into the first placeholder of the exclusion URL: 0 for user policies, 1 for
    /// administrator and platform policies.
    /// </summary>
    private static readonly int POLICY_TYPE_USER = 0;
    private static readonly int POLICY_TYPE_ADMINISTRATOR = 1;

    public static string FormatExclusionSupportUrl(SyncStatusExclusionType exclusionType,
                                                   SyncStatusExclusionPolicyType exclusionPolicyType)
    {
      // Platform-specific exclusions link to the administrator FileType page whatever flags are
      // set, producing the format filled with 1 and the FileType value.
      if (exclusionPolicyType == SyncStatusExclusionPolicyType.PlatformSpecific)
        return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                             POLICY_TYPE_ADMINISTRATOR,
                             (int)SyncStatusExclusionType.FileType);

      if (exclusionPolicyType == SyncStatusExclusionPolicyType.Administrator)
      {
        // Only the matched flag's value is sent, not the whole combined value. Folder together
        // with FileType under an administrator policy therefore gives 1 and the Folder value.
        if (exclusionType.HasFlag(SyncStatusExclusionType.Folder))
          return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                                POLICY_TYPE_ADMINISTRATOR,
                                (int) SyncStatusExclusionType.Folder);

        if (exclusionType.HasFlag(SyncStatusExclusionType.FileType))
          return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                                POLICY_TYPE_ADMINISTRATOR,
                                (int) SyncStatusExclusionType.FileType);
      }

      if (exclusionPolicyType == SyncStatusExclusionPolicyType.User)
      {
        // User flags are tested in the same order as the text formatters, so the link matches the
        // message shown for the same input.
        if (exclusionType.HasFlag(SyncStatusExclusionType.Folder))
          return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                                POLICY_TYPE_USER,
                                (int)SyncStatusExclusionType.Folder);

        if (exclusionType.HasFlag(SyncStatusExclusionType.Pattern))
          return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                                POLICY_TYPE_USER,
                                (int)SyncStatusExclusionType.Pattern);

        if (exclusionType.HasFlag(SyncStatusExclusionType.FileType))
          return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                                POLICY_TYPE_USER,
                                (int)SyncStatusExclusionType.FileType);

        if (exclusionType.HasFlag(SyncStatusExclusionType.FileName))
          return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                                POLICY_TYPE_USER,
                                (int)SyncStatusExclusionType.FileName);

        if (exclusionType.HasFlag(SyncStatusExclusionType.File))
          return string.Format(Urls.SyncStatus_Exclusion_UrlFormat,
                                POLICY_TYPE_USER,
                                (int)SyncStatusExclusionType.File);
      }

      // Covers administrator policies with neither tested flag, user policies with no tested flag,
      // and any other policy value.
      return Urls.SyncStatus_UnanticipatedFailure;
    }


    /// <summary>
    /// Returns a reason-specific issue link where the reason and operation pair has one, and
    /// otherwise the Unanticipated link for the same operation.
    /// </summary>
    public static string FormatErrorSupportUrl(SyncIssueReason syncIssueReason, 
                                               SyncStatusItemOperation operation)
    {
      switch(syncIssueReason)
      {
        // These twelve reasons get their own link only on Download. Upload or any other operation
        // breaks out to the fallback below.
        case(SyncIssueReason.InvalidPath):
        case(SyncIssueReason.EmbeddedSyncpoint):
        case(SyncIssueReason.CanNotModify):
        case(SyncIssueReason.InDefaultSyncPointLocation):
        case(SyncIssueReason.ParentFolderMissing):
        case(SyncIssueReason.DriveIsFull):
        case(SyncIssueReason.FileInUse):
        case(SyncIssueReason.ConflictingFolder):
        case(SyncIssueReason.ConflictingFile):
        case(SyncIssueReason.InDLPScanQueue):
        case(SyncIssueReason.DLPProhibited):
        case(SyncIssueReason.FileTooLargeForDrive):
          switch (operation)
          {
            case (SyncStatusItemOperation.Download):
              return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                                   (int)operation,
                                   (int)syncIssueReason);
          }
          break;

        // Each reason from here through CertificateRequired formats the link with its own value
        // for any operation.
        case(SyncIssueReason.PathTooLong):
          return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                               (int)operation,
                               (int)syncIssueReason);

        // This gives the same string the fallback would, since the reason already is
        // Unanticipated.
        case(SyncIssueReason.Unanticipated):
          return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                               (int)operation,
                               (int)syncIssueReason);

        case(SyncIssueReason.NetworkErrors):
          return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                               (int)operation,
                               (int)syncIssueReason);

        case(SyncIssueReason.UserModifiedInReadOnlySyncPoint):
          return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                               (int)operation,
                               (int)syncIssueReason);

        case(SyncIssueReason.UserModifiedFolderInReadOnlySyncPoint):
          return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                               (int)operation,
                               (int)syncIssueReason);

        case(SyncIssueReason.Branched):
          return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                               (int)operation,
                               (int)syncIssueReason);

        case(SyncIssueReason.CertificateRequired):
          return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                               (int)operation,
                               (int)syncIssueReason);

        // Quota reasons get their own link only on Upload; a download breaks out to the fallback.
        case(SyncIssueReason.OverQuota):
        case(SyncIssueReason.TooLargeForRemainingQuota):
          switch (operation)
          {
            case (SyncStatusItemOperation.Upload):
              return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                                   (int)operation,
                                   (int)syncIssueReason);
          }
          break;
      }

      // The fallback keeps the real operation but replaces the reason. OverQuota on Download, or
      // Excluded on any operation, yields the operation's value with the Unanticipated value.
      return string.Format(Urls.SyncStatus_Issue_UrlFormat,
                           (int)operation,
                           (int)SyncIssueReason.Unanticipated);
    }
  }
}
