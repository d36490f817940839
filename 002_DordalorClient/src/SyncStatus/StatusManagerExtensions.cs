/*
 * Adds checks telling whether a file or folder status reason means its parent folder is missing.
 */
#region Usings

using System;
using Dordalor.Client.Cache;

#endregion

namespace Dordalor.Client.SyncStatus
{
  public static class StatusManagerExtensions
  {
    public static Boolean IsParentCheckRequired(this CantChangeReason? cantChangeReason)
    {
      // A null reason compares unequal through the lifted operator, so it returns false.
      return cantChangeReason == CantChangeReason.ParentFolderMissing;
    }

    public static Boolean IsParentCheckRequired(this CantChangeDirReason? cantChangeDirReason)
    {
      return cantChangeDirReason == CantChangeDirReason.ParentFolderMissing;
    }
  }
}
