using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using FileLock = Dordalor.Client.Cache.FileLock;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.CloudEvents
{
    /// <summary>
    /// Applies the news feed's file and folder events to the cache in the states the rest of the
    /// engine acts on: new cloud folders AddedInCloud and new or changed cloud files with a cloud
    /// version to fetch (both handed to the downloader), moves of items on disk as their cloud
    /// parent and name (handed to the move follower), and deletes as inactive items whose local
    /// copy the hasher checks before it is removed. Items only in the cloud are moved or dropped in
    /// the cache at once. Lock events set or clear a tracked file's lock. Events under a folder
    /// the cache does not track are skipped.
    /// </summary>
    public class CloudEventProcessor : ICloudEventProcessor, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CloudEventProcessor));

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Events are applied in feed order. Every record changed here is also stored in
        /// updatedTrackedFiles or updatedTrackedFolders under its path, so a later event on the
        /// same path overwrites the earlier entry. The download and move messages are sent once for
        /// the whole batch, after commit.
        /// </summary>
        public void ProcessEvents(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, IEnumerable<Event> cloudEventList,
            Dictionary<SyncPath, TrackedFile> updatedTrackedFiles, Dictionary<SyncPath, TrackedFolder> updatedTrackedFolders)
        {
            var batch = new Batch { Modifier = syncDataCacheModifier, SyncPoint = syncPoint, Files = updatedTrackedFiles, Folders = updatedTrackedFolders };
            foreach (var cloudEvent in cloudEventList)
            {
                EventType eventType;
                // Events with a type name the enum does not know, and events that carry neither a
                // file nor a folder, are skipped.
                if (!Enum.TryParse(cloudEvent.Type, out eventType) || (cloudEvent.File == null && cloudEvent.Folder == null))
                {
                    continue;
                }
                switch (eventType)
                {
                    case EventType.FileCreated:
                    case EventType.FileUpdated:
                    case EventType.FileRestored:
                    case EventType.FileRecreated:
                    case EventType.FileBranched:
                    case EventType.FileCreatedByMove:
                    case EventType.FileCreatedByMoveAndRename:
                        this.AddOrUpdateFile(batch, cloudEvent.File);
                        break;
                    case EventType.FileMoved:
                    case EventType.FileRenamed:
                    case EventType.FileMovedAndRenamed:
                        this.MoveFile(batch, cloudEvent.File);
                        break;
                    case EventType.FileDeleted:
                    case EventType.FileDeletedPurged:
                    case EventType.FileDeletedByMove:
                    case EventType.FileDeletedByMoveAndRename:
                        TrackedFile trackedFile;
                        // A delete for a file the cache does not know by cloud id does nothing.
                        if (syncDataCacheModifier.TryGetByCloudId(syncPoint.Id, cloudEvent.File.FileId, out trackedFile))
                        {
                            this.DeleteFile(batch, trackedFile);
                        }
                        break;
                    case EventType.DirCreated:
                    case EventType.DirRestored:
                    case EventType.DirRecreated:
                    case EventType.DirCreatedByMove:
                    case EventType.DirCreatedByMoveAndRename:
                        this.AddFolder(batch, cloudEvent.Folder);
                        break;
                    case EventType.DirMoved:
                    case EventType.DirRenamed:
                    case EventType.DirMovedAndRenamed:
                        this.MoveFolder(batch, cloudEvent.Folder);
                        break;
                    case EventType.DirDeleted:
                    case EventType.DirPurged:
                    case EventType.DirDeletedByMove:
                    case EventType.DirDeletedByMoveAndRename:
                        TrackedFolder trackedFolder;
                        // A folder without a parent is never deleted from here.
                        if (syncDataCacheModifier.TryGetByCloudId(syncPoint.Id, cloudEvent.Folder.FolderId, out trackedFolder) && trackedFolder.ParentId.HasValue)
                        {
                            this.DeleteFolder(batch, trackedFolder);
                        }
                        break;
                    case EventType.FileLockAdded:
                    case EventType.FileLockUpdated:
                    case EventType.FileLockRemoved:
                        if (syncDataCacheModifier.TryGetByCloudId(syncPoint.Id, cloudEvent.File.FileId, out trackedFile))
                        {
                            // FileLockRemoved always clears the lock, and so does an event that
                            // carries no lock. Any other lock event replaces the lock with the one
                            // it carries.
                            this.SetLock(batch, trackedFile, eventType == EventType.FileLockRemoved || cloudEvent.File.Lock == null ? null : new FileLock(cloudEvent.File.Lock));
                        }
                        break;
                }
            }

            // Only sent when the batch has something to download, and only once the cache change
            // is committed.
            if (batch.NewFolders.Count + batch.UpdatedFiles.Count + batch.AddedFiles.Count > 0)
            {
                syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.Download.DownloadsAvailable,
                    new DownloadsAvailableMessage(batch.NewFolders, batch.UpdatedFiles, batch.AddedFiles));
            }
            if (batch.Moved.Count > 0)
            {
                syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.MoveRename.MovesAvailable, new TrackedFoldersAndFiles(batch.Moved));
            }
        }

        private class Batch
        {
            public ISyncDataCacheModifier Modifier;
            public SyncPoint SyncPoint;
            public Dictionary<SyncPath, TrackedFile> Files;
            public Dictionary<SyncPath, TrackedFolder> Folders;
            public readonly List<TrackedFolder> NewFolders = new List<TrackedFolder>();
            public readonly List<TrackedFile> UpdatedFiles = new List<TrackedFile>();
            public readonly List<TrackedFile> AddedFiles = new List<TrackedFile>();
            public readonly List<TrackedItem> Moved = new List<TrackedItem>();

            public TrackedFile Changed(TrackedFile trackedFile)
            {
                // Stores the item under its path, so the last change to a path wins. It returns
                // the item so calls can be chained.
                return this.Files[trackedFile.SyncPath] = trackedFile;
            }

            public TrackedFolder Changed(TrackedFolder trackedFolder)
            {
                return this.Folders[trackedFolder.SyncPath] = trackedFolder;
            }

            /// <summary>
            /// The tracked folder at the path, or null (logged) when the cache does not track it.
            /// </summary>
            public TrackedFolder Folder(SyncPath syncPath)
            {
                TrackedFolder trackedFolder;
                if (this.Modifier.TryGetDirectory(this.SyncPoint.Id, syncPath, out trackedFolder))
                {
                    return trackedFolder;
                }
                log.DebugFormat("Cloud event under {0} skipped: the folder is not tracked", syncPath);
                return null;
            }
        }

        private static DateTime? Utc(string value)
        {
            // Null or empty gives null. A time with no zone is read as UTC, and a time with an
            // offset is converted to UTC. Text that cannot be parsed makes DateTime.Parse throw.
            return string.IsNullOrEmpty(value)
                ? (DateTime?)null
                : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// A file's virtual path names its folder; a folder's names the folder itself.
        /// </summary>
        private SyncPath PathOf(Batch batch, string virtualPath)
        {
            return SyncPath.FromVirtualPath(batch.SyncPoint.SyncPath, virtualPath ?? string.Empty);
        }

        private void AddOrUpdateFile(Batch batch, Rest.File file)
        {
            // The file's virtual path is its parent folder's path, so an event under an untracked
            // folder is dropped here.
            var parent = batch.Folder(this.PathOf(batch, file.VirtualPath));
            if (parent == null)
            {
                return;
            }
            var syncPath = parent.SyncPath.Append(file.Filename);
            TrackedFile trackedFile;
            // The file is looked up by cloud id first and then by path. A record already at the
            // path is updated rather than duplicated.
            if (!batch.Modifier.TryGetByCloudId(batch.SyncPoint.Id, file.FileId, out trackedFile)
                && !batch.Modifier.TryGetFile(batch.SyncPoint.Id, syncPath, out trackedFile))
            {
                // If the cloud sends no creation time, the current time is used.
                trackedFile = batch.Modifier.CreateFileRecord(batch.SyncPoint, syncPath, SyncState.AddedInCloud, null, null, null, ActiveState.True,
                    Utc(file.CreationTimeUtc) ?? this.serviceLocator.GetUtcNow(), null, null, file.FileId, file.LatestVersionId, file.Length,
                    Sha256Hash.FromStringToNullable(file.Hash), Utc(file.LastWriteTimeUtc), null, Utc(file.DateAddedUtc));
                batch.AddedFiles.Add(batch.Changed(trackedFile));
                return;
            }
            // Its own upload coming back changes nothing.
            if (trackedFile.IsActive && trackedFile.CloudFileId == file.FileId && trackedFile.CloudVersionId == file.LatestVersionId)
            {
                return;
            }
            // This reactivates the record and gives it the cloud version. The downloader then
            // fetches that version from UpdatedFiles.
            trackedFile = batch.Modifier.UpdateRecord(trackedFile.Set(active: ActiveState.True, cloudFileId: file.FileId, cloudVersionId: file.LatestVersionId,
                cloudLength: file.Length, cloudHash: Sha256Hash.FromStringToNullable(file.Hash), cloudLastWriteTimeUtc: Utc(file.LastWriteTimeUtc),
                cloudDateAddedUtc: Utc(file.DateAddedUtc)));
            batch.UpdatedFiles.Add(batch.Changed(trackedFile));
        }

        private void MoveFile(Batch batch, Rest.File file)
        {
            TrackedFile trackedFile;
            if (!batch.Modifier.TryGetByCloudId(batch.SyncPoint.Id, file.FileId, out trackedFile))
            {
                // Moved in from a place this cache does not track: it is new here.
                this.AddOrUpdateFile(batch, file);
                return;
            }
            var parent = batch.Folder(this.PathOf(batch, file.VirtualPath));
            // If the file is already at this path, or the target folder is untracked, nothing
            // changes.
            if (parent == null || parent.SyncPath.Append(file.Filename) == trackedFile.SyncPath)
            {
                return;
            }
            // Nothing is on disk, so the record's path and parent can change at once.
            if (trackedFile.SyncState.IsOnlyInCloud())
            {
                batch.Changed(batch.Modifier.UpdateRecord(trackedFile.SetSyncPath(parent.SyncPath.Append(file.Filename), parent.Id)));
                return;
            }
            // The file is on disk, so its path stays as it is. Only the cloud target is recorded,
            // and the move follower acts on it.
            trackedFile = batch.Modifier.UpdateRecord(trackedFile.Set(cloudMovedParentId: parent.Id, cloudMovedName: file.Filename));
            batch.Moved.Add(batch.Changed(trackedFile));
        }

        /// <summary>
        /// A file only in the cloud is dropped. A synchronized copy on disk is made inactive and
        /// rechecked: the hasher removes it when unchanged and uploads it anew when changed. A file
        /// with local changes on the way up is left to them.
        /// </summary>
        private void DeleteFile(Batch batch, TrackedFile trackedFile)
        {
            // CanNotDownload is dropped too, since nothing came down to disk. States other than
            // these and Synchronized are left unchanged.
            if (trackedFile.SyncState.IsOnlyInCloud() || trackedFile.SyncState == SyncState.CanNotDownload)
            {
                batch.Modifier.DeleteFileRecord(batch.SyncPoint, trackedFile.SyncPath);
            }
            else if (trackedFile.SyncState == SyncState.Synchronized)
            {
                trackedFile = batch.Changed(batch.Modifier.UpdateRecord(trackedFile.Set(active: ActiveState.False, syncState: SyncState.CheckIfUpdated)));
                batch.Modifier.PublishAfterCommit(this.serviceLocator.IO.FileCreatedOrModified, trackedFile);
            }
        }

        /// <summary>
        /// The lock as the cloud now holds it, announced once the change is committed. The
        /// client's own lock coming back changes nothing.
        /// </summary>
        private void SetLock(Batch batch, TrackedFile trackedFile, FileLock fileLock)
        {
            var oldLock = trackedFile.Lock;
            if (fileLock == oldLock)
            {
                return;
            }
            trackedFile = batch.Changed(batch.Modifier.UpdateRecord(trackedFile.SetLock(fileLock)));
            if (fileLock == null)
            {
                batch.Modifier.PublishAfterCommit(this.serviceLocator.Sync.FileUnlocked, new FileUnlockedMessage(trackedFile, oldLock));
            }
            else
            {
                // FileLocked is sent when there was no lock before. FileLockUpdated is sent when
                // an existing lock is replaced.
                batch.Modifier.PublishAfterCommit(oldLock == null ? this.serviceLocator.Sync.FileLocked : this.serviceLocator.Sync.FileLockUpdated, trackedFile);
            }
        }

        private void AddFolder(Batch batch, Rest.Folder folder)
        {
            // Unlike a file's virtual path, a folder's virtual path is the folder's own path.
            var syncPath = this.PathOf(batch, folder.VirtualPath);
            TrackedFolder trackedFolder;
            if (batch.Modifier.TryGetByCloudId(batch.SyncPoint.Id, folder.FolderId, out trackedFolder)
                || batch.Modifier.TryGetDirectory(batch.SyncPoint.Id, syncPath, out trackedFolder))
            {
                // A known folder is only reactivated or given the new cloud id. Its state stays as
                // it is.
                if (!trackedFolder.IsActive || trackedFolder.CloudFolderId != folder.FolderId)
                {
                    batch.Changed(batch.Modifier.UpdateRecord(trackedFolder.Set(active: ActiveState.True, cloudFolderId: folder.FolderId)));
                }
                return;
            }
            // A record is created only under a tracked parent. A path with no parent is never
            // created here.
            if (syncPath.ParentSyncPath != null && batch.Folder(syncPath.ParentSyncPath) != null)
            {
                trackedFolder = batch.Modifier.CreateFolderRecord(batch.SyncPoint, syncPath, folder.FolderId, ActiveState.True, SyncDirState.AddedInCloud,
                    null, null, this.serviceLocator.GetUtcNow());
                batch.NewFolders.Add(batch.Changed(trackedFolder));
            }
        }

        private void MoveFolder(Batch batch, Rest.Folder folder)
        {
            TrackedFolder trackedFolder;
            if (!batch.Modifier.TryGetByCloudId(batch.SyncPoint.Id, folder.FolderId, out trackedFolder))
            {
                this.AddFolder(batch, folder);
                return;
            }
            var syncPath = this.PathOf(batch, folder.VirtualPath);
            // Nothing is done if the path is unchanged, if the path has no parent, or if the new
            // parent is untracked.
            var parent = syncPath == trackedFolder.SyncPath || syncPath.ParentSyncPath == null ? null : batch.Folder(syncPath.ParentSyncPath);
            if (parent == null)
            {
                return;
            }
            // A folder still AddedInCloud exists only in the cache, so it is moved there directly.
            if (trackedFolder.SyncDirState == SyncDirState.AddedInCloud)
            {
                batch.Changed(batch.Modifier.MoveTrackedFolder(trackedFolder, parent, syncPath.OriginalName));
                return;
            }
            trackedFolder = batch.Modifier.UpdateRecord(trackedFolder.Set(cloudMovedParentId: parent.Id, cloudMovedName: syncPath.OriginalName));
            batch.Moved.Add(batch.Changed(trackedFolder));
        }

        /// <summary>
        /// The contents go first. A folder never made on disk is dropped with what is left in it;
        /// one on disk is made inactive and handed to the deletes.
        /// </summary>
        private void DeleteFolder(Batch batch, TrackedFolder trackedFolder)
        {
            // ToArray takes the list before any record is deleted, so the loop does not read a
            // collection it is changing.
            foreach (var trackedFile in batch.Modifier.GetFilesInFolder(trackedFolder.Id).ToArray())
            {
                this.DeleteFile(batch, trackedFile);
            }
            foreach (var subFolder in batch.Modifier.GetSubDirectoriesInFolder(trackedFolder.Id).ToArray())
            {
                this.DeleteFolder(batch, subFolder);
            }
            // The files and subfolders were handled first, so only what they left behind is
            // dropped with this record.
            if (trackedFolder.SyncDirState == SyncDirState.AddedInCloud)
            {
                batch.Modifier.DeleteFolderRecord(batch.SyncPoint, trackedFolder.SyncPath);
                return;
            }
            trackedFolder = batch.Changed(batch.Modifier.UpdateRecord(trackedFolder.SetActive(ActiveState.False)));
            batch.Modifier.PublishAfterCommit(this.serviceLocator.Delete.DeletesAvailable, new TrackedFoldersAndFiles(trackedFolder));
        }
    }
}
