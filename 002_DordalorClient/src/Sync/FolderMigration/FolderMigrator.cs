/*
 * Moves local sync points into the sync drive by running a chain of migration steps for each one.
 * Each step's Migrate returns the next step: unmap, then update type, then refresh, then map into
 * the drive, then delete the local folder, and finally null. The step to run next is held in a
 * shared field under a lock. When a keep-alive network failure interrupts a chain, that step stays
 * stored, and a connection-restored message resumes it. Initialize must run first, because every
 * other method reads the service locator it stores.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using WebException = System.Net.WebException;
using WebExceptionStatus = System.Net.WebExceptionStatus;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync.FolderMigration
{

    public class FolderMigrator : IFolderMigrator, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FolderMigrator));

        /// <summary>
        /// Exception messages thrown by CheckDriveState and by MigrateFolderToSyncDrive.
        /// </summary>
        public const string SYNCDRIVE_DISABLED_EXCEPTION = "Sync drive is not available.";
        public const string SYNCDRIVE_MIGRATION_IN_PROGRESS = "Sync drive migration is in progress.";
        private ServiceLocator serviceLocator;
        /// <summary>
        /// The step to run next, or null when no chain is pending. It is shared between
        /// MigrateLocalSyncPointsToSyncDrive and OnConnectionChanged, and both touch it only inside
        /// migrationStateLock.
        /// </summary>
        private IFolderMigrationState currentFolderMigrationState;
        private readonly object migrationStateLock = new object();
        // Track if there are folders to be converted once the connection is back.
        private bool containsSyncpointToBeConverted = false;
        /// <summary>
        /// Holds the ids being migrated right now, so a second call for the same id is turned away.
        /// The bool value is not read.
        /// </summary>
        private ConcurrentDictionary<SyncPointId, bool> migrationsInProgress = new ConcurrentDictionary<SyncPointId, bool>();

        public void Initialize(ServiceLocator serviceLocator)
        {
            // The handler runs on its own fiber, not on the thread that calls this method.
            this.serviceLocator = serviceLocator;
            // migrate the remaining syncpoints once connection is back
            serviceLocator.OS.SystemConnectionMessage.Subscribe(
                       this.serviceLocator.Threading.CreateNewFiber(this),
                       OnConnectionChanged
                   );
        }

        public IEnumerable<SyncPoint> GetLocalSyncPointsAvailableForSyncDriveMigration()
        {
            // ToList evaluates the strategy check once, at the time of the call, rather than on
            // each enumeration.
            return serviceLocator.Sync.SyncPointSet.Where(
                                                    s =>
                                                    {
                                                        return serviceLocator.Sync.SyncPointStrategy.CanMigrateSyncPoint(s) == SyncPointMigrationStatus.Success;
                                                    }).ToList();
        }

        public IEnumerable<SyncPointMigrationResult> MigrateLocalSyncPointsToSyncDrive(ISet<SyncPointId> syncpointIds, CancellationToken? cancellationToken)
        {
            log.Info(Strings.MigrateFolder_SyncpointIds + string.Join(Strings.CommaAndSpace, syncpointIds));

            // Throws before any work or result if the drive is disabled or not mounted.
            CheckDriveState();

            var results = new List<SyncPointMigrationResult>();
            foreach (var s in syncpointIds)
            {
                // cancel entire migration if user cancelled.
                if (cancellationToken != null)
                {
                    // Once cancellation is requested, every remaining id gets a cancelled alert
                    // and is skipped with no result entry. The returned list can therefore be
                    // shorter than the input set.
                    if (cancellationToken.Value.IsCancellationRequested) // user cancel.
                    {
                        var sp = serviceLocator.Sync.SyncPointSet.GetById(s);
                        var syncPath = sp.SyncPath;
                        // show toast
                        ShowFolderMigratedAlert(syncPath.OriginalName, AlertType.SyncPointMigrationToSyncDriveCancelled);
                        log.Info(string.Format(Strings.MigrateFolder_Cancelled, syncPath));
                        continue;
                    }
                }

                string path = string.Empty;
                bool added = false;
                try
                {
                    SyncPoint syncPoint = null;
                    syncPoint = serviceLocator.Sync.SyncPointSet.GetById(s);
                    path = syncPoint.Path;

                    // A false return means another call already owns this id. In that case added
                    // stays false, so the finally block leaves that call's entry alone.
                    added = migrationsInProgress.TryAdd(s, true);
                    if (!added)
                    {
                        log.Error(string.Format(Strings.UnableToAddSyncpointForMigration, s));
                        results.Add(new SyncPointMigrationResult(SyncPointMigrationStatus.SyncPointMigrationInProgress, path, s));
                        continue;
                    }

                    var status = serviceLocator.Sync.SyncPointStrategy.CanMigrateSyncPoint(syncPoint);
                    if (status != SyncPointMigrationStatus.Success)
                    {
                        log.Warn(string.Format(Strings.FolderCannotBeMigrated, path, status, syncPoint.Id));
                        results.Add(new SyncPointMigrationResult(status, path, s));
                        continue;
                    }

                    // The lock keeps this chain from interleaving with another call or with a
                    // resumed chain in OnConnectionChanged.
                    lock (migrationStateLock)
                    {
                        currentFolderMigrationState = new UnmapLocalSyncPointMigrationState(serviceLocator, syncPoint, syncPoint.SyncPath);

                        while (currentFolderMigrationState != null)
                        {
                            // If a step throws, the assignment does not happen, so the failing
                            // step stays current.
                            currentFolderMigrationState = currentFolderMigrationState.Migrate();
                        }
                    }

                    results.Add(new SyncPointMigrationResult(SyncPointMigrationStatus.Success, path, s));
                    continue;
                }
                catch (WebException webEx) when (webEx.Status == WebExceptionStatus.KeepAliveFailure)
                {
                    log.Error(webEx.Message);

                    // store information to continue the migration once connection is back
                    containsSyncpointToBeConverted = true;
                    // add incomplete migrations
                    foreach (var incompleteSyncpointId in syncpointIds)
                    {
                        // Example: for ids A, B and C in enumeration order, A succeeds and B hits
                        // this failure. The result is A Success and C Failure with an empty path.
                        // B gets no entry, because its chain is left pending for the connection
                        // handler.
                        if (!results.Select(r => r.SyncPointId).Contains(incompleteSyncpointId) && incompleteSyncpointId != s)
                        {
                            results.Add(new SyncPointMigrationResult(SyncPointMigrationStatus.Failure, string.Empty, incompleteSyncpointId));
                            log.Info(string.Format(Strings.MigrationIdFailedWithoutConnection, incompleteSyncpointId));
                        }
                    }
                    break;
                }
                catch (Exception e)
                {
                    // The path is still empty if GetById threw before it was read.
                    log.Error(string.Format(Strings.FolderFailedToMigrate, path, s), e);
                    results.Add(new SyncPointMigrationResult(SyncPointMigrationStatus.Failure, path, s));
                    continue;
                }
                finally
                {
                    // Runs after success, continue and break alike. It makes at most three removal
                    // attempts, 200 ms apart, and only for an id this call added.
                    for (int tryCount = 1; added && tryCount <= 3; tryCount++)
                    {
                        if (migrationsInProgress.TryRemove(s, out bool value)) break;

                        log.Warn(string.Format(Strings.RemoveFromMigrationsInProgress, s, tryCount));
                        Thread.Sleep(200);
                    }
                }
            }
            return results;
        }

        private void OnConnectionChanged(ConnectionMessage message)
        {
            // Does nothing unless a keep-alive failure left a chain pending.
            if (message.Connected && containsSyncpointToBeConverted)
            {
                try
                {
                    // To resume the migration once connection is back
                    lock (migrationStateLock)
                    {
                        while (currentFolderMigrationState != null)
                        {
                            currentFolderMigrationState = currentFolderMigrationState.Migrate();
                        }
                    }
                    // The flag is cleared only when the chain completes. If it throws, the flag
                    // stays set and the same step is retried on the next connection message.
                    containsSyncpointToBeConverted = false;

                }
                catch (Exception e)
                {
                    log.Error(Strings.IncompleteMigration + e.Message);
                }
            }
        }

        public void MigrateFolderToSyncDrive(SyncPath syncPath)
        {
            CheckDriveState();

            // If no sync point matches the path, the method returns without doing anything.
            if (serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(syncPath, out var retrievedSyncpoint))
            {
                // A one-element set with a null token cannot be cancelled, so at most one result
                // comes back.
                var resultInfo = MigrateLocalSyncPointsToSyncDrive(new HashSet<SyncPointId>() { retrievedSyncpoint.Id }, null).FirstOrDefault();

                if (resultInfo?.Status == SyncPointMigrationStatus.SyncPointMigrationInProgress)
                {
                    throw new InvalidOperationException(SYNCDRIVE_MIGRATION_IN_PROGRESS);
                }

                // This also throws when there is no result at all. That happens when a keep-alive
                // failure leaves the single id pending, so FirstOrDefault yields null.
                if (resultInfo?.Status != SyncPointMigrationStatus.Success)
                {
                    throw new Exception();
                }
            }
        }

        private void CheckDriveState()
        {
            // Migration requires the drive to be both enabled and in the Mounted state. Both
            // values are logged before throwing.
            if (!serviceLocator.Drive.DriveHandler.IsEnabled || serviceLocator.Drive.DriveHandler.State != Drive.DriveState.Mounted)
            {
                log.Error(string.Format(Strings.MigrationError, serviceLocator.Drive.DriveHandler.IsEnabled, serviceLocator.Drive.DriveHandler.State));
                throw new InvalidOperationException(SYNCDRIVE_DISABLED_EXCEPTION);
            }
        }
        ///<summary>
        ///To show the alert messages to the user.
        /// </summary>
        /// <param name="syncPointName"></param>
        /// <param name="alertType"></param>
        private void ShowFolderMigratedAlert(string syncPointName, AlertType alertType)
        {
            AlertMessage message = new AlertMessage(alertType, new[] { syncPointName });
            serviceLocator.Events.AlertMessage.Publish(message);
        }
    }
}
