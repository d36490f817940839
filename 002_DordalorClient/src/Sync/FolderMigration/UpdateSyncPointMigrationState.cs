/*
 * Changes the sync point's type to the drive type and saves it in the sync point set. It then
 * hands the object returned by SetType to the refresh step. The input sync point is used only for
 * logging, so later steps all see the new type.
 */
using System;
using log4net;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync.FolderMigration
{
    public class UpdateSyncPointMigrationState : IFolderMigrationState
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UpdateSyncPointMigrationState));

        private readonly ServiceLocator serviceLocator;
        private readonly SyncPoint syncPoint;
        private readonly Cache.SyncPath originalSyncpointPath;

        public UpdateSyncPointMigrationState(ServiceLocator serviceLocator, SyncPoint syncPoint, Cache.SyncPath originalSyncpointPath)
        {
            this.serviceLocator = serviceLocator;
            this.syncPoint = syncPoint;
            this.originalSyncpointPath = originalSyncpointPath;
        }
        public IFolderMigrationState Migrate()
        {
            // clone object and set syncpoint type
            try
            {
                var migratedSyncPoint = syncPoint.SetType(SyncPointType.DordalorDrive);
                // The update is saved before the refresh step runs, so the refresh starts from the
                // stored drive type.
                serviceLocator.Sync.SyncPointSet.UpdateSyncPoint(migratedSyncPoint, false, true);
                log.Info(string.Format(Strings.UpdateSyncPoint_Migrated, syncPoint.Name, syncPoint.Id));

                return new RefreshSyncPointMigrationState(serviceLocator, migratedSyncPoint, originalSyncpointPath);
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
