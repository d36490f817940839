using System.Collections.Generic;
using System.Threading;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Sync.FolderMigration
{
  /// <summary>
  /// Represents the class that handles local SyncPoints migrations
  /// </summary>
  public interface IFolderMigrator
  {
    /// <summary>
    /// Returns the local SyncPoints that are candidate to be migrated to Sync-Drives
    /// </summary>
    /// <returns>A list of SyncPoint ID</returns>
    IEnumerable<SyncPoint> GetLocalSyncPointsAvailableForSyncDriveMigration();

    /// <summary>
    /// Migrates provided Syncpoints to Sync-Drive
    /// Any SyncPoints that are provided but not valid for migration or doesn't exist wil be skipped
    /// </summary>
    /// <param name="syncpointIds">Ids of syncpoints to be migrated to Sync-Drive</param>
    /// <param name="cancellationToken">Impacts the posibility of waiting for the operation to be completely done.</param>
    /// <returns>Enumerable of syncpoint ids and the migration status</returns>
    IEnumerable<SyncPointMigrationResult> MigrateLocalSyncPointsToSyncDrive(ISet<SyncPointId> syncpointIds, CancellationToken? cancellationToken);

    /// <summary>
    /// This method is used to migrate a local folder SyncPoint to a SyncDrive SyncPoint
    /// </summary>
    /// <param name="syncPath">new sync path to which the SyncPoint should refer to</param>
    void MigrateFolderToSyncDrive(SyncPath syncPath);
  }
}
