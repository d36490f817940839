/*
 * Decides whether a tracked file or folder may be moved or renamed, for two kinds of move.
 * CanRemoteMove checks a move that came from the cloud and is recorded in the item's
 * CloudMovedParentId and CloudMovedName. It tests sync point capabilities, locks held on this
 * device, exclusion rules and existing records at the destination, then returns the path states
 * and file system adapters the caller needs. CanMove and CanMove_Int check a local move to a given
 * path and return a verdict with the sync point, destination parent, item to replace, reason and
 * exclusion flags. Both read the sync data cache and other services through the ServiceLocator, so
 * Initialize must run before any check.
 */
namespace Dordalor.Client.MoveRename
{
    using System.Linq;
    using log4net;
    using Cache;
    using IO;
    using Startup;
    using Sync;

    public class MoveRenameStrategy : IMoveRenameStrategy, IInitializable
    {
        private ServiceLocator serviceLocator;
        /// <summary>
        /// Shortcut to serviceLocator.Cache.SyncDataCache, taken once in Initialize.
        /// GetDestinationParentFolder and CanMove_Int still reach the cache through
        /// serviceLocator.Cache.SyncDataCache.
        /// </summary>
        private ISyncDataCache syncDataCache;

        private static readonly ILog log = LogManager.GetLogger(typeof(MoveRenameStrategy));

        /// <summary>
        /// Must be called before any check; until then both fields are null and the first member
        /// access throws a NullReferenceException.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.syncDataCache = serviceLocator.Cache.SyncDataCache;
        }

        /// <summary>
        /// Checks run in order and the first failure wins: an unknown sync point, or one with both
        /// moves and renames disabled, gives Unsupported; an unresolved destination parent gives
        /// RestoreRequired; a lock held on this device gives CannotMoveDueToLock; a same-kind
        /// record at the destination gives a conflict.
        /// </summary>
        public CanRemoteMoveResult CanRemoteMove(
            TrackedItem trackedItem,
            out SyncPoint syncPoint,
            out TrackedFolder newParentTrackedFolder)
        {
            // Classifies a path as Excluded or Synced only from the exclusion rules. isDirectory
            // follows the moving item's kind at both call sites.
            RemoteMoveItemState GetState(SyncPath syncPathToCheck, bool isDirectory, TrackedItem[] trackedItemsToCheck)
            {
                if (this.serviceLocator.Exclude.ExclusionSet.Excludes(syncPathToCheck, isDirectory))
                {
                    return RemoteMoveItemState.Excluded;
                }

                return RemoteMoveItemState.Synced;
            }

            // Assigned first so the out parameter is set on the early returns before the parent
            // lookup.
            newParentTrackedFolder = null;

            if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(trackedItem.SyncPointId, out syncPoint))
            {
                return CanRemoteMoveResult.Unsupported;
            }

            // Rejects only when both capabilities are off. A sync point that allows just renames
            // still passes here, because this check does not tell a move from a rename.
            if (!syncPoint.Capabilities.MovesEnabled && !syncPoint.Capabilities.RenamesEnabled)
            {
                return CanRemoteMoveResult.Unsupported;
            }

            // Null when the cloud named a parent id that is not in the cache, or when no cloud
            // parent is recorded and the current parent folder is not tracked; either way the item
            // must be restored rather than moved.
            newParentTrackedFolder = this.GetDestinationParentFolder(trackedItem);
            if (newParentTrackedFolder == null)
            {
                return CanRemoteMoveResult.RestoreRequired;
            }

            switch (trackedItem)
            {
                case TrackedFile file:
                    // Only a lock whose origin is this user on this device blocks. A lock held
                    // elsewhere, or no lock at all (a null Lock makes the comparison false), lets
                    // the move continue.
                    if (file.Lock?.GetOrigin(this.serviceLocator) == FileLockOrigin.MeOnThisDevice)
                    {
                        return CanRemoteMoveResult.CannotMoveDueToLock;
                    }

                    break;

                case TrackedFolder folder:
                    // Walks the whole subtree: Flatten yields folders by repeatedly listing
                    // subdirectories, and every file in those folders is checked. One locally
                    // locked descendant file that is not Removed blocks the move of the whole
                    // folder.
                    if (folder.Flatten(f => this.syncDataCache.GetSubDirectoriesInFolder(f.Id))
                        .SelectMany(f => this.syncDataCache.GetFilesInFolder(f.Id))
                        .Any(f =>
                            f.Lock?.GetOrigin(this.serviceLocator) == FileLockOrigin.MeOnThisDevice &&
                            f.SyncState != SyncState.Removed)) // The folder might contain deleted remote files, and those will not be downloaded *before* the moce - not an issue
                    {
                        return CanRemoteMoveResult.CannotMoveDueToLock;
                    }

                    break;

                // Any other TrackedItem subtype cannot be moved from the cloud.
                default:
                    return CanRemoteMoveResult.Unsupported;
            }

            var oldSyncPathState = GetState(trackedItem.SyncPath, trackedItem is TrackedFolder, new[] { trackedItem });

            // Looked up before the move so the result carries the local item currently at the old
            // path.
            this.serviceLocator.IO.FileSystemAdapter.TryGetFileSystemItemAdapter(
                trackedItem.SyncPath,
                out var currentFileSystemItemAdapter);

            // The destination keeps the name the cloud recorded if there is one, else
            // SyncPath.OriginalName. For example, a pure move of x.txt to parent B, with
            // CloudMovedName null, gives B/x.txt.
            var newSyncPath = newParentTrackedFolder.SyncPath.Append(trackedItem.CloudMovedName ?? trackedItem.SyncPath.OriginalName);

            this.serviceLocator.IO.FileSystemAdapter.TryGetFileSystemItemAdapter(newSyncPath, out var newFileSystemItemAdapter);
            // Both record kinds are looked up because the conflict test below compares against the
            // record of the same kind as the moving item.
            this.syncDataCache.TryGetFile(syncPoint, newSyncPath, out var fileAtNewPath);
            this.syncDataCache.TryGetDirectory(syncPoint, newSyncPath, out var folderAtNewPath);
            var newSyncPathState = GetState(newSyncPath, trackedItem is TrackedFolder, new TrackedItem[] { newParentTrackedFolder, fileAtNewPath });

            // A conflict needs both paths synced and a same-kind record at the destination. A file
            // landing on a folder record, or either path excluded, is not a conflict here.
            // Example: a file moving onto an existing file record with neither path excluded
            // returns CannotMoveDueToConflictAtDestination.
            var isConflict =
                oldSyncPathState == RemoteMoveItemState.Synced &&
                newSyncPathState == RemoteMoveItemState.Synced &&
                (trackedItem is TrackedFile && fileAtNewPath != null || trackedItem is TrackedFolder && folderAtNewPath != null);

            if (isConflict)
            {
                return CanRemoteMoveResult.CannotMoveDueToConflictAtDestination;
            }

            // On success the caller gets both path states and both file system adapters, so it can
            // act on the local items at the old and new paths.
            var result = new CanRemoteMoveResult(
                global::Dordalor.Client.MoveRename.CanRemoteMove.True,
                oldSyncPathState,
                currentFileSystemItemAdapter,
                newSyncPathState,
                newFileSystemItemAdapter,
                newSyncPath);

            return result;
        }

        /// <summary>
        /// Prefers the parent the cloud recorded. Without one it falls back to the cached folder at
        /// the item's current parent path, which covers a rename in place. A failed lookup logs a
        /// warning and returns the lookup's out value, which CanRemoteMove treats as restore
        /// required when null.
        /// </summary>
        private TrackedFolder GetDestinationParentFolder(TrackedItem trackedItem)
        {
            TrackedFolder newParentTrackedFolder;
            if (trackedItem.CloudMovedParentId.HasValue)
            {
                if (!this.serviceLocator.Cache.SyncDataCache.TryGetById(
                    trackedItem.CloudMovedParentId.Value,
                    out newParentTrackedFolder))
                {
                    log.WarnFormat(
                        "Tried to move/rename {0} to a non-existent folder ID {1}",
                        trackedItem,
                        trackedItem.CloudMovedParentId);
                }
            }
            else if (!this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(
                trackedItem.SyncPath.ParentSyncPath,
                out newParentTrackedFolder))
            {
                log.WarnFormat(
                    "Cannot determine new folder for {0}, maybe it's new folder is actually the same as it's current path",
                    trackedItem);
            }

            return newParentTrackedFolder;
        }

        /// <summary>
        /// Wraps CanMove_Int so the verdict and every out value travel together in one
        /// CanMoveResult.
        /// </summary>
        public CanMoveResult CanMove(TrackedItem trackedItem, SyncPath newSyncPath)
        {
            return new CanMoveResult(
                this.CanMove_Int(
                    trackedItem,
                    newSyncPath,
                    out var syncPoint,
                    out var newParentTrackedFolder,
                    out var itemToReplace,
                    out var cannotMoveReason,
                    out var canMoveFlags),
                syncPoint,
                newParentTrackedFolder,
                itemToReplace,
                cannotMoveReason,
                canMoveFlags);
        }

        /// <summary>
        /// The first failing check returns with every out parameter assigned and cannotMoveReason
        /// describing the failure. On success cannotMoveReason is null, and itemToReplace is the
        /// same-kind record at the destination, which may be null or a deleted record.
        /// </summary>
        public global::Dordalor.Client.MoveRename.CanMove CanMove_Int(
            TrackedItem trackedItem,
            SyncPath newSyncPath,
            out SyncPoint syncPoint,
            out TrackedFolder newParentTrackedFolder,
            out TrackedItem itemToReplace,
            out string cannotMoveReason,
            out CanMoveFlags canMoveFlags)
        {
            if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(trackedItem.SyncPointId, out syncPoint))
            {
                newParentTrackedFolder = null;
                itemToReplace = null;
                canMoveFlags = CanMoveFlags.None;
                cannotMoveReason = $"Unknown sync point {trackedItem.SyncPointId}";
                return global::Dordalor.Client.MoveRename.CanMove.NotInSyncPoint;
            }

            // A move to the same path is rejected before any flags are computed.
            if (trackedItem.SyncPath == newSyncPath)
            {
                newParentTrackedFolder = null;
                itemToReplace = null;
                canMoveFlags = CanMoveFlags.None;
                cannotMoveReason = "Source and destination are identicals";
                return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
            }

            canMoveFlags = CanMoveFlags.None;
            // Exclusion does not reject the move by itself. It sets flags that the caller receives
            // and that later skip the capability check.
            if (this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedItem.SyncPath, trackedItem is TrackedFolder))
            {
                canMoveFlags = canMoveFlags | CanMoveFlags.SourceExcluded;
            }

            if (this.serviceLocator.Exclude.ExclusionSet.Excludes(newSyncPath, trackedItem is TrackedFolder))
            {
                canMoveFlags = canMoveFlags | CanMoveFlags.DestinationExcluded;
                switch (trackedItem)
                {
                    // A cloud-only file has no local copy, so it is refused a destination excluded
                    // from sync.
                    case TrackedFile sourceFile when sourceFile.SyncState.IsOnlyInCloud():
                        newParentTrackedFolder = null;
                        itemToReplace = null;
                        cannotMoveReason = "Locally excluded files cannot be moved into cloud-excluded folders";
                        return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
                    // Applies only when the source is not excluded and the folder still holds
                    // cloud files. Any other item falls through the switch and continues.
                    case TrackedFolder sourceFolder when
                        !canMoveFlags.HasFlag(CanMoveFlags.SourceExcluded) &&
                        this.serviceLocator.Cache.SyncDataCache.IsTrackedFolderContainsCloudFiles(sourceFolder):
                        newParentTrackedFolder = null;
                        itemToReplace = null;
                        cannotMoveReason = "Locally excluded folders containing cloud-only files cannot be moved into a cloud-excluded folders";
                        return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
                }
            }

            // Writability is judged on the sync point chosen for upload and submit from the source
            // path, which may differ from the syncPoint found by id.
            var sourceSyncPoint = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedItem.SyncPath);
            if (!sourceSyncPoint.CanWrite)
            {
                newParentTrackedFolder = null;
                itemToReplace = null;
                cannotMoveReason = $"Cannot move item into read-only sync point {sourceSyncPoint}";
                return global::Dordalor.Client.MoveRename.CanMove.ReadOnly;
            }

            // An item whose path is its sync point's root is the sync point itself, and cannot be
            // moved.
            if (sourceSyncPoint.SyncPath == trackedItem.SyncPath)
            {
                newParentTrackedFolder = null;
                itemToReplace = null;
                cannotMoveReason = $"Cannot move sync point {syncPoint}";
                return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
            }

            var newSyncPoint = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(newSyncPath);
            if (newSyncPoint == null)
            {
                newParentTrackedFolder = null;
                itemToReplace = null;
                cannotMoveReason = "Tried to move to a non-existent sync point";
                return global::Dordalor.Client.MoveRename.CanMove.NotInSyncPoint;
            }

            // Capabilities are enforced only when neither path is excluded. The same parent means
            // a rename, for example A/x to A/y. A different parent, for example A/x to B/x, is a
            // move, even when the name also changes.
            var flags = CanMoveFlags.SourceExcluded | CanMoveFlags.DestinationExcluded;
            if ((canMoveFlags & flags) == CanMoveFlags.None)
            {
                if (trackedItem.SyncPath.ParentSyncPath != newSyncPath.ParentSyncPath)
                {
                    if (!syncPoint.Capabilities.MovesEnabled)
                    {
                        newParentTrackedFolder = null;
                        itemToReplace = null;
                        cannotMoveReason = $"Cannot move item inside sync point '{syncPoint}', since sync point does not support move";
                        return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
                    }
                }
                else if (!syncPoint.Capabilities.RenamesEnabled)
                {
                    newParentTrackedFolder = null;
                    itemToReplace = null;
                    cannotMoveReason = $"Cannot rename item inside sync point '{syncPoint}', since sync point does not support rename";
                    return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
                }
            }

            // newSyncPoint owns the destination path; moves across sync points are refused.
            if (syncPoint.Id != newSyncPoint.Id)
            {
                newParentTrackedFolder = null;
                itemToReplace = null;
                cannotMoveReason = $"Cannot move item between sync points {syncPoint} and {newSyncPoint}";
                return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
            }

            // A destination equal to the sync point root would take the root's place, so it counts
            // as a conflict.
            if (newSyncPath == newSyncPoint.SyncPath)
            {
                newParentTrackedFolder = null;
                itemToReplace = null;
                cannotMoveReason = "Destination path is already a sync point";
                return global::Dordalor.Client.MoveRename.CanMove.ConflictAtDestination;
            }

            // The destination parent must already be tracked; its record is returned through
            // newParentTrackedFolder.
            if (!this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(
                                            newSyncPath.ParentSyncPath,
                                            out newParentTrackedFolder))
            {
                itemToReplace = null;
                cannotMoveReason = "Tried to move item into a non-existent folder";
                return global::Dordalor.Client.MoveRename.CanMove.MissingDestinationParentFolder;
            }

            this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, newSyncPath, out var newPathFile);
            this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, newSyncPath, out var newPathFolder);

            // A file record at a folder's destination blocks the move unless it is deleted. A
            // deleted one is allowed because the UI sends the delete as a separate call, which is
            // logged at debug level.
            if (trackedItem is TrackedFolder)
            {
                if (newPathFile != null)
                {
                    if (!newPathFile.IsDeleted)
                    {
                        itemToReplace = null;
                        cannotMoveReason = "Destination already exists";
                        return global::Dordalor.Client.MoveRename.CanMove.ConflictAtDestination;
                    }

                    log.DebugFormat("UI provided 2 calls: moving {0} to {1} and deleting {1}", trackedItem.SyncPath, newSyncPath);
                }

                var syncPath = trackedItem.SyncPath;
                // For each mapped or implicitly mapped sync point inside the moving folder, a move
                // (not a rename) is refused when the source and destination parents resolve to
                // different immediate sync points. Example: moving A/F, which contains mapped
                // A/F/S, into B returns Unsupported when A and B have different immediate sync
                // points.
                foreach (var descendSyncPoint in this.serviceLocator.Sync.SyncPointSet.GetDescendentsForSyncPoint(syncPoint).Where(sp => sp.State.IsMappedOrImplicitlyMapped()))
                {
                    if (descendSyncPoint.SyncPath.IsContainedWithin(syncPath) &&
                        syncPath.ParentSyncPath != newSyncPath.ParentSyncPath)
                    {
                        // If source folder is descendent of syncpoint and stay on the same syncpoint after move
                        var sourceParentSyncPoint = this.serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath.ParentSyncPath);
                        var destinationParentSyncPoint = this.serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(newSyncPath.ParentSyncPath);
                        if (sourceParentSyncPoint.Id != destinationParentSyncPoint.Id)
                        {
                            itemToReplace = null;
                            cannotMoveReason = $"Cannot move folder with a descendent mapped sync point {descendSyncPoint}";
                            return global::Dordalor.Client.MoveRename.CanMove.Unsupported;
                        }
                    }
                }

                // A folder record already at the destination does not block; it is handed back as
                // the item to replace.
                itemToReplace = newPathFolder;
            }
            else
            {
                // Mirrors the folder branch: a live folder at the destination blocks a file, a
                // deleted one is allowed, and any file record there becomes itemToReplace.
                if (newPathFolder != null)
                {
                    if (!newPathFolder.IsDeleted)
                    {
                        itemToReplace = null;
                        cannotMoveReason = "Destination already exists";
                        return global::Dordalor.Client.MoveRename.CanMove.ConflictAtDestination;
                    }

                    log.DebugFormat("UI provided 2 calls: moving {0} to {1} and deleting {1}", trackedItem.SyncPath, newSyncPath);
                }

                itemToReplace = newPathFile;
            }

            cannotMoveReason = null;
            return global::Dordalor.Client.MoveRename.CanMove.True;
        }
    }
}
