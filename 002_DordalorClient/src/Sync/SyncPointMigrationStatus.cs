namespace Dordalor.Client.Sync
{
  /// <summary>
  /// Success is 0, so a default-initialized status reads as success; the numbers are explicit and
  /// should stay stable.
  /// </summary>
  public enum SyncPointMigrationStatus
  {
    Success = 0,
    Failure = 1,
    UserNotOwner = 2,
    SyncPointTypeCannotBeConverted = 3,
    InvalidSyncPointState = 4,
    /// <summary>
    /// Values from 6 onward carry their own summaries; new failure reasons go after 10.
    /// </summary>
    UserNotAllowedToPerformUnmapping = 5,
    /// <summary>
    /// Used when migration is not allowed due to sync point upload in progress
    /// </summary>
    SyncPointUploading = 6,
    /// <summary>
    /// Used when migration is not allowed due to ongoing migration sync point
    /// </summary>
    SyncPointMigrationInProgress = 7,
    /// <summary>
    /// Migration has been interrupted due to detecting invalid sync point path
    /// </summary>
    SyncPointPathNotExistent = 8,
    /// <summary>
    /// Migration has been interrupted due to trying to migrate a child sync point
    /// that has a parent that was not migrated and not fixed
    /// </summary>
    ParentSyncpointNotMapped = 9,
    /// <summary>
    /// Syncpoint is mapped externally (e.g. OLS office shared folder) and cannot be converted to a sync-drive syncpoint.
    /// </summary>
    CantConvertExternallyMappedSyncpoint = 10,
  }
}
