/*
 * Folder icon contracts: a provider initialized at startup returns an icon setter for a sync point
 * and path, and that setter sets or removes the folder's custom icon.
 */
using Dordalor.Client.Sync;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Shell {
      public interface IFolderIconSetter {
        void SetIcon(SyncPoint syncPoint, SyncPath folderSyncPath);

        void UnsetCustomIcon(SyncPoint syncPoint, SyncPath folderSyncPath);
    }

    public interface IFolderIconSetterProvider : Startup.IInitializable {

        IFolderIconSetter Get(SyncPoint syncPoint, SyncPath syncPath);
    }
}
