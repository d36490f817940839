/*
 * Sorts a file's SyncState into groups (added, deleted, moved, needing a hash, cloud-only, ready
 * to upload). It also gives the state to enter after a local edit, a move, or the end of a move.
 * The move functions pair up: DetermineMovedSyncState maps a state to a Moved variant and
 * DetermineSyncStateAfterMove maps it back. The Added states come back as Updated ones, and
 * CanNotDownload comes back as VisibleInSyncDrive.
 */
using log4net;

namespace Dordalor.Client.Cache
{
  public static class SyncStateEx
  {
    /// <summary>
    /// The logger is named after SyncState, not after this class.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(SyncState));

    public static bool IsAddedLocally(this SyncState syncState)
    {
      return syncState.IsAny(
        SyncState.Added, 
        SyncState.Added_NeedsHash);
    }

    public static bool IsDeleted(this SyncState syncState)
    {
      return syncState.IsAny(
        SyncState.Removed, 
        SyncState.ConfirmRemoved);
    }

    public static bool HasLocalChangesInContent(this SyncState syncState)
    {
      return syncState.IsAny(
        SyncState.Added,
        SyncState.Added_NeedsHash,
        SyncState.CheckIfUpdated,
        SyncState.Removed,
        SyncState.Updated,
        SyncState.Updated_Rehash,
        SyncState.Moved_CheckIfChanged,
        SyncState.Moved_Updated,
        SyncState.Moved_Updated_NeedsHash,
        SyncState.ReplacedByMove
      );
    }

    /// <summary>
    /// Records a fresh local change: added states stay added but need a hash, Updated must be
    /// rehashed, moved states keep their move flag, and the rest become CheckIfUpdated. A state not
    /// listed is logged as an error and also becomes CheckIfUpdated, so the call does not throw.
    /// </summary>
    public static SyncState DetermineModifiedSyncState(this SyncState syncState)
    {
      switch (syncState)
      {
        case SyncState.Added:
        case SyncState.Added_NeedsHash:
          return SyncState.Added_NeedsHash;

        case SyncState.Updated:
          return SyncState.Updated_Rehash;

        case SyncState.Synchronized:
        case SyncState.Removed:
        case SyncState.CheckIfUpdated:
        case SyncState.ConfirmRemoved:
        case SyncState.AddedInCloud:
        case SyncState.CanNotDownload:
        case SyncState.CantDelete:
        case SyncState.CantUpload:
        case SyncState.VisibleInSyncDrive:
          return SyncState.CheckIfUpdated;

        case SyncState.Moved:
        case SyncState.Moved_Updated_NeedsHash:
          return SyncState.Moved_Updated_NeedsHash;

        case SyncState.Moved_CheckIfChanged:
        case SyncState.Moved_Updated:
        case SyncState.Moved_VisibleInSyncDrive:
          return SyncState.Moved_CheckIfChanged;

        default:
          log.ErrorFormat("Don't know how to tell whether a change has been invoked in sync state {0}", syncState);
          return SyncState.CheckIfUpdated;
      }
    }

    public static bool IsMoved(this SyncState syncState)
    {
      return syncState.IsAny(
        SyncState.Moved,
        SyncState.Moved_CheckIfChanged,
        SyncState.Moved_Updated,
        SyncState.Moved_Updated_NeedsHash,
        SyncState.Moved_VisibleInSyncDrive
      );
    }

    /// <summary>
    /// Drops the move flag but keeps the pending work, so Moved_Updated_NeedsHash becomes
    /// Updated_Rehash. Plain Moved, and any state that is not a moved one, becomes Synchronized.
    /// </summary>
    public static SyncState DetermineSyncStateAfterMove(this SyncState syncState)
    {
      switch (syncState)
      {
        case SyncState.Moved_CheckIfChanged:
          return SyncState.CheckIfUpdated;

        case SyncState.Moved_Updated:
          return SyncState.Updated;

        case SyncState.Moved_Updated_NeedsHash:
          return SyncState.Updated_Rehash;

        case SyncState.Moved_VisibleInSyncDrive:
          return SyncState.VisibleInSyncDrive;

        default:
          return SyncState.Synchronized;
      }
    }

    /// <summary>
    /// Only the listed states are accepted; others, such as Removed, ConfirmRemoved or an already
    /// moved state, throw ArgumentOutOfRangeException. For example, CheckIfUpdated becomes
    /// Moved_CheckIfChanged here and returns to CheckIfUpdated after the move.
    /// </summary>
    public static SyncState DetermineMovedSyncState(this SyncState syncState)
    {
      switch (syncState)
      {
        case SyncState.Synchronized:
          return SyncState.Moved;

        case SyncState.CheckIfUpdated:
          return SyncState.Moved_CheckIfChanged;

        case SyncState.Updated_Rehash:
        case SyncState.Added_NeedsHash:
          return SyncState.Moved_Updated_NeedsHash;

        case SyncState.Added:
        case SyncState.Updated:
          return SyncState.Moved_Updated;

        case SyncState.CanNotDownload:
        case SyncState.VisibleInSyncDrive:
          return SyncState.Moved_VisibleInSyncDrive;

        default:
          throw new System.ArgumentOutOfRangeException(Include.System.syncState, syncState, string.Format(
            Include.System.CurrentStateMustBeOneOfTheStatesOnStateLoweCase,
            SyncState.Synchronized, SyncState.CheckIfUpdated, SyncState.Updated_Rehash, SyncState.Updated, SyncState.VisibleInSyncDrive)
          );
      }
    }

    /// <summary>
    /// Updated, Moved_Updated and Added are not in this set; those are the states IsReadyForUpload
    /// accepts.
    /// </summary>
    public static bool IsHashNeeded(this SyncState syncState)
    {
      return syncState.IsAny(
          SyncState.Added_NeedsHash,
          SyncState.CheckIfUpdated,
          SyncState.Moved_CheckIfChanged,
          SyncState.Moved_Updated_NeedsHash,
          SyncState.Updated_Rehash
        );
    }

    public static bool IsOnlyInCloud(this SyncState syncState)
    {
      return syncState.IsAny(
          SyncState.AddedInCloud,
          SyncState.VisibleInSyncDrive,
          SyncState.Moved_VisibleInSyncDrive
        );
    }

    public static bool IsReadyForUpload(this SyncState syncState)
    {
      return syncState.IsAny(
        SyncState.Updated,
        SyncState.Moved_Updated,
        SyncState.Added
        );
    }
  }
}
