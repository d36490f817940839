/*
 * Refreshes the sync point through the sync point set and hands the refreshed object, not the one
 * it received, to the map step. The original local path is passed along unchanged.
 */
using System;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync.FolderMigration
{
    public class RefreshSyncPointMigrationState : IFolderMigrationState
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RefreshSyncPointMigrationState));

        private readonly ServiceLocator serviceLocator;
        private readonly SyncPoint syncPoint;
        private readonly Cache.SyncPath originalSyncpointPath;

        public RefreshSyncPointMigrationState(ServiceLocator serviceLocator, SyncPoint syncPoint, Cache.SyncPath originalSyncpointPath)
        {
            this.serviceLocator = serviceLocator;
            this.syncPoint = syncPoint;
            this.originalSyncpointPath = originalSyncpointPath;
        }
        public IFolderMigrationState Migrate()
        {
            try
            {
                var refreshedSyncPoint = serviceLocator.Sync.SyncPointSet.RefreshSyncPoint(syncPoint);

                // The log uses the name and id of the sync point as it was before the refresh.
                log.Info(string.Format(Strings.RefreshSyncPoint_Migrated, syncPoint.Name, syncPoint.Id));

                return new MapInSyncDriveMigrationState(serviceLocator, refreshedSyncPoint, originalSyncpointPath);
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
