/*
 * Maps a sync point into the sync drive. It asks the strategy for a path under the drive's sync
 * path, passing the default folder name, and maps the sync point there. On success it returns the
 * delete step, carrying the original local path, so the old folder is removed only after mapping
 * succeeds.
 */
using System;
using log4net;
using Dordalor.Client;
using Dordalor.Client.Sync;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync.FolderMigration
{
    public class MapInSyncDriveMigrationState : IFolderMigrationState
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MapInSyncDriveMigrationState));

        private readonly ServiceLocator serviceLocator;
        private readonly SyncPoint syncPoint;
        private readonly Cache.SyncPath originalSyncpointPath;

        public MapInSyncDriveMigrationState(ServiceLocator serviceLocator, SyncPoint syncPoint, Cache.SyncPath originalSyncpointPath)
        {
            this.serviceLocator = serviceLocator;
            this.syncPoint = syncPoint;
            this.originalSyncpointPath = originalSyncpointPath;
        }

        public IFolderMigrationState Migrate()
        {
            try
            {
                var suggestedSyncpointPath = serviceLocator.Sync.SyncPointStrategy.SuggestSyncPath(syncPoint, serviceLocator.Drive.DriveHandler.SyncPath, Strings.DefaultFolderName);

                // If mapping throws, no delete step is returned, so the local folder is left in
                // place.
                serviceLocator.Sync.SyncPointStrategy.MapSyncPoint(syncPoint, suggestedSyncpointPath);

                log.Info(string.Format(Strings.MapInSyncDrive_Migrated, syncPoint.Name, syncPoint.Id));
                return new DeleteLocalSyncPointMigrationState(serviceLocator, originalSyncpointPath);
            }
            catch (Exception)
            {
                // Rethrown unchanged, so FolderMigrator keeps this step as current and can retry
                // it.
                throw;
            }
        }
    }
}
