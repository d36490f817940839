/*
 * Reconciles the local tracked-item cache for WebDrive-backed sync points with what the WebDrive
 * cache reports on disk. Work arrives in three ways: a drive mount queues a full or missed-item
 * pass, removed exclusions requeue matching items, and folder or file notices are scanned at once
 * inside a single sync-data modification. Queued items sit in a concurrent queue that
 * PerformPlatformSpecificScanIteration drains one item per call, dispatching to the Scan
 * overloads. A folder scan aligns its unsupported-attribute state, may restore a folder once
 * overridden by a file, toggles WebDrive offline state, and then adds cache entries that have no
 * record yet. Crash-recovery flags on the distributed transaction service are set when a pass is
 * scheduled and cleared once the queue is empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Diagnostics;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Scan;
using Dordalor.Client.Server.Windows;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Windows.WebDrive
{
    public partial class WebDriveScanner : Scanner
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WebDriveScanner));

        /// <summary>
        /// Pending folders and files for platform-specific scanning. ScheduleScanning enqueues each
        /// folder ahead of its files, and parents ahead of children. Its count is exposed as
        /// NumUnscannedPlatformSpecificItems.
        /// </summary>
        private readonly ConcurrentQueue<TrackedItem> trackedItemsToScan = new ConcurrentQueue<TrackedItem>();
        /// <summary>
        /// Holds the crash-rescan and missed-items flags. They are read when a mount schedules work
        /// and reset when the queue drains.
        /// </summary>
        private readonly IDistributedTransactionService distributedTransactionService;

        /// <summary>
        /// Passed to every DirectoryAdapter and FileAdapter built here, and used for cache listing,
        /// property queries and offline toggling. It must be assigned before any folder is scanned.
        /// </summary>
        public IWebDriveApiAdapter WebDriveApiAdapter { get; set; }

        public WebDriveScanner(IDistributedTransactionService distributedTransactionService)
        {
            this.distributedTransactionService = distributedTransactionService;
        }

        public override void Initialize(ServiceLocator serviceLocator)
        {
            // The subscriptions below read this.serviceLocator, so base initialization runs first.
            base.Initialize(serviceLocator);

            // queue initial scanning for future process
            serviceLocator.Drive.Mounted.Subscribe(this.serviceLocator.IO.Fiber.WithMessage(nameof(WebDriveScanner) + " handling Drive.Mounted"),
                _ => ScheduleFullScanningIfNeeded());

            // Notices are not queued. OnFolderNoticed and OnFileNoticed scan right away on the IO
            // fiber.
            serviceLocator.Drive.FolderNoticed.Subscribe(this.serviceLocator.IO.Fiber.WithMessage(nameof(WebDriveScanner) + " handling FolderNoticed"), OnFolderNoticed);
            serviceLocator.Drive.FileNoticed.Subscribe(this.serviceLocator.IO.Fiber.WithMessage(nameof(WebDriveScanner) + " handling FileNoticed"), OnFileNoticed);
        }

        public override int NumUnscannedPlatformSpecificItems
        {
            // Counts only what is still queued. An item already dequeued by the current iteration
            // is not included.
            get { return trackedItemsToScan.Count; }
        }

        protected override void OnExclusionsRemoved(IEnumerable<Exclusion> exclusions)
        {
            // The list is materialized once because it is read three times: by the base call, by
            // the Any check, and by the predicate that runs later on the fiber. A one-shot
            // sequence would be empty by then.
            var exclList = exclusions as IList<Exclusion> ?? exclusions.ToList();
            base.OnExclusionsRemoved(exclList);

            // if remove exclusions queue files for rescan
            if (exclList.Any(exclusion => exclusion.ExclusionType.IsAny(ExclusionType.ExcludeFileNameAndExtension,
                ExclusionType.ExcludePathAndSubfolders)))
            {
                // Only name/extension and path exclusions trigger a rescan. The predicate applies
                // to files only, so every folder is requeued, but only files that one of the
                // removed exclusions matches. Example: removing an exclusion for a path requeues
                // all folders plus the files under that path.
                serviceLocator.IO.Fiber.Enqueue(nameof(WebDriveScanner) + " triggering scanning", () => ScheduleScanning(t => exclList.Any(x => x.Excludes(t.SyncPath))));
            }
        }

        protected override void ScheduleScanning()
        {
            // An unconditional pass: every folder and every file of every drive sync point is
            // queued.
            ScheduleScanning(t => true);
        }

        private void ScheduleFullScanningIfNeeded()
        {
            // Crash recovery takes precedence. The full pass also covers missed items, so that
            // flag is cleared and everything is queued.
            if (distributedTransactionService.IsWebDriveFullRescanAfterCrashRequired)
            {
                distributedTransactionService.IsWebDriveFullScanningAfterCrashRunning = true;
                if (distributedTransactionService.IsScanningForMissedItemsRequired)
                {
                    // do not need to scan missed items, we will scan everything
                    distributedTransactionService.IsScanningForMissedItemsRequired = false;
                }
                ScheduleScanning(t => true);
                return;
            }

            if (distributedTransactionService.IsScanningForMissedItemsRequired)
            {
                // The predicate rejects every file, so only folders are queued. Files a folder is
                // missing are then found by ScanForMissingItems during that folder's scan.
                ScheduleScanning(trackedFile => false);
            }
        }

        /// <summary>
        /// Schedule folders and files for scanning
        /// </summary>
        /// <param name="needScanFile">Set for dealing with files</param>
        private void ScheduleScanning(Func<TrackedFile, bool> needScanFile)
        {

            // Only sync points whose state is a drive state are walked. Items of other sync points
            // are never queued here.
            foreach (var syncPoint in serviceLocator.Sync.SyncPointSet.Where(sp => sp.State.IsDrive()))
            {
                // Ordering by depth puts parents before children, e.g. /A (depth 1) before /A/B
                // (depth 2). A parent record is therefore settled before its subfolders, whose
                // attribute checks read the parent's flag.
                foreach (var trackedFolder in serviceLocator.Cache.SyncDataCache.AllTrackedFoldersInSyncPoint(syncPoint.Id).OrderBy(f => f.SyncPath.DepthLevel))
                {
                    // queue folder for scanning
                    trackedItemsToScan.Enqueue(trackedFolder);

                    // queue files from folder for scanning
                    foreach (var trackedFile in serviceLocator.Cache.SyncDataCache.GetFilesInFolder(trackedFolder.Id))
                    {
                        if (needScanFile(trackedFile))
                        {
                            trackedItemsToScan.Enqueue(trackedFile);
                        }
                    }
                }
            }
            // Base scheduling is invoked once, after the whole queue is filled, not once per item.
            base.ScheduleScanning();
        }

        /// <summary>
        /// Dequeues at most one item per call. The out path is that item's path, or null when the
        /// queue was empty. Returns true whenever an item was dequeued, even if its scan threw.
        /// </summary>
        protected override bool PerformPlatformSpecificScanIteration(ISyncDataCacheModifier syncDataCacheModifier, out SyncPath platformSpecificSyncPath)
        {
            TrackedItem trackedItem;
            if (trackedItemsToScan.TryDequeue(out trackedItem))
            {
                platformSpecificSyncPath = trackedItem.SyncPath;
                try
                {
                    log.DebugFormat("Scanning: {0}", trackedItem);

                    var trackedFolder = trackedItem as TrackedFolder;
                    if (trackedFolder != null)
                    {
                        // Folders and files take different Scan overloads. Any other TrackedItem
                        // type is dequeued without being scanned.
                        Scan(syncDataCacheModifier, trackedFolder);
                    }
                    else
                    {
                        var trackedFile = trackedItem as TrackedFile;
                        if (trackedFile != null)
                        {
                            Scan(syncDataCacheModifier, trackedFile);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing item is logged and dropped, not requeued, so one bad entry cannot
                    // stall the rest of the queue.
                    log.Error(string.Format("Can't scan {0}", trackedItem), ex);
                }
            }
            else
            {
                platformSpecificSyncPath = null;
            }

            // This also runs on calls that dequeued nothing, so both flags are cleared whenever
            // the queue is seen empty, including right after the last item.
            if (trackedItemsToScan.Count == 0)
            {
                // All additional scans have been preformed:
                // reset flags
                distributedTransactionService.IsWebDriveFullScanningAfterCrashRunning = false;
                distributedTransactionService.IsScanningForMissedItemsRequired = false;
            }
            return trackedItem != null;
        }

        // we've been noticed about new folder
        // we need to scan it and all its children
        private void OnFolderNoticed(SyncPath syncPath)
        {
            // Paths outside any drive sync point are ignored with a warning and nothing is
            // recorded.
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null || !syncPoint.State.IsDrive())
            {
                log.WarnFormat("Attempted to add folder that is not contained in any drive syncpoint: {0}", syncPath);
                return;
            }

            // Record creation and scanning share one modifier. Events registered with
            // PublishAfterCommit are delivered only after this modification commits.
            serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                // queue folder
                var newlyDiscoveredItems = new List<TrackedItem>();
                TrackedFolder folder;
                // For an untracked folder, a record is created after the parent checks and only
                // that folder is scanned. For a tracked folder, its whole subtree is scanned.
                if (!modifier.TryGetDirectory(syncPoint.Id, syncPath, out folder))
                {
                    log.DebugFormat("Scanning folder that was not tracked before: {0}", syncPath);

                    CantChangeDirReason? cantChangeDirReason;
                    string skippingReason;
                    CanAddDirectory canAddDirectory = CanAddUntrackedFolder(modifier, syncPoint, syncPath, out cantChangeDirReason, out skippingReason);
                    if (!canAddDirectory.ShouldBeTracked())
                    {
                        log.WarnFormat("Could not add folder {0}: {1}", syncPath, skippingReason);
                        // Returning from the lambda skips creation and scanning. The modification
                        // itself still completes.
                        return;
                    }

                    SyncDirState syncDirState;
                    DateTime? syncDirTrackedDateTimeUtc = null;
                    // An unsupported name is still tracked, but as UnsupportedAttributes with a
                    // tracked timestamp. Every other accepted outcome starts as NotCreated.
                    if (canAddDirectory == CanAddDirectory.UnsupportedName)
                    {
                        syncDirState = SyncDirState.UnsupportedAttributes;
                        syncDirTrackedDateTimeUtc = serviceLocator.GetUtcNow();
                    }
                    else
                    {
                        syncDirState = SyncDirState.NotCreated;
                    }

                    folder = modifier.CreateFolderRecord(syncPoint, syncPath, null, ActiveState.Active,
                        syncDirState, cantChangeDirReason, null, serviceLocator.GetUtcNow(), null, null, null, null, null, 0, syncDirTrackedDateTimeUtc, null, null);
                    // FolderCreated is published here for both states. TryAddItemFromCache, by
                    // contrast, publishes only for NotCreated.
                    modifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, folder);
                    newlyDiscoveredItems.Add(folder);
                }
                else
                {
                    // Flatten walks the subtree through GetSubDirectoriesInFolder, starting with
                    // the folder itself. Each folder is followed in the list by its own files.
                    foreach (var tf in folder.Flatten(tf => modifier.GetSubDirectoriesInFolder(tf.Id)))
                    {
                        newlyDiscoveredItems.Add(tf);
                        newlyDiscoveredItems.AddRange(modifier.GetFilesInFolder(tf.Id));
                    }
                }

                // Each item has its own try block, so an exception on one entry still lets the
                // remaining items be scanned.
                foreach (var item in newlyDiscoveredItems)
                {
                    try
                    {
                        log.DebugFormat("Scanning: {0}", item);

                        var trackedFile = item as TrackedFile;
                        if (trackedFile != null)
                        {
                            Scan(modifier, trackedFile);
                            continue;
                        }
                        var tracedFolder = item as TrackedFolder;
                        if (tracedFolder != null)
                        {
                            Scan(modifier, tracedFolder);
                            continue;
                        }
                        log.ErrorFormat(String.Format("Don't know how to handle {0} because its a {1}", item, item.GetType()));
                    }
                    catch (Exception ex)
                    {
                        log.Error(string.Format("Can't scan {0}", item), ex);
                    }
                }
            });
        }

        // we've been noticed about new file
        // we need to scan it
        private void OnFileNoticed(SyncPath syncPath)
        {
            // Untracked files are recorded and announced but not scanned. Only already-tracked
            // files go through Scan.
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null || !syncPoint.State.IsDrive())
            {
                log.WarnFormat("Attempted to add file that is not contained in any drive syncpoint: {0}", syncPath);
                return;
            }

            serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                TrackedFile trackedFile;
                if (!modifier.TryGetFile(syncPoint.Id, syncPath, out trackedFile))
                {
                    log.DebugFormat("Scanning file that was not tracked before: {0}", syncPath);

                    IFileAdapter fileAdapter;
                    string skippingReason;
                    if (!CanAddUntrackedFile(modifier, syncPoint, syncPath, out fileAdapter, out skippingReason))
                    {
                        log.WarnFormat("Could not add file {0}: {1}", syncPath, skippingReason);
                        return;
                    }

                    // The new record is UploadPending, with length and timestamps taken from the
                    // adapter returned by CanAddUntrackedFile.
                    trackedFile = modifier.CreateFileRecord(syncPoint, syncPath, SyncState.UploadPending,
                                                            null, null, fileAdapter.Length, ActiveState.Active, fileAdapter.CreationTimeUtc, fileAdapter.LastWriteTimeUtc, fileAdapter.LastAccessTimeUtc, null, null, null, null, null, null,
                                                            null, null, null, null, null, null, null, null, Favorite.None, 0, null, null);
                    // FileCreatedOrModified fires after commit. Return then ends the callback
                    // without scanning the new record.
                    modifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, trackedFile);
                    return;
                }
                log.DebugFormat("Scanning: {0}", trackedFile);
                Scan(modifier, trackedFile);
            });
        }

        private CanAddDirectory CanAddUntrackedFolder(ISyncDataCacheModifier modifier, SyncPoint syncPoint, SyncPath syncPath, out CantChangeDirReason? cantChangeDirReason, out string skippingReason)
        {
            // When the parent check fails, its own result and reason are returned and
            // cantChangeDirReason stays null. Only a known, supported parent lets the scan
            // strategy decide.
            cantChangeDirReason = null;
            var checkParentResult = CheckParentDirectory(modifier, syncPoint, syncPath.ParentSyncPath, out skippingReason);
            if (checkParentResult != CanAddDirectory.Ok) return checkParentResult;
            return serviceLocator.Scan.ScanStrategy.CanAddDirectory(syncPoint, syncPath, out cantChangeDirReason, out skippingReason);
        }

        private bool CanAddUntrackedFile(ISyncDataCacheModifier modifier, SyncPoint syncPoint, SyncPath syncPath, out IFileAdapter fileAdapter, out string skippingReason)
        {
            // The adapter stays null on a parent failure. The strategy's rejection detail is
            // discarded; only the textual reason is kept.
            fileAdapter = null;

            var parentResult = CheckParentDirectory(modifier, syncPoint, syncPath.ParentSyncPath, out skippingReason);
            if (parentResult != CanAddDirectory.Ok)
            {
                return false;
            }

            var canAdd = serviceLocator.Scan.ScanStrategy.CanAddFile(syncPoint, syncPath, out fileAdapter, out _, out skippingReason);
            return canAdd.ShouldBeTracked();
        }

        /// <summary>
        /// Receives the parent's path. It returns Ok only if the parent is tracked in this sync
        /// point and not flagged as unsupported.
        /// </summary>
        private CanAddDirectory CheckParentDirectory(ISyncDataCacheModifier modifier, SyncPoint syncPoint, SyncPath syncPath, out string skippingReason)
        {
            skippingReason = null;
            TrackedFolder parentTrackedFolder;
            if (!modifier.TryGetDirectory(syncPoint.Id, syncPath, out parentTrackedFolder))
            {
                skippingReason = $"Parent folder '{syncPath}' is not known";
                return CanAddDirectory.ParentIsUnknown;
            }
            if (parentTrackedFolder.HasUnsupportedAttributes)
            {
                skippingReason = $"Parent folder '{parentTrackedFolder}' has unsupported attributes";
                return CanAddDirectory.ParentIsUnsupported;
            }
            return CanAddDirectory.Ok;
        }

        private void ScanForMissingItems(ISyncDataCacheModifier syncDataCacheModifier, SyncPath syncPath)
        {
            // Lists the WebDrive cache under the folder's original path. A listing that does not
            // complete is logged and nothing is added.
            var webDriveResult = WebDriveApiAdapter.ListCacheContents(syncPath.CalculateOriginalPath(), out var childrenItems);
            if(webDriveResult != WebDriveResult.Completed)
            {
                log.ErrorFormat("Scanning the cache contents in {0} returned {1}", syncPath, webDriveResult);
                return;
            }

            var syncDriveRootSyncPath = serviceLocator.Drive.DriveHandler.SyncPath;
            // Keys are built by appending each Name to the drive root, so names are treated as
            // paths relative to the root. The listing can include deeper descendants as well as
            // direct children. Entries are sorted by name length, so shorter paths are inserted
            // first.
            var childrenCacheItems = childrenItems.OrderBy(fi => fi.Name.Length).ToDictionary_AllowDuplicates(item => syncDriveRootSyncPath.AppendPath(item.Name));

            // The outer loop takes only direct children of the scanned folder. Deeper entries are
            // handled below, under the folder they belong to.
            foreach (var childrenCacheItem in childrenCacheItems.Where(pair => pair.Key.ParentSyncPath == syncPath))
            {
                var childSyncPath = childrenCacheItem.Key;
                var cacheItem = childrenCacheItem.Value;

                // Children are added only when a sync point accepting upload covers them and
                // grants ReadOnly or ReadWrite permission.
                var syncPointForNewItem = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(childSyncPath);
                if (syncPointForNewItem == null
                    || !syncPointForNewItem.Permission.IsAny(SharingPermission.ReadOnly, SharingPermission.ReadWrite))
                {
                    continue;
                }

                // First add the folder and then invoke scanning it and all its subfolders and all files to add any unknown items
                if (syncDataCacheModifier.TryGetDirectory(syncPointForNewItem.Id, childSyncPath.ParentSyncPath, out var parentTrackedFolder))
                {
                    // Only a newly created folder pulls in its descendants. Example: scanning /D
                    // lists /D/x and /D/x/y.txt; /D/x is added as a folder, then /D/x/y.txt is
                    // added in the inner loop.
                    if (TryAddItemFromCache(syncDataCacheModifier, parentTrackedFolder, cacheItem, childSyncPath, syncPointForNewItem) is TrackedFolder addedFolder)
                    {
                        foreach (var subCacheItem in childrenCacheItems.Where(pair =>
                            pair.Key != addedFolder.SyncPath && pair.Key.IsContainedWithin(addedFolder.SyncPath)))
                        {
                            // The scanned folder's record is passed as parentTrackedFolder for
                            // every descendant. Only the folder branch reads it, for its
                            // metadata-purge check.
                            TryAddItemFromCache(syncDataCacheModifier, parentTrackedFolder, subCacheItem.Value, subCacheItem.Key, syncPointForNewItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the newly created record, or null when the entry is already tracked, rejected,
        /// deferred, or not confirmed by WebDrive.
        /// </summary>
        private TrackedItem TryAddItemFromCache(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder parentTrackedFolder, WebDriveFileItem folderItem, SyncPath syncPath, SyncPoint syncPoint)
        {
            if (folderItem.IsDirectory)
            {
                // An existing record makes this a no-op returning null, so its descendants are not
                // re-added by the caller.
                if (!syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath, out _))
                {
                    // Folder is still unknown
                    
                    var canAddResult = serviceLocator.Scan.ScanStrategy.CanAddDirectory(syncPoint, syncPath, out var cantChangeDirReason, out var canNotAddReason);
                    if (canAddResult.ShouldBeTracked())
                    {
                        log.WarnFormat("SyncDrive didn't add folder {0}", syncPath);
                        SyncDirState syncDirState;
                        DateTime? syncDirTrackedDateTimeUtc = null;
                        // A folder with an unsupported name is recorded as UnsupportedAttributes
                        // immediately, without checking the parent's metadata state.
                        if (canAddResult == CanAddDirectory.UnsupportedName)
                        {
                            syncDirState = SyncDirState.UnsupportedAttributes;
                            syncDirTrackedDateTimeUtc = serviceLocator.GetUtcNow();
                        }
                        else
                        {
                            // Returning null here also stops the caller from adding anything
                            // beneath this folder.
                            if (parentTrackedFolder.MetaDataRecoveryReason.IsMetadataNotLoadedOrPurged())
                            {
                                // parent metadata is not loaded, new folder will not be declared because parent folder endpoint is unknown and will be loaded later
                                log.DebugFormat("Not adding {0} since its parent folder is purged. This subfolder temporary stuck in WebDrive cache", syncPath);
                                return null;
                            }

                            syncDirState = SyncDirState.NotCreated;
                        }

                        var folder = syncDataCacheModifier.CreateFolderRecord(syncPoint, syncPath, null, ActiveState.Active,
                            syncDirState, cantChangeDirReason, null, serviceLocator.GetUtcNow(), null, null, null, null, null, 0, syncDirTrackedDateTimeUtc, null, null);

                        // Only NotCreated folders are announced. UnsupportedAttributes records are
                        // created silently.
                        if (syncDirState == SyncDirState.NotCreated)
                        {
                            syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, folder);
                        }

                        return folder;
                    }
                    else
                    {
                        log.Warn($"Skipping folder {syncPath}, reason: {canNotAddReason}");
                    }
                }
            }
            else
            {
                // Check that webdrive also export this file
                var result = WebDriveApiAdapter.QueryProperties(syncPath.CalculateOriginalPath(), out var fileFlags, out var attributes, out var length, out var @lockedTimeUtc, out var offlineTimeUtc);

                // A file is considered only if the property query completed, WebDrive reports it
                // InCache, and no record exists yet. The TryGetFile out value is null in that
                // case, ready to be filled by reference below.
                if (result == WebDriveResult.Completed
                    && fileFlags.HasFlag(WebDriveFileFlags.InCache)
                    && !syncDataCacheModifier.TryGetFile(syncPoint.Id, syncPath, out var trackedFile))
                {
                    // File is still unknown
                    var canAddResult = serviceLocator.Scan.ScanStrategy.CanAddFile(syncPoint, syncPath, out var newFileAdapter, out var newTrackedFileReasonForRejection, out var canNotAddReason);
                    if (canAddResult.ShouldBeTracked())
                    {
                        log.WarnFormat("SyncDrive didn't add file {0}", syncPath);
                        // The strategy can accept a file with a result other than Ok. That reason
                        // is logged as info, but the record is still added.
                        if (canAddResult != CanAddFile.Ok)
                        {
                            log.Info($"Can not upload {syncPath} because {canNotAddReason}.");
                        }

                        // trackedFile is filled by reference and may still be null afterwards,
                        // hence the null check below.
                        AddNewlyDiscoveredFile(syncDataCacheModifier, syncPath, syncPoint, newFileAdapter, newTrackedFileReasonForRejection, ref trackedFile);
                        // A file WebDrive holds offline that now awaits upload has its offline
                        // flag cleared. A failure is only logged and the record is returned
                        // regardless.
                        if (fileFlags.HasFlag(WebDriveFileFlags.Offline)
                            && null != trackedFile)
                        {
                            if (trackedFile.SyncState == SyncState.UploadPending)
                            {
                                result = WebDriveApiAdapter.SetOfflineFile(syncPath.CalculateOriginalPath(), false, out string query);
                                if (result != WebDriveResult.Completed)
                                {
                                    log.ErrorFormat("Can not remove {0} from offline: {1}: {2}", trackedFile, result,
                                        query);
                                }
                            }
                        }

                        return trackedFile;
                    }
                    else
                    {
                        log.Warn($"Skipping file {syncPath}, reason: {canNotAddReason}");
                    }
                }
            }
            return null;
        }

        private void Scan(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            // Works on the freshest record. If the refresh fails, nothing is scanned.
            if (!syncDataCacheModifier.TryRefresh(ref trackedFolder))
            {
                return;
            }

            var directory = new DirectoryAdapter(trackedFolder.SyncPath, WebDriveApiAdapter, serviceLocator);

            var oldOffline = false;
            var oldUnsupported = false;
            if (directory.Exists)
            {
                // Both flags are read before the metadata sync below changes the record. They are
                // compared with the updated record later.
                oldOffline = (directory.FileFlags & WebDriveFileFlags.Offline) > 0;
                oldUnsupported = (directory.FileFlags & WebDriveFileFlags.InCache) > 0;
            }

            // The aligned record replaces the local variable, so every later step sees the updated
            // state.
            trackedFolder = SyncFolderMetadataWithAttributes(syncDataCacheModifier, trackedFolder, directory);

            // Only folders marked OverridenByFile for the NameIsSameAsNonFolder reason get the
            // check for whether the overriding file is gone.
            if (trackedFolder.SyncDirState == SyncDirState.OverridenByFile
                && trackedFolder.CantChangeDirReason == CantChangeDirReason.NameIsSameAsNonFolder)
            {
                // Additional check for folder that overridden by file override
                trackedFolder = TryEnableFolderOverridenByFile(syncDataCacheModifier, trackedFolder);
            }

            // Make folder offline according tracked info
            var newOffline = trackedFolder.HasUnsupportedAttributes && oldUnsupported;
            // The target offline state is true only when the record has unsupported attributes and
            // the InCache flag was set. Example: an unsupported, cached, non-offline folder is
            // switched offline; a supported folder that is offline is switched back. A failed call
            // is logged, and the next scan compares again.
            if (oldOffline != newOffline)
            {
                var unsupportedOrSupported = trackedFolder.HasUnsupportedAttributes ? "has UnsupportedAttributes" : "has Not UnsupportedAttributes";
                log.WarnFormat("{0} {1}, but it is{2} Offline", trackedFolder.SyncPath, unsupportedOrSupported,  oldOffline ? string.Empty : " not");
                WebDriveResult result = WebDriveApiAdapter.SetOfflineFile(trackedFolder.SyncPath.CalculateOriginalPath(), newOffline, out string query);
                if (result != WebDriveResult.Completed)
                {
                    log.ErrorFormat("Can not set {0} to {1}: {2}",
                                    trackedFolder.SyncPath, trackedFolder.Favorite, query);
                }
            }

            // Missing children are looked for only when the directory existed when this scan
            // began.
            if (directory.Exists)
            {
                ScanForMissingItems(syncDataCacheModifier, trackedFolder.SyncPath);
            }
        }

        /// <summary>
        /// Brings the unsupported attributes state of the folder record in line with the local folder and its parent
        /// </summary>
        private TrackedFolder SyncFolderMetadataWithAttributes(ISyncDataCacheModifier modifier,
            TrackedFolder trackedFolder, DirectoryAdapter directory)
        {

            // The target flag is true when the folder's own attributes fail the strategy check, or
            // when its parent record is flagged. A missing directory or a missing parent record
            // contributes false.
            var currentHasFolderWithUnsupportedAttributes = false;
            var currentHasParentFolderWithUnsupportedAttribute = false;
            if (directory.Exists)
            {
                currentHasFolderWithUnsupportedAttributes = serviceLocator.Scan.ScanStrategy.CheckDirectoryAttributes(directory.FileAttributes, out _, out _) != CanAddDirectory.Ok;
            }

            if (trackedFolder.ParentId.HasValue)
            {
                if (modifier.TryGetById(trackedFolder.ParentId.Value, out TrackedFolder parentTrackedFolder))
                {
                    currentHasParentFolderWithUnsupportedAttribute = parentTrackedFolder.HasUnsupportedAttributes;
                }
            }

            var shouldHaveUnsupportedAttribute = currentHasFolderWithUnsupportedAttributes || currentHasParentFolderWithUnsupportedAttribute;

            // When the flag already matches, nothing is written except one case: a flagged
            // OverridenByFile folder whose directory exists. That folder is moved to
            // UnsupportedAttributes with reason UnsupportedName.
            if (shouldHaveUnsupportedAttribute == trackedFolder.HasUnsupportedAttributes)
            {
                // Local state of item is fine
                // I'm still do not understand why but in one log we can see repeatly switch of directory to state 11 from 15 and back, every second  

                // workaround to do not spam action every iteration
                if (trackedFolder.HasUnsupportedAttributes
                    && trackedFolder.SyncDirState == SyncDirState.OverridenByFile
                    && directory.Exists)
                {
                    log.Info($"{trackedFolder} has wrong state for existing locally folder. Changing state to {SyncDirState.UnsupportedAttributes}.");
                    trackedFolder = modifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.UnsupportedAttributes, CantChangeDirReason.UnsupportedName, serviceLocator.GetUtcNow()));

                }
                return trackedFolder;
            }

            // Deleted folders are not moved to UnsupportedAttributes, but they still go through
            // UpdateRecord below.
            if (shouldHaveUnsupportedAttribute)
            {
                log.WarnFormat("{0} should have UnsupportedAttribute but it doesn't", trackedFolder);

                // Mark folder with required state.
                if (!trackedFolder.SyncDirState.IsDeleted())
                {
                    trackedFolder = trackedFolder.SetSyncDirState(SyncDirState.UnsupportedAttributes, CantChangeDirReason.UnsupportedName, serviceLocator.GetUtcNow());
                }
            }
            else
            {
                log.Info($"Making {trackedFolder} visible");
                // Clearing the flag restores Exists when the folder has a cloud id. Without one it
                // becomes NotCreated and FolderCreated is queued, so it gets created.
                if (trackedFolder.CloudFolderId.HasValue)
                {
                    // exist in the cloud
                    trackedFolder = trackedFolder.SetSyncDirState(SyncDirState.Exists);
                }
                else
                {
                    trackedFolder = trackedFolder.SetSyncDirState(SyncDirState.NotCreated);
                    modifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, trackedFolder);
                }
            }

            // Commit new state of a folder and return it
            modifier.UpdateRecord(trackedFolder);
            // Returns the locally built record; the value UpdateRecord returns is not used on this
            // path.
            return trackedFolder;
        }

        private TrackedFolder TryEnableFolderOverridenByFile(ISyncDataCacheModifier modifier, TrackedFolder trackedFolder)
        {
            // While a file with the same path still exists, the folder is left overridden and
            // returned unchanged.
            var fileAdapter = new FileAdapter(trackedFolder.SyncPath, WebDriveApiAdapter, serviceLocator);
            if (fileAdapter.Exists)
            {
                return trackedFolder;
            }

            log.WarnFormat("Folder '{0}' was overriden by file. The file doesn't exist anymore. Folder will be available again.", trackedFolder);
            // Every file in the subtree is marked DownloadPending before the folders are reset. The arrays
            // are built first so the tree is not walked while records are being changed.
            foreach (var trackedFile in trackedFolder
                .Flatten(tf => modifier.GetSubDirectoriesInFolder(tf.Id))
                .SelectMany(tf => modifier.GetFilesInFolder(tf.Id))
                .ToArray())
            {
                // Hash, length, write time and version are cleared, so each file is fetched again
                // from scratch.
                modifier.UpdateRecord(trackedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.DownloadPending, null, null, null, null, null, null));
            }

            foreach (var folder in trackedFolder
                .Flatten(tf => modifier.GetSubDirectoriesInFolder(tf.Id))
                .ToArray())
            {
                var f = folder;
                // Each folder is refreshed before its state is set, so the update starts from the
                // current record. A failed refresh is ignored and the original is updated.
                modifier.TryRefresh(ref f);
                modifier.UpdateRecord(f.SetSyncDirState(SyncDirState.DownloadPending));
            }

            // Rereads the root so the caller receives its DownloadPending state.
            modifier.TryRefresh(ref trackedFolder);

            var downloadsAvailableMessage = new DownloadsAvailableMessage(
                trackedFolder.Flatten(tf => modifier.GetSubDirectoriesInFolder(tf.Id)),
                trackedFolder
                .Flatten(tf => modifier.GetSubDirectoriesInFolder(tf.Id))
                .SelectMany(tf => modifier.GetFilesInFolder(tf.Id)),
                null
            );

            // The message lists every folder and file of the subtree and is delivered after
            // commit.
            modifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, downloadsAvailableMessage);

            return trackedFolder;
        }

        private TrackedFile SyncFileMetadataWithAttributes(ISyncDataCacheModifier modifier,
            TrackedFile trackedFile, FileAdapter file)
        {
            // Only the UnsupportedName reason counts; other attribute verdicts leave the file's
            // own flag false. A missing file also leaves it false.
            var currentHasUnsupportedNameFile = false;
            if (file.Exists)
            {
                serviceLocator.Scan.ScanStrategy.CheckFileAttributes(file.FileAttributes, out CantChangeReason? cantChangeReason, out _);
                currentHasUnsupportedNameFile = cantChangeReason == CantChangeReason.UnsupportedName;
            }

            var currentHasParentFolderWithUnsupportedAttribute = false;
            // A parent that cannot be found contributes false.
            if(modifier.TryGetById(trackedFile.ParentId, out TrackedFolder parentTrackedFolder))
            {
                currentHasParentFolderWithUnsupportedAttribute = parentTrackedFolder.HasUnsupportedAttributes;
            }

            var shouldHaveUnsupportedAttribute = currentHasUnsupportedNameFile || currentHasParentFolderWithUnsupportedAttribute;
            // A matching flag returns the record without writing anything.
            if (trackedFile.HasUnsupportedAttributes == shouldHaveUnsupportedAttribute)
            {
                return trackedFile;
            }

            if (shouldHaveUnsupportedAttribute)
            {
                // Mark file with required state.
                log.WarnFormat(
                    "{0} should have UnsupportedAttribute but it doesn't",
                    trackedFile);

                // Deleted files keep their state, but they are still written by UpdateRecord
                // below.
                if (!trackedFile.SyncState.IsDeleted())
                {
                    trackedFile = trackedFile.SetSyncState(SyncState.UnsupportedAttributes,
                                            CantChangeReason.UnsupportedName, serviceLocator.GetUtcNow());
                }
            }
            else
            {
                log.InfoFormat("{0} has UnsupportedAttributes in SyncDataCache but actually it doesn't. It will be added.", trackedFile);

                // If WebDrive holds the content locally, the file is treated as uploadable:
                // ClientAvailable when it already has a cloud id, otherwise UploadPending. Its
                // times and length are refreshed from the adapter.
                if ((file.FileFlags & WebDriveFileFlags.InCache) > 0)
                {
                    // available for upload
                    trackedFile = trackedFile.SetSyncState(trackedFile.CloudFileId.HasValue
                            ? SyncState.ClientAvailable : SyncState.UploadPending)
                        .SetLastWriteTimeUtc(file.LastWriteTimeUtc)
                        .SetCreationTimeUtc(file.CreationTimeUtc)
                        .SetLength(file.Length);
                    modifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, trackedFile);
                }
                else
                {
                    // available for download
                    trackedFile = trackedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.DownloadPending, null, null, null, null, null, null);
                    modifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, new DownloadsAvailableMessage(null, null, new[] { trackedFile }));
                }
            }

            trackedFile = modifier.UpdateRecord(trackedFile);

            return trackedFile;
        }

        internal TrackedFile TryEnableFileOverridenByFolder(ISyncDataCacheModifier modifier, TrackedFile trackedFile)
        {
            // Stays disabled while a directory with the same path still exists.
            var directory = new DirectoryAdapter(trackedFile.SyncPath, WebDriveApiAdapter, serviceLocator);
            if (directory.Exists)
            {
                log.DebugFormat(
                    "Cannot enable file '{0}'. Directory with the same name still exists",
                    trackedFile.SyncPath);
                return trackedFile;
            }

            log.WarnFormat("File '{0}' was overriden by folder. The folder doesn't exist anymore. File will be available again.", trackedFile);
            // The file is reset to DownloadPending with hash, length, time and version cleared,
            // then written. The download notice is sent after commit.
            trackedFile = trackedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.DownloadPending, null, null, null, null, null, null);
            
            trackedFile = modifier.UpdateRecord(trackedFile);
            
            modifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, new DownloadsAvailableMessage(null, null, new[] { trackedFile }));

            return trackedFile;
        }
    }
}
