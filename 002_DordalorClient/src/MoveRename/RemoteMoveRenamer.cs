using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MoveRename
{
    /// <summary>
    /// Follows on disk the moves and renames made in the cloud (MovesAvailable), as the strategy's
    /// CanRemoteMove allows: the item is moved on disk and in the cache and the move announced as
    /// processed. An item blocked by a lock on this device, or in use, waits for the retry handler; a local
    /// item in the way at the destination goes to the conflicting-item overwrite handlers; one that
    /// cannot follow (no new parent, moves unsupported, another item at the destination that those
    /// handlers leave) is restored in place to sync again.
    /// </summary>
    public class RemoteMoveRenamer : IRemoteMoveRenamer, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RemoteMoveRenamer));

        private ServiceLocator serviceLocator;
        private ILockedItemsRemoteMoveRetryHandler lockedItemsRetryHandler;
        private ILocalConflictingItemOverwriteHandler<TrackedFile> fileOverwriteHandler;
        private ILocalConflictingItemOverwriteHandler<TrackedFolder> folderOverwriteHandler;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.lockedItemsRetryHandler = new LockedItemsRemoteMoveRetryHandler(serviceLocator);
            this.fileOverwriteHandler = new LocalConflictingFileOverwriteHandler(serviceLocator);
            this.folderOverwriteHandler = new LocalConflictingFolderOverwriteHandler(serviceLocator);
            serviceLocator.MoveRename.MovesAvailable.Subscribe(serviceLocator.Threading.CreateNewFiber(this), this.HandleMovesAvailable);
        }

        private void HandleMovesAvailable(TrackedFoldersAndFiles moves)
        {
            var lockedFiles = new List<TrackedFile>();
            var lockedFolders = new List<TrackedFolder>();
            this.serviceLocator.IO.Fiber.LockAndRun("Following cloud moves on disk", () =>
                this.serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
                {
                    foreach (var trackedFolder in moves.TrackedFolders)
                    {
                        var folder = trackedFolder;
                        if (modifier.TryRefresh(ref folder) && folder.IsMovedInCloud && !this.Follow(modifier, folder))
                        {
                            lockedFolders.Add(folder);
                        }
                    }
                    foreach (var trackedFile in moves.TrackedFiles)
                    {
                        var file = trackedFile;
                        if (modifier.TryRefresh(ref file) && file.IsMovedInCloud && !this.Follow(modifier, file))
                        {
                            lockedFiles.Add(file);
                        }
                    }
                }));
            if (lockedFiles.Count + lockedFolders.Count > 0)
            {
                this.lockedItemsRetryHandler.RetryWhenPossible(lockedFiles, lockedFolders);
            }
        }

        /// <summary>
        /// False when a lock or use holds the item back.
        /// </summary>
        private bool Follow(ISyncDataCacheModifier modifier, TrackedItem item)
        {
            var result = this.serviceLocator.MoveRename.MoveRenameStrategy.CanRemoteMove(item, out SyncPoint syncPoint, out TrackedFolder newParent);
            if (result.CanRemoteMove == CanRemoteMove.CannotMoveDueToLock)
            {
                log.InfoFormat("Cloud move of {0} waits for its lock", item);
                return false;
            }
            if (result.CanRemoteMove == CanRemoteMove.True && result.DestinationItemExists && this.OverwriteLocalConflictingItem(modifier, syncPoint, item, newParent, result))
            {
                return true;
            }
            if (result.CanRemoteMove != CanRemoteMove.True || result.DestinationItemExists)
            {
                log.WarnFormat("Cannot follow the cloud move of {0} ({1}); restoring it in place", item, result);
                if (syncPoint != null)
                {
                    this.serviceLocator.MoveRename.UnableToMoveTrackedItemHandler.TryRestoreUnableToMoveItem(modifier, syncPoint, item);
                }
                return true;
            }
            try
            {
                if (result.SourceFileSystemItemExists)
                {
                    result.SourceFileSystemItem.Move(result.DestinationSyncPath);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // In use: retried with the locked items.
                log.Warn("Could not move " + item + " on disk", ex);
                return false;
            }
            switch (item)
            {
                case TrackedFile file:
                    var movedFile = modifier.UpdateRecord(file.Set(syncPath: result.DestinationSyncPath, parentId: newParent.Id, cloudMovedParentId: null, cloudMovedName: null));
                    modifier.PublishAfterCommit(this.serviceLocator.MoveRename.RemoteFileMoveProcessed, new TrackedItemMovedMessage<TrackedFile>(file.SyncPath, movedFile));
                    break;
                case TrackedFolder folder:
                    var movedFolder = modifier.MoveTrackedFolder(folder.Set(cloudMovedParentId: null, cloudMovedName: null), newParent, result.DestinationSyncPath.OriginalName);
                    modifier.PublishAfterCommit(this.serviceLocator.MoveRename.RemoteFolderMoveProcessed, new TrackedItemMovedMessage<TrackedFolder>(folder.SyncPath, movedFolder));
                    break;
            }
            return true;
        }

        /// <summary>
        /// True when the handler has settled the destination: it hands back another record than
        /// the item, which it has retired. The item itself comes back when it is left as it is.
        /// </summary>
        private bool OverwriteLocalConflictingItem(ISyncDataCacheModifier modifier, SyncPoint syncPoint, TrackedItem item, TrackedFolder newParent, CanRemoteMoveResult result)
        {
            TrackedItem settled;
            switch (item)
            {
                case TrackedFile file:
                    settled = this.fileOverwriteHandler.HandleOverwriteLocalConflictingItem(modifier, syncPoint, file, newParent, result.DestinationSyncPath, result.DestinationFileSystemItem, out _);
                    break;
                case TrackedFolder folder:
                    settled = this.folderOverwriteHandler.HandleOverwriteLocalConflictingItem(modifier, syncPoint, folder, newParent, result.DestinationSyncPath, result.DestinationFileSystemItem, out _);
                    break;
                default:
                    return false;
            }
            return !ReferenceEquals(settled, item);
        }
    }
}
