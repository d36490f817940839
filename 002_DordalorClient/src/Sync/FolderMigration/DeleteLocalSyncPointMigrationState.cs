/*
 * The final step of a folder migration. It deletes the original local folder, logs the move and
 * publishes a success alert naming the folder. It then returns null, which ends the migrator's
 * step loop.
 */
using System;
using log4net;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Resources;


namespace Dordalor.Client.Sync.FolderMigration
{
    public class DeleteLocalSyncPointMigrationState : IFolderMigrationState
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeleteLocalSyncPointMigrationState));

        private readonly ServiceLocator serviceLocator;
        private readonly SyncPath originalSyncpointPath;

        public DeleteLocalSyncPointMigrationState(ServiceLocator serviceLocator, SyncPath originalSyncpointPath)
        {
            this.serviceLocator = serviceLocator;
            this.originalSyncpointPath = originalSyncpointPath;
        }

        public IFolderMigrationState Migrate()
        {
            try
            {
                // move the folder to the recycle bin since the sync point is unmapped
                serviceLocator.IO.IoDeleter.DeleteLocalFolder(originalSyncpointPath);

                // Logging and the alert happen only after the delete returns, so a failed delete
                // reports nothing.
                log.Info(string.Format(Strings.SyncpointFolderAtMovedToBin, originalSyncpointPath));

                AlertMessage message = new AlertMessage(AlertType.FolderSuccessfullyMigratedToSyncDrive, new[] { originalSyncpointPath.OriginalName });
                serviceLocator.Events.AlertMessage.Publish(message);

                return null;
            }
            catch (Exception)
            {
                // The exception reaches FolderMigrator, which leaves this step as the current one
                // so it can be run again later.
                throw;
            }
        }
    }
}
