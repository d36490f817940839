/*
 * Resolves the case where a tracked folder is moved or renamed onto a path that already holds a
 * local file or folder. The checks run in a fixed order. A removed folder, or a destination item
 * no longer on disk, only logs a warning and changes nothing. In a read-only sync point, a tracked
 * folder at the destination is merged with the moved folder, and a tracked file at the destination
 * makes the handler rebuild the moved subtree as new records at that path. Any other case logs
 * that local changes are discarded. Cache changes go through the passed ISyncDataCacheModifier,
 * and the resulting moves, deletes and downloads are handed to services from the ServiceLocator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using Dordalor.Client.Resources;

namespace Dordalor.Client.MoveRename
{
    /// <summary>
    /// Handles the overwrite of an existing local item by a tracked folder because of move rename actions.
    /// </summary>
    internal class LocalConflictingFolderOverwriteHandler : ILocalConflictingItemOverwriteHandler<TrackedFolder>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LocalConflictingFolderOverwriteHandler));
        /// <summary>
        /// Supplies the move, delete and download services and the clock (GetUtcNow) used by the
        /// read-only paths below.
        /// </summary>
        private readonly ServiceLocator serviceLocator;

        public LocalConflictingFolderOverwriteHandler(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }
        
        /// <summary>
        /// Only destinationItem is checked for null. The returned record is the one the caller
        /// should keep using, and updateTrackedItem ends as false on every path through this
        /// method.
        /// </summary>
        public TrackedFolder HandleOverwriteLocalConflictingItem(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, TrackedFolder newParentTrackedFolder, SyncPath destinationSyncPath, IFileSystemItemAdapter destinationItem, out bool updateTrackedItem)
        {
            if (destinationItem == null)
            {
                throw new ArgumentNullException(nameof(destinationItem));
            }
            // Used only to word the log messages. Anything that is not an IFileAdapter is reported
            // as a folder.
            string itemType = destinationItem is IFileAdapter ? Constants.FileCapitalized : Constants.Folder;
            // The out parameter must be assigned before any return, so it is set first and never
            // changed afterwards.
            updateTrackedItem = false;

            // A folder already marked Removed is left as it is; the conflict is only logged.
            if (trackedFolder.SyncDirState == SyncDirState.Removed)
            {
                log.Warn(string.Format(Strings.LOCAL_CONFLICT__FOLDER_DELETED, trackedFolder, trackedFolder.SyncDirState) + string.Format(Strings.LOCAL_CONFLICT__FILENAME_RECORD_DELETED, itemType, destinationSyncPath));
                return trackedFolder;
            }

            // The conflicting item has vanished from disk, so there is nothing to overwrite.
            if (!destinationItem.Exists)
            {
                log.Warn(string.Format(Strings.LOCAL_CONFLICT__FILENAME_RECORD_DELETED_ON_DISK, itemType, destinationSyncPath));
                return trackedFolder;
            }

            // Only read-only sync points get active handling. A directory record at the
            // destination path is checked before a file record. If neither exists, control falls
            // through to the discard warning below.
            if (syncPoint.EffectivePermission == SharingPermission.ReadOnly)
            {
                log.Warn(string.Format(Strings.LOCAL_READ_ONLY__CHANGED_LOCALLY, trackedFolder, newParentTrackedFolder));

                if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, destinationSyncPath, out TrackedFolder conflictingTrackedFolder))
                {
                    return HandleDirectoryInReadOnlyDestination(syncDataCacheModifier, syncPoint, trackedFolder, conflictingTrackedFolder);
                }

                if (syncDataCacheModifier.TryGetFile(syncPoint.Id, destinationSyncPath, out TrackedFile conflictingFile))
                {
                    return HandleFileInReadOnlyDestination(syncDataCacheModifier, syncPoint, trackedFolder, conflictingFile);
                }
            }
            // Reached for writable sync points, and for read-only ones with no tracked record at
            // the destination path. No cache record is changed on this path.
            log.Warn(string.Format(Strings.LOCAL_CONFLICT__LOCAL_MODIFICATIONS_DISCARDED, trackedFolder, itemType, destinationSyncPath));

            return trackedFolder;
        }

        /// <summary>
        /// If the folder already at the destination has its own cloud id, it is left alone and
        /// nothing is merged. Otherwise that folder takes over the moved folder's cloud id and
        /// timestamps, and the moved folder's content is re-parented into it.
        /// </summary>
        private TrackedFolder HandleDirectoryInReadOnlyDestination(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, TrackedFolder conflictingTrackedFolder)
        {
            if (conflictingTrackedFolder.CloudFolderId != null)
            {
                log.Warn(Strings.LOCAL_READ_ONLY__CONFLICTING);
                return trackedFolder;
            }

            // Collects every record retired or re-pointed during the recursive move, so that each
            // kind is published once at the end.
            List<TrackedItem> trackedItemsToDelete = new List<TrackedItem>();
            List<TrackedItem> trackedItemsToMove = new List<TrackedItem>();

            // The moved folder is retired: it is made inactive and its cloud id and parent are
            // cleared. Its Id is kept, so its children can still be found by it below.
            TrackedFolder trackedFolder_Deleted = syncDataCacheModifier.UpdateRecord(trackedFolder.Set(
                active: ActiveState.False,
                cloudFolderId: null,
                parentId: null));

            trackedItemsToDelete.Add(trackedFolder_Deleted);

            // The cloud id and times are read from the trackedFolder argument, not from
            // trackedFolder_Deleted, because the retired copy has a null cloud id.
            TrackedFolder newTrackedFolder = syncDataCacheModifier.UpdateRecord(conflictingTrackedFolder.Set(
                syncDirState: SyncDirState.Synchronized,
                cantChangeDirReason: null,
                cloudFolderId: trackedFolder.CloudFolderId,
                creationTimeUtc: trackedFolder.CreationTimeUtc,
                lastWriteTimeUtc: trackedFolder.LastWriteTimeUtc));

            // The retired record is passed as the source. Its Id is unchanged, so the children
            // lookups still find the original content.
            MoveFolderContentRecursively(syncDataCacheModifier, syncPoint, trackedFolder_Deleted, newTrackedFolder, trackedItemsToDelete, trackedItemsToMove);

            // The move list is queued before the delete list, and both are published after the
            // commit.
            syncDataCacheModifier.PublishAfterCommit(serviceLocator.MoveRename.MovesAvailable, new TrackedFoldersAndFiles(trackedItemsToMove));

            syncDataCacheModifier.PublishAfterCommit(serviceLocator.Delete.DeletesAvailable, new TrackedFoldersAndFiles(trackedItemsToDelete));

            // The caller gets the retired, inactive record, not the destination folder that now
            // carries the cloud id.
            return trackedFolder_Deleted;
        }

        /// <summary>
        /// The conflicting file record itself is not modified here. A new folder record is created
        /// at the file's path with the moved folder's cloud id, and the whole subtree is recreated
        /// under it as fresh records that are queued for download.
        /// </summary>
        private TrackedFolder HandleFileInReadOnlyDestination(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, TrackedFile conflictingFile)
        {
            List<TrackedItem> trackedItemsToDelete = new List<TrackedItem>();
            List<TrackedItem> trackedItemsToDownload = new List<TrackedItem>();

            // Unlike the directory case, this also resets the state. The folder is retired before
            // its content is recreated under the file's path.
            TrackedFolder trackedFolder_Deleted = syncDataCacheModifier.UpdateRecord(trackedFolder.Set(
                syncDirState: SyncDirState.Synchronized,
                cantChangeDirReason: null,
                active: ActiveState.False,
                cloudFolderId: null,
                parentId: null));

            trackedItemsToDelete.Add(trackedFolder_Deleted);

            // Again, the cloud id comes from the original argument, since the retired copy has
            // already cleared it.
            TrackedFolder newParentFolder = syncDataCacheModifier.CreateFolderRecord(syncPoint, conflictingFile.SyncPath, trackedFolder.CloudFolderId, ActiveState.True, SyncDirState.AddedInCloud, cantChangeDirReason: null, metaDataRecoveryReason: null, creationTimeUtc: trackedFolder.CreationTimeUtc, lastWriteTimeUtc: trackedFolder.LastWriteTimeUtc, attributes: ItemFileAttributes.None);

            trackedItemsToDownload.Add(newParentFolder);

            // Passing the original trackedFolder works because it shares its Id with the retired
            // record, so its children are still found.
            MoveTrackedFolderMetadata(syncDataCacheModifier, syncPoint, trackedItemsToDelete, trackedItemsToDownload, trackedFolder, newParentFolder);

            syncDataCacheModifier.PublishAfterCommit(serviceLocator.Delete.DeletesAvailable, new TrackedFoldersAndFiles(trackedItemsToDelete));

            // Unlike the delete list, this is not deferred to the commit. The collected items are
            // split by type into folders and files.
            serviceLocator.Download.DownloadController.RunUpdateDownloadList(syncDataCacheModifier, trackedItemsToDownload.OfType<TrackedFolder>(), trackedItemsToDownload.OfType<TrackedFile>());

            return trackedFolder_Deleted;
        }

        /// <summary>
        /// Files are always re-pointed to the destination. A subfolder is merged when the
        /// destination already has one with the same name, and re-pointed whole otherwise. For
        /// example, if source A holds x.txt and B, and destination D already has B: x.txt becomes
        /// D/x.txt, A's B is retired, D/B takes its cloud id, and B's content recurses into D/B.
        /// </summary>
        private void MoveFolderContentRecursively(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint,
            TrackedFolder sourceTrackedFolder, TrackedFolder destinationTrackedFolder,
            ICollection<TrackedItem> trackedItemsToDelete, ICollection<TrackedItem> trackedItemsToMove)
        {
            foreach (TrackedFile sourceFile in syncDataCacheModifier.GetFilesInFolder(sourceTrackedFolder.Id))
            {
                // The new name is the source's OriginalName. No check is made here for an existing
                // file of that name in the destination.
                TrackedFile destinationFile = syncDataCacheModifier
                    .UpdateRecord(sourceFile
                        .Set(syncPath: destinationTrackedFolder.SyncPath.Append(sourceFile.SyncPath.OriginalName), 
                            parentId: destinationTrackedFolder.Id));
                
                // We need to update the tracked item for each file that needs to be moved, because the parent folder id needs to be changed AND that the sync filename has to be changed because the case is different
                trackedItemsToMove.Add(destinationFile);
            }

            foreach (TrackedFolder sourceSubDirectory in syncDataCacheModifier.GetSubDirectoriesInFolder(sourceTrackedFolder.Id))
            {
                string sourceSubDirectoryOriginalName = sourceSubDirectory.SyncPath.OriginalName;

                // The lookup is by path under the destination, so the match depends on how
                // SyncPath compares names.
                if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, destinationTrackedFolder.SyncPath.Append(sourceSubDirectoryOriginalName), out TrackedFolder existingDestinationSubDirectory))
                {
                    // Deactivate the source folder, because the destination already contains this folder
                    TrackedFolder sourceSubDirectoryDeleted = syncDataCacheModifier.UpdateRecord(sourceSubDirectory.Set(
                        active: ActiveState.False,
                        cloudFolderId: null,
                        parentId: null));

                    trackedItemsToDelete.Add(sourceSubDirectoryDeleted);
                    
                    // Update the existing folder in the destination with the changes from the source
                    TrackedFolder existingDestinationSubDirectoryWithUpdate = syncDataCacheModifier.UpdateRecord(existingDestinationSubDirectory.Set(
                        syncDirState: SyncDirState.Synchronized,
                        cantChangeDirReason: null,
                        cloudFolderId: sourceSubDirectory.CloudFolderId,
                        creationTimeUtc: sourceSubDirectory.CreationTimeUtc,
                        lastWriteTimeUtc: sourceSubDirectory.LastWriteTimeUtc));

                    // Recurses with the retired source, whose Id still identifies its children,
                    // and with the updated destination record as the new parent.
                    MoveFolderContentRecursively(syncDataCacheModifier, syncPoint, sourceSubDirectoryDeleted, existingDestinationSubDirectoryWithUpdate, trackedItemsToDelete, trackedItemsToMove);
                }
                else
                {
                    // Only this record is rewritten here. The method does not visit its children,
                    // which still point to it through its Id.
                    TrackedFolder destinationSubDirectory = syncDataCacheModifier.UpdateRecord(sourceSubDirectory 
                        .Set(
                            syncPath: destinationTrackedFolder.SyncPath.Append(sourceSubDirectoryOriginalName),
                            parentId: destinationTrackedFolder.Id));

                    // We need to update the tracked item for each folder that needs to be moved, because the parent folder id needs to be changed AND that the sync filename has to be changed because the case is different
                    trackedItemsToMove.Add(destinationSubDirectory);
                }
            }
        }

        /// <summary>
        /// Unlike the re-pointing move, each source record is deactivated and a new active record
        /// is created at the mirrored path. The new record carries the source's cloud fields and a
        /// cloud-pending state, and it is added to the download list. Recursion is depth-first:
        /// each new folder becomes the parent for its source's content.
        /// </summary>
        private void MoveTrackedFolderMetadata(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint,
            ICollection<TrackedItem> trackedItemsToDelete, ICollection<TrackedItem> trackedItemsToDownload,
            TrackedFolder sourceTrackedFolder, TrackedFolder destinationParentFolder)
        {
            foreach (TrackedFile sourceFile in syncDataCacheModifier.GetFilesInFolder(sourceTrackedFolder.Id))
            {
                // Delete source file
                TrackedFile deletedTrackedFile = syncDataCacheModifier.UpdateRecord(sourceFile
                    .Set(
                        active: ActiveState.False).Set_CloudFields_VersionId_ToNull());

                trackedItemsToDelete.Add(deletedTrackedFile);

                SyncPath newSyncPath = destinationParentFolder.SyncPath.Append(sourceFile.SyncPath.OriginalName);

                // Create file at new location
                TrackedFile newTrackedFile = syncDataCacheModifier.CreateFileRecord(syncPoint, newSyncPath, SyncState.CheckIfUpdated, null, null, default(long?), ActiveState.True, sourceFile.CreationTimeUtc, null, null, sourceFile.CloudFileId, sourceFile.CloudVersionId, sourceFile.CloudLength, sourceFile.CloudHash, sourceFile.CloudLastWriteTimeUtc, default(DateTime?), sourceFile.CloudDateAddedUtc, null, null, null, default(long?), default(long?), default(long?), null, Favorite.None, ItemFileAttributes.None, serviceLocator.GetUtcNow(), default(DateTime?), default(DateTime?), default(DateTime?), default(Guid?), default(Guid?), default(Guid?), null);

                trackedItemsToDownload.Add(newTrackedFile);
            }

            foreach (TrackedFolder sourceSubDirectory in syncDataCacheModifier.GetSubDirectoriesInFolder(sourceTrackedFolder.Id))
            {
                // Delete folder
                TrackedFolder deletedSubDirectoryTracked = syncDataCacheModifier.UpdateRecord(sourceSubDirectory.Set(cloudFolderId: null, active: ActiveState.False, parentId: null));

                trackedItemsToDelete.Add(deletedSubDirectoryTracked);

                SyncPath newSyncPath = destinationParentFolder.SyncPath.Append(sourceSubDirectory.SyncPath.OriginalName);

                // Create folder at new location
                TrackedFolder newParentFolder = syncDataCacheModifier.CreateFolderRecord(syncPoint, newSyncPath, sourceSubDirectory.CloudFolderId, ActiveState.True, SyncDirState.AddedInCloud, cantChangeDirReason: null, metaDataRecoveryReason: null, creationTimeUtc: serviceLocator.GetUtcNow(), lastWriteTimeUtc: null, attributes: ItemFileAttributes.None);

                trackedItemsToDownload.Add(newParentFolder);

                // Move all content within the folder
                MoveTrackedFolderMetadata(syncDataCacheModifier, syncPoint,
                    trackedItemsToDelete, trackedItemsToDownload,
                    sourceSubDirectory, newParentFolder);
            }
        }
    }
}
