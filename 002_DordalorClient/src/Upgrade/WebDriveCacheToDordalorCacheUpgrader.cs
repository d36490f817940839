/*
 * Imports records from an older drive cache database into the sync data cache and moves their
 * cached file contents into the new cache layout, once, when the upgrade tracker says it is
 * needed. Initialize defers the work until exclusions are ready and runs it on the IO fiber.
 * RunUpgradeIfNeeded imports every old record in one sync data modification and deletes the old
 * records only after that. It then repairs tracked items left blocked by the hidden attribute,
 * renames the old cache root folder aside, and marks the upgrade complete. All events are
 * published through PublishAfterCommit, so listeners see records only after they are stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Path = System.IO.Path;

namespace Dordalor.Client.Upgrade
{
    public class WebDriveCacheToDordalorCacheUpgrader : IInitializable
    {
        #region Fields

        /// <summary>
        /// A single separator character, for example "\" on Windows, which is how item file names
        /// in the old database denote the drive root.
        /// </summary>
        private static readonly string ROOT_FOLDER_PATH = Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Compared with the byte value of a file's CantChangeReason in
        /// CheckForHiddenTrackedItemsInCache; DIR_UNSUPPORTED_ATTRIBUTE plays the same part for
        /// CantChangeDirReason on folders.
        /// </summary>
        private const int FILE_UNSUPPORTED_ATTRIBUTE = 0x0A;
        private const int DIR_UNSUPPORTED_ATTRIBUTE = 0x07;

        private static readonly ILog log = LogManager.GetLogger(typeof(WebDriveCacheToDordalorCacheUpgrader));
        /// <summary>
        /// Called once per upgrade run; the manager it returns is disposed when the import step
        /// ends.
        /// </summary>
        private readonly Func<IWebDriveCacheManager> cacheManagerFactory;
        /// <summary>
        /// Set by Initialize; every other method depends on it, so Initialize must run first.
        /// </summary>
        private ServiceLocator serviceLocator;

        #endregion Fields

        #region Public interface

        public WebDriveCacheToDordalorCacheUpgrader(Func<IWebDriveCacheManager> cacheManagerFactory)
        {
            this.cacheManagerFactory = cacheManagerFactory;
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // SubscribeOnce makes the upgrade run at most once per Initialize, and only after
            // exclusions are ready, on the IO fiber rather than the caller's thread.
            this.serviceLocator.Exclude.ExclusionsReady.SubscribeOnce(
                serviceLocator.IO.Fiber.WithMessage("WebDrive cache upgrade"),
                _ => this.RunUpgradeIfNeeded());
        }

        #endregion Public interface

        #region Methods

        private void RunUpgradeIfNeeded()
        {
            // An exception before SetUpgradeComplete leaves the flag set, so the whole upgrade
            // runs again at the next start.
            if (!this.serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeFromWebDriveCache))
            {
                return;
            }

            WebDriveCacheToDordalorCacheUpgrader.log.Debug("Checking for cached WebDrive database which needs to be imported to Dordalor");

            // Stays null when the old database is missing, which makes the root folder move below
            // be skipped.
            string rootFolderPath = null;

            using (var cacheManager = this.cacheManagerFactory())
            {
                if (!cacheManager.DatabaseExists)
                {
                    WebDriveCacheToDordalorCacheUpgrader.log.Warn("Upgrade is needed but WebDrive database doesn't exist");
                }
                else
                {
                    // FIRST: Add all items from drive cache to sync data cache.
                    var trackedItems = cacheManager.FindAllItems();
                    // An empty database opens no sync data modification, but its root folder is
                    // still read and moved.
                    if (trackedItems.Count > 0)
                    {
                        // All items go into a single modification, so their records and the events
                        // queued for them are committed together.
                        this.serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                        {
                            foreach (var trackedItem in trackedItems)
                            {
                                this.AddItemToCache(syncDataCacheModifier, trackedItem);
                            }
                        });
                        // The items are removed from the WebDrive database only once the sync
                        // data holding them has been committed.
                        foreach (var trackedItem in trackedItems)
                        {
                            cacheManager.DeleteItem(trackedItem.Id);
                        }
                    }

                    // Read before the manager is disposed at the end of the using block.
                    rootFolderPath = cacheManager.RootFolderPath;
                }
            }

            // SECOND: Check if any hidden tracked items exist in cache
            // Windows can lose file attribute and in that case all additional details will be lost so this check is very important
            this.CheckForHiddenTrackedItemsInCache();

            // FINALLY: Move root folder path if needed.
            if (rootFolderPath != null)
            {
                this.MoveRootFolder(rootFolderPath);
            }

            // Reached only when every step above finished without throwing.
            this.serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.UpgradeFromWebDriveCache);
        }

        private void CheckForHiddenTrackedItemsInCache()
        {
            // A null reason turns into the enum default, which does not equal either constant, so
            // items with no reason are never picked. Files must also be in CantUpload; folders
            // must also carry the Hidden attribute.
            var hiddenTrackedFiles = this.serviceLocator.Cache.SyncDataCache.AllTrackedFiles
                .Where(trackedFile => (byte) (trackedFile.CantChangeReason ?? default(CantChangeReason)) == FILE_UNSUPPORTED_ATTRIBUTE)
                .Where(trackedFile => trackedFile.SyncState == SyncState.CantUpload).ToList();

            var hiddenTrackedFolders = this.serviceLocator.Cache.SyncDataCache.AllTrackedFolders
                .Where(trackedFolder => (byte) (trackedFolder.CantChangeDirReason ?? default(CantChangeDirReason)) == DIR_UNSUPPORTED_ATTRIBUTE)
                .Where(trackedFolder => trackedFolder.Attributes.HasFlag(ItemFileAttributes.Hidden)).ToList();

            // Skips opening an empty sync data modification when nothing matches.
            if (hiddenTrackedFolders.Any() || hiddenTrackedFiles.Any())
            {
                this.ModifyHiddenTrackedItems(hiddenTrackedFolders, hiddenTrackedFiles);
            }
        }

        /// <summary>
        /// Both inputs are lists built before this call, so the set of items to change is fixed
        /// before any record is updated.
        /// </summary>
        private void ModifyHiddenTrackedItems(IEnumerable<TrackedFolder> hiddenTrackedFolders, IEnumerable<TrackedFile> hiddenTrackedFiles)
        {
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
            {
                foreach (var hiddenTrackedFolder in hiddenTrackedFolders)
                {
                    // The folder is reset to Added with its blocking reason cleared, and its own
                    // timestamps are passed back unchanged.
                    var updatedItem = syncDataCacheModifier.UpdateRecord(hiddenTrackedFolder.Set(
                        cantChangeDirReason: null,
                        syncDirState: SyncDirState.Added,
                        creationTimeUtc: hiddenTrackedFolder.CreationTimeUtc,
                        lastWriteTimeUtc: hiddenTrackedFolder.LastWriteTimeUtc,
                        lastAccessTimeUtc: hiddenTrackedFolder.LastAccessTimeUtc));

                    WebDriveCacheToDordalorCacheUpgrader.log.Info($"Modified tracked folder, fixing added status: {hiddenTrackedFolder}");
                    // Queued, not sent: FolderCreated is published with the updated record only
                    // once the modification commits.
                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, updatedItem);
                }

                foreach (var hiddenTrackedFile in hiddenTrackedFiles)
                {
                    // Each matched file goes back to Added_NeedsHash with its reason cleared, and
                    // its length and timestamps are kept.
                    var updatedFile = syncDataCacheModifier.UpdateRecord(hiddenTrackedFile.Set(
                        length: hiddenTrackedFile.Length,
                        lastWriteTimeUtc: hiddenTrackedFile.LastWriteTimeUtc,
                        lastAccessTimeUtc: hiddenTrackedFile.LastAccessTimeUtc,
                        creationTimeUtc: hiddenTrackedFile.CreationTimeUtc,
                        syncState: SyncState.Added_NeedsHash,
                        cantChangeReason: null));

                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, updatedFile);
                }
            });
        }

        /// <summary>
        /// Skips the root itself and any file sitting directly in the root. For example, "\" and
        /// the file "\a.txt" (directory name "\") are dropped, the folder "\Docs" is kept, and so
        /// is the file "\Docs\a.txt" (directory name "\Docs").
        /// </summary>
        private void AddItemToCache(ISyncDataCacheModifier syncDataCacheModifier, WebDriveItem item)
        {
            var isFolder = item.Attributes.HasFlag(FileAttributes.Directory);
            if (item.FileName == ROOT_FOLDER_PATH || !isFolder && Path.GetDirectoryName(item.FileName) == ROOT_FOLDER_PATH)
            {
                return;
            }

            // Get file's sync point
            var pathOnDrive = this.serviceLocator.Drive.DriveHandler.SyncPath.AppendPath(item.FileName);
            var syncPoint = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(pathOnDrive);
            // Items outside every mapped sync point are dropped (GetSyncPointForPath returns only
            // mapped ones).
            if (syncPoint == null)
            {
                return;
            }

            if (isFolder)
            {
                this.AddOrUpdateFolderInCache(syncDataCacheModifier, item, pathOnDrive, syncPoint);
            }
            else
            {
                // The cache record is created or updated first, because the target path in the
                // Dordalor cache is derived from the tracked file.
                var trackedFile = this.AddOrUpdateFileInCache(syncDataCacheModifier, item, pathOnDrive, syncPoint);
                this.MoveFile(item, trackedFile, pathOnDrive);
            }
        }

        private void AddOrUpdateFolderInCache(ISyncDataCacheModifier syncDataCacheModifier, WebDriveItem item, SyncPath syncPath, SyncPoint syncPoint)
        {
            // Offline and ReadOnly are cleared before conversion, so neither flag is carried into
            // the folder record.
            var attributes = (item.Attributes & ~(FileAttributes.Offline | FileAttributes.ReadOnly)).AsItemFileAttributes();
            TrackedFolder trackedFolder;
            if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath, out trackedFolder))
            {
                WebDriveCacheToDordalorCacheUpgrader.log.Debug($"Tracked folder already exists, update it: {trackedFolder}");
                SyncDirState syncDirState;
                CantChangeDirReason? cantChangeDirReason;
                // A hidden, system or temporary folder that was never given a cloud id is reset to
                // Added with no blocking reason. Otherwise the existing state and reason are kept.
                if (item.Attributes.HasAny(FileAttributes.Hidden | FileAttributes.System | FileAttributes.Temporary) && !trackedFolder.CloudFolderId.HasValue)
                {
                    syncDirState = SyncDirState.Added;
                    cantChangeDirReason = null;
                }
                else
                {
                    syncDirState = trackedFolder.SyncDirState;
                    cantChangeDirReason = trackedFolder.CantChangeDirReason;
                }

                trackedFolder = syncDataCacheModifier.UpdateRecord(
                    trackedFolder.Set(
                        attributes: attributes,
                        cantChangeDirReason: cantChangeDirReason,
                        syncDirState: syncDirState,
                        creationTimeUtc: item.CreationTimeUtc,
                        lastWriteTimeUtc: item.LastWriteTimeUtc,
                        lastAccessTimeUtc: item.LastAccessTimeUtc));
            }
            else
            {
                // New folders always start as Added and active, with the old item's attributes and
                // timestamps. All other optional fields are left null.
                trackedFolder = syncDataCacheModifier.CreateFolderRecord(
                    syncPoint,
                    syncPath,
                    null,
                    ActiveState.True,
                    SyncDirState.Added,
                    null,
                    null,
                    item.CreationTimeUtc,
                    item.LastWriteTimeUtc,
                    null,
                    null,
                    null,
                    null,
                    attributes,
                    null,
                    item.LastAccessTimeUtc,
                    null);
            }

            // True for every newly created folder, for reset folders, and for existing folders
            // that were already Added. Only those get a FolderCreated event.
            if (trackedFolder.SyncDirState == SyncDirState.Added)
            {
                syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FolderCreated, trackedFolder);
            }
        }

        private TrackedFile AddOrUpdateFileInCache(ISyncDataCacheModifier syncDataCacheModifier, WebDriveItem item, SyncPath syncPath, SyncPoint syncPoint)
        {
            TrackedFile trackedFile;
            // Four cases pick the state for an existing record. A hidden, system or temporary file
            // with no cloud id gets Added_NeedsHash. An Added file with unchanged length keeps
            // Added and its hash. A file with no DownloadingHash gets CheckIfUpdated. A file being
            // downloaded keeps its state and reason.
            if (syncDataCacheModifier.TryGetFile(syncPoint.Id, syncPath, out trackedFile))
            {
                var syncState = SyncState.CheckIfUpdated;
                // Only the downloading case keeps the existing CantChangeReason; every other case
                // writes null.
                CantChangeReason? cantChangeReason = null;
                Sha256Hash? sha256HashToSet = null;
                if (item.Attributes.HasAny(FileAttributes.Hidden | FileAttributes.System | FileAttributes.Temporary) && !trackedFile.CloudFileId.HasValue)
                {
                    syncState = SyncState.Added_NeedsHash;
                    WebDriveCacheToDordalorCacheUpgrader.log.Debug($"Tracked file exists and should be checked for updates: {trackedFile} -> {syncState}");
                }
                else if (trackedFile.SyncState == SyncState.Added && trackedFile.Length == item.Length)
                {
                    // Keep the same state and set the hash
                    syncState = trackedFile.SyncState;
                    // The only case that passes a hash into Set.
                    sha256HashToSet = trackedFile.Hash;
                    WebDriveCacheToDordalorCacheUpgrader.log.Debug($"Tracked file is a new file that is possibly already uploaded: {trackedFile} -> {syncState}");
                }
                else if (trackedFile.DownloadingHash == null)
                {
                    syncState = SyncState.CheckIfUpdated;
                    WebDriveCacheToDordalorCacheUpgrader.log.Debug($"Tracked file exists and should be checked for updates: {trackedFile} -> {syncState}");
                }
                else
                {
                    syncState = trackedFile.SyncState;
                    cantChangeReason = trackedFile.CantChangeReason;
                    WebDriveCacheToDordalorCacheUpgrader.log.Debug($"Tracked file is being downloaded currently: {trackedFile} -> {syncState}");
                }

                trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.Set(
                    syncState: syncState,
                    length: item.Length,
                    hash: sha256HashToSet,
                    creationTimeUtc: item.CreationTimeUtc,
                    lastWriteTimeUtc: item.LastWriteTimeUtc,
                    lastAccessTimeUtc: item.LastAccessTimeUtc,
                    cantChangeReason: cantChangeReason,
                    attributes: item.Attributes.AsItemFileAttributes()));
            }
            else
            {
                WebDriveCacheToDordalorCacheUpgrader.log.Debug($"Tracked file doesn't exist, create an entry for it in sync db: {item.FileName}");
                // Files not yet tracked are created as Added_NeedsHash and active, with the old
                // item's length, timestamps and attributes, and Favorite.None. All other optional
                // fields are null.
                trackedFile = syncDataCacheModifier.CreateFileRecord(
                    syncPoint,
                    syncPath,
                    SyncState.Added_NeedsHash,
                    null,
                    null,
                    item.Length,
                    ActiveState.True,
                    item.CreationTimeUtc,
                    item.LastWriteTimeUtc,
                    item.LastAccessTimeUtc,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    Client.Cache.Favorite.None,
                    item.Attributes.AsItemFileAttributes(),
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null);
            }

            // Published for every file, whether it was created or updated, once the modification
            // commits.
            syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FileCreatedOrModified, trackedFile);
            return trackedFile;
        }

        private void MoveFile(WebDriveItem item, TrackedFile trackedFile, SyncPath pathOnDrive)
        {
            var pathInWebDriveCache = new SyncPath(item.PathInCache);
            // The destination is computed from the tracked file record, so the record must exist
            // before this call.
            var actualPathInDordalorCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
            // When the destination already exists, nothing is moved and the content stays at its
            // old cache path. The file record and its queued event are still kept.
            if (File.Exists(actualPathInDordalorCache.CalculateOriginalPath()))
            {
                log.Warn($"Another file already exists in the cache, cannot move {pathInWebDriveCache} to {pathOnDrive}. " +
                         "Probably two files on drive had the same name only in different case. Check the Dordalor Conflicted folder.");
                return; // nothing to do
            }

            // Runs inside the sync data modification but acts on the file system at once, so the
            // move is not undone if the modification later fails.
            this.serviceLocator.IO.FileSystemAdapter.GetFile(pathInWebDriveCache).Move(actualPathInDordalorCache);
            WebDriveCacheToDordalorCacheUpgrader.log.Info($"Moved file from WebDrive cache ({pathInWebDriveCache}) to Dordalor cache ({actualPathInDordalorCache}) for item on drive: {pathOnDrive}");
        }

        private void MoveRootFolder(string rootFolderPath)
        {
            var originalFolderPath = new SyncPath(rootFolderPath);
            // The tick count makes the name unique per run, for example "C:\Cache" becomes
            // "C:\Cache_DISPOSED_<ticks>".
            var newDisposedRootFolderPath = $"{rootFolderPath}_DISPOSED_{this.serviceLocator.GetUtcNow().Ticks}";
            var disposedFolderPath = new SyncPath(newDisposedRootFolderPath);
            var disposedFolder = this.serviceLocator.IO.FileSystemAdapter.GetDirectory(disposedFolderPath);
            // Clears a folder already at that path so the directory move that follows has a free
            // target.
            if (disposedFolder.Exists)
            {
                // It really can't exist
                disposedFolder.RecursiveDelete();
            }

            this.serviceLocator.IO.FileSystemAdapter.GetDirectory(originalFolderPath).Move(disposedFolderPath);
            // The renamed path is stored in the registry settings, so the leftover folder can
            // still be located after this run.
            this.serviceLocator.Settings.RegistrySettings.DisposedWebDriveCacheFolderPath = newDisposedRootFolderPath;
            WebDriveCacheToDordalorCacheUpgrader.log.Info($"Moved the WebDrive Cache folder (was {originalFolderPath}) to a new leftover disposed folder (new path is {newDisposedRootFolderPath})");
        }

        #endregion Methods
    }

    /// <summary>
    /// Holds one record read from the old cache database. FileName is the item's path relative to
    /// the drive root and starts with the separator. PathInCache is where its cached content
    /// currently sits on disk, and MoveFile uses it as the source. Length is nullable and is copied
    /// as-is into the tracked file record.
    /// </summary>
    public class WebDriveItem
    {
        #region Properties

        public long Id { get; set; }

        public string FileName { get; set; }

        public DateTime CreationTimeUtc { get; set; }

        public DateTime LastWriteTimeUtc { get; set; }

        public DateTime LastAccessTimeUtc { get; set; }

        public FileAttributes Attributes { get; set; }

        public long? Length { get; set; }

        public string PathInCache { get; set; }

        #endregion Properties
    }
}
