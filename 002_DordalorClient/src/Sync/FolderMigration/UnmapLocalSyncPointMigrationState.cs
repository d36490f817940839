/*
 * Opens each migration by unmapping the local sync point through the strategy. It passes the sync
 * point that the strategy returns, not the input, to the update step, together with the original
 * local path. That path travels unchanged through every step so the final delete targets the
 * pre-migration folder.
 */
using System;
using log4net;
using Dordalor.Client;
using Dordalor.Client.Sync;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync.FolderMigration
{
    public class UnmapLocalSyncPointMigrationState : IFolderMigrationState
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UnmapLocalSyncPointMigrationState));

        private readonly ServiceLocator serviceLocator;
        private readonly SyncPoint syncPoint;
        private readonly Cache.SyncPath originalSyncpointPath;

        public UnmapLocalSyncPointMigrationState(ServiceLocator serviceLocator, SyncPoint syncPoint, Cache.SyncPath originalSyncpointPath)
        {
            this.serviceLocator = serviceLocator;
            this.syncPoint = syncPoint;
            this.originalSyncpointPath = originalSyncpointPath;
        }

        public IFolderMigrationState Migrate()
        {
            try
            {
                var registeredSyncPoint = serviceLocator.Sync.SyncPointStrategy.UnmapSyncPoint(syncPoint);

                log.Info(string.Format(Strings.UnmapLocalSyncpoint_Migrated, syncPoint.Name, syncPoint.Id));
                // A failed unmap stops the chain before any later step runs.
                return new UpdateSyncPointMigrationState(serviceLocator, registeredSyncPoint, originalSyncpointPath);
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
