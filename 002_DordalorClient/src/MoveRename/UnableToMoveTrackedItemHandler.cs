/*
 * Restores a tracked item whose cloud move could not be applied. It turns the item back into a
 * local addition to upload again, or drops its record when nothing local is left to upload. All
 * changes go through the given ISyncDataCacheModifier, and the created events are published only
 * after that modifier commits. Initialize must run first.
 */
namespace Dordalor.Client.MoveRename
{
    using System;
    using System.Linq;
    using Cache;
    using Startup;
    using Sync;

    public class UnableToMoveTrackedItemHandler :
        IUnableToMoveTrackedItemHandler, IInitializable
    {
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Dispatches by item kind and returns true when something was kept for upload; any other
        /// TrackedItem subtype throws.
        /// </summary>
        public bool TryRestoreUnableToMoveItem(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedItem item)
        {
            switch (item)
            {
                case TrackedFile file:
                    return this.TryRestoreUnableToMoveFile(syncDataCacheModifier, syncPoint, file);
                case TrackedFolder folder:
                    return this.TryRestoreUnableToMoveFolder(syncDataCacheModifier, syncPoint, folder);
                default:
                    throw new ArgumentOutOfRangeException(nameof(item), $"Item of type {item.GetType()} is not supported");
            }
        }

        public bool TryRestoreUnableToMoveFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile file)
        {
            // Cloud-only files have no local content to re-add, and excluded files are not synced,
            // so their record is deleted and false is returned.
            if (file.SyncState.IsOnlyInCloud() ||
                this.serviceLocator.Exclude.ExclusionSet.Excludes(file.SyncPath, false)) // We shouldn't have tried to move an exluded item, but anyway
            {
                syncDataCacheModifier.DeleteFileRecord(syncPoint, file.SyncPath);
                return false;
            }

            // Resets the record to a fresh local addition that needs hashing, and clears the
            // pending cloud move and every lock field, so the next sync uploads it as new.
            var restoredFile = syncDataCacheModifier.UpdateRecord(file.Set(
                 syncState: SyncState.Added_NeedsHash,
                 cantChangeReason: null,
                 cloudMovedParentId: null,
                 cloudMovedName: null,
                 lockStartDateUtc: null,
                 lockExpiresAtUtc: null,
                 lockOwnerUserId: null,
                 lockOwnerDeviceId: null,
                 lockOwnerAppId: null,
                 lockOwnerAppName: null,
                 favorite: default));

            syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FileCreatedOrModified, restoredFile);

            return true;
        }

        public bool TryRestoreUnableToMoveFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder folder)
        {
            var hasItemsToSync = false;

            // Children are copied with ToList before recursing because each restore call deletes
            // or updates records in the folder being listed.
            foreach (var childFile in syncDataCacheModifier.GetFilesInFolder(folder.Id).ToList())
            {
                hasItemsToSync |= this.TryRestoreUnableToMoveFile(syncDataCacheModifier, syncPoint, childFile);
            }

            foreach (var childFolder in syncDataCacheModifier.GetSubDirectoriesInFolder(folder.Id).ToList())
            {
                hasItemsToSync |= this.TryRestoreUnableToMoveFolder(syncDataCacheModifier, syncPoint, childFolder);
            }

            // A folder is kept only if at least one descendant file was kept. An empty folder, or
            // one holding only cloud-only or excluded files, has its record deleted and reports
            // false to its parent.
            if (!hasItemsToSync)
            {
                syncDataCacheModifier.DeleteFolderRecord(syncPoint, folder.SyncPath);
                return false;
            }

            // Runs after all children are restored. It marks the folder active and freshly added
            // with its cloud move cleared.
            var restoredFolder = syncDataCacheModifier.UpdateRecord(folder.Set(
                active: ActiveState.True,
                cloudMovedParentId: null,
                cloudMovedName: null,
                syncDirState: SyncDirState.Added,
                cantChangeDirReason: null,
                favorite: default));

            syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FolderCreated, restoredFolder);

            return true;
        }
    }
}
