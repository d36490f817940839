namespace Dordalor.Client.MoveRename {
	using System;
	using System.Linq;
	using log4net;
	using Dordalor.Client.Cache;
	using Dordalor.Client.IO;
	using Dordalor.Client.Rest;
	using Dordalor.Client.Sync;
	using SyncPoint = Dordalor.Client.Sync.SyncPoint;

	/// <summary>
	/// Resolves a move or rename of a tracked file onto a path that a local item already occupies;
	/// the result and updateTrackedItem tell the caller which record now stands for the destination.
	/// </summary>
	internal class LocalConflictingFileOverwriteHandler : ILocalConflictingItemOverwriteHandler<TrackedFile> {
		private readonly ServiceLocator serviceLocator;
		public LocalConflictingFileOverwriteHandler(ServiceLocator serviceLocator) {
			this.serviceLocator = serviceLocator;
		}
		public TrackedFile HandleOverwriteLocalConflictingItem(
			ISyncDataCacheModifier syncDataCacheModifier,
			SyncPoint syncPoint, TrackedFile trackedFile, TrackedFolder newParentTrackedFolder, SyncPath destinationSyncPath, IFileSystemItemAdapter destinationItem, out Boolean updateTrackedItem) {
			// Checked first because its type decides every branch below.
			if (destinationItem == null) {
				throw new ArgumentNullException(nameof(destinationItem));
			}
			var destinationItemIsFile = destinationItem is IFileAdapter;
			var destinationItemType = destinationItemIsFile ? "file" : "folder";
			// This runs before the read-only check, so an already-moved file is never deactivated
			// or queued for deletion, even in a read-only sync point.
			if (trackedFile.SyncState.IsMoved()) {
				//special case: we assume if a move already occurred, then the conflicting item is the one that moved
				log.Warn(
					$"Attempted to overwite a move-renamed {trackedFile} with the SyncState of {trackedFile.SyncState}. " +
					$"Assuming the {destinationItemType} at {destinationSyncPath} that the user is trying to move the file onto is the result of the prior move operation and cancel the move."
				);
				updateTrackedItem = false;
				//don't do any additional move logic, simply bail out
				return trackedFile;
			}

			if (syncPoint.EffectivePermission == SharingPermission.ReadOnly) {
				//special case handling from local changes.
				//if we're dealing with a read-only / fake syncpoint, then our local changes are being ignored, and the sync dir will be brought back down to match the cache contents, which in this case have yet to be updated.
				//we deactivate the tracked file so that it no longer blocks, and then just create a new cache record
				log.Warn($"Attempted to overwrite {trackedFile} with an item of the same path in the destination folder {newParentTrackedFolder} in a read-only sync point, which is not going to be synced to the cloud. It'll just have the item deleted, and then synced back down locally.");
				updateTrackedItem = true;
				// The cloud version id is cleared along with deactivation, so the inactive record
				// no longer claims a cloud version.
				var deletedLocalFile = syncDataCacheModifier.UpdateRecord(trackedFile
					.Set(active: ActiveState.False)
					.Set_CloudFields_VersionId_ToNull()
					);
				// Queued only after commit so the delete step never sees a deactivation that was
				// rolled back.
				syncDataCacheModifier.PublishAfterCommit(
					serviceLocator.Delete.DeletesAvailable,
					new TrackedFoldersAndFiles(new TrackedItem[] { deletedLocalFile }));

				// A record already at the destination is reused and given the moved file's cloud
				// fields, so a second record is never created for the same path.
				if (syncDataCacheModifier.TryGetFile(syncPoint.Id, destinationSyncPath, out var trackedFileAtDestinationPath)) {
					return syncDataCacheModifier.UpdateRecord(trackedFileAtDestinationPath
								.Set(
									cloudFileId: trackedFile.CloudFileId,
									cloudVersionId: trackedFile.CloudVersionId,
									cloudLength: trackedFile.CloudLength,
									cloudHash: trackedFile.CloudHash,
									cloudLastWriteTimeUtc: trackedFile.CloudLastWriteTimeUtc,
									cloudDateAddedUtc: trackedFile.CloudDateAddedUtc)
							);
				}

				// Marked CantChange with the read-only reason; the cloud fields come from the
				// moved file so the cache content is what comes back down locally.
				return syncDataCacheModifier.CreateFileRecord(
							syncPoint,
							destinationSyncPath,
							SyncState.CantUpload,
							default,
							default,
							default,
							ActiveState.True,
							serviceLocator.GetUtcNow(),
							default,
							default,
							trackedFile.CloudFileId,
							trackedFile.CloudVersionId,
							trackedFile.CloudLength,
							trackedFile.CloudHash,
							trackedFile.CloudLastWriteTimeUtc,
							default,
							trackedFile.CloudDateAddedUtc,
							null,
							CantChangeReason.UserModifiedInReadOnlySyncPoint,
							null,
							default,
							default,
							default,
							null,
							Favorite.None,
							ItemFileAttributes.None,
							serviceLocator.GetUtcNow(),
							default,
							default,
							default,
							default,
							default,
							default,
							null);
			}

			// Only an active tracked folder counts; an inactive record or an untracked folder
			// falls through and leaves the file unchanged.
			if (!destinationItemIsFile && syncDataCacheModifier.TryGetDirectory(syncPoint.Id, destinationSyncPath, out var trackedFolder) && trackedFolder.IsActive) {
				log.Warn($"Attempted to overwrite {trackedFile} with an item of the same path in the destination folder {newParentTrackedFolder}, but that item is a folder.");
				updateTrackedItem = true;

				var deletedLocalFile = syncDataCacheModifier.UpdateRecord(trackedFile
					.Set(active: ActiveState.False)
					.Set_CloudFields_VersionId_ToNull()
					);
				syncDataCacheModifier.PublishAfterCommit(
					serviceLocator.Delete.DeletesAvailable,
					new TrackedFoldersAndFiles(new TrackedItem[] { deletedLocalFile }));

				// A folder still pending upload would clash with the file downloading at the same
				// path, so it is blocked from syncing with the cloud.
				if (trackedFolder.SyncDirState.IsAny(SyncDirState.Added, SyncDirState.Moved, SyncDirState.Unscanned)) {
					trackedFolder = trackedFolder.Set(
						cantChangeDirReason: CantChangeDirReason.ConflictingFile,
						syncDirState: SyncDirState.CantSyncWithCloud);
					trackedFolder = syncDataCacheModifier.UpdateRecord(trackedFolder);
				}

				// Created as PendingDownloaded, so the cloud version is fetched to the destination
				// path.
				return syncDataCacheModifier.CreateFileRecord(
							syncPoint,
							destinationSyncPath,
							SyncState.AddedInCloud,
							default,
							default,
							default,
							ActiveState.True,
							serviceLocator.GetUtcNow(),
							default,
							default,
							trackedFile.CloudFileId,
							trackedFile.CloudVersionId,
							trackedFile.CloudLength,
							trackedFile.CloudHash,
							trackedFile.CloudLastWriteTimeUtc,
							default,
							trackedFile.CloudDateAddedUtc,
							null,
							default,
							null,
							default,
							default,
							default,
							null,
							Favorite.None,
							ItemFileAttributes.None,
							default,
							default,
							default,
							default,
							default,
							default,
							default,
							null);
			}

			// Reached when the destination is a file outside a read-only sync point, or a folder
			// with no active record.
			log.Warn($"Attempted to overwrite {trackedFile} with a {destinationItemType} at {destinationSyncPath}; leaving the tracked file unchanged.");

			updateTrackedItem = false;
			return trackedFile;
		}
		private static readonly ILog log = LogManager.GetLogger(typeof(LocalConflictingFileOverwriteHandler));
	}
}
