using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync.Serialized;
using SyncPoint = Dordalor.Client.Sync.Serialized.SyncPoint;

namespace Dordalor.Client.Delete
{
    public class RemoteWipeStrategy : IRemoteWipeStrategy, IInitializable
    {
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Only sync points mapped locally qualify. Outside an unlink, every such point is wiped.
        /// During an unlink, only Custom or DordalorDrive points are wiped, and never one whose
        /// path is the user directory.
        /// </summary>
        public bool CanWipeSyncPoint(SyncPoint syncPoint)
        {
            if (syncPoint.State != Sync.SyncPointState.MappedLocally)
            {
                return false;
            }

            if (!serviceLocator.Settings.RegistrySettings.UnlinkInitiated)
            {
                // remote wipe
                return true;
            }

            // unlink
            return syncPoint.Type.IsAny(SyncPointType.Custom, SyncPointType.DordalorDrive) && !IsSystemFolder(new Cache.SyncPath(syncPoint.Path));
        }

        /// <summary>
        /// Exact path equality only, so folders below the user directory are not treated as system
        /// folders.
        /// </summary>
        private bool IsSystemFolder(Cache.SyncPath syncPath)
        {
            return syncPath == serviceLocator.Platform.UserDirectoryPath;
        }
    }
}
