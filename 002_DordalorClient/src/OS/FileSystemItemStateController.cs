/*
 * Keeps the overlay state (FileSystemItemState flags) of tracked files and folders for the shell,
 * computing it lazily when GetState is asked and caching it by tracked item id. Initialize
 * subscribes one fiber to download, exclusion, sync-data and sync-point events. These become
 * FileOrFolderStateChangedMessage entries on a channel, which ProcessStateChanges drains in
 * half-second batches; it recomputes cached states and publishes FileSystemItemStateChanged when a
 * state differs or a notify is forced. A folder's synchronization status depends on its whole
 * subtree, so it is memoized. OnSyncDataModified resets memo entries for changed folders and their
 * ancestors under a write lock, while GetState reads under a read lock. Initialize must run before
 * anything else because it fills the service references.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Collections;
using Dordalor.Client.Download;
using Dordalor.Client.Drive;
using Dordalor.Client.Exclude;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.Events;
using Retlang.Channels;
using log4net;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.OS
{
    /// <summary>
    /// Caches the FileSystemItemState of tracked files and folders and publishes an event when the state changes.
    /// Note that the SyncPath in the event args may differ from the keys for file/folder. This is used to
    /// inform the shell extension to redraw an entire tree of item states
    /// </summary>
    public class FileSystemItemStateController : IFileSystemItemStateController, IInitializable
    {
        /// <summary>
        /// Set once in Initialize; every other member reads these, so none of them may run before
        /// Initialize.
        /// </summary>
        private ServiceLocator serviceLocator;
        private ISyncPointSet syncPointSet;
        private IExclusionSet exclusionSet;
        private ISyncDataCache syncDataCache;

        /// <summary>
        /// Memo of each folder's aggregated synchronization status, keyed by folder id. A null
        /// value marks an entry that has been reset and must be recomputed from the folder's
        /// children on its next request.
        /// </summary>
        private readonly ConcurrentDictionary<long, TrackedItemSynchronizationStatus?> trackedFolderSynchronizationStatuses =
            new ConcurrentDictionary<long, TrackedItemSynchronizationStatus?>();

        /// <summary>
        /// GetState holds the read side while it computes states from the memo. OnSyncDataModified
        /// and OnSyncDataCacheRestoredFromDatabase hold the write side while they reset it, so a
        /// read never overlaps a reset pass.
        /// </summary>
        private readonly ReaderWriterLockSlim synchronizationStatusesLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Last computed folder state by folder id. GetState_Int adds an entry on the first request
        /// for a folder. ProcessStateChanges refreshes only ids already present, unless a notify is
        /// forced.
        /// </summary>
        protected readonly ConcurrentDictionary<long, FileSystemItemState> trackedFoldersStateCache =
            new ConcurrentDictionary<long, FileSystemItemState>();

        /// <summary>
        /// Last computed file state by file id. It follows the same rules as the folder cache, and
        /// entries are removed when a file stops being visible or is deleted.
        /// </summary>
        protected readonly ConcurrentDictionary<long, FileSystemItemState> trackedFilesStateCache =
            new ConcurrentDictionary<long, FileSystemItemState>();

        /// <summary>
        /// Wrapping to batch processing in small batches to avoid overloading the rendering engine
        /// </summary>
        private readonly IChannel<FileOrFolderStateChangedMessage> fileOrFolderStateChangeChannel = new Channel<FileOrFolderStateChangedMessage>();


        /// <summary>
        /// Messages published to the channel are gathered on the fiber at this interval and handed
        /// to ProcessStateChanges as one list. Repeated messages for the same path and sync point
        /// then collapse into a single recomputation.
        /// </summary>
        private static readonly TimeSpan PROCESS_FILESTATE_CHANGES_INTERVAL = TimeSpan.FromSeconds(0.5);

        private static readonly ILog log = LogManager.GetLogger(typeof(FileSystemItemStateController));

        /// <summary>
        /// Set by the Application.Exiting handler at the same time the lock is disposed. GetState
        /// and both memo-reset handlers check it first, so they return early instead of using the
        /// disposed lock.
        /// </summary>
        private bool exiting;

        /// <summary>
        /// Registers every handler on a single fiber, so the handlers and the batched
        /// ProcessStateChanges run one at a time, in order, never concurrently with each other.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            syncPointSet = serviceLocator.Sync.SyncPointSet;
            exclusionSet = serviceLocator.Exclude.ExclusionSet;
            syncDataCache = serviceLocator.Cache.SyncDataCache;

            var fiber = serviceLocator.Threading.CreateNewFiber(this);

            // A download starting repaints the file and its parent folders, which then show as
            // synchronizing.
            serviceLocator.Download.DownloadingFile.Subscribe(fiber,
                x => OnFileOrFolderStateChanged(x.SyncPath));

            serviceLocator.Download.FileDownloadError.Subscribe(fiber, x =>
            {
                // Errors flagged RetryLater leave the overlay alone; only an error that ends the
                // download repaints the file.
                if (!x.RetryLater)
                {
                    OnFileOrFolderStateChanged(x.TrackedFile.SyncPath);
                }
            });
            serviceLocator.Download.FileRemovedFormCurrentDownloads.Subscribe(fiber, x =>
            {
                // Messages for a sync point id that is no longer in the set are dropped, since no
                // state can be computed without the sync point.
                if (!syncPointSet.TryGetById(x.SyncPointId, out SyncPoint sp))
                {
                    return;
                }
                // For local sync points the notify is forced, so the shell is told again even when
                // the recomputed state equals the cached one.
                OnFileOrFolderStateChanged(x.SyncPath, sp.State.IsLocal());
            });

            serviceLocator.Exclude.PathsExcludedStateChanged.Subscribe(fiber, OnPathsExcluded);

            serviceLocator.Cache.SyncDataModified.Subscribe(fiber, OnSyncDataModified);

            // Additions and deletions share the handler used for mapping; it only acts on sync
            // points that are mapped or implicitly mapped.
            serviceLocator.Sync.SyncPointAdded.Subscribe(fiber, HandleSyncPointMappedAddedOrDeleted);
            
            serviceLocator.Sync.SyncPointDeleted.Subscribe(fiber,
                m => HandleSyncPointMappedAddedOrDeleted(m.OriginalSyncPoint));

            serviceLocator.Sync.SyncPointModified.Subscribe(fiber, pair =>
            {
                // Sync points without a path have nothing on disk to repaint.
                if (pair.Modified.SyncPath != null)
                {
                    SyncPoint sp = pair.Modified;
                    // A nested sync point is replaced by whichever sync point claims its path,
                    // falling back to the modified one if none does. The message goes straight to
                    // the channel for that one path, without the walk over parent folders that
                    // OnFileOrFolderStateChanged does.
                    if (sp.ParentId != null)
                    {
                        sp = syncPointSet.GetSyncPointForPath(pair.Modified.SyncPath)??sp;
                    }

                    fileOrFolderStateChangeChannel.Publish(
                        new FileOrFolderStateChangedMessage(pair.Modified.SyncPath, sp));
                }
            });

            serviceLocator.Sync.SyncPointMapped.Subscribe(fiber,HandleSyncPointMappedAddedOrDeleted);
            serviceLocator.Sync.SyncPointImplicitlyMapped.Subscribe(fiber,HandleSyncPointMappedAddedOrDeleted);

            serviceLocator.Sync.SyncPointUnMapped.Subscribe(fiber, unMappedSyncPointMessage =>
            {
                if (unMappedSyncPointMessage.SyncPath != null)
                {
                    // Same resolution as for a modified sync point: a nested point is swapped for
                    // the sync point that now claims the path, if there is one.
                    SyncPoint sp = unMappedSyncPointMessage.OriginalSyncPoint;
                    if (sp.ParentId != null)
                    {
                        sp = syncPointSet.GetSyncPointForPath(unMappedSyncPointMessage.SyncPath) ?? sp;
                    }

                    fileOrFolderStateChangeChannel.Publish(
                        new FileOrFolderStateChangedMessage(unMappedSyncPointMessage.SyncPath, sp));
                }
            });

            // A full reload of the sync data makes every memoized folder status unreliable, so the
            // whole memo is dropped.
            serviceLocator.Cache.SyncDataCacheRestoredFromDatabase.Subscribe(fiber, OnSyncDataCacheRestoredFromDatabase);
            serviceLocator.Application.Exiting += (sender, args) =>
            {
                // The flag is set before the lock is disposed, so later calls to GetState or the
                // reset handlers take their early return.
                exiting = true;
                synchronizationStatusesLock.Dispose();
            };
            // Registered last; only from here on are published messages drained into
            // ProcessStateChanges.
            this.fileOrFolderStateChangeChannel.SubscribeToBatch(fiber, this.ProcessStateChanges, PROCESS_FILESTATE_CHANGES_INTERVAL);
        }

        /// <summary>
        /// Decides whether a path is treated as a file at all. Drive sync points ask the drive
        /// handler. Elsewhere a file counts unless it is deleted or blocked by a folder at the same
        /// path, in which case ProcessStateChange and GetState_Int fall through to the folder
        /// lookup.
        /// </summary>
        private bool IsFileVisibleToFileSystem(SyncPoint syncPoint, TrackedFile trackedFile)
        {
            if (syncPoint.State.IsDrive())
            {
                return serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(trackedFile);
            }
            else
            {
                return !trackedFile.IsDeleted && !IsFileInConflictWithFolder(trackedFile);
            }
        }

        /// <summary>
        /// Overload that looks the sync point up by the file's SyncPointId; OnSyncDataModified uses
        /// it to compare the before and after copies of a file.
        /// </summary>
        private bool IsFileVisibleToFileSystem(TrackedFile trackedFile)
        {
            return IsFileVisibleToFileSystem(syncPointSet.GetById(trackedFile.SyncPointId), trackedFile);
        }

        /// <summary>
        /// File side of a file/folder name clash: the file cannot be downloaded because a folder
        /// occupies its path.
        /// </summary>
        private bool IsFileInConflictWithFolder(TrackedFile trackedFile)
        {
            return trackedFile.SyncState == SyncState.CanNotDownload &&
                   trackedFile.CantChangeReason == CantChangeReason.ConflictingFolder;
        }

        /// <summary>
        /// Folder side of the clash: the folder cannot be created because a file occupies its path.
        /// </summary>
        private bool IsFolderInConflictWithFile(TrackedFolder trackedFolder)
        {
            return trackedFolder.SyncDirState == SyncDirState.CantCreate &&
                   trackedFolder.CantChangeDirReason == CantChangeDirReason.ConflictingFile;
        }

        /// <summary>
        /// Three-way status that GetTrackedItemState turns into exactly one of the Synchronizing,
        /// InCloud or Synchronized flags.
        /// </summary>
        private enum TrackedItemSynchronizationStatus
        {
            Synchronized,
            NotSynchronized,
            InCloud
        }

        /// <summary>
        /// Carries a path, the sync point it belongs to and whether the shell must be told even if
        /// nothing changed. ProcessStateChanges groups messages by path and sync point, so grouping
        /// relies on how those two types compare.
        /// </summary>
        private class FileOrFolderStateChangedMessage
        {
            public FileOrFolderStateChangedMessage(SyncPath syncPath, SyncPoint syncPoint, bool forceNotify = false)
            {
                this.SyncPath = syncPath;
                this.SyncPoint = syncPoint;
                ForceNotify = forceNotify;
            }
            public SyncPath SyncPath { get; }
            public SyncPoint SyncPoint { get; }
            public bool ForceNotify { get; }
        }

        private void ProcessStateChanges(IEnumerable<FileOrFolderStateChangedMessage> stateChangedMessages)
        {
            // Both lookups are made because a conflict can leave a file and a folder tracked at
            // the same path.
            void ProcessStateChange(SyncPoint syncPoint, SyncPath syncPath, bool forceNotify)
            {
                bool isFile = syncDataCache.TryGetFile(syncPoint, syncPath, out var trackedFile);
                bool isDirectory = syncDataCache.TryGetDirectory(syncPoint, syncPath, out var trackedFolder);

                if (isFile)
                {
                    // A visible file is refreshed and handled. An invisible one loses its cached
                    // state and the path is retried as a folder.
                    if (IsFileVisibleToFileSystem(syncPoint, trackedFile))
                    {
                        UpdateStateInCache(trackedFilesStateCache, trackedFile, syncPoint, syncPath, forceNotify);
                        return;
                    }
                    else
                    {
                        trackedFilesStateCache.Remove(trackedFile.Id);
                    }
                }
                if (isDirectory)
                {
                    UpdateStateInCache(trackedFoldersStateCache, trackedFolder, syncPoint, syncPath, forceNotify);
                    return;
                }
                // Reached when the path is neither a visible file nor a tracked folder, such as
                // after a removal. The shell then gets whatever GetState now computes, usually the
                // parent sync point's flags or None.
                serviceLocator.OS.FileSystemItemStateChanged.Publish(new FileSystemItemStateChangedEventArgs(syncPath,
                    this.GetState(syncPath)));
            }

            // Only items the shell has already asked about, and so have a cache entry, are
            // recomputed; others are left for GetState_Int to compute when requested. Example:
            // cached Synchronized and new Synchronizing, so the cache is replaced and one event is
            // published; if both are Synchronized, nothing happens.
            void UpdateStateInCache(ConcurrentDictionary<long,FileSystemItemState> cache, TrackedItem trackedItem, SyncPoint syncPoint, SyncPath syncPath, bool forceNotify)
            {
                // The None default only matters when forceNotify is set and there was no cache
                // entry; the comparison is then skipped anyway.
                FileSystemItemState oldItemState = FileSystemItemState.None;
                if (!forceNotify && !cache.TryGetValue(trackedItem.Id, out oldItemState))
                {
                    return;
                }
                var newState = GetTrackedItemState(trackedItem, syncPoint);
                if (forceNotify || newState != oldItemState)
                {
                    cache[trackedItem.Id] = newState;
                    serviceLocator.OS.FileSystemItemStateChanged.Publish(new FileSystemItemStateChangedEventArgs(
                        syncPath,
                        newState));
                }
            }

            // group messages by syncpath + syncpoint claiming it
            // If a message is to be forced set it to true for the whole batch
            foreach (var messageGroup in stateChangedMessages.GroupBy(m => new {m.SyncPath, m.SyncPoint}))
            {
                // Example: three messages for the same path and sync point, one of them forced,
                // give one call with forceNotify true.
                ProcessStateChange(messageGroup.Key.SyncPoint, messageGroup.Key.SyncPath, messageGroup.Any(m => m.ForceNotify));
            }
            
        }
        private void HandleSyncPointMappedAddedOrDeleted(SyncPoint syncPoint)
        {
            // Only mapped or implicitly mapped sync points repaint their root path, and the notify
            // is forced for local ones.
            if (syncPoint.State.IsMappedOrImplicitlyMapped())
            {
                OnFileOrFolderStateChanged(syncPoint.SyncPath, syncPoint.State.IsLocal());
            }
        }


        /// <summary>
        /// Entry point for the shell. It returns None once the application is exiting or when
        /// called on the IO thread. Otherwise it computes or reads the cached state while holding
        /// the read lock, so it cannot interleave with a memo reset.
        /// </summary>
        public FileSystemItemState GetState(SyncPath syncPath, bool isDirectory = false)
        {
            if (exiting)
            {
                return FileSystemItemState.None;
            }
            if (!IsAllowedThread())
            {
                // The refusal is logged with the calling stack so the offending caller can be
                // found.
                log.Error($"Illegal thread access: {Environment.StackTrace}");
                return FileSystemItemState.None;
            }


            synchronizationStatusesLock.EnterReadLock();
            try
            {
                return this.GetState_Int(syncPath, isDirectory);
            }
            finally
            {
                synchronizationStatusesLock.ExitReadLock();
            }

        }

        /// <summary>
        /// Base flags every item inside a sync point starts from: always Contained, plus
        /// LocalSyncPoint or CloudSyncPoint. The sync point's own root adds Mapped, and Shared when
        /// the point is shared. The root of a descendant sync point gets Mapped, Shared and
        /// ImplicitlyMapped. Example: the root of an unshared local sync point gives Contained,
        /// LocalSyncPoint and Mapped.
        /// </summary>
        private FileSystemItemState GetStateForParentSyncPoint(SyncPoint syncPoint, SyncPath syncPath)
        {
            FileSystemItemState fileSystemItemState = FileSystemItemState.Contained;
            if (syncPoint.State.IsLocal())
            {
                fileSystemItemState |= FileSystemItemState.LocalSyncPoint;
            }
            else
            {
                fileSystemItemState |= FileSystemItemState.CloudSyncPoint;
            }
            if (syncPoint.SyncPath == syncPath)
            {
                fileSystemItemState |= FileSystemItemState.Mapped;
                if (syncPoint.Shared)
                {
                    fileSystemItemState |= FileSystemItemState.Shared;
                }
            }
            else if (this.syncPointSet.GetDescendentsForSyncPoint(syncPoint).Select(sfs => sfs.SyncPath).Contains(syncPath))
            {
                fileSystemItemState |= FileSystemItemState.Mapped;
                fileSystemItemState |= FileSystemItemState.Shared;
                fileSystemItemState |= FileSystemItemState.ImplicitlyMapped;
            }
            return fileSystemItemState;
        }

        /// <summary>
        /// Calculates the state of a tracked file or folder
        /// </summary>
        /// <param name="trackedItem">The item to get the state of.</param>
        /// <param name="syncPoint"></param>
        /// <returns></returns>
        protected virtual FileSystemItemState GetTrackedItemState(TrackedItem trackedItem, SyncPoint syncPoint)
        {
            var trackedFile = trackedItem as TrackedFile;
            var trackedFolder = trackedItem as TrackedFolder;

            // Flags are built up in order. The parent flags and the Folder and MetadataNotLoaded
            // flags come first, so an excluded item with a wildcard include keeps them alongside
            // Excluded.
            FileSystemItemState itemState = GetStateForParentSyncPoint(syncPoint, trackedItem.SyncPath);
            
            if (trackedFolder != null)
            {
                itemState |= FileSystemItemState.Folder;
                if (trackedFolder.MetaDataRecoveryReason.IsMetadataNotLoadedOrPurged())
                {
                    itemState |= FileSystemItemState.MetadataNotLoaded;
                }
            }

            // An excluded item gets no overlay at all (None), unless the include that touched it
            // is a wildcard, in which case it is shown as Excluded.
            if (this.exclusionSet.Excludes(trackedItem.SyncPath, trackedFolder != null,out bool includeIsWildcard))
            {
                if (includeIsWildcard)
                {
                    return itemState | FileSystemItemState.Excluded;
                }
                return FileSystemItemState.None;
            }

            // Items failing for the ignored reasons also get None, so no overlay is drawn for
            // them.
            if (trackedFile != null && this.ShouldIgnoredWhenCalculatingFileSystemState(trackedFile))
            {
                return FileSystemItemState.None;
            }

            if (trackedFolder != null && this.ShouldIgnoredWhenCalculatingFileSystemState(trackedFolder))
            {
                return FileSystemItemState.None;
            }

            // Any lock on the file adds Locked, whoever holds it.
            if (trackedFile?.Lock != null)
            {
                itemState |= FileSystemItemState.Locked;
            }

            if (trackedItem.Favorite.IsFavoritedOrInherited())
            {
                itemState |= FileSystemItemState.Favorite;
                // An inherited favorite carries both Favorite and FavoriteInherited; a direct
                // favorite carries only Favorite.
                if (trackedItem.Favorite == Favorite.Inherited)
                {
                    itemState |= FileSystemItemState.FavoriteInherited;
                }
            }

            // Each policy reason adds its own protection flag. A file has a single
            // CantChangeReason, so at most one of these three applies.
            if (trackedFile != null && trackedFile.CantChangeReason == CantChangeReason.DLPProhibited)
            {
                itemState |= FileSystemItemState.DLPProtected;
            }
            if (trackedFile != null && trackedFile.CantChangeReason == CantChangeReason.AVSProhibited)
            {
                itemState |= FileSystemItemState.AVSProtected;
            }
            if (trackedFile != null && trackedFile.CantChangeReason == CantChangeReason.ProhibitedByAVSAndDLP)
            {
                itemState |= FileSystemItemState.AVSAndDLPProtected;
            }

            // Files are judged on their own state; folders use the memoized aggregate over their
            // subtree.
            TrackedItemSynchronizationStatus syncStatus = trackedFile != null
                ? GetFileSynchronizationStatus(trackedFile)
                : GetFolderSynchronizationStatus(trackedFolder);

            // On drive sync points an in-cloud status can be downgraded to synchronizing: for a
            // file being downloaded, for a folder moved in the cloud, or for a folder that
            // contains any current download.
            if (syncPoint.State.IsDrive() && syncStatus == TrackedItemSynchronizationStatus.InCloud)
            {
                if (trackedFolder == null)
                {
                    if (serviceLocator.Download.DownloadController.CurrentDownloads.Any(tf => tf.Id == trackedItem.Id))
                    {
                        syncStatus = TrackedItemSynchronizationStatus.NotSynchronized;
                    }
                }
                else
                {
                    if (trackedFolder.IsMovedInCloud)
                    {
                        // Until renames are supported in Dordalor Drive, a folder getting moved is always viewed
                        // as not synchronized since the contents could be in any state.
                        syncStatus = TrackedItemSynchronizationStatus.NotSynchronized;
                    }
                    else
                    {
                        // check to see if any of the downloads are within this folder
                        foreach (var file in serviceLocator.Download.DownloadController.CurrentDownloads.ToArray())
                        {
                            // The loop variable is copied because a foreach variable cannot be
                            // passed by ref. The refresh yields the file's current path before the
                            // containment check, and files that fail to refresh are skipped.
                            var file1 = file;
                            if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref file1) &&
                                file1.SyncPath.IsContainedWithin(trackedFolder.SyncPath))
                            {
                                syncStatus = TrackedItemSynchronizationStatus.NotSynchronized;
                                break;
                            }
                        }
                    }
                }
            }

            // Favorited or inherited-favorite drive folders are exempt from this rule and may keep
            // Synchronized.
            if (trackedFolder != null
                && syncPoint.State.IsDrive()
                && !trackedFolder.Favorite.IsFavoritedOrInherited()
                && syncStatus == TrackedItemSynchronizationStatus.Synchronized)
            {
                // Drive folders should never get the SYNCHRONIZED state. This state triggers the Shell
                // to allow files or folders to be moved out of them. Instead give them the InCloud state.
                syncStatus = TrackedItemSynchronizationStatus.InCloud;
            }

            if (trackedFile != null && syncStatus == TrackedItemSynchronizationStatus.NotSynchronized)
            {
                // A file without pending changes that is locked by me on this device is shown as synchronized
                if (trackedFile.IsActive && !trackedFile.IsMovedInCloud && !trackedFile.ShouldDownload &&
                    !trackedFile.SyncState.HasLocalChangesInContent())
                {
                    // Only a lock whose origin resolves to this user on this device flips the file
                    // back to Synchronized; any other lock leaves it synchronizing.
                    if (trackedFile.Lock?.GetOrigin(serviceLocator) == FileLockOrigin.MeOnThisDevice)
                    {
                        syncStatus = TrackedItemSynchronizationStatus.Synchronized;
                    }
                }
            }

            // Exactly one status flag is added; the three cases cover every value of the enum.
            switch (syncStatus)
            {
                case TrackedItemSynchronizationStatus.NotSynchronized:
                    itemState |= FileSystemItemState.Synchronizing;
                    break;
                case TrackedItemSynchronizationStatus.InCloud:
                    itemState |= FileSystemItemState.InCloud;
                    break;
                case TrackedItemSynchronizationStatus.Synchronized:
                    itemState |= FileSystemItemState.Synchronized;
                    break;
            }

            return itemState;
        }

        private FileSystemItemState GetState_Int(SyncPath syncPath, bool isDirectory)
        {
            // Shortcut paths of a drive are translated to the drive's own sync path before
            // anything else is looked up.
            SyncPoint drive = serviceLocator.Drive.DriveHandler.GetSyncPointByShortcutPath(syncPath);
            if (drive != null)
            {
                syncPath = drive.SyncPath;
                // A drive whose SyncPath is null is asked about its root, which gets a fixed
                // state. Example: a shared drive of DordalorDrive mapping type gives InCloud,
                // Folder, CloudSyncPoint and Shared.
                if (syncPath == null)
                {
                    // path is drive root itself
                    var state = FileSystemItemState.InCloud | FileSystemItemState.Folder;

                    if (drive.Capabilities.MappingType == SyncpointMappingType.DordalorDrive)
                    {
                        state |= FileSystemItemState.CloudSyncPoint;
                    }
                    else
                    {
                        state |= FileSystemItemState.LocalSyncPoint;
                    }

                    if (drive.Shared)
                        state |= FileSystemItemState.Shared;
                    return state;
                }
            }

            // Paths not claimed by any sync point get None.
            var syncPoint = this.syncPointSet.GetSyncPointForPath(syncPath);
            
            var itemState = FileSystemItemState.None;
            if (syncPoint == null)
            {
                // The file is outside of the sync folder
                return itemState;
            }
            else if (this.syncDataCache.TryGetFile(syncPoint, syncPath, out TrackedFile tf) &&
                            IsFileVisibleToFileSystem(syncPoint, tf))
            {
                // A cached state is returned as is, even if the data behind it has changed since;
                // ProcessStateChanges is what keeps these entries current.
                if (this.trackedFilesStateCache.TryGetValue(tf.Id, out itemState))
                {
                    return itemState;
                }
                else
                {
                    // If another thread inserted a value meanwhile, the update delegate keeps that
                    // value and the freshly computed one is discarded, so the first stored state
                    // wins.
                    return this.trackedFilesStateCache.AddOrUpdate(tf.Id, this.GetTrackedItemState(tf, syncPoint),
                        (_, state) => state);
                }
            }
            else if (this.syncDataCache.TryGetDirectory(syncPoint,syncPath, out TrackedFolder td))
            {
                if (this.trackedFoldersStateCache.TryGetValue(td.Id, out itemState))
                {
                    return itemState;
                }
                else
                {
                    return this.trackedFoldersStateCache.AddOrUpdate(td.Id, this.GetTrackedItemState(td, syncPoint),
                        (_, state) => state);
                }
            }
            else
            {
                // A path inside a sync point but not tracked, such as a new or ignored item, gets
                // the sync point's base flags. Because no tracked item tells its kind, the
                // caller's isDirectory flag drives the exclusion check.
                itemState |= GetStateForParentSyncPoint(syncPoint, syncPath);
                if(exclusionSet.Excludes(syncPath, isDirectory,out bool includeIsWildcard))
                {
                    if (includeIsWildcard)
                    {
                        return itemState | FileSystemItemState.Excluded;
                    }
                    return FileSystemItemState.None;
                }
            }
            return itemState;
        }

        /// <summary>
        /// True when no IO thread is registered or the caller is not on it; virtual so a subclass
        /// can change the rule.
        /// </summary>
        protected virtual bool IsAllowedThread()
        {
            return this.serviceLocator.IO.Thread
                   == null ||
                   !(this.serviceLocator.IO.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Handles a change of the excluded state of paths.
        /// </summary>
        /// <param name="syncPaths">The paths whose excluded state changed.</param>
        private void OnPathsExcluded(IEnumerable<SyncPath> syncPaths)
        {
            // Each path whose exclusion changed is repainted with its parent folders.
            foreach (var syncPath in syncPaths)
            {
                this.OnFileOrFolderStateChanged(syncPath);
            }
        }
        
        /// <summary>
        /// Publishes one message for the path and for each of its parent paths that lies within the
        /// ancestor sync point handed over by UseAncestor, so folder overlays above the item are
        /// recomputed too. Only the message for the exact path carries forceNotify; the parents are
        /// republished only if their state actually changes.
        /// </summary>
        protected internal void OnFileOrFolderStateChanged(SyncPath syncPath, bool forceNotify = false)
        {
            syncPointSet.UseAncestor(syncPath, ancestor =>
            {
                // We only care about parents of the syncPath that are children (not siblings) of the ancestor
                // This is important because if there is a sync folder inside another sync folder,
                // changes to the inner sync folder should be reflected back to the nested sync folder first.
                // PX-12144 , PX-12145
                foreach (var childSyncPath in syncPath.Flatten(p => p.ParentSyncPath)
                    .Where(sp => sp.IsContainedWithin(ancestor.SyncPath)))
                {
                    fileOrFolderStateChangeChannel.Publish(
                        new FileOrFolderStateChangedMessage(childSyncPath, ancestor, syncPath == childSyncPath && forceNotify)
                    );
                }
            });
        }

        /// <summary>
        /// The checks run in priority order. A folder blocked by this file's path wins first and
        /// gives NotSynchronized, then the file's own synchronized flag, then the in-cloud test;
        /// anything else counts as not synchronized.
        /// </summary>
        private TrackedItemSynchronizationStatus GetFileSynchronizationStatus(TrackedFile trackedFile)
        {
            if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(trackedFile.SyncPath, out TrackedFolder conflictingFolder))
            {
                if (IsFolderInConflictWithFile(conflictingFolder))
                {
                    // There may already be an entry in the trackedFolderSynchronizationStatuses
                    // cache with a stale value for this folder. In this specific case we can't if the
                    // status of this file, so don't check the cache.
                    return TrackedItemSynchronizationStatus.NotSynchronized;
                }
            }
            if (trackedFile.IsSynchronized)
            {
                return TrackedItemSynchronizationStatus.Synchronized;
            }
            if (IsInCloud(trackedFile))
            {
                return TrackedItemSynchronizationStatus.InCloud;
            }
            return TrackedItemSynchronizationStatus.NotSynchronized;
        }

        /// <summary>
        /// Aggregates a folder's status from its children and its own flags, and memoizes the
        /// result by folder id. The recursion through subfolders fills the memo for the whole
        /// subtree, so later calls for those subfolders are cheap until a reset.
        /// </summary>
        private TrackedItemSynchronizationStatus GetFolderSynchronizationStatus(TrackedFolder trackedFolder)
        {
            if (trackedFolderSynchronizationStatuses.TryGetValue(trackedFolder.Id, out var cachedStatus)
                && cachedStatus.HasValue)
            {
                return cachedStatus.Value;
            }

            // Locking the folder object makes a second thread wait for the first computation, then
            // take the value from the memo on the second check.
            lock (trackedFolder)
            {
                // Check the cache again since another thread may have already calculated the value
                if (trackedFolderSynchronizationStatuses.TryGetValue(trackedFolder.Id, out cachedStatus)
                    && cachedStatus.HasValue)
                {
                    return cachedStatus.Value;
                }

                if (serviceLocator.Cache.SyncDataCache.TryGetFile(trackedFolder.SyncPath, out TrackedFile conflictingFile))
                {
                    // This early return is not stored in the memo, so the conflict is checked
                    // again on every call.
                    if (IsFileInConflictWithFolder(conflictingFile))
                    {
                        // There may already be an entry in the trackedFolderSynchronizationStatuses
                        // cache with a stale value for this folder. In this specific case we can't if the
                        // status of this file, so don't check the cache.
                        return TrackedItemSynchronizationStatus.NotSynchronized;
                    }
                }

                bool isNotSynchronizedChild = false;
                bool isInCloudChild = false;

                var fileStatusEnumerable = this.syncDataCache.GetFilesInFolder(trackedFolder.Id)
                    .Where(f => !this.ShouldIgnoredWhenCalculatingFileSystemState(f))
                    .Select(GetFileSynchronizationStatus);
                var dirStatusEnumerable = this.syncDataCache.GetSubDirectoriesInFolder(trackedFolder.Id)
                    .Where(f => !this.ShouldIgnoredWhenCalculatingFileSystemState(f))
                    .Select(GetFolderSynchronizationStatus);
                // Every child is evaluated. Union drops duplicate statuses, which does not matter
                // because only the presence of NotSynchronized or InCloud is tested.
                foreach (var subItemStatus in fileStatusEnumerable.Union(dirStatusEnumerable))
                {
                    switch (subItemStatus)
                    {
                        case TrackedItemSynchronizationStatus.NotSynchronized:
                            isNotSynchronizedChild = true;
                            break;
                        case TrackedItemSynchronizationStatus.InCloud:
                            isInCloudChild = true;
                            break;
                    }
                }

                // Precedence: any NotSynchronized child, then any InCloud child, then the folder's
                // own flags. Example: children Synchronized and InCloud give InCloud; adding one
                // NotSynchronized child gives NotSynchronized; an empty folder takes its own
                // state.
                TrackedItemSynchronizationStatus folderState = TrackedItemSynchronizationStatus.Synchronized;
                if (isNotSynchronizedChild)
                {
                    folderState = TrackedItemSynchronizationStatus.NotSynchronized;
                }
                else if (isInCloudChild)
                {
                    // If the folder is in the cloud, its state should be InCloud, even if it has one or more
                    // synchronized children. This is so that things like PDF files that are viewable in
                    // Dordalor Drive but haven't been downloaded can be dragged out
                    folderState = TrackedItemSynchronizationStatus.InCloud;
                }
                else if (IsInCloudByItself(trackedFolder))
                {
                    folderState = TrackedItemSynchronizationStatus.InCloud;
                }
                else if (!IsSynchronizedByItself(trackedFolder))
                {
                    folderState = TrackedItemSynchronizationStatus.NotSynchronized;
                }

                trackedFolderSynchronizationStatuses[trackedFolder.Id] = folderState;
                return folderState;
            }
        }

        /// <summary>
        /// Recalculating sync state for a folder requires calculating it for all the subfolder
        /// and all their subfolders and files until the end of that branch of the tree. This is
        /// expensive, so we cache the values.
        /// </summary>
        /// <param name="trackedFolderIds"></param>
        private void ResetSynchronizationStatusesForFolderAndParents(IEnumerable<long> trackedFolderIds)
        {
            // The hashset is used to block redundant dictionary lookups and prevent
            // calculation of synchronization state for the same folder more than once
            var updatedFolderIds = new HashSet<long>();

            // Unknown ids, and ids already reset in this pass, are skipped.
            foreach (long trackedFolderId in trackedFolderIds)
            {
                if (updatedFolderIds.Contains(trackedFolderId) ||
                    !this.syncDataCache.TryGetById(trackedFolderId, out TrackedFolder currentFolder))
                {
                    continue;
                }
                // Walks up from the folder, setting each memo entry to null. It stops at a root
                // folder, at a parent that was already reset in this call (whose ancestors were
                // reset with it), or at a parent missing from the cache. Example: ids 5 and 7
                // under 3 under 1 reset 5, 3, 1, then 7 alone.
                do
                {
                    trackedFolderSynchronizationStatuses[currentFolder.Id] = null;
                    updatedFolderIds.Add(currentFolder.Id);
                    if (currentFolder.ParentId == null)
                    {
                        break;
                    }
                } while (!updatedFolderIds.Contains(currentFolder.ParentId.Value) &&
                         this.syncDataCache.TryGetById(currentFolder.ParentId.Value, out currentFolder));

            }
        }

        /// <summary>
        /// Drops every memoized folder status under the write lock; the cached overlay states are
        /// left in place and refresh as change messages arrive.
        /// </summary>
        private void OnSyncDataCacheRestoredFromDatabase(object o)
        {
            if (exiting)
            {
                return;
            }
            synchronizationStatusesLock.EnterWriteLock();
            try
            {
                this.trackedFolderSynchronizationStatuses.Clear();
            }
            catch (Exception ex)
            {
                log.Error($"Unhandled exception: {Environment.StackTrace}", ex);
            }
            finally
            {
                synchronizationStatusesLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Runs under the write lock. It publishes change messages while collecting the folders
        /// whose memo must be reset, then resets them all at the end. The published messages are
        /// processed in a later batch on the same fiber, so by then the memo has been reset.
        /// </summary>
        private void OnSyncDataModified(SyncDataModifiedMessage modifiedMessage)
        {
            if (exiting)
            {
                return;
            }

            synchronizationStatusesLock.EnterWriteLock();
            try
            {

                var folderIdsToRecalculate = new HashSet<long>();

                foreach (var fileModification in modifiedMessage.FileModifications)
                {
                    if (fileModification.IsRemoved)
                    {
                        // A removed file loses its cached state, and its parent folder is both
                        // reset and repainted because the aggregate may change.
                        this.trackedFilesStateCache.Remove(fileModification.Original.Id);

                        folderIdsToRecalculate.Add(fileModification.Original.ParentId);
                        OnFileOrFolderStateChanged(fileModification.Original.SyncPath.ParentSyncPath);
                    }
                    else if (fileModification.IsAdded)
                    {
                        folderIdsToRecalculate.Add(fileModification.New.ParentId);
                        // New files still waiting for a hash, or that cannot upload, are repainted
                        // with a forced notify even if their state appears unchanged.
                        bool needsHash = fileModification.New.SyncState.IsAny(SyncState.Added_NeedsHash, SyncState.CantUpload);
                        OnFileOrFolderStateChanged(fileModification.New.SyncPath, needsHash);
                    }
                    else
                    {
                        var syncPathChanged = fileModification.Original.SyncPath != fileModification.New.SyncPath;
                        // Leaving CheckIfUpdated counts as a change worth repainting, whatever the
                        // new sync state is.
                        var shouldCheckForUpdates = fileModification.Original.SyncState == SyncState.CheckIfUpdated &&
                                             fileModification.New.SyncState != SyncState.CheckIfUpdated;
                        // Only a policy-flagged reason that changes matters here, since it drives
                        // the protection flags.
                        var cantChangeReasonChanged =
                            fileModification.Original.CantChangeReason.IsFlaggedByPolicy() &&
                            fileModification.Original.CantChangeReason != fileModification.New.CantChangeReason;
                        if (
                            fileModification.Original.IsSynchronized != fileModification.New.IsSynchronized
                            || IsInCloud(fileModification.Original) != IsInCloud(fileModification.New)
                            || syncPathChanged
                            || fileModification.Original.Favorite != fileModification.New.Favorite
                            || IsFileVisibleToFileSystem(fileModification.Original) !=
                            IsFileVisibleToFileSystem(fileModification.New)
                            || ShouldIgnoredWhenCalculatingFileSystemState(fileModification.Original)
                            != ShouldIgnoredWhenCalculatingFileSystemState(fileModification.New)
                            || shouldCheckForUpdates || cantChangeReasonChanged)
                        {
                            folderIdsToRecalculate.Add(fileModification.New.ParentId);
                            // A path change forces the notify, because the overlay must be drawn
                            // at the new path even if the computed state is the same.
                            OnFileOrFolderStateChanged(fileModification.New.SyncPath, syncPathChanged);
                        }
                        // A move between folders affects both parents' aggregates, and the old
                        // parent is repainted as well.
                        if (fileModification.Original.ParentId != fileModification.New.ParentId)
                        {
                            folderIdsToRecalculate.Add(fileModification.Original.ParentId);
                            folderIdsToRecalculate.Add(fileModification.New.ParentId);
                            OnFileOrFolderStateChanged(fileModification.Original.SyncPath.ParentSyncPath);
                        }
                        // A lock appearing or disappearing toggles the Locked flag, so the file is
                        // repainted.
                        if (fileModification.Original.Lock == null != (fileModification.New.Lock == null))
                        {
                            OnFileOrFolderStateChanged(fileModification.New.SyncPath);
                        }
                    }

                    // Original is null for additions and New for removals, hence the null checks.
                    // When a file enters or leaves a clash with a folder, the path is repainted
                    // and the folder's memo is reset.
                    bool isConflictSource = fileModification.Original != null &&
                                            IsFileInConflictWithFolder(fileModification.Original);
                    bool isConflictDestination = fileModification.New != null &&
                                                 IsFileInConflictWithFolder(fileModification.New);
                    if (isConflictSource != isConflictDestination)
                    {
                        var syncPath = isConflictSource
                            ? fileModification.Original.SyncPath
                            : fileModification.New.SyncPath;
                        this.OnFileOrFolderStateChanged(syncPath);

                        if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath,
                            out TrackedFolder conflictingFolder))
                        {
                            folderIdsToRecalculate.Add(conflictingFolder.Id);
                        }
                    }
                }

                foreach (var folderModification in modifiedMessage.FolderModifications)
                {
                    if (folderModification.IsRemoved)
                    {
                        // A removed folder loses both its memo entry and its cached state, and its
                        // parent is reset and repainted.
                        this.trackedFolderSynchronizationStatuses.TryRemove(folderModification.Original.Id, out _);
                        this.trackedFoldersStateCache.Remove(folderModification.Original.Id);
                        if (folderModification.Original.ParentId != null)
                        {
                            folderIdsToRecalculate.Add(folderModification.Original.ParentId.Value);
                        }
                        this.OnFileOrFolderStateChanged(folderModification.Original.SyncPath.ParentSyncPath);
                    }
                    else if (folderModification.IsAdded)
                    {
                        if (folderModification.New.ParentId != null)
                        {
                            folderIdsToRecalculate.Add(folderModification.New.ParentId.Value);
                        }
                        // New folders are always notified, forced.
                        this.OnFileOrFolderStateChanged(folderModification.New.SyncPath, true);
                    }
                    else
                    {
                        var syncPathChanged = folderModification.Original.SyncPath != folderModification.New.SyncPath;
                        if (IsSynchronizedByItself(folderModification.Original)
                            != IsSynchronizedByItself(folderModification.New)
                            || IsInCloudByItself(folderModification.Original) != IsInCloudByItself(folderModification.New)
                            || syncPathChanged
                            || folderModification.Original.Favorite != folderModification.New.Favorite
                            || this.ShouldIgnoredWhenCalculatingFileSystemState(folderModification.Original)
                            != this.ShouldIgnoredWhenCalculatingFileSystemState(folderModification.New))
                        {
                            // The folder's own id is reset, and the walk in
                            // ResetSynchronizationStatusesForFolderAndParents carries the reset up
                            // to its ancestors.
                            folderIdsToRecalculate.Add(folderModification.New.Id);
                            OnFileOrFolderStateChanged(folderModification.New.SyncPath, syncPathChanged);
                        }
                        // A move between parents resets both parent chains and repaints the old
                        // parent.
                        if (folderModification.Original.ParentId != folderModification.New.ParentId)
                        {
                            if (folderModification.Original.ParentId != null)
                                folderIdsToRecalculate.Add(folderModification.Original.ParentId.Value);
                            if (folderModification.New.ParentId != null)
                                folderIdsToRecalculate.Add(folderModification.New.ParentId.Value);
                            this.OnFileOrFolderStateChanged(folderModification.Original.SyncPath.ParentSyncPath);
                        }
                    }

                    bool isConflictSource = folderModification.Original != null &&
                                            IsFolderInConflictWithFile(folderModification.Original);
                    bool isConflictDestination = folderModification.New != null &&
                                                 IsFolderInConflictWithFile(folderModification.New);
                    // A folder entering or leaving a clash with a file repaints that path.
                    if (isConflictSource != isConflictDestination)
                    {
                        OnFileOrFolderStateChanged(isConflictSource
                            ? folderModification.Original.SyncPath
                            : folderModification.New.SyncPath);
                    }
                }

                // Resetting once at the end, over the collected set, means shared ancestors are
                // visited only once per message.
                this.ResetSynchronizationStatusesForFolderAndParents(folderIdsToRecalculate);
            }
            catch (Exception ex)
            {
                log.Error($"Unhandled exception: {Environment.StackTrace}", ex);
            }
            finally
            {
                synchronizationStatusesLock.ExitWriteLock();
            }
        }


        /// <summary>
        /// Folder's own synchronized condition, ignoring children. Folders in metadata recovery for
        /// the Unknown or NativeSDKAccessRequired reasons do not count as synchronized.
        /// </summary>
        private bool IsSynchronizedByItself(TrackedFolder trackedFolder)
        {
            return trackedFolder.SyncDirState == SyncDirState.Synchronized
                && !trackedFolder.IsMovedInCloud
                && trackedFolder.IsActive
                && !trackedFolder.MetaDataRecoveryReason.IsAny(MetaDataRecoveryReason.Unknown, MetaDataRecoveryReason.NativeSDKAccessRequired);
        }

        /// <summary>
        /// A folder that is synchronized but whose metadata was never loaded or was purged counts
        /// as in the cloud by itself, even with no children.
        /// </summary>
        private bool IsInCloudByItself(TrackedFolder trackedFolder)
        {
            return trackedFolder.SyncDirState == SyncDirState.Synchronized
                && trackedFolder.MetaDataRecoveryReason.IsMetadataNotLoadedOrPurged()
                && !trackedFolder.IsMovedInCloud
                && trackedFolder.IsActive;
        }

        /// <summary>
        /// A file is in the cloud when it is only visible in the sync drive, is active, and is
        /// neither queued for download nor moved in the cloud.
        /// </summary>
        private bool IsInCloud(TrackedFile trackedFile)
        {
            return trackedFile.SyncState == SyncState.VisibleInSyncDrive
                && !trackedFile.ShouldDownload
                && !trackedFile.IsMovedInCloud
                && trackedFile.IsActive;
        }

        /// <summary>
        /// A file is ignored only when a failure state pairs with an unanticipated or
        /// data-loss-prevention reason. It is then left out of its folder's aggregate and gets a
        /// None overlay.
        /// </summary>
        private bool ShouldIgnoredWhenCalculatingFileSystemState(TrackedFile trackedFile)
        {
            return trackedFile.SyncState.IsAny(SyncState.CanNotDownload, SyncState.CantDelete, SyncState.CantUpload)
                && trackedFile.CantChangeReason.IsAny(CantChangeReason.Unanticipated, CantChangeReason.DLPProhibited);
        }

        /// <summary>
        /// Folder counterpart: a failure state paired with an unanticipated, permission-denied or
        /// data-loss-prevention reason removes the folder from aggregates and from overlays.
        /// </summary>
        private bool ShouldIgnoredWhenCalculatingFileSystemState(TrackedFolder trackedFolder)
        {
            return trackedFolder.SyncDirState.IsAny(SyncDirState.CantCreate, SyncDirState.CantSyncWithCloud,
                    SyncDirState.CantDelete)
                && trackedFolder.CantChangeDirReason.IsAny(CantChangeDirReason.Unanticipated, CantChangeDirReason.PermissionDenied, CantChangeDirReason.DLPProhibited);
        }
    }
}
