/*
 * Provides the shared logic for a virtual sync drive: favoriting and unfavoriting files and
 * folders, running foreground and background downloads, sizing the cache, permission checks, and
 * forwarding cloud changes to file-system watchers. Initialize subscribes handlers to
 * service-locator channels, most on this handler's own fiber and some on the IO fiber; StartState
 * then mounts the volume and hooks application exit. Platform subclasses implement the abstract
 * members that touch the actual volume, such as mounting, pinning, cache removal, download
 * bookkeeping and watcher notifications. Download state lives in three token-keyed maps that
 * download threads, stream flush handlers and public calls all read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.Download;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.Rest;
using Dordalor.Client.IO;
using static Dordalor.Client.IO.DataStore;
using Dordalor.Client.MetaData;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Generic over the platform's drive API adapter and the token that identifies one download
    /// request. The adapter and token come from the platform (DownloadOffline or the BeginDownload
    /// caller) and are passed back unchanged to DownloadDataReady, DownloadComplete and
    /// DownloadIncomplete.
    /// </summary>
    public abstract class DriveHandler<TDriveApiAdapter, TDownloadToken> : DriveHandler, IDriveHandler, IDisposable, IInitializable, IStartable
    {
        /// <summary>
        /// Pool of names for foreground download threads. BeginDownload takes a name when it starts
        /// a thread and returns it when the thread ends. When the pool is empty, the fallback name
        /// is used and nothing is returned to the pool.
        /// </summary>
        protected readonly System.Collections.Concurrent.ConcurrentQueue<string> foregroundDownloadThreadNames = new System.Collections.Concurrent.ConcurrentQueue<string>();
        
        protected ServiceLocator serviceLocator;

        protected Retlang.Fibers.IFiber fiber;

        /// <summary>
        /// Time the last "can't list directory" alert was published. It starts at DateTime.MinValue
        /// so the first alert always passes the throttle in PublishListingNotification.
        /// </summary>
        private System.DateTime cantListDirectoryContentsAlertLastTime;
        
        /// <summary>
        /// Foreground downloads started by BeginDownload, keyed by token, holding the worker
        /// thread. A token's presence here is what lets its stream flush handler keep writing.
        /// EndDownload removes the token to make the next flush abort.
        /// </summary>
        protected System.Collections.Generic.Dictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload> activeDownloads;
        
        private readonly object unmountSync;
        
        /// <summary>
        /// Snapshot of every running download, foreground and background, keyed by token.
        /// ImmutableDictionary.SetItem and Remove return new instances, which ThreadEx.CopyModify
        /// receives by ref. IsInForegroundDownloads can therefore scan Values without a lock.
        /// </summary>
        protected ImmutableDictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload> currentDownloads;
        
        /// <summary>
        /// Background (favorite) downloads started by DownloadInBackground. Membership keeps a
        /// background download's flush handler writing, unless the download is marked foreground.
        /// </summary>
        protected System.Collections.Generic.Dictionary<TDownloadToken, Dordalor.Client.Cache.TrackedFile> favoriteDownloads;

        /// <summary>
        /// Sync points mapped recently, with an expiry time. When cloud event processing ends for
        /// such a sync point, InformWatchersFolder announces the folder a second time. The periodic
        /// sweep in Initialize drops entries that have passed their expiry.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<Dordalor.Client.Cache.SyncPath, DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder> mappedFolders;

        protected const string OLD_DRIVE_NETWORK_PATH = "\\\\Dordalor\\SyncDrive";
        
        protected DriveHandler()
        {
            // MinValue makes the difference to "now" in PublishListingNotification larger than any
            // alert delay.
            this.cantListDirectoryContentsAlertLastTime = System.DateTime.MinValue;
            this.activeDownloads = new System.Collections.Generic.Dictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload>();
            this.unmountSync = new object();
            this.currentDownloads = ImmutableDictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload>.Empty;
            this.favoriteDownloads = new System.Collections.Generic.Dictionary<TDownloadToken, Dordalor.Client.Cache.TrackedFile>();
            this.mappedFolders = new System.Collections.Concurrent.ConcurrentDictionary<Dordalor.Client.Cache.SyncPath, DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder>();
            // Fills the pool with 15 names, "r" plus the index in lowercase hex: i = 0 gives "r0",
            // i = 10 gives "ra", and i = 14 gives "re". This bounds how many foreground threads
            // get a unique name.
            int i = 0;
            while (i < 15)
            {
                this.foregroundDownloadThreadNames.Enqueue("r" + i.ToString("x"));
                i++;
            }
        }
        
        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Every fiber-based subscription below that passes this.fiber runs its handler on this
            // one fiber, so those handlers never run concurrently with each other.
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.serviceLocator.Download.DriveFolderReady.Subscribe(this.fiber, new System.Action<Dordalor.Client.Cache.TrackedFolder>(this.HandleDriveFolderReady));
            this.serviceLocator.Download.DriveDownloadReady.Subscribe(this.fiber, new System.Action<DriveDownloadReadyMessage>(this.OnDriveDownloadReady));
            this.serviceLocator.Download.FileUpdatedBypassingDownloadController.Subscribe(this.fiber, new System.Action<Dordalor.Client.Cache.TrackedFile>(this.OnFileUpdatedBypassingDownloadController));
            // Remote deletes of files, and both remote and internal deletes of folders, end in the
            // same watcher notifications. The folder variants also try to re-enable a conflicting
            // file at the freed path.
            this.serviceLocator.Delete.RemoteFileDeletedProcessed.Subscribe(this.fiber, new System.Action<Dordalor.Client.Cache.TrackedFile>(this.InformWatchersFileDeleted_Int));
            this.serviceLocator.Delete.RemoteFolderDeletedProcessed.Subscribe(this.fiber, new System.Action<Dordalor.Client.Cache.TrackedFolder>(this.InformWatchersFolderDeleted_Int));
            this.serviceLocator.Delete.DriveFolderDeletedInternally.Subscribe(this.fiber, new System.Action<Dordalor.Client.Cache.TrackedFolder>(this.InformWatchersFolderDeleted_Int));
            // After cloud events for a sync point are processed, InformWatchersFolder re-announces
            // that sync point's folder if HandleSyncPointMapped recorded it within the TTL.
            this.serviceLocator.Events.CloudEventProcessingEnded.Subscribe(this.fiber, new System.Action<Dordalor.Client.Sync.SyncPoint>(this.InformWatchersFolder));
            this.serviceLocator.MoveRename.RemoteFileMoveProcessed.Subscribe(this.fiber, delegate (TrackedItemMovedMessage<Dordalor.Client.Cache.TrackedFile> fmm)
            {
                this.InformWatchersFileMoved_Int(fmm.OriginalSyncPath, fmm.TrackedItem);
            });
            this.serviceLocator.MoveRename.RemoteFolderMoveProcessed.Subscribe(this.fiber, delegate (TrackedItemMovedMessage<Dordalor.Client.Cache.TrackedFolder> fmm)
            {
                this.InformWatchersFolderMoved_Int(fmm.OriginalSyncPath, fmm.TrackedItem);
            });
            this.serviceLocator.Sync.SyncPointMapped.Subscribe(this.fiber, new System.Action<Dordalor.Client.Sync.SyncPoint>(this.HandleSyncPointMapped));
            this.serviceLocator.Sync.SyncPointUnMapped.Subscribe(this.fiber, new System.Action<SyncPointUnMappedOrDeletedMessage>(this.HandleSyncPointUnMapped));
            this.serviceLocator.Sync.SyncPointDeleted.Subscribe(this.fiber, new System.Action<SyncPointUnMappedOrDeletedMessage>(this.HandleSyncPointUnMapped));
            this.serviceLocator.Sync.SyncPointModified.Subscribe(this.fiber, new System.Action<SyncPointModified>(this.HandleSyncPointModified));
            // These two handlers run on the publisher's thread rather than a fiber. The cache
            // removal therefore happens while the publisher waits, at a point where the sync point
            // can still report MappedInDrive, which is what HandleSyncPointBeforeUnMapOrDelete
            // checks.
            this.serviceLocator.Sync.SyncPointBeforeUnMap.SubscribeOnProducerThreads(new System.Action<Dordalor.Client.Sync.SyncPoint>(this.HandleSyncPointBeforeUnMapOrDelete));
            this.serviceLocator.Sync.SyncPointBeforeDelete.SubscribeOnProducerThreads(new System.Action<Dordalor.Client.Sync.SyncPoint>(this.HandleSyncPointBeforeUnMapOrDelete));
            this.serviceLocator.Sync.FileSubmitted.Subscribe(this.fiber, delegate (FileSubmittedMessage m)
            {
                // Only submissions of content the client added or updated count as finished
                // uploads. Other prior states do not reach OnUploadComplete, which is an empty
                // virtual hook here.
                if (m.SyncStateBeforeSubmit.IsAny(new SyncState[]
                {
                    SyncState.Added,
                    SyncState.Updated
                }))
                {
                    this.OnUploadComplete(m.TrackedFile.SyncPath);
                }
            });
            // Removing exclusions can make files that sat in CantUpload uploadable, so they are
            // all retried.
            this.serviceLocator.Exclude.ExclusionsRemoved.Subscribe(this.fiber, delegate (System.Collections.Generic.IEnumerable<Dordalor.Client.Exclude.Exclusion> _)
            {
                this.RetryUploads();
            });
            this.serviceLocator.Drive.FileFavorited.Subscribe(this.fiber, new System.Action<Dordalor.Client.Cache.TrackedFile>(this.OnFileFavorited));
            // Unfavoriting runs on the IO fiber, not this handler's fiber, because it removes
            // cached content. For folders it re-enqueues itself on that fiber in time-boxed
            // slices.
            this.serviceLocator.Drive.FileUnfavorited.Subscribe(this.serviceLocator.IO.Fiber.WithMessage("Unfavoriting files"), new System.Action<Dordalor.Client.Cache.TrackedFile>(this.OnFileUnfavorited));
            this.serviceLocator.Drive.FolderFavorited.Subscribe(this.fiber, new System.Action<Dordalor.Client.Cache.TrackedFolder>(this.OnFolderFavorited));
            this.serviceLocator.Drive.FolderUnfavorited.Subscribe(this.serviceLocator.IO.Fiber.WithMessage("Unfavoriting folders"), new System.Action<Dordalor.Client.Cache.TrackedFolder>(this.OnFolderUnvaforited));

            // Periodic sweep, first after one FOLDER_TTL and then every FOLDER_TTL. The matching
            // entries are copied to an array before any TryRemove, so the dictionary is not
            // changed while the Where is iterating. An entry added just after a sweep lives almost
            // two TTLs before it is removed.
            this.fiber.Schedule(new System.Action(() =>
            {
                DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder expiringTrackedFolder;
                foreach (KeyValuePair<Dordalor.Client.Cache.SyncPath, DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder> e in this.mappedFolders.Where<KeyValuePair<SyncPath, ExpiringTrackedFolder>>((KeyValuePair<Dordalor.Client.Cache.SyncPath, DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder> a) => a.Value.expiryTime < this.serviceLocator.GetUtcNow()).ToArray<KeyValuePair<SyncPath, ExpiringTrackedFolder>>())
                {
                    this.mappedFolders.TryRemove(e.Key, out expiringTrackedFolder);
                }
            }), DriveHandler.FOLDER_TTL, DriveHandler.FOLDER_TTL);
        }
        
        /// <summary>
        /// Runs a first retry of CantUpload files on the fiber once the service is started, rather
        /// than on the caller's thread.
        /// </summary>
        public void Start()
        {
            this.fiber.Enqueue(new System.Action(() => this.RetryUploads()));
        }

        /// <summary>
        /// Makes a newly favorited file available offline. A Synced file already has current
        /// content, so it is only pinned with SetOffline. Any other state is handed to the download
        /// subsystem as a single-file DownloadsAvailable message.
        /// </summary>
        protected void OnFileFavorited(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            if (trackedFile.SyncState == SyncState.Synced)
            {
                try
                {
                    // A failure to pin is only logged; the file is not queued for download as a
                    // fallback.
                    this.SetOffline(trackedFile.SyncPath, true);
                    return;
                }
                catch (System.Exception ex)
                {
                    DriveHandler.log.Warn(string.Format("Could not set {0} offline", trackedFile.SyncPath), ex);
                    return;
                }
            }
            this.serviceLocator.Download.DownloadsAvailable.Publish(new DownloadsAvailableMessage(null, new Dordalor.Client.Cache.TrackedFile[]
            {
                trackedFile
            }, null));
        }

        /// <summary>
        /// Releases a file that is no longer a favorite. The order of checks matters: a file being
        /// opened in the foreground, excluded, or with unsupported attributes is left fully alone.
        /// A file with local content changes or in CantUpload is unpinned but keeps its cached
        /// bytes. Only the rest are removed from the cache, while staying in directory listings.
        /// </summary>
        private void OnFileUnfavorited(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            if (this.IsInForegroundDownloads(trackedFile))
            {
                return;
            }
            try
            {
                System.Collections.Generic.IEnumerable<string> selectors;
                if (this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, out selectors))
                {
                    DriveHandler.log.InfoFormat("Not removing {0} from the cache because it is excluded ({1})", trackedFile.SyncPath, selectors.Join(","));
                    return;
                }
                if (trackedFile.HasUnsupportedAttributes)
                {
                    DriveHandler.log.InfoFormat("Not removing {0} from the cache because it has unsupported attributes", trackedFile.SyncPath);
                    return;
                }
                // Unpinning happens before the local-changes and CantUpload checks, so those files
                // lose their offline flag even though their content is kept.
                this.SetOffline(trackedFile.SyncPath, false);
                if (trackedFile.SyncState.HasLocalChangesInContent())
                {
                    DriveHandler.log.InfoFormat("Not removing {0} from the cache because it has local changes", trackedFile.SyncPath);
                    return;
                }
                if (trackedFile.SyncState == Dordalor.Client.Cache.SyncState.CantUpload)
                {
                    DriveHandler.log.InfoFormat("Not removing {0} from the cache because it is {1}, reason: {2}", trackedFile.SyncPath, trackedFile.SyncState, trackedFile.CantChangeReason);
                    return;
                }
                this.RemoveFromCache(trackedFile.SyncPath, false);
            }
            catch (System.Exception ex)
            {
                DriveHandler.log.Warn(string.Format("Could not unset {0} offline", trackedFile.SyncPath), ex);
            }
        }

        /// <summary>
        /// Looks up a running download for the same file Id in the current snapshot. Returns false
        /// when there is none or when the match is a background download. Files are compared by Id,
        /// not by reference, because the record may have been refreshed.
        /// </summary>
        public bool IsInForegroundDownloads(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload runningDownload = this.currentDownloads.Values.FirstOrDefault<DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload>((DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload currentDownload) => currentDownload.trackedFile.Id == trackedFile.Id);
            return runningDownload != null && runningDownload.isForegroundDownload;
        }

        /// <summary>
        /// Pins or queues every file in the favorited folder's tree. The tree is the folders
        /// returned by Flatten, using the cache's subdirectory lookup. Synced files are pinned in
        /// place; all others are gathered into one DownloadsAvailable message. Failures to pin are
        /// logged per file and do not stop the loop.
        /// </summary>
        protected void OnFolderFavorited(Dordalor.Client.Cache.TrackedFolder trackedFolder)
        {
            System.Collections.Generic.List<Dordalor.Client.Cache.TrackedFile> forBackgroundDownload = new System.Collections.Generic.List<Dordalor.Client.Cache.TrackedFile>();
            
            Dordalor.Client.Cache.TrackedFolder[] trackedFolders = (from tf in trackedFolder.Flatten((Dordalor.Client.Cache.TrackedFolder tf) => this.serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id))
                                                              select tf).ToArray<Dordalor.Client.Cache.TrackedFolder>();
            foreach (Dordalor.Client.Cache.TrackedFile trackedFile in trackedFolders.SelectMany((Dordalor.Client.Cache.TrackedFolder tf) => this.serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id)).ToArray<Dordalor.Client.Cache.TrackedFile>())
            {
                try
                {
                    if (trackedFile.SyncState == Dordalor.Client.Cache.SyncState.Synced)
                    {
                        this.SetOffline(trackedFile.SyncPath, true);
                    }
                    else
                    {
                        forBackgroundDownload.Add(trackedFile);
                    }
                }
                catch (System.Exception ex)
                {
                    DriveHandler.log.Warn(string.Format("Could not set {0} Offline, while favoriting {1}", trackedFile.SyncPath, trackedFolder.SyncPath), ex);
                }
            }
            if (forBackgroundDownload.Count > 0)
            {
                this.serviceLocator.Download.DownloadsAvailable.Publish(new DownloadsAvailableMessage(Enumerable.Empty<Dordalor.Client.Cache.TrackedFolder>(), forBackgroundDownload, null));
            }
            // If any folder in the tree has metadata that is not loaded or was purged, its files
            // are not yet in the cache to pin. Metadata recovery with reason FavoritedFolder is
            // then started under the IO fiber lock inside a cache modification.
            if (trackedFolders.Any((Dordalor.Client.Cache.TrackedFolder f) => f.MetaDataRecoveryReason.IsMetadataNotLoadedOrPurged()))
            {
                this.serviceLocator.IO.Fiber.LockAndRun("Initiate Favorited folder metadata verification", delegate
                {
                    this.serviceLocator.Cache.SyncDataCache.ModifySyncData(delegate (Dordalor.Client.Cache.ISyncDataCacheModifier syncDataCacheModifier)
                    {
                        this.serviceLocator.MetaData.MetaDataVerifierController.Recover(Dordalor.Client.Cache.MetaDataRecoveryReason.FavoritedFolder, trackedFolder, syncDataCacheModifier);
                    });
                });
            }
        }

        /// <summary>
        /// Snapshots the folder tree and all its files once; the time-boxed worker below then walks
        /// the file array by index.
        /// </summary>
        private void OnFolderUnvaforited(Dordalor.Client.Cache.TrackedFolder trackedFolder)
        {
            
            Dordalor.Client.Cache.TrackedFolder[] trackedFolders = (from tf in trackedFolder.Flatten((Dordalor.Client.Cache.TrackedFolder tf) => this.serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id))
                                                              select tf).ToArray<Dordalor.Client.Cache.TrackedFolder>();
            
            Dordalor.Client.Cache.TrackedFile[] trackedFiles = trackedFolders.SelectMany((Dordalor.Client.Cache.TrackedFolder tf) => this.serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id)).ToArray<Dordalor.Client.Cache.TrackedFile>();
            this.OnFolderUnvaforited_Int(trackedFolder, trackedFolders, trackedFiles, 0);
        }

        /// <summary>
        /// Processes the unfavorited files from trackedFileCtr onward until
        /// MAX_TIME_TO_REMOVE_FAVORITES has elapsed. It then re-enqueues itself on the IO fiber so
        /// other IO work can run in between. Each slice first refreshes the folder and stops if the
        /// folder is gone or has been favorited again, directly or by inheritance.
        /// </summary>
        private void OnFolderUnvaforited_Int(Dordalor.Client.Cache.TrackedFolder trackedFolder, Dordalor.Client.Cache.TrackedFolder[] trackedFolders, Dordalor.Client.Cache.TrackedFile[] trackedFiles, int trackedFileCtr)
        {
            if (!this.serviceLocator.Cache.SyncDataCache.TryRefresh<Dordalor.Client.Cache.TrackedFolder>(ref trackedFolder))
            {
                return;
            }
            if (trackedFolder.Favorite.IsFavoritedOrInherited())
            {
                DriveHandler.log.Warn(string.Format("Abandoning unfavoriting {0} because it is now a favorite", trackedFolder));
                return;
            }
            System.DateTime utcNow = this.serviceLocator.GetUtcNow();
            while (trackedFileCtr < trackedFiles.Length)
            {
                this.OnFileUnfavorited(trackedFiles[trackedFileCtr]);
                // The time check comes after the current file is handled, so the next slice
                // resumes at the following index. For example, with 1000 files and the budget
                // exceeded while handling index 299, the next slice starts at 300.
                if (this.serviceLocator.GetUtcNow() - utcNow > DriveHandler.MAX_TIME_TO_REMOVE_FAVORITES)
                {
                    DriveHandler.log.Info(string.Format("Throttling unfavoriting {0}: {1} / {2}", trackedFolder, trackedFileCtr, trackedFiles.Length));
                    this.serviceLocator.IO.Fiber.Enqueue(string.Format("Unfavoriting {0}", trackedFolder), delegate
                    {
                        this.OnFolderUnvaforited_Int(trackedFolder, trackedFolders, trackedFiles, trackedFileCtr + 1);
                    });
                    return;
                }
                trackedFileCtr++;
            }
            // Once every file is done, subfolders still marked for FavoritedFolder recovery are
            // moved back to ordinary recovery reasons. The tree is re-read inside the modification
            // because it may have changed since the snapshot.
            if (trackedFolders.Any((Dordalor.Client.Cache.TrackedFolder f) => f.MetaDataRecoveryReason == Dordalor.Client.Cache.MetaDataRecoveryReason.FavoritedFolder))
            {
                this.serviceLocator.IO.Fiber.LockAndRun("Stop scheduled verification for Favorited subfolders", delegate
                {
                    this.serviceLocator.Cache.SyncDataCache.ModifySyncData(delegate (Dordalor.Client.Cache.ISyncDataCacheModifier syncDataCacheModifier)
                    {
                        if (!syncDataCacheModifier.TryRefresh(ref trackedFolder))
                        {
                            return;
                        }
                        foreach (Dordalor.Client.Cache.TrackedFolder folder in (from f in trackedFolder.Flatten((Dordalor.Client.Cache.TrackedFolder tf) => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id))
                                                                                    where f.MetaDataRecoveryReason == Dordalor.Client.Cache.MetaDataRecoveryReason.FavoritedFolder
                                                                                    select f).ToArray<Dordalor.Client.Cache.TrackedFolder>())
                        {
                            // A folder that was never accessed (no LastAccessTimeUtc) goes back to
                            // MetadataNotLoaded; one that was accessed becomes
                            // MetadataPartiallyLoaded.
                            Dordalor.Client.Cache.MetaDataRecoveryReason recoveryReason = (!folder.LastAccessTimeUtc.HasValue) ? Dordalor.Client.Cache.MetaDataRecoveryReason.MetadataNotLoaded : Dordalor.Client.Cache.MetaDataRecoveryReason.MetadataPartiallyLoaded;
                            // Only the recovery-reason argument of Set carries a value; every
                            // other Opt argument is passed as its default.
                            syncDataCacheModifier.UpdateRecord(folder.Set(default(Opt<long>), default(Opt<Dordalor.Client.Sync.SyncPointId>), default(Opt<System.Nullable<long>>), default(Opt<System.Nullable<long>>), default(Opt<Dordalor.Client.Cache.SyncPath>), default(Opt<Dordalor.Client.Cache.ActiveState>), default(Opt<System.Nullable<Dordalor.Client.Cache.CantChangeDirReason>>), default(Opt<Dordalor.Client.Cache.SyncDirState>), new Opt<Dordalor.Client.Cache.MetaDataRecoveryReason?>(recoveryReason), default(Opt<string>), default(Opt<System.Nullable<long>>), default(Opt<Dordalor.Client.Cache.Favorite>), default(Opt<System.Nullable<long>>), default(Opt<string>), default(Opt<System.DateTime>), default(Opt<bool>), default(Opt<bool>), default(Opt<System.Nullable<System.DateTime>>), default(Opt<Dordalor.Client.Cache.ItemFileAttributes>), default(Opt<System.Nullable<System.DateTime>>), default(Opt<System.Nullable<System.DateTime>>), default(Opt<System.Nullable<System.DateTime>>)));
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Mounts the volume at the configured cache path. On a DriveMountFailureException it
        /// reports the failure and returns early, so the exit hooks and the favorites cleanup below
        /// are only registered after a successful mount. Other exceptions from Mount propagate to
        /// the caller.
        /// </summary>
        public void StartState()
        {
            try
            {
                this.Mount(this.serviceLocator.Paths.DriveCachePath, this.VolumeLabel);
            }
            catch (DriveMountFailureException ex)
            {
                // IsEnabled always returns true, so in practice this throws only when SyncPath has
                // not been set before the mount failed.
                if (this.SyncPath == null || !this.IsEnabled)
                {
                    throw new System.InvalidOperationException("DriveHandler.SyncPath must be set, and IsEnabled must be true, when there are problems mounting SyncDrive", ex);
                }
                this.serviceLocator.Drive.MountError.Publish(ex);
                AlertType? alertType;
                // Maps the failure kind to a user alert. A wrong driver version schedules a reboot
                // instead of alerting, and a blocked kernel extension is only logged. Both leave
                // alertType null and so return without publishing.
                switch (ex.Result)
                {
                    case DriveMountFailureException.ResultEnum.PathConflict:
                        alertType = new AlertType?(AlertType.DrivePathConflict);
                        break;
                    case DriveMountFailureException.ResultEnum.InstallationProblem:
                        alertType = new AlertType?(AlertType.DriveInstallationProblem);
                        break;
                    case DriveMountFailureException.ResultEnum.WrongDriverVersion:
                        alertType = null;
                        this.serviceLocator.Platform.IsRebootScheduled = true;
                        break;
                    case DriveMountFailureException.ResultEnum.KernelExtensionBlocked:
                        alertType = null;
                        DriveHandler.log.ErrorFormat("Volume {0} can't be mounted, because user not allowed loading kernel extension.", this.VolumeLabel);
                        break;
                    default:
                        alertType = new AlertType?(AlertType.DriveUnexpectedError);
                        break;
                }
                if (ex.Quiet || !alertType.HasValue)
                {
                    return;
                }
                string[] triggeringPath = new string[]
                {
                    ex.SyncPath.CalculateOriginalPath()
                };
                AlertMessage alert = new AlertMessage(alertType.Value, ex.SyncPath, triggeringPath);
                serviceLocator.Events.AlertMessage.Publish(alert);
                return;
            }
            // Before exit, a non-forced unmount is attempted unless another handler already
            // cancelled the exit and the exit is not forced. If files are still open on the drive,
            // the exit is cancelled and the reason recorded.
            serviceLocator.Application.BeforeExit += (object s, BeforeExitEventArgs e) =>
            {
                if (e.Cancel && !e.ForceExit)
                {
                    return;
                }
                log.InfoFormat("Unmounting {0}", SyncPath);
                UnmountStatus status = this.UnMount(e.ForceExit);
                if (status == UnmountStatus.FilesOpened)
                {
                    log.WarnFormat("Unmounting {0} canceled. Files are open in SyncDrive", this.SyncPath);
                    e.Cancel = true;
                    e.Reasons.Add(CancelExitReason.SyncDriveFilesOpened);
                }
            };
            // On final exit the drive is force-unmounted through StopState and the handler is
            // disposed.
            this.serviceLocator.Application.Exiting += (object _, System.EventArgs __) =>
            {
                DriveHandler.log.InfoFormat("Unmounting {0}", this.SyncPath);
                this.StopState();
                this.Dispose();
            };
            // When the favorites feature is turned off, any favorites left over from before are
            // cleared asynchronously.
            if (!this.serviceLocator.Settings.IsFavoritesEnabled)
            {
                this.ClearFavorites();
            }
        }

        /// <summary>
        /// Forced unmount; the returned status is ignored here.
        /// </summary>
        public void StopState()
        {
            this.UnMount(true);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Unmounts, disposes and then deletes the whole local drive cache directory. Any failure,
        /// including in unmount or dispose, is caught and only its message is logged, so a reset
        /// never throws.
        /// </summary>
        public virtual void Reset()
        {
            try
            {
                this.StopState();
                this.Dispose();
                Dordalor.Client.IO.IDirectoryAdapter directory = this.serviceLocator.IO.FileSystemAdapter.GetDirectory(new Dordalor.Client.Cache.SyncPath(this.serviceLocator.Paths.DriveCachePath));
                if (directory.Exists)
                {
                    directory.RecursiveDelete();
                }
            }
            catch (System.Exception ex)
            {
                DriveHandler.log.WarnFormat("Couldn't delete cache because of {0}", ex.Message);
            }
        }

        protected abstract void Dispose(bool disposing);

        protected abstract ulong MaxVolumeSize
        {
            get;
        }
        
        protected abstract void RetryUpload(Dordalor.Client.Cache.TrackedFile trackedFile);
        
        public string VolumeLabel
        {
            get
            {
                return "Dordalor";
            }
        }

        public DriveState State
        {
            get;
            protected set;
        }

        public bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        public Dordalor.Client.Cache.SyncPath SyncPath
        {
            get;
            protected set;
        }

        /// <summary>
        /// Reports the fixed DRIVE_SPACE_AVAILABLE constant rather than a value derived from the
        /// cache settings.
        /// </summary>
        public ulong Size
        {
            get
            {
                return DRIVE_SPACE_AVAILABLE;
            }
        }
        
        /// <summary>
        /// Resolves the cache size in bytes. A VDI-provided size wins outright. Otherwise the user
        /// setting (0 means unset) and the provided setting (0 means 3 GB) are combined according
        /// to DriveCacheMode. For example, IncreaseOnly with provided 3 and user 5 gives 5 GB, or
        /// 5368709120 bytes; DecreaseOnly with the same values gives 3 GB.
        /// </summary>
        public long EffectiveCacheSizeInBytes
        {
            get
            {
                long? cacheSizeInBytes = this.serviceLocator.OS.VdiManager.CacheSizeOnVdiInBytes;
                if (cacheSizeInBytes.HasValue)
                {
                    return cacheSizeInBytes.Value;
                }

                int? userDriveCacheSizeInGb = this.serviceLocator.Settings.DriveCacheSize;
                if (userDriveCacheSizeInGb.HasValue && userDriveCacheSizeInGb.Value == 0)
                {
                    userDriveCacheSizeInGb = null;
                }
                int providedDriveCacheSizeInGb = this.serviceLocator.Settings.ProvidedDriveCacheSizeInGigabytes;
                if (providedDriveCacheSizeInGb == 0)
                {
                    providedDriveCacheSizeInGb = 3;
                }
                int cacheSizeInGb;
                CacheSizeRestrictionMode driveCacheMode = this.serviceLocator.Settings.DriveCacheMode;
                switch (driveCacheMode)
                {
                    case CacheSizeRestrictionMode.Fixed:
                        cacheSizeInGb = providedDriveCacheSizeInGb;
                        break;
                    case CacheSizeRestrictionMode.FullControl:
                        {
                            // FullControl uses the user's value if set, otherwise the provided
                            // one.
                            cacheSizeInGb = (userDriveCacheSizeInGb.HasValue ? userDriveCacheSizeInGb.GetValueOrDefault() : providedDriveCacheSizeInGb);
                            break;
                        }
                    case CacheSizeRestrictionMode.IncreaseOnly:
                        {
                            // IncreaseOnly lets the user only raise the size: an unset or smaller
                            // user value falls back to the provided one.
                            if ((!userDriveCacheSizeInGb.HasValue) || (userDriveCacheSizeInGb.GetValueOrDefault() < providedDriveCacheSizeInGb))
                            {
                                cacheSizeInGb = providedDriveCacheSizeInGb;
                            }
                            else
                            {
                                cacheSizeInGb = userDriveCacheSizeInGb.Value;
                            }
                            break;
                        }
                    case CacheSizeRestrictionMode.DecreaseOnly:
                        {
                            // DecreaseOnly is the mirror case: an unset or larger user value falls
                            // back to the provided one.
                            if ((!userDriveCacheSizeInGb.HasValue) || (userDriveCacheSizeInGb.GetValueOrDefault() > providedDriveCacheSizeInGb))
                            {
                                cacheSizeInGb = providedDriveCacheSizeInGb;
                            }
                            else
                            {
                                cacheSizeInGb = userDriveCacheSizeInGb.Value;
                            }
                            break;
                        }
                    default:
                        DriveHandler.log.Warn(string.Format("Drive cache mode {0} is not supported", this.serviceLocator.Settings.DriveCacheMode));
                        cacheSizeInGb = 3;
                        break;
                }
                // Guards against negative or zero settings; any non-positive result becomes 3 GB.
                if (cacheSizeInGb <= 0)
                {
                    cacheSizeInGb = 3;
                }
                // Casting to long before multiplying keeps values of 2 GB and above from
                // overflowing int arithmetic.
                return (long)cacheSizeInGb * 1024L * 1024L * 1024L;
            }
        }

        /// <summary>
        /// Subtracts from Size the summed sizes of sync points that are MappedInDrive, treating a
        /// missing size as 0. A negative sum is clamped to 0 before it is converted to ulong.
        /// </summary>
        public ulong FreeSpace
        {
            get
            {
                long totalUsedSpace = (from sp in this.serviceLocator.Sync.SyncPointSet.Where((Dordalor.Client.Sync.SyncPoint sp) => sp.State == Dordalor.Client.Sync.SyncPointState.MappedInDrive)
                            select sp.SyncPointSize.GetValueOrDefault()).Sum();
                totalUsedSpace = Math.Max(totalUsedSpace, 0L);
                return this.Size - Convert.ToUInt64(totalUsedSpace);
            }
        }

        protected abstract void Mount(string cachePath, string volumeName);

        protected abstract UnmountStatus UnMount_Int(bool forceUnmount);
        
        public abstract void RemoveFromCache(Dordalor.Client.Cache.SyncPath syncPath, bool removeFromDirectoryListings);
        
        /// <summary>
        /// Implemented by the platform to prepare a background download for a file. It yields the
        /// adapter, token and resume offset, and may throw DownloadFavoriteFileException, which
        /// DownloadInBackground turns into a FileDownloadError message.
        /// </summary>
        protected abstract void DownloadOffline(Dordalor.Client.Cache.TrackedFile trackedFile, out TDriveApiAdapter driveApiAdapter, out TDownloadToken downloadToken, out long startOffset);

        protected abstract void SetOffline(Dordalor.Client.Cache.SyncPath syncPath, bool offline);

        protected abstract void DownloadIncomplete(TDriveApiAdapter driveApiAdapter, Dordalor.Client.Cache.TrackedFile trackedFile, TDownloadToken downloadToken);

        /// <summary>
        /// Receives each flushed chunk: position is the absolute file offset of buffer[offset], and
        /// eof is true once the stream position has reached the file's cloud length.
        /// </summary>
        protected abstract void DownloadDataReady(TDriveApiAdapter driveApiAdapter, TDownloadToken downloadToken, bool eof, long position, byte[] buffer, int offset, int count);

        protected abstract void DownloadComplete(TDriveApiAdapter driveApiAdapter, Dordalor.Client.Cache.TrackedFile trackedFile, TDownloadToken downloadToken);

        public abstract Dordalor.Client.Sync.SyncPoint GetSyncPointByShortcutPath(Dordalor.Client.Cache.SyncPath syncPath);

        protected abstract void InformWatchersFileCreated(Dordalor.Client.Cache.TrackedFile trackedFile);

        protected abstract void InformWatchersFileUpdated(Dordalor.Client.Cache.TrackedFile trackedFile);

        protected abstract void InformWatchersFileDeleted(Dordalor.Client.Cache.TrackedFile trackedFile);

        protected abstract void InformWatchersFileMoved(Dordalor.Client.Cache.SyncPath originalSyncPath, Dordalor.Client.Cache.TrackedFile trackedFile);

        protected abstract void InformWatchersFolderCreated(Dordalor.Client.Cache.TrackedFolder trackedFolder);

        protected abstract void InformWatchersFolderMoved(Dordalor.Client.Cache.SyncPath originalSyncPath, Dordalor.Client.Cache.TrackedFolder trackedFolder);

        protected abstract void InformWatchersFolderDeleted(Dordalor.Client.Cache.TrackedFolder trackedFolder);

        protected abstract void TryEnableFolderIfConflictedWithFile(Dordalor.Client.Cache.SyncPath syncPath);

        protected abstract void TryEnableFileIfConflictedWithFolder(Dordalor.Client.Cache.SyncPath syncPath);

        /// <summary>
        /// Retries every CantUpload file whose sync point is currently MappedInDrive. Collecting
        /// the mapped Ids into a HashSet first makes the per-file check a constant-time lookup.
        /// </summary>
        private void RetryUploads()
        {
            System.Collections.Generic.HashSet<SyncPointId> mappedSyncPointIds = new System.Collections.Generic.HashSet<SyncPointId>(from sp in this.serviceLocator.Sync.SyncPointSet
                                                                                                                          where sp.State == Dordalor.Client.Sync.SyncPointState.MappedInDrive
                                                                                                                          select sp.Id);
            foreach (Dordalor.Client.Cache.TrackedFile tf in this.serviceLocator.Cache.SyncDataCache.GetFilesBySyncState(new Dordalor.Client.Cache.SyncState[]
            {
                Dordalor.Client.Cache.SyncState.CantUpload
            }))
            {
                if (mappedSyncPointIds.Contains(tf.SyncPointId))
                {
                    this.RetryUpload(tf);
                }
            }
        }

        /// <summary>
        /// Serializes unmount attempts; BeforeExit, Exiting and StopState can all call this from
        /// different threads.
        /// </summary>
        protected UnmountStatus UnMount(bool forceUnmount)
        {
            lock (this.unmountSync)
            {
                return this.UnMount_Int(forceUnmount);
            }
        }

        public virtual void RefreshDirectoryListing(SyncPath syncPath)
        {
        }
        
        public abstract void DeleteFile(ref Dordalor.Client.Cache.TrackedFile trackedFile);
        
        public abstract void DeleteFolder(ref Dordalor.Client.Cache.TrackedFolder trackedFolder);
        
        /// <summary>
        /// Applies a favorite change inside an open cache modification. Enabling first rejects
        /// excluded paths and paths that would exhaust local space; disabling skips both checks.
        /// The item must exist in the cache as a file or folder and lie in a sync point in a drive
        /// state. The favorite flag is set, and the matching Favorited or Unfavorited message is
        /// published only after the modification commits, which is what triggers OnFileFavorited
        /// and the other handlers.
        /// </summary>
        private void SetFavorite_Int(Dordalor.Client.Cache.ISyncDataCacheModifier syncDataCacheModifier, Dordalor.Client.Cache.SyncPath syncPath, bool enabled)
        {
            System.Collections.Generic.IEnumerable<string> selectors;
            bool isMandatory;
            if (enabled && this.serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, out selectors, out isMandatory))
            {
                bool fileExists;
                try
                {
                    // Whether a file exists at the path decides between the file and folder
                    // exclusion reasons; if the lookup fails, the path is treated as a folder.
                    fileExists = this.serviceLocator.IO.FileSystemAdapter.GetFile(syncPath).Exists;
                }
                catch (System.Exception ex)
                {
                    DriveHandler.log.Warn(string.Format("Could not get file info for {0}", syncPath), ex);
                    fileExists = false;
                }
                throw fileExists ? new CanNotFavoriteException(isMandatory ? CanNotFavoriteReason.FileExcludedMandatory : CanNotFavoriteReason.FileExcluded, syncPath, selectors) : new CanNotFavoriteException(isMandatory ? CanNotFavoriteReason.FolderExcludedMandatory : CanNotFavoriteReason.FolderExcluded, syncPath, selectors);
            }
            Dordalor.Client.Cache.TrackedFile trackedFile = null;
            Dordalor.Client.Cache.TrackedFolder trackedFolder = null;
            if (!this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile) && !this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out trackedFolder))
            {
                DriveHandler.NotInDriveSyncPointException notInDriveSyncPointException = new DriveHandler.NotInDriveSyncPointException(syncPath);
                DriveHandler.log.Warn(notInDriveSyncPointException.Message);
                throw notInDriveSyncPointException;
            }
            if (enabled)
            {
                // Space needed is the cloud length, else the local length, else 0. For a folder,
                // this is summed over all files in its tree. It is then subtracted, together with
                // the configured minimum free space, from the space free on the cache's drive. For
                // example, 10 GB free minus 7 GB required minus a 3 GB minimum leaves 0, which is
                // rejected because the test is "<= 0".
                long spaceRequiredOnDisk = (trackedFile != null) ? (trackedFile.CloudLength ?? trackedFile.Length ?? 0L) : (from folder in trackedFolder.Flatten((Dordalor.Client.Cache.TrackedFolder tf) => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id))
                                                                                                            from file in syncDataCacheModifier.GetFilesInFolder(folder.Id)
                                                                                                            select file.CloudLength ?? file.Length ?? 0L).Sum();
                long availableSpace = this.serviceLocator.OS.SpaceInDriveProvider.GetSelectedDrive(this.serviceLocator.Paths.DriveCachePath).AvailableSpaceInBytes;
                availableSpace -= spaceRequiredOnDisk;
                availableSpace -= this.serviceLocator.Settings.MinFreeDiskSpaceReqForDownload;
                if (availableSpace <= 0L)
                {
                    throw new CanNotFavoriteException(CanNotFavoriteReason.NotEnoughSpaceOnLocalStorage, syncPath, new string[0]);
                }
            }
            DriveHandler.log.InfoFormat("{0} {1}", enabled ? "Favorite" : "Unfavorite", syncPath);
            Dordalor.Client.Sync.SyncPoint syncPointForPath = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPointForPath == null || !syncPointForPath.State.IsDrive())
            {
                DriveHandler.NotInDriveSyncPointException notInDriveSyncPointException = new DriveHandler.NotInDriveSyncPointException(syncPath);
                DriveHandler.log.Warn(notInDriveSyncPointException.Message);
                throw notInDriveSyncPointException;
            }
            if (trackedFile != null)
            {
                syncDataCacheModifier.SetFavorite(trackedFile, enabled);
                syncDataCacheModifier.PublishAfterCommit<Dordalor.Client.Cache.TrackedFile>(enabled ? this.serviceLocator.Drive.FileFavorited : this.serviceLocator.Drive.FileUnfavorited, trackedFile);
                return;
            }
            syncDataCacheModifier.SetFavorite(trackedFolder, enabled);
            syncDataCacheModifier.PublishAfterCommit<Dordalor.Client.Cache.TrackedFolder>(enabled ? this.serviceLocator.Drive.FolderFavorited : this.serviceLocator.Drive.FolderUnfavorited, trackedFolder);
        }

        /// <summary>
        /// Public entry point: runs SetFavorite_Int under the IO fiber lock, inside a cache
        /// modification.
        /// </summary>
        public void SetFavorite(Dordalor.Client.Cache.SyncPath syncPath, bool enabled)
        {
            this.serviceLocator.IO.Fiber.LockAndRun("DriveHandler SetFavorite", delegate
            {
                this.serviceLocator.Cache.SyncDataCache.ModifySyncData(delegate (Dordalor.Client.Cache.ISyncDataCacheModifier modifier)
                {
                    this.SetFavorite_Int(modifier, syncPath, enabled);
                });
            });
        }

        /// <summary>
        /// Downloads a favorited file into the cache. It registers the download in currentDownloads
        /// and favoriteDownloads, runs the downloader, then in finally unregisters it and reports
        /// completion or incompleteness to the platform. The stream's flush handler is where each
        /// chunk reaches DownloadDataReady and where an abort is raised.
        /// </summary>
        public virtual void DownloadInBackground(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            
            TDownloadToken downloadToken = default(TDownloadToken);
            TDriveApiAdapter driveApiAdapter = default(TDriveApiAdapter);
            long startOffset;
            try
            {
                this.DownloadOffline(trackedFile, out driveApiAdapter, out downloadToken, out startOffset);
            }
            catch (DriveHandler.DownloadFavoriteFileException)
            {
                DriveHandler.log.WarnFormat("Can not download {0} in background", trackedFile.SyncPath);
                this.serviceLocator.Download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
                return;
            }
            bool eof = false;
            DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload runningDownload = new DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload();
            runningDownload.isForegroundDownload = false;
            runningDownload.trackedFile = trackedFile;
            DownloadStream writeStream = this.CreateDownloadStream(trackedFile.SyncPath, startOffset, trackedFile.CloudLength ?? 0L);
            // Each flush either forwards the chunk or throws to abort the download. Once eof has
            // been seen, later flushes are ignored.
            writeStream.OnFlush += delegate (byte[] buffer, int offset, int count)
            {
                if (eof)
                {
                    return;
                }
                // The download continues while its token is still a background download, or after
                // the file has been marked as a foreground download. Otherwise EndDownload has
                // removed it, and throwing DownloadAbortedInDriveException stops the transfer.
                if (this.favoriteDownloads.ContainsKey(downloadToken) || runningDownload.isForegroundDownload)
                {
                    // Unmounting is only set on a forced unmount, see OnUnmounting; from then on
                    // every flush aborts with DownloadAbortedDueToDriveUnmountException.
                    if (this.State.IsAny(new DriveState[]
                    {
                        DriveState.Unmounting,
                        DriveState.Unmounted
                    }))
                    {
                        throw new DriveHandler.DownloadAbortedDueToDriveUnmountException(trackedFile);
                    }
                    // The chunk's start is the stream position minus the flushed count. For
                    // example, flushing 4096 bytes that bring Position to 12288 reports offset
                    // 8192, and eof becomes true once Position reaches CloudLength.
                    eof = writeStream.Position >= trackedFile.CloudLength;
                    this.DownloadDataReady(driveApiAdapter, downloadToken, eof, writeStream.Position - count, buffer, offset, count);
                    return;
                }
                else
                {
                    eof = false;
                    throw new DriveHandler.DownloadAbortedInDriveException(trackedFile);
                }
            };
            try
            {
                // Both maps are updated before Download starts, so IsInForegroundDownloads and the
                // flush handler see this download from the first chunk.
                Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload>(ref this.currentDownloads, (ImmutableDictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload> ad) => ad.SetItem(downloadToken, runningDownload));
                
                Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, Dordalor.Client.Cache.TrackedFile>(ref this.favoriteDownloads, delegate (System.Collections.Generic.Dictionary<TDownloadToken, Dordalor.Client.Cache.TrackedFile> ad)
                {
                    ad[downloadToken] = trackedFile;
                });
                DriveHandler.log.InfoFormat("Downloading {0} in background", trackedFile.SyncPath);
                // The first lambda lets the downloader observe, at any time, whether this download
                // has been marked as foreground.
                this.serviceLocator.Download.Downloader.Download(trackedFile, () => runningDownload.isForegroundDownload, () => writeStream);
            }
            finally
            {
                Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload>(ref this.currentDownloads, (ImmutableDictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload> ad) => ad.Remove(downloadToken));
                Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, Dordalor.Client.Cache.TrackedFile>(ref this.favoriteDownloads, delegate (System.Collections.Generic.Dictionary<TDownloadToken, Dordalor.Client.Cache.TrackedFile> ad)
                {
                    ad.Remove(downloadToken);
                });
                // The record is refreshed so completion is reported with the latest cached state.
                // If the refresh fails, the original record is kept for reporting. trackedFileNew
                // is checked for null below before its favorite state is used.
                Dordalor.Client.Cache.TrackedFile trackedFileNew = trackedFile;
                if (this.serviceLocator.Cache.SyncDataCache.TryRefresh<Dordalor.Client.Cache.TrackedFile>(ref trackedFileNew))
                {
                    trackedFile = trackedFileNew;

                }
                if (!eof)
                {
                    this.DownloadIncomplete(driveApiAdapter, trackedFile, downloadToken);
                }
                else
                {
                    // If the user unfavorited the file while it was downloading, the completed
                    // content is unpinned so it becomes an ordinary cached file.
                    if (trackedFileNew != null && !trackedFileNew.Favorite.IsFavoritedOrInherited())
                    {
                        DriveHandler.log.DebugFormat("File {0} is unfavorited right after downloading, unsetting it offline", trackedFileNew.SyncPath);
                        this.SetOffline(trackedFileNew.SyncPath, false);
                    }
                    this.DownloadComplete(driveApiAdapter, trackedFile, downloadToken);

                }
                this.DownloadThreadFinished();
            }
        }

        public abstract bool IsFileInCache(Dordalor.Client.Cache.TrackedFile trackedFile, out long length);

        public abstract bool IsFolderInCache(Dordalor.Client.Cache.TrackedFolder trackedFolder);

        public abstract bool IsItemVisibleToFileSystem(Dordalor.Client.Cache.TrackedItem trackedItem);

        private void InformWatchersFolder(Dordalor.Client.Sync.SyncPoint syncPoint)
        {
            if (syncPoint.SyncPath == null)
            {
                return;
            }
            DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder expiringTrackedFolder;
            if (this.mappedFolders.TryRemove(syncPoint.SyncPath, out expiringTrackedFolder))
            {
                this.InformWatchersFolderCreated_Int(expiringTrackedFolder.trackedFolder);
            }
        }

        protected virtual void HandleSyncPointMapped(Dordalor.Client.Sync.SyncPoint syncPoint)
        {
            Dordalor.Client.Cache.TrackedFolder trackedFolder;
            if (!syncPoint.SyncPath.IsContainedWithin(this.SyncPath) || !this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, syncPoint.SyncPath, out trackedFolder))
            {
                return;
            }
            this.InformWatchersFolderCreated_Int(trackedFolder);
            DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder folderTTL = new DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder
            {
                trackedFolder = trackedFolder,
                expiryTime = this.serviceLocator.GetUtcNow().Add(DriveHandler.FOLDER_TTL)
            };
            this.mappedFolders.AddOrUpdate(syncPoint.SyncPath, folderTTL, (Dordalor.Client.Cache.SyncPath _, DriveHandler<TDriveApiAdapter, TDownloadToken>.ExpiringTrackedFolder __) => folderTTL);
        }

        protected virtual void HandleSyncPointBeforeUnMapOrDelete(Dordalor.Client.Sync.SyncPoint syncPoint)
        {
            if (syncPoint.State != Dordalor.Client.Sync.SyncPointState.MappedInDrive)
            {
                return;
            }
            this.RemoveFromCache(syncPoint.SyncPath, true);
        }

        protected virtual void HandleSyncPointUnMapped(SyncPointUnMappedOrDeletedMessage syncPointUnMappedMessage)
        {
            if (syncPointUnMappedMessage.TrackedFolder != null && syncPointUnMappedMessage.SyncPath.IsContainedWithin(this.SyncPath))
            {
                this.InformWatchersFolderDeleted_Int(syncPointUnMappedMessage.TrackedFolder);
            }
        }

        private void HandleSyncPointModified(SyncPointModified syncPointModified)
        {
            if (syncPointModified.Original.State != Dordalor.Client.Sync.SyncPointState.MappedInDrive || syncPointModified.Modified.State != Dordalor.Client.Sync.SyncPointState.MappedInDrive)
            {
                return;
            }
            if (syncPointModified.Original.SyncPath != syncPointModified.Modified.SyncPath)
            {
                Dordalor.Client.Cache.TrackedFolder trackedFolder;
                if (this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPointModified.Modified, syncPointModified.Modified.SyncPath, out trackedFolder))
                {
                    this.InformWatchersFolderMoved_Int(syncPointModified.Original.SyncPath, trackedFolder);
                }
            }
        }

        protected virtual void HandleDriveFolderReady(Dordalor.Client.Cache.TrackedFolder trackedFolder)
        {
            this.InformWatchersFolderCreated_Int(trackedFolder);
        }

        protected void HandleOpenDLPSensitiveFile(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            if (trackedFile.SyncState == Dordalor.Client.Cache.SyncState.CanNotDownload)
            {
                return;
            }
            this.serviceLocator.IO.Fiber.Enqueue("DriveHandler.UpdateDlpFileState", delegate
            {
                this.serviceLocator.Cache.SyncDataCache.ModifySyncData(delegate (Dordalor.Client.Cache.ISyncDataCacheModifier modifier)
                {
                    if (this.serviceLocator.Cache.SyncDataCache.IsUnchanged(trackedFile))
                    {
                        modifier.UpdateRecord(trackedFile.SetSyncState(Dordalor.Client.Cache.SyncState.CanNotDownload, trackedFile.CantChangeReason, new System.DateTime?(this.serviceLocator.GetUtcNow())));
                    }
                });
            });
        }

        /// <summary>
        /// Starts a foreground download for a file being opened on the drive. It rejects excluded
        /// paths, a disconnected session, files with pending local changes and DLP-blocked files. A
        /// zero-length file is reported complete at once without a thread. Otherwise a named
        /// background thread runs the download while the flush handler feeds chunks to the
        /// platform.
        /// </summary>
        public virtual void BeginDownload(TDriveApiAdapter driveApiAdapter, Dordalor.Client.Cache.SyncPath syncPath, TDownloadToken downloadToken, long startOffset)
        {
            // An excluded path throws PathNotFoundException, so to the caller the file looks
            // absent.
            this.EnforceExclusions("downloading", syncPath);
            if (!this.serviceLocator.Sync.Session.Connected)
            {
                throw new DriveHandler.DisconnectedException(string.Format("Can not download {0} because client is not connected.", syncPath));
            }
            Dordalor.Client.Cache.TrackedFile trackedFile = this.serviceLocator.Cache.SyncDataCache.GetFile(syncPath);
            // Downloading over a file with unsubmitted local changes would overwrite them, so any
            // added, updated or pending-hash state is refused.
            if (trackedFile.SyncState.IsAny(new SyncState[]
            {
                SyncState.Added,
                SyncState.Added_NeedsHash,
                SyncState.CheckIfUpdated,
                SyncState.Updated,
                SyncState.Updated_Rehash
            }))
            {
                throw new System.InvalidOperationException(string.Format("Can not download {0} while it has changes, in state: {1}", trackedFile.SyncPath, trackedFile.SyncState));
            }
            // A known zero length needs no transfer. The download is briefly registered as a
            // foreground download so platform code sees it, and a single empty chunk with eof set
            // completes it. A null CloudLength does not take this branch.
            if (trackedFile.CloudLength == 0L)
            {
                DriveHandler.log.InfoFormat("Skipping download of 0-length file: {0}", syncPath);
                Dordalor.Client.Threading.ThreadEx.CopyModify(ref this.currentDownloads, cd => cd.SetItem(downloadToken, new DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload { isForegroundDownload = true, trackedFile = trackedFile }));
                try
                {
                    this.DownloadDataReady(driveApiAdapter, downloadToken, true, 0L, new byte[0], 0, 0);
                }
                finally
                {
                    Dordalor.Client.Threading.ThreadEx.CopyModify(ref this.currentDownloads, cd => cd.Remove(downloadToken));
                }
                return;
            }
            // Files whose DLP-protected open was cancelled are marked CanNotDownload on the IO
            // fiber, and the open fails with FileIsSensitiveException.
            if (trackedFile.CantChangeReason.IsAny<Dordalor.Client.Cache.CantChangeReason?>(new Dordalor.Client.Cache.CantChangeReason?[]
            {
                CantChangeReason.DlpOpenCanceledDueToApplicationAccess,
                CantChangeReason.DlpOpenCanceledDueToPolicyDisallowed
            }))
            {
                this.HandleOpenDLPSensitiveFile(trackedFile);
                throw new DriveHandler.FileIsSensitiveException(string.Format("The following file can not be accessed because it is flagged for DLP protection: {0}", trackedFile));
            }
            // A partial file can only be resumed if it belongs to the version now in the cloud.
            // Any mismatch between DownloadingHash and CloudHash, including exactly one of them
            // missing, restarts from offset 0.
            if (startOffset > 0L)
            {
                Sha256Hash? downloadingHash = trackedFile.DownloadingHash;
                Sha256Hash? cloudHash = trackedFile.CloudHash;

                if (downloadingHash.HasValue != cloudHash.HasValue || (downloadingHash.HasValue && cloudHash.HasValue && downloadingHash.GetValueOrDefault() != cloudHash.GetValueOrDefault()))
                {
                    startOffset = 0L;
                }
            }
            bool eof = false;
            DownloadStream writeStream = this.CreateDownloadStream(trackedFile.SyncPath, startOffset, trackedFile.CloudLength ?? 0L);
            writeStream.OnFlush += delegate (byte[] buffer, int offset, int count)
            {
                if (eof)
                {
                    return;
                }
                // Same flush rules as DownloadInBackground, except that continuation depends only
                // on the token still being in activeDownloads, which EndDownload clears.
                if (this.activeDownloads.ContainsKey(downloadToken))
                {
                    if (this.State.IsAny(new DriveState[]
                    {
                            DriveState.Unmounting,
                            DriveState.Unmounted
                    }))
                    {
                        throw new DriveHandler.DownloadAbortedDueToDriveUnmountException(trackedFile);
                    }
                    eof = writeStream.Position >= trackedFile.CloudLength;
                    this.DownloadDataReady(driveApiAdapter, downloadToken, eof, writeStream.Position - count, buffer, offset, count);
                    return;
                }
                else
                {
                    eof = false;
                    throw new DriveHandler.DownloadAbortedInDriveException(trackedFile);
                }
            };
            string threadName;
            // Takes a name from the 15-name pool. When all are in use, the shared fallback name is
            // used, and threadName stays null so nothing is returned to the pool later.
            if (!this.foregroundDownloadThreadNames.TryDequeue(out threadName))
            {
                DriveHandler.log.Warn("Many downloads running, no available names for a new download thread, using \"RR\"");
                threadName = null;
            }
            System.Threading.Thread thread = this.CreateDownloadThread(threadName ?? FOREGROUND_DOWNLOAD_THREAD_NAME_WHEN_TOO_MANY_IN_USE, syncPath, delegate
            {
                // Registered as a foreground download inside the thread, so
                // IsInForegroundDownloads reports true while the transfer runs and
                // OnFileUnfavorited leaves the file alone.
                DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload runningDownload = new DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload();
                runningDownload.isForegroundDownload = true;
                runningDownload.trackedFile = trackedFile;
                Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload>(ref this.currentDownloads, (ImmutableDictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload> cd) => cd.SetItem(downloadToken, runningDownload));
                try
                {
                    this.serviceLocator.Download.DownloadController.RunForegroundDownload(trackedFile, () => writeStream);
                }
                catch (DriveHandler.FileTooLargeForDriveException)
                {
                    DriveHandler.log.WarnFormat("Skipping downloading of {0}", syncPath);
                }
                finally
                {
                    // Cleanup runs on every exit path: unregister from both maps, refresh the
                    // record, report the result, return the thread name and call the
                    // DownloadThreadFinished hook.
                    Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload>(ref this.currentDownloads, (ImmutableDictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.RunningDownload> cd) => cd.Remove(downloadToken));
                    Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload>(ref this.activeDownloads, delegate (System.Collections.Generic.Dictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload> ad)
                    {
                        ad.Remove(downloadToken);
                    });
                    Dordalor.Client.Cache.TrackedFile trackedFileNew = trackedFile;
                    this.serviceLocator.Cache.SyncDataCache.TryRefresh<Dordalor.Client.Cache.TrackedFile>(ref trackedFileNew);
                    Dordalor.Client.Cache.TrackedFile latestTrackedFile = trackedFileNew ?? trackedFile;
                    if (!eof)
                    {
                        this.DownloadIncomplete(driveApiAdapter, latestTrackedFile, downloadToken);
                    }
                    else
                    {
                        this.DownloadComplete(driveApiAdapter, latestTrackedFile, downloadToken);
                        Dordalor.Client.Cache.TrackedFolder trackedFolder;
                        // A completed foreground download counts as an access to its parent
                        // folder, published as FolderAccessed when the parent is in the cache.
                        if (this.serviceLocator.Cache.SyncDataCache.TryGetById(trackedFile.ParentId, out trackedFolder))
                        {
                            this.serviceLocator.Drive.FolderAccessed.Publish(trackedFolder);
                        }
                    }
                    if (threadName != null)
                    {
                        this.foregroundDownloadThreadNames.Enqueue(threadName);
                    }
                    this.DownloadThreadFinished();
                }
            });
            // The entry is added before thread.Start, so the token is already in activeDownloads
            // when the first flush checks it.
            DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload activeDownload = new DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload
            {
                trackedFile = trackedFile,
                downloadThread = thread
            };
            Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload>(ref this.activeDownloads, delegate (System.Collections.Generic.Dictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload> ad)
            {
                ad[downloadToken] = activeDownload;
            });
            thread.Start();
        }

        /// <summary>
        /// Hook called at the end of every background and foreground download; empty by default.
        /// </summary>
        protected virtual void DownloadThreadFinished()
        {
        }

        protected void EnforceExclusions(string operation, Dordalor.Client.Cache.SyncPath syncPath)
        {
            System.Collections.Generic.IEnumerable<string> selectors;
            if (this.serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, out selectors))
            {
                string message = string.Format("Not {0} {1} because it is excluded: {2}", operation, syncPath, selectors.Join(","));
                DriveHandler.log.WarnFormat(message, System.Array.Empty<object>());
                throw new Dordalor.Client.IO.DataStore.PathNotFoundException(syncPath);
            }
        }

        /// <summary>
        /// Wraps the work so any exception is logged with the file path instead of escaping the
        /// thread, where an unhandled exception would end the process. IsBackground keeps the
        /// thread from holding the process open at exit.
        /// </summary>
        protected virtual System.Threading.Thread CreateDownloadThread(string threadName, Dordalor.Client.Cache.SyncPath fileSyncPath, System.Threading.ThreadStart threadStart)
        {
            return new System.Threading.Thread(delegate
            {
                try
                {
                    threadStart();
                }
                catch (System.Exception ex)
                {
                    DriveHandler.log.Error(string.Format("Unhandled exception when downloading {0}", fileSyncPath), ex);
                }
            })
            {
                IsBackground = true,
                Name = threadName
            };
        }

        /// <summary>
        /// Stops a download by token. For a foreground download, removing the token makes the next
        /// flush throw, and the thread is then given DOWNLOAD_THREAD_END_TIMEOUT to finish before
        /// Abort is called. For a background download, removing the token aborts it on the next
        /// flush unless the download has been marked as foreground. An unknown token does nothing.
        /// </summary>
        public void EndDownload(TDownloadToken downloadToken)
        {
            DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload driveDownload;
            if (this.activeDownloads.TryGetValue(downloadToken, out driveDownload))
            {
                Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload>(ref this.activeDownloads, delegate (System.Collections.Generic.Dictionary<TDownloadToken, DriveHandler<TDriveApiAdapter, TDownloadToken>.DriveDownload> ad)
                {
                    ad.Remove(downloadToken);
                });
                if (!driveDownload.downloadThread.Join(DriveHandler.DOWNLOAD_THREAD_END_TIMEOUT))
                {
                    DriveHandler.log.WarnFormat("Can not abort download of {0}", driveDownload.trackedFile);
                    driveDownload.downloadThread.Abort();
                    return;
                }
            }
            else if (this.favoriteDownloads.ContainsKey(downloadToken))
            {
                Dordalor.Client.Threading.ThreadEx.CopyModify<TDownloadToken, Dordalor.Client.Cache.TrackedFile>(ref this.favoriteDownloads, delegate (System.Collections.Generic.Dictionary<TDownloadToken, Dordalor.Client.Cache.TrackedFile> ad)
                {
                    ad.Remove(downloadToken);
                });
            }
        }

        /// <summary>
        /// Validates that a path may be modified and returns two sync points. The first is the one
        /// used for upload and submit. The second is its outermost ancestor reached through mapped
        /// or implicitly mapped parents. Throws if the path has no sync point, is the sync point's
        /// own root folder, or the sync point is read-only.
        /// </summary>
        protected void CheckCanModify(string logAction, Dordalor.Client.Cache.SyncPath syncPath, out Dordalor.Client.Sync.SyncPoint uploadSyncPoint, out Dordalor.Client.Sync.SyncPoint syncPoint)
        {
            uploadSyncPoint = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(syncPath);
            if (uploadSyncPoint == null)
            {
                string message = string.Format("Can not {0} {1} because it is not in a syncpoint", logAction, syncPath);
                DriveHandler.log.Warn(message);
                throw new DriveHandler.NoSyncPointException(message);
            }
            if (uploadSyncPoint.SyncPath == syncPath)
            {
                string message = string.Format("Can not {0} {1} because it is syncpoint root folder", logAction, syncPath);
                DriveHandler.log.Warn(message);
                throw new DriveHandler.ReadOnlyException(message);
            }
            if (!uploadSyncPoint.CanWrite)
            {
                string message = string.Format("Can not {0} {1} because {2} is read-only", logAction, syncPath, uploadSyncPoint);
                DriveHandler.log.Warn(message);
                throw new DriveHandler.ReadOnlyException(message);
            }
            syncPoint = uploadSyncPoint;
            // Climbs parents while they are mapped. For example, A mapped, B mapped, C the upload
            // sync point gives A; if B is not mapped, the climb stops at C.
            while (syncPoint.ParentId.HasValue)
            {
                Dordalor.Client.Sync.SyncPoint representingSyncPoint = this.serviceLocator.Sync.SyncPointSet.GetById(syncPoint.ParentId.Value);
                if (!representingSyncPoint.State.IsMappedOrImplicitlyMapped())
                {
                    break;
                }
                syncPoint = representingSyncPoint;
            }
        }

        public virtual void OnUploadComplete(Dordalor.Client.Cache.SyncPath syncPath)
        {
        }
        
        public abstract System.Collections.Generic.IEnumerable<Dordalor.Client.Cache.TrackedItem> ListDirectory(Dordalor.Client.Cache.TrackedFolder trackedFolder);
        
        public abstract System.Collections.Generic.IEnumerable<Dordalor.Client.Cache.TrackedItem> ListRootDirectory(out System.Collections.Generic.IEnumerable<SyncPointLink> localSyncPointLinks);

        /// <summary>
        /// Stores a new user cache size in whole gigabytes and applies the resulting effective
        /// size. The division truncates, so 1610612736 bytes (1.5 GB) is stored as 1. In
        /// FullControl mode the effective size is then 1073741824, which differs from the request
        /// and logs a warning. Under VDI the request is refused.
        /// </summary>
        public void SetCacheSize(long cacheSizeInBytes)
        {
            if (this.EffectiveCacheSizeInBytes == cacheSizeInBytes)
            {
                return;
            }
            if (this.serviceLocator.OS.VdiManager.CacheSizeOnVdiInBytes != null)
            {
                DriveHandler.log.Warn(string.Format("Tried to set drive cache size under VDI environment to {0:#,#} bytes. Continue using {1:#,#} bytes", cacheSizeInBytes, this.EffectiveCacheSizeInBytes));
                return;
            }
            DriveHandler.log.Info(string.Format("Setting drive cache size to {0} bytes", cacheSizeInBytes));
            this.serviceLocator.Settings.DriveCacheSize = new int?((int)(cacheSizeInBytes / 1024L / 1024L / 1024L));
            long effectiveCacheSizeInBytes = this.EffectiveCacheSizeInBytes;
            this.SetCacheSizeInternal(effectiveCacheSizeInBytes);
            if (effectiveCacheSizeInBytes != cacheSizeInBytes)
            {
                DriveHandler.log.Warn(string.Format("Actual drive cache size value has been set to {0:#,#} bytes", this.EffectiveCacheSizeInBytes));
            }
        }

        protected abstract void SetCacheSizeInternal(long cacheSizeInBytes);

        protected void OnMounted()
        {
            this.State = DriveState.Mounted;
            this.serviceLocator.Drive.Mounted.Publish(null);
        }

        protected void OnUnmounted()
        {
            this.State = DriveState.Unmounted;
            EventHandler<System.EventArgs> unmounted = this.Unmounted;
            if (unmounted != null)
            {
                unmounted(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler<System.EventArgs> Unmounted;

        /// <summary>
        /// Only a forced unmount changes State to Unmounting, and that is what makes the flush
        /// handlers abort downloads. A non-forced attempt still raises Unmounting but leaves
        /// downloads running.
        /// </summary>
        protected void OnUnmounting(bool forced)
        {
            if (forced)
            {
                this.State = DriveState.Unmounting;
            }
            EventHandler unmounting = this.Unmounting;
            if (unmounting != null)
            {
                unmounting(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler Unmounting;

        /// <summary>
        /// Queues favorite clearing on this handler's fiber, then runs it under the IO fiber lock
        /// inside one cache modification.
        /// </summary>
        public void ClearFavorites()
        {
            this.fiber.Enqueue(new System.Action(() => this.serviceLocator.IO.Fiber.LockAndRun("DriveHandler ClearFavorites", new System.Action(() => this.serviceLocator.Cache.SyncDataCache.ModifySyncData(new System.Action<Dordalor.Client.Cache.ISyncDataCacheModifier>(this.ClearFavorites))))));
        }

        /// <summary>
        /// Unfavorites every explicitly Favorited folder and file in DordalorDrive sync points,
        /// folders first, then files. Inherited favorites are not touched directly. A failure on
        /// one item is logged and the loop continues. Each call publishes an Unfavorited message
        /// after commit, so content release happens in OnFileUnfavorited and OnFolderUnvaforited.
        /// </summary>
        private void ClearFavorites(Dordalor.Client.Cache.ISyncDataCacheModifier modifier)
        {
            foreach (Dordalor.Client.Sync.SyncPoint syncPoint in this.serviceLocator.Sync.SyncPointSet.ToArray<Dordalor.Client.Sync.SyncPoint>())
            {
                if (syncPoint.Type == SyncPointType.DordalorDrive)
                {
                    foreach (Dordalor.Client.Cache.TrackedFolder trackedFolder in this.serviceLocator.Cache.SyncDataCache.AllTrackedFoldersInSyncPoint(syncPoint.Id).ToArray<Dordalor.Client.Cache.TrackedFolder>())
                    {
                        if (trackedFolder.Favorite == Dordalor.Client.Cache.Favorite.Favorited)
                        {
                            try
                            {
                                this.SetFavorite_Int(modifier, trackedFolder.SyncPath, false);
                            }
                            catch (System.Exception ex)
                            {
                                DriveHandler.log.Warn(string.Format("Disabling favorite status for the folder \"{0}\" failed", trackedFolder.SyncPath), ex);
                            }
                        }
                    }
                    foreach (Dordalor.Client.Cache.TrackedFile trackedFile in this.serviceLocator.Cache.SyncDataCache.AllTrackedFilesInSyncPoint(syncPoint.Id).ToArray<Dordalor.Client.Cache.TrackedFile>())
                    {
                        if (trackedFile.Favorite == Dordalor.Client.Cache.Favorite.Favorited)
                        {
                            try
                            {
                                this.SetFavorite_Int(modifier, trackedFile.SyncPath, false);
                            }
                            catch (System.Exception ex)
                            {
                                DriveHandler.log.Warn(string.Format("Disabling favorite status for the file \"{0}\" failed", trackedFile.SyncPath), ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes eligible files from the cache while keeping them in listings. Eligible files are
        /// in MappedInDrive sync points, have a Favorite value of exactly Unfavorited, have no
        /// local content changes or unsupported attributes, are not excluded and are not queued for
        /// download. Files in AddedInCloud or Moved_VisibleInSyncDrive qualify only when a
        /// DownloadingHash exists. onlySynced additionally requires the Synced state.
        /// </summary>
        public void ClearCacheSync(bool onlySynced = false)
        {
            Dordalor.Client.Exclude.IExclusionSet exclusionSet = this.serviceLocator.Exclude.ExclusionSet;
            IDownloadController downloadController = this.serviceLocator.Download.DownloadController;
            Dordalor.Client.Cache.ISyncDataCache cache = this.serviceLocator.Cache.SyncDataCache;
            System.Func<Dordalor.Client.Cache.TrackedFile, bool> trackedFilePredicateFunc = (Dordalor.Client.Cache.TrackedFile trackedFile) => trackedFile.Favorite == Dordalor.Client.Cache.Favorite.Unfavorited && !trackedFile.SyncState.HasLocalChangesInContent() && !trackedFile.HasUnsupportedAttributes && !exclusionSet.Excludes(trackedFile.SyncPath) && !downloadController.IsInDownloadQueue(trackedFile) && (!trackedFile.SyncState.IsAny(new SyncState[]
            {
                SyncState.AddedInCloud,
                SyncState.Moved_VisibleInSyncDrive
            }) || trackedFile.DownloadingHash.HasValue);
            System.Func<Dordalor.Client.Cache.TrackedFile, bool> resultPredicate = (!onlySynced) ? trackedFilePredicateFunc : ((Dordalor.Client.Cache.TrackedFile trackedFile) => trackedFile.SyncState == Dordalor.Client.Cache.SyncState.Synced && trackedFilePredicateFunc(trackedFile));
            // The query is lazy; files are evaluated one by one as the loop removes them.
            System.Collections.Generic.IEnumerable<Dordalor.Client.Cache.TrackedFile> filesToCache = from syncPoint in this.serviceLocator.Sync.SyncPointSet
                                                                                                       where syncPoint.State == Dordalor.Client.Sync.SyncPointState.MappedInDrive
                                                                                                       from trackedFile in cache.AllTrackedFilesInSyncPoint(syncPoint.Id)
                                                                                                       where resultPredicate(trackedFile)
                                                                                                       select trackedFile;
            int count = 0;
            foreach (Dordalor.Client.Cache.TrackedFile trackedFile in filesToCache)
            {
                this.RemoveFromCache(trackedFile.SyncPath, false);
                count++;
            }
            DriveHandler.log.InfoFormat("Clear cache: {0} file(s) removed", count);
        }
        
        /// <summary>
        /// Runs the full clear (not only Synced files) under the IO fiber lock.
        /// </summary>
        public void ClearCache()
        {
            this.serviceLocator.IO.Fiber.LockAndRun("Cleaning the syncdrive cache", delegate
            {
                this.ClearCacheSync(false);
            });
        }
        
        /// <summary>
        /// Hook for the platform when a file stops being excluded; returns the record unchanged by
        /// default.
        /// </summary>
        public virtual Dordalor.Client.Cache.TrackedFile HandleFileUnexcluded(Dordalor.Client.Cache.ISyncDataCacheModifier syncDataCacheModifier, Dordalor.Client.Cache.TrackedFile trackedFile, Dordalor.Client.IO.IFileAdapter fileAdapter = null)
        {
            return trackedFile;
        }

        private void OnDriveDownloadReady(DriveDownloadReadyMessage driveDownloadReady)
        {
            if (driveDownloadReady.IsNewFile)
            {
                this.InformWatchersFileCreated_Int(driveDownloadReady.TrackedFile);
                return;
            }
            this.InformWatchersFileUpdated_Int(driveDownloadReady.TrackedFile);
        }

        private void OnFileUpdatedBypassingDownloadController(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            this.InformWatchersFileUpdated_Int(trackedFile);
        }

        /// <summary>
        /// Each _Int wrapper logs at debug level and then calls the platform notification, so every
        /// watcher event passes through one place.
        /// </summary>
        private void InformWatchersFileCreated_Int(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            DriveHandler.log.DebugFormat("Informing filesystem watchers that a file is created: {0}", trackedFile);
            this.InformWatchersFileCreated(trackedFile);
        }

        private void InformWatchersFileUpdated_Int(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            DriveHandler.log.DebugFormat("Informing filesystem watchers that a file is updated: {0}", trackedFile);
            this.InformWatchersFileUpdated(trackedFile);
        }

        private void InformWatchersFileDeleted_Int(Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            DriveHandler.log.DebugFormat("Informing filesystem watchers that a file is deleted: {0}", trackedFile);
            this.InformWatchersFileDeleted(trackedFile);
            // The deleted file's path is now free, so a folder that conflicted with a file of the
            // same name may be enabled.
            this.TryEnableFolderIfConflictedWithFile(trackedFile.SyncPath);
        }

        private void InformWatchersFileMoved_Int(Dordalor.Client.Cache.SyncPath originalSyncPath, Dordalor.Client.Cache.TrackedFile trackedFile)
        {
            DriveHandler.log.DebugFormat("Informing filesystem watchers that a file is moved from: {0} to: {1}", originalSyncPath, trackedFile);
            this.InformWatchersFileMoved(originalSyncPath, trackedFile);
            // The file's old path is what becomes free after a move, so the conflict check uses
            // originalSyncPath.
            this.TryEnableFolderIfConflictedWithFile(originalSyncPath);
        }

        private void InformWatchersFolderCreated_Int(Dordalor.Client.Cache.TrackedFolder trackedFolder)
        {
            DriveHandler.log.DebugFormat("Informing filesystem watchers that a folder is created: {0}", trackedFolder);
            this.InformWatchersFolderCreated(trackedFolder);
        }

        private void InformWatchersFolderMoved_Int(Dordalor.Client.Cache.SyncPath originalSyncPath, Dordalor.Client.Cache.TrackedFolder trackedFolder)
        {
            DriveHandler.log.DebugFormat("Informing filesystem watchers that a folder is moved from: {0} to: {1}", originalSyncPath, trackedFolder);
            this.InformWatchersFolderMoved(originalSyncPath, trackedFolder);
            this.TryEnableFileIfConflictedWithFolder(originalSyncPath);
        }

        private void InformWatchersFolderDeleted_Int(Dordalor.Client.Cache.TrackedFolder trackedFolder)
        {
            DriveHandler.log.DebugFormat("Informing filesystem watchers that a folder is deleted: {0}", trackedFolder);
            this.InformWatchersFolderDeleted(trackedFolder);
            // Mirror of the file case: a freed folder path may let a conflicting file be enabled.
            this.TryEnableFileIfConflictedWithFolder(trackedFolder.SyncPath);
        }

        public abstract IFileReadWriter GetOrCreateFileReadWriter(Dordalor.Client.Cache.TrackedFile trackedFile);

        public abstract void CloseFileReadWriterIfUnused(Dordalor.Client.Cache.TrackedFile trackedFile, bool forceCloseIfDownloading = false);

        protected abstract DownloadStream CreateDownloadStream(Dordalor.Client.Cache.SyncPath syncPath, long startOffset, long expectedLength);

        /// <summary>
        /// Loads folder contents on demand before a listing. Returns null when the folder's
        /// metadata does not need loading or when the server reported an error. Returns recovered
        /// items when loading succeeds. Throws PathNotFoundException if the folder is gone and
        /// DisconnectedException when offline or on a connection error, after publishing a
        /// throttled network alert.
        /// </summary>
        protected internal System.Collections.Generic.IEnumerable<Dordalor.Client.Cache.TrackedItem> RunIterativeContentsLoadingIfRequired(Dordalor.Client.Cache.TrackedFolder trackedFolder)
        {
            Dordalor.Client.Cache.SyncPath syncPath = trackedFolder.SyncPath;
            if (!this.serviceLocator.Cache.SyncDataCache.TryRefresh<Dordalor.Client.Cache.TrackedFolder>(ref trackedFolder))
            {
                throw new Dordalor.Client.IO.DataStore.PathNotFoundException(syncPath);
            }
            if (!trackedFolder.MetaDataRecoveryReason.ShouldLoadMetadataWhenFolderListed())
            {
                return null;
            }
            bool connectionError = false;
            if (this.serviceLocator.Sync.Session.Connected)
            {
                try
                {
                    return this.serviceLocator.MetaData.MetaDataVerifierController.RecoverIterativelyInForeground(trackedFolder);
                }
                catch (ConnectionErrorOnMetaDataRecoveryException ex)
                {
                    connectionError = true;
                    DriveHandler.log.Warn(string.Format("Cannot list the directory {0} due to connection error.", trackedFolder.SyncPath), ex);
                }
                catch (ServerErrorOnMetaDataRecoveryException ex)
                {
                    this.PublishListingNotificationDueToServerError();
                    DriveHandler.log.Warn(string.Format("Cannot list the directory {0} due to server error.", trackedFolder.SyncPath), ex);
                }
            }
            else
            {
                connectionError = true;
            }
            if (connectionError)
            {
                this.PublishListingNotificationDueToNetworkError();
                throw new DriveHandler.DisconnectedException();
            }
            return null;
        }

        protected void PublishListingNotificationDueToNetworkError()
        {
            this.PublishListingNotification(AlertType.DriveCantListDirectoryContentsDueToOffline);
        }

        protected void PublishListingNotificationDueToServerError()
        {
            this.PublishListingNotification(AlertType.DriveCantListDirectoryContentsDueToServerError);
        }

        /// <summary>
        /// Publishes at most one listing alert per CANT_LIST_DIRECTORY_ALERT_DELAY. The timestamp
        /// is shared, so a network alert also suppresses a server alert that follows soon after.
        /// </summary>
        private void PublishListingNotification(AlertType alertType)
        {
            System.DateTime utcNow = this.serviceLocator.GetUtcNow();
            if (utcNow - this.cantListDirectoryContentsAlertLastTime > DriveHandler.CANT_LIST_DIRECTORY_ALERT_DELAY)
            {
                this.cantListDirectoryContentsAlertLastTime = utcNow;
                this.serviceLocator.Events.AlertMessage.Publish(new AlertMessage(alertType));
            }
        }

        public virtual bool CanModifyFile(Dordalor.Client.Cache.SyncPath syncPath)
        {
            return this.CanCreate(syncPath);
        }

        public virtual bool CanModifyDirectory(Dordalor.Client.Cache.SyncPath syncPath)
        {
            return this.CanCreate(syncPath);
        }

        /// <summary>
        /// A directory directly under the drive root is a new sync point and is judged by the sync
        /// point strategy; an Offline answer also alerts the user with the folder name. Deeper
        /// directories need a writable sync point, a true CanModify_Int, and a path that is not
        /// excluded.
        /// </summary>
        public virtual bool CanCreateDirectory(Dordalor.Client.Cache.SyncPath syncPath)
        {
            if (syncPath.ParentSyncPath != null && syncPath.ParentSyncPath == this.SyncPath)
            {
                Dordalor.Client.Sync.CanModifySyncPointResult canModifySyncPointResult = this.serviceLocator.Sync.SyncPointStrategy.CanCreateSyncDriveSyncPoint(syncPath);
                if (canModifySyncPointResult == Dordalor.Client.Sync.CanModifySyncPointResult.Offline)
                {
                    this.serviceLocator.Events.AlertMessage.Publish(new AlertMessage(AlertType.DriveCantCreateSyncPointDueToOffline, new string[]
                    {
                        syncPath.OriginalName
                    }));
                }
                return canModifySyncPointResult == Dordalor.Client.Sync.CanModifySyncPointResult.True;
            }
            if (!this.CanCreate(syncPath))
            {
                return false;
            }
            System.Collections.Generic.IEnumerable<string> selectors;
            if (this.serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, out selectors))
            {
                DriveHandler.log.WarnFormat("Not creating {0} because it is excluded: {1}", syncPath, selectors.Join(","));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires the path's immediate sync point to exist and be writable, then defers to the
        /// CanModify_Int hook.
        /// </summary>
        private bool CanCreate(Dordalor.Client.Cache.SyncPath syncPath)
        {
            Dordalor.Client.Sync.SyncPoint immediateSyncPointForPath = this.serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath);
            if (immediateSyncPointForPath == null)
            {
                return false;
            }
            return immediateSyncPointForPath.CanWrite && this.CanModify_Int(syncPath, immediateSyncPointForPath);
        }

        protected virtual bool CanModify_Int(Dordalor.Client.Cache.SyncPath syncPath, Dordalor.Client.Sync.SyncPoint permissionSyncPoint)
        {
            return true;
        }

        /// <summary>
        /// A file, or a folder inside a sync point, is deletable when its immediate sync point is
        /// writable. A folder that is itself a sync point root depends on its parent: a top-level
        /// one uses CanDeleteRootLevelSyncPoint, and a nested one needs its parent path's sync
        /// point to be writable.
        /// </summary>
        private bool CanDelete(Dordalor.Client.Cache.SyncPath syncPath, bool isDirectory)
        {
            Dordalor.Client.Sync.SyncPoint immediateSyncPointForPath = this.serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath);
            if (immediateSyncPointForPath == null)
            {
                return false;
            }
            if (isDirectory && immediateSyncPointForPath.SyncPath == syncPath)
            {
                if (!immediateSyncPointForPath.ParentId.HasValue)
                {
                    return this.CanDeleteRootLevelSyncPoint;
                }
                immediateSyncPointForPath = this.serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath.ParentSyncPath);
                if (immediateSyncPointForPath == null)
                {
                    return false;
                }
            }
            return immediateSyncPointForPath.CanWrite;
        }

        protected virtual bool CanDeleteRootLevelSyncPoint
        {
            get
            {
                return true;
            }
        }

        public virtual bool CanDeleteFile(Dordalor.Client.Cache.SyncPath syncPath)
        {
            return this.CanDelete(syncPath, false);
        }

        public virtual bool CanDeleteDirectory(Dordalor.Client.Cache.SyncPath syncPath)
        {
            return this.CanDelete(syncPath, true);
        }

        /// <summary>
        /// Stamps the parent folder with the current UTC time in two of its nullable timestamp
        /// fields. Nothing happens when the path has no parent or the parent is not in the cache
        /// for that sync point.
        /// </summary>
        public void UpdateLastWriteTimeForParentFolder(Dordalor.Client.Cache.ISyncDataCacheModifier syncDataCacheModifier, Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.Cache.SyncPath syncPath)
        {
            Dordalor.Client.Cache.TrackedFolder trackedFolder;
            if (syncPath.ParentSyncPath != null && syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath.ParentSyncPath, out trackedFolder))
            {
                System.DateTime utcNow = this.serviceLocator.GetUtcNow();
                syncDataCacheModifier.UpdateRecord(trackedFolder.Set(default(Opt<long>), default(Opt<Dordalor.Client.Sync.SyncPointId>), default(Opt<long?>), default(Opt<long?>), default(Opt<Dordalor.Client.Cache.SyncPath>), default(Opt<Dordalor.Client.Cache.ActiveState>), default(Opt<Dordalor.Client.Cache.CantChangeDirReason?>), default(Opt<Dordalor.Client.Cache.SyncDirState>), default(Opt<Dordalor.Client.Cache.MetaDataRecoveryReason?>), default(Opt<string>), default(Opt<long?>), default(Opt<Dordalor.Client.Cache.Favorite>), default(Opt<long?>), default(Opt<string>), default(Opt<System.DateTime>), default(Opt<bool>), default(Opt<bool>), new Opt<System.DateTime?>(utcNow), default(Opt<Dordalor.Client.Cache.ItemFileAttributes>), default(Opt<System.DateTime?>), new Opt<System.DateTime?>(utcNow), default(Opt<System.DateTime?>)));
            }
        }

        protected void RenameSyncPoint(Dordalor.Client.Sync.SyncPoint syncPoint, Dordalor.Client.Cache.SyncPath newSyncPath)
        {
            DriveHandler.log.InfoFormat("Renaming syncpoint {0} to {1}", syncPoint.SyncPath, newSyncPath);
            // SetName returns the updated sync point, which is then stored. Only the last segment
            // of the new path is used as the name.
            syncPoint = syncPoint.SetName(newSyncPath.OriginalName);
            serviceLocator.Sync.SyncPointSet.UpdateSyncPoint(syncPoint);
        }
        
        /// <summary>
        /// Folder recorded by HandleSyncPointMapped, with the time after which the sweep in
        /// Initialize drops it.
        /// </summary>
        private sealed class ExpiringTrackedFolder
        {
            public Dordalor.Client.Cache.TrackedFolder trackedFolder;

            public System.DateTime expiryTime;
        }
        
        public class RunningDownload
        {
            /// <summary>
            /// Volatile because it is read through the downloader's lambda and the flush handler on
            /// download threads, while other threads may check or change it.
            /// </summary>
            public volatile bool isForegroundDownload;

            public Dordalor.Client.Cache.TrackedFile trackedFile;
        }
        
        /// <summary>
        /// A foreground download's file and worker thread, kept so EndDownload can join or abort
        /// the thread.
        /// </summary>
        protected class DriveDownload
        {
            public Dordalor.Client.Cache.TrackedFile trackedFile;

            public System.Threading.Thread downloadThread;
            
            public System.IO.Stream downloadStream;
        }
    }
}
