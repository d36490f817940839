/*
 * Converts a tracked cache file, with its sync point and folder, into a Rest.File for the server.
 * Content fields are filled only for files not marked deleted, and the local sync state is mapped
 * to a REST file status.
 */
using Dordalor.Client.Hash;

namespace Dordalor.Client.Cache
{
	public static class TrackedFileExtensions
	{
		public static Rest.File ToRest(this TrackedFile cachedFile, Sync.SyncPoint uploadSubmitSyncPoint, TrackedFolder cachedFolder, bool isFileDeleted = false)
		{
			// CloudFolderId must have a value or .Value throws; a missing CloudFileId or VersionId
			// becomes 0, and VersionId is narrowed to int.
			var restFile = new Rest.File
			{
				SyncpointId = uploadSubmitSyncPoint.Id.RegionalSyncpointId,
				Filename = cachedFile.SyncPath.OriginalName,
				VirtualPath = PathUtil.GetVirtualPath(uploadSubmitSyncPoint, cachedFile.SyncPath.ParentSyncPath),
				FolderId = cachedFolder.CloudFolderId.Value,
				FileId = cachedFile.CloudFileId ?? 0,
				ClientVersionId = (int)(cachedFile.VersionId ?? 0)
			};

			if (!isFileDeleted)
			{
				restFile.Hash = cachedFile.Hash.ToStringOrNull();
				restFile.Length = cachedFile.Length.Value;
				restFile.CreationTimeUtc = cachedFile.CreationTimeUtc.ToString("o");
				restFile.LastWriteTimeUtc = cachedFile.LastWriteTimeUtc.Value.ToString("o");
				restFile.SyncPriority = Rest.SyncPriority.Normal;
				// Added or Updated files report 0 as the latest version, while other states pass
				// their own VersionId.
				restFile.LatestVersionId = cachedFile.SyncState.IsAny(SyncState.Updated, SyncState.Added) ? 0 : cachedFile.VersionId ?? 0;
			}

			switch (cachedFile.SyncState)
			{
				case SyncState.Added:
					restFile.Status = Rest.FileStatus.Added;
					break;
				case SyncState.Updated:
				// Downloaded is reported to the server the same way as Updated.
				case SyncState.Downloaded:
					restFile.Status = Rest.FileStatus.Updated;
					break;
				case SyncState.ConfirmRemoved:
					restFile.Status = Rest.FileStatus.ConfirmedRemoved;
					break;
				case SyncState.Removed:
					restFile.Status = Rest.FileStatus.Removed;
					break;
				default:
					restFile.Status = Rest.FileStatus.None;
					break;
			}

			return restFile;
		}
	}
}
