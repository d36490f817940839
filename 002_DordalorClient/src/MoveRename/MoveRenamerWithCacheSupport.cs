/*
 * Extends the move and rename logic so that copies in the drive cache on disk follow changes to
 * tracked records. The overrides that replace, recreate, delete or restore records do not touch
 * the disk at once. Instead they queue delete or move actions in preCommitActions. MoveFile and
 * MoveFolder start a fresh queue and call the base method. The outermost call then runs the queue,
 * while a nested call hands its actions on to the caller's queue. UpdateLocalFile also merges a
 * local move with a pending cloud move that left the same destination.
 */
using System.Collections.Generic;
using System.Linq;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MoveRename
{
	public class MoveRenamerWithCacheSupport : MoveRenamer
	{
		/// <summary>
		/// Queue of cache disk operations. It is null outside MoveFile and MoveFolder, so the
		/// private helpers below only work while one of those calls has set it up.
		/// </summary>
		protected List<System.Action> preCommitActions;

		private void RemoveFileOnDiskBeforeCommit(TrackedFile trackedFile)
		{
			var pathInCache = serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
			var fileInCache = serviceLocator.IO.FileSystemAdapter.GetFile(pathInCache);
			if (fileInCache.Exists)
			{
				preCommitActions.Add(() => fileInCache.Delete());
			}
			
		}

		private void RemoveFolderOnDiskBeforeCommit(TrackedFolder trackedFolder)
		{
			var pathInCache = serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFolder);
			var folderInCache = serviceLocator.IO.FileSystemAdapter.GetDirectory(pathInCache);
			if (folderInCache.Exists)
			{
				// Existence is checked again when the action runs, because the folder may no
				// longer exist by the time the queued actions execute.
				preCommitActions.Add(() =>
				{
					if (folderInCache.Exists)
						folderInCache.Delete();
				});
			}
		}

		private void MoveFileOnDiskBeforeCommit(TrackedFile oldTrackedFile, TrackedFile newTrackedFile)
		{
			var oldPathInCache = serviceLocator.Drive.DriveCacheManager.GetPathInCache(oldTrackedFile);
			var oldFileInCache = serviceLocator.IO.FileSystemAdapter.GetFile(oldPathInCache);
			if (oldFileInCache.Exists)
			{
				// The destination path is computed now and captured, so the queued move uses the
				// path of the new record as it is at queue time.
				var newPathInCache = serviceLocator.Drive.DriveCacheManager.GetPathInCache(newTrackedFile);
				preCommitActions.Add(() => oldFileInCache.MoveWithReplace(newPathInCache));
			}
			else
			{
				// Nothing is cached at the old path, so any cached copy already at the new path is
				// removed and no other content stays under the new name.
				RemoveFileOnDiskBeforeCommit(newTrackedFile);
			}
		}

		protected override TrackedFile ReplaceByUpdatingNewFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile oldTrackedFile, TrackedFile newTrackedFile,
		                                                        CanMoveResult canMoveResult)
		{
			MoveFileOnDiskBeforeCommit(oldTrackedFile, newTrackedFile);
			return base.ReplaceByUpdatingNewFile(syncDataCacheModifier, syncPoint, oldTrackedFile, newTrackedFile, canMoveResult);
		}

		protected override TrackedFile PrepareReplacedFileForRestore(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile replacedFile)
		{
			RemoveFileOnDiskBeforeCommit(replacedFile);
			return base.PrepareReplacedFileForRestore(syncDataCacheModifier, replacedFile);
		}

		protected override void DeleteFileRecord(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile)
		{
			// A null file skips both the cache cleanup and the base record deletion.
			if (trackedFile != null)
			{
				RemoveFileOnDiskBeforeCommit(trackedFile);
				base.DeleteFileRecord(syncDataCacheModifier, syncPoint, trackedFile);	
			}
		}

		protected override void DeleteFolderRecord(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
		{
			RemoveFolderOnDiskBeforeCommit(trackedFolder);
			base.DeleteFolderRecord(syncDataCacheModifier, syncPoint, trackedFolder);
		}

		protected override void DeleteFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, CantChangeDirReason? cantChangeDirReason = null)
		{
			RemoveFolderOnDiskBeforeCommit(trackedFolder);
			base.DeleteFolder(syncDataCacheModifier, syncPoint, trackedFolder, cantChangeDirReason);
		}


		protected internal override TrackedFile UpdateLocalFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFileToMove, SyncPath newSyncPath,
		                                                        TrackedFolder newParentTrackedFolder, bool newExcluded)
		{
			// Looks for a record in any Moved state whose old parent and old name equal the
			// destination, meaning a cloud move vacated this spot. Only the first match is used.
			var cloudTrackedFile = syncDataCacheModifier.GetFilesBySyncState(SyncState.Moved, SyncState.Moved_CheckIfChanged, SyncState.Moved_Updated, SyncState.Moved_Updated_NeedsHash, SyncState.Moved_VisibleInSyncDrive).FirstOrDefault(tf => tf.OldParentId == newParentTrackedFolder.Id && newSyncPath.NameEquals(tf.OldName));
			if (cloudTrackedFile != null)
			{
				SyncState newSyncState;
				IChannel<TrackedFile> notifyChannel;
				Sha256Hash? newHash;
				// A rehash is forced when the local state needs a hash, or when it is CantUpload
				// with no hash. In that case the hash is taken from the cloud record until the
				// file is hashed again.
				var forceRehash = trackedFileToMove.SyncState.IsHashNeeded() || (trackedFileToMove.SyncState == SyncState.CantUpload && trackedFileToMove.Hash == null);
				if (forceRehash)
				{
					newSyncState = SyncState.Updated_Rehash;
					notifyChannel = serviceLocator.IO.FileCreatedOrModified;
					newHash = cloudTrackedFile.Hash;
				}
				else if (cloudTrackedFile.Hash == trackedFileToMove.Hash)
				{
					newSyncState = SyncState.Synchronized;
					notifyChannel = null;
					newHash = trackedFileToMove.Hash;
				}
				else
				{
					newSyncState = SyncState.Updated;
					notifyChannel = serviceLocator.IO.FileReadyForUpload;
					newHash = trackedFileToMove.Hash;
				}

				log.Info($"Merging move changes from {trackedFileToMove.SyncPath} to {newSyncPath}, will merge with cloud change in {cloudTrackedFile.SyncPath}, new sync state: {newSyncState}");

				// The moving local file takes over the cloud identity: file and version ids, cloud
				// length, hash, dates, favorite and lock.
				trackedFileToMove = trackedFileToMove.Set(parentId: newParentTrackedFolder.Id, syncPath: newSyncPath, cloudFileId: cloudTrackedFile.CloudFileId,
				                                          versionId: cloudTrackedFile.VersionId, cloudVersionId: cloudTrackedFile.CloudVersionId, cloudLength: cloudTrackedFile.CloudLength, hash: newHash, cloudHash: cloudTrackedFile.CloudHash,
				                                          cloudLastWriteTimeUtc: cloudTrackedFile.CloudLastWriteTimeUtc,
				                                          dateAddedUtc: cloudTrackedFile.DateAddedUtc, cloudDateAddedUtc: cloudTrackedFile.CloudDateAddedUtc,
				                                          syncState: newSyncState, favorite: cloudTrackedFile.Favorite).SetLock(cloudTrackedFile.Lock);

				// The cloud record keeps its current path but loses its cloud fields and old
				// location, so it becomes a new local addition. It needs a hash first if it has
				// none.
				cloudTrackedFile = cloudTrackedFile.Set(cloudFileId: null, versionId: null, cloudVersionId: null, cloudLength: null, cloudHash: null,
				                                        cloudLastWriteTimeUtc: null, dateAddedUtc: null, cloudDateAddedUtc: null,
				                                        syncState: cloudTrackedFile.Hash == null ? SyncState.Added_NeedsHash : SyncState.Added, oldName: null, oldParentId: null);

				cloudTrackedFile = syncDataCacheModifier.UpdateRecord(cloudTrackedFile);
				trackedFileToMove = syncDataCacheModifier.UpdateRecord(trackedFileToMove);
				if (notifyChannel != null)
					syncDataCacheModifier.PublishAfterCommit(notifyChannel, trackedFileToMove);
				// The converted record goes to hashing if it has no hash, otherwise straight to
				// upload.
				syncDataCacheModifier.PublishAfterCommit(cloudTrackedFile.Hash == null ? serviceLocator.IO.FileCreatedOrModified : serviceLocator.IO.FileReadyForUpload, cloudTrackedFile);

				return trackedFileToMove;
			}
			return base.UpdateLocalFile(syncDataCacheModifier, syncPoint, trackedFileToMove, newSyncPath, newParentTrackedFolder, newExcluded);
		}

		protected override TrackedFile RecreateFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile, SyncPath newSyncPath,
		                                            TrackedFolder newParentTrackedFolder, CanMoveResult canMoveResult)
		{
			// The base method runs first because the cache path of the recreated record is needed
			// for the queued move.
			var newTrackedFile = base.RecreateFile(syncDataCacheModifier, syncPoint, trackedFile, newSyncPath, newParentTrackedFolder, canMoveResult);
			MoveFileOnDiskBeforeCommit(trackedFile, newTrackedFile);
			return newTrackedFile;
		}

		/// <summary>
		/// Saves the caller's queue, which is null at the outermost call, and gives this call an
		/// empty queue.
		/// </summary>
		protected void InitializePreCommitActions(out IEnumerable<System.Action> previousActions)
		{
			previousActions = preCommitActions;
			preCommitActions = new List<System.Action>();
		}

		protected void UpdateOrExecutePreCommitActions(IEnumerable<System.Action> previousActions)
		{
			// A null previous queue marks the outermost call, so its actions run now in queued
			// order and the queue is reset to null. Otherwise they are appended after the caller's
			// actions and run when the caller finishes.
			if (previousActions == null)
			{
				foreach (var operation in preCommitActions)
					operation();
				preCommitActions = null;
			}
			else
			{
				preCommitActions = previousActions.Concat(preCommitActions).ToList();
			}
		}

		public override TrackedFile MoveFile(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile, SyncPath newSyncPath)
		{
			// The queue must be set up before the base move, because the overrides it calls add to
			// it.
			InitializePreCommitActions(out var previousActions);
			try
			{
				var result = base.MoveFile(syncDataCacheModifier, trackedFile, newSyncPath);
				UpdateOrExecutePreCommitActions(previousActions);
				return result;
			}
			catch
			{
				// On failure the queued disk actions are dropped without running, and the
				// exception is rethrown.
				preCommitActions = null;
				throw;
			}
		}

		public override TrackedFolder MoveFolder(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder, SyncPath newSyncPath)
		{
			// The same queue handling as MoveFile applies to folder moves, including nesting
			// inside another move.
			InitializePreCommitActions(out var previousActions);
			try
			{
				var result = base.MoveFolder(syncDataCacheModifier, trackedFolder, newSyncPath);
				UpdateOrExecutePreCommitActions(previousActions);
				return result;
			}
			catch
			{
				preCommitActions = null;
				throw;
			}
		}
	}
}
