/*
 * Maps an exclusion kind and the policy that set it to a localized message, as a short or a long
 * text. Both methods check the policy first. A platform-specific policy returns one fixed message
 * whatever flags are set. An administrator policy tests Folder, then FileType. A user policy tests
 * Folder, Pattern, FileType, FileName, then File. When several flags are set, the first match in
 * that order wins, and any combination not matched returns null.
 */
using Dordalor.Client.Resources;


namespace Dordalor.Client.SyncStatus
{
  public static class SyncIssueExclusionFormatter
  {
    /// <summary>
    /// Returns the short reason text, or null when neither the policy nor any tested flag gives a
    /// match.
    /// </summary>
    public static string FormatShort(SyncStatusExclusionType exclusionType,
                              SyncStatusExclusionPolicyType exclusionPolicyType)
    {
      // The platform-specific policy is tested before any flag, so exclusionType is ignored in
      // that case.
      if(exclusionPolicyType == SyncStatusExclusionPolicyType.PlatformSpecific)
        return Messages.SyncStatus_ExclusionReasons_Platform;

      if(exclusionPolicyType == SyncStatusExclusionPolicyType.Administrator)
      {
        // HasFlag tests a bit inside a combined value, so Folder together with FileType under the
        // administrator policy gives the folder message.
        if(exclusionType.HasFlag(SyncStatusExclusionType.Folder))
          return Messages.SyncStatus_ExclusionReasons_Folder_Admin;

        if(exclusionType.HasFlag(SyncStatusExclusionType.FileType))
          return Messages.SyncStatus_ExclusionReasons_FileType_Admin;
      }

      // An administrator policy with neither Folder nor FileType set falls through the block
      // above, fails this test and ends in null.
      if (exclusionPolicyType == SyncStatusExclusionPolicyType.User)
      {
        // Folder outranks Pattern, FileType, FileName and File, so a value with Pattern and File
        // set yields the pattern message.
        if(exclusionType.HasFlag(SyncStatusExclusionType.Folder))
          return Messages.SyncStatus_ExclusionReasons_Folder_User;

        if(exclusionType.HasFlag(SyncStatusExclusionType.Pattern))
          return Messages.SyncStatus_ExclusionReasons_Pattern_User;

        if(exclusionType.HasFlag(SyncStatusExclusionType.FileType))
          return Messages.SyncStatus_ExclusionReasons_FileType_User;

        if (exclusionType.HasFlag(SyncStatusExclusionType.FileName))
          return Messages.SyncStatus_ExclusionReasons_FileName_User;

        if(exclusionType.HasFlag(SyncStatusExclusionType.File))
          return Messages.SyncStatus_ExclusionReasons_File_User;
      }

      // Reached for any unmatched pair, so callers must handle a missing text.
      return null;
    }

    /// <summary>
    /// Mirrors FormatShort branch for branch but picks the ExclusionType resources; keeping both in
    /// the same order keeps the short and long texts describing the same rule.
    /// </summary>
    public static string FormatLong(SyncStatusExclusionType exclusionType,
                              SyncStatusExclusionPolicyType exclusionPolicyType)
    {
      if (exclusionPolicyType == SyncStatusExclusionPolicyType.PlatformSpecific)
        return Messages.SyncStatus_ExclusionType_Platform;

      if (exclusionPolicyType == SyncStatusExclusionPolicyType.Administrator)
      {
        if (exclusionType.HasFlag(SyncStatusExclusionType.Folder))
          return Messages.SyncStatus_ExclusionType_Folder_Admin;

        if (exclusionType.HasFlag(SyncStatusExclusionType.FileType))
          return Messages.SyncStatus_ExclusionType_FileType_Admin;
      }

      if (exclusionPolicyType == SyncStatusExclusionPolicyType.User)
      {
        if (exclusionType.HasFlag(SyncStatusExclusionType.Folder))
          return Messages.SyncStatus_ExclusionType_Folder_User;

        if (exclusionType.HasFlag(SyncStatusExclusionType.Pattern))
          return Messages.SyncStatus_ExclusionType_Pattern_User;

        if (exclusionType.HasFlag(SyncStatusExclusionType.FileType))
          return Messages.SyncStatus_ExclusionType_FileType_User;

        if (exclusionType.HasFlag(SyncStatusExclusionType.FileName))
          return Messages.SyncStatus_ExclusionType_FileName_User;

        if (exclusionType.HasFlag(SyncStatusExclusionType.File))
          return Messages.SyncStatus_ExclusionType_File_User;
      }

      return null;
    }
  }
}
