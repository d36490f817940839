/*
 * Once sync points are ready, marks tracked files in state Added or Updated as CantUpload when
 * their immediate ancestor sync point is not writable, recording UserModifiedInReadOnlySyncPoint
 * and the current UTC time. Initialize subscribes once on the IO fiber. UpdateStates checks the
 * upgrade tracker and applies all changes inside one SyncDataCache modification. It then records
 * the upgrade as done.
 */
using Dordalor.Client.Startup;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;


namespace Dordalor.Client.Upgrade
{
    public class SetCantUpload : ISetCantUpload, IInitializable
    {
        





        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // SubscribeOnce: the handler runs for the first SyncPointsReady message only, on the
            // IO fiber.
            this.serviceLocator.Sync.SyncPointsReady.SubscribeOnce(this.serviceLocator.IO.Fiber.WithMessage("Upgrade SetCantUpload"), _ => UpdateStates());
        }

        private void UpdateStates()
        {
            if (!serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.ChangeStateOfModifiedFilesInReadOnlySyncPoints))
            {
                return;
            }

            serviceLocator.Cache.SyncDataCache.ModifySyncData(UpdateStates);
            serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.ChangeStateOfModifiedFilesInReadOnlySyncPoints);
        }

        /// <summary>
        /// Every tracked file is checked; files in other states are left alone, and a writable
        /// ancestor changes nothing.
        /// </summary>
        private void UpdateStates(ISyncDataCacheModifier syncDataCacheModifier)
        {
            foreach (TrackedFile trackedFile in serviceLocator.Cache.SyncDataCache.AllTrackedFiles)
            {
                if (trackedFile.SyncState.IsAny(SyncState.Added, SyncState.Updated))
                {
                    serviceLocator.Sync.SyncPointSet.UseImmediateAncestor(trackedFile.SyncPath, immediateAncestor =>
                    {
                        if (!immediateAncestor.CanWrite)
                        {
                            syncDataCacheModifier.UpdateRecord(
                                trackedFile.SetSyncState(
                                    SyncState.CantUpload, 
                                    CantChangeReason.UserModifiedInReadOnlySyncPoint, 
                                    serviceLocator.GetUtcNow()));
                        }
                    });
                }
            }
        }
    }
}
