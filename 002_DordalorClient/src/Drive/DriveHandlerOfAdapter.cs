/*
 * Implements the platform-independent part of a virtual cloud drive: it mounts and unmounts the
 * drive with the application's life cycle, serves directory listings from the sync data cache, and
 * turns reads of not-yet-local files into downloads. A read that needs data raises DataRequired on
 * an IFileReadWriter, which starts BeginDownload on a named foreground thread; favorited files are
 * fetched by DownloadInBackground. Both paths stream chunks through DownloadStream.OnFlush into
 * DownloadDataReady. The download maps and fileReadWriters are shared across threads and keyed by
 * the tracked file Id. Favoriting, deletion and exclusion changes edit cache records inside
 * ModifySyncData, and watchers are told through abstract hooks.
 */
using log4net;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using System.Diagnostics;
using Retlang.Fibers;
using Retlang.Channels;
using Dordalor.Client.Download;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using static Dordalor.Client.IO.DataStore;
using Dordalor.Client.MetaData;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using System.Collections.Immutable;
using Dordalor.Client.Rest;
using Dordalor.Client.Certificates;
using Dordalor.Client.Threading;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using Language = Dordalor.Client.Resources.Strings;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Result of an unmount attempt. FilesOpened is what lets Application_BeforeExit veto a
    /// non-forced exit and pass the open files on; Success is also what UnMount returns when the
    /// drive was not mounted at all.
    /// </summary>
    public enum UnmountStatus
    {
        Success,
        FilesOpened
    }

    /// <summary>
    /// TDriveApiAdapter is opaque to this class: one instance is stored in driveApiAdapter and
    /// handed unchanged to DownloadDataReady, DownloadComplete and DownloadIncomplete, so derived
    /// classes can use their platform API in those overridable steps.
    /// </summary>
    public abstract class DriveHandler<TDriveApiAdapter> : DriveHandler, IDriveHandler, IDisposable, IInitializable, IStartable
        where TDriveApiAdapter : class
    {
        /// <summary>
        /// After an incomplete download, DownloadIncomplete stores now plus this interval per file,
        /// and the DataRequired handler in GetOrCreateFileReadWriter refuses new downloads of that
        /// file until it passes.
        /// </summary>
        public static readonly TimeSpan DOWNLOAD_QUARANTINE_INTERVAL = TimeSpan.FromSeconds(5);
        protected const string OLD_DRIVE_NETWORK_PATH = @"\\Dordalor\SyncDrive";

        /// <summary>
        /// Names for the foreground download threads, each with a unique number appended to make debugging easier.
        /// Limited to 15 names.
        /// </summary>
        protected readonly ConcurrentQueue<string> foregroundDownloadThreadNames
            = new ConcurrentQueue<string>(Enumerable
                .Range(0, 15).Select(nr => Language.DriveDownloadThread + nr.ToString(Language.DriveDownloadThreadFormat)));

        /// <summary>
        /// Starts at MinValue so that the first listing alert always passes the throttle in
        /// PublishListingNotification; afterwards it holds the time of the last published alert of
        /// either listing type.
        /// </summary>
        private DateTime cantListDirectoryContentsAlertLastTime = DateTime.MinValue;

        protected ServiceLocator serviceLocator;
        /// <summary>
        /// Handler fiber created in Initialize. Most event subscriptions, RetryUploads and the
        /// first hop of ClearFavorites run on it, so those handlers run one after another rather
        /// than concurrently.
        /// </summary>
        protected IFiber fiber;

        protected static readonly TimeSpan STORAGE_AUTH_INTERVAL = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Separate fiber used only to coalesce storage-token requests, so a burst of directory
        /// listings that all need authentication produces one token request per interval instead of
        /// one per listing.
        /// </summary>
        protected IFiber storageAuthAccumulateFiber;

        protected TDriveApiAdapter driveApiAdapter;

        /// <summary>
        /// Foreground downloads started by BeginDownload, keyed by download token, holding the
        /// thread so EndDownload can join it. Removing an entry is also how such a download is
        /// stopped: the next flushed chunk finds the token gone and throws.
        /// </summary>
        protected Dictionary<long, DriveDownload> activeDownloads = new Dictionary<long, DriveDownload>();
        private readonly object exitingSync = new object();
        private readonly object unmountSync = new object();
        /// <summary>
        /// Background (favorite) downloads started by DownloadInBackground, keyed by token. As with
        /// activeDownloads, removing the entry stops the download at its next chunk, unless the
        /// download was promoted to foreground in the meantime.
        /// </summary>
        protected Dictionary<long, TrackedFile> favoriteDownloads = new Dictionary<long, TrackedFile>();

        /// <summary>
        /// Sync points recently mapped into the drive, remembered with an expiry time so that
        /// InformWatchersFolder can report the folder as created once more when cloud event
        /// processing ends.
        /// </summary>
        private ConcurrentDictionary<SyncPath, ExpiringTrackedFolder> mappedFolders = new ConcurrentDictionary<SyncPath, ExpiringTrackedFolder>();
        /// <summary>
        /// Every running download, foreground or background, keyed by token. DownloadDataReady
        /// reads the record for the chunk being written, and IsInDownloads scans it. Being
        /// immutable, each reader works on a snapshot while writers replace the whole dictionary.
        /// </summary>
        protected ImmutableDictionary<long, RunningDownload> currentDownloads = ImmutableDictionary<long, RunningDownload>.Empty;
        /// <summary>
        /// One IFileReadWriter per tracked file Id, created by GetOrCreateFileReadWriter and
        /// removed and disposed only by CloseFileReadWriterIfUnused.
        /// </summary>
        protected Dictionary<long, IFileReadWriter> fileReadWriters = new Dictionary<long, IFileReadWriter>();
        /// <summary>
        /// File Id to the UTC time until which new downloads of that file are refused after an
        /// incomplete one.
        /// </summary>
        protected Dictionary<long, DateTime> downloadQuarantineEndTimes = new Dictionary<long, DateTime>();

        protected IChannel<SyncPath> listingRefreshRequired = new Channel<SyncPath>();
        /// <summary>
        /// Storage endpoints lacking a token; Initialize subscribes to it with SubscribeToLast so
        /// repeated publications within the interval collapse to one.
        /// </summary>
        protected IChannel<StorageEndpoint> storageAuthRequired = new Channel<StorageEndpoint>();

        /// <summary>
        /// Ids of sync points about to be unmapped or deleted. While an id is present,
        /// GetOrCreateFileReadWriter refuses new reader-writers for files of that sync point; the
        /// mapped, unmapped and deleted handlers clear it.
        /// </summary>
        ConcurrentDictionary<SyncPointId, bool> unmappingSyncPointIds = new ConcurrentDictionary<Sync.SyncPointId, bool>();
        
        /// <summary>
        /// Paths already reported as invalid, so the download error log gets at most one line per
        /// path.
        /// </summary>
        ConcurrentDictionary<SyncPath, bool> invalidItemsSyncPaths = new ConcurrentDictionary<SyncPath, bool>();

        /// <summary>
        /// Parent folders already alerted about invalid children, so at most one alert is published
        /// per folder.
        /// </summary>
        ConcurrentDictionary<SyncPath, bool> invalidItemsParentSyncPaths = new ConcurrentDictionary<SyncPath, bool>();

        /// <summary>
        /// Ensure the appropriate work is performed on applications that are restarted.
        /// </summary>
        public void Start()
        {
            // RetryUploads is queued on the handler fiber instead of running on the caller's
            // thread.
            fiber.Enqueue(RetryUploads);
        }

        /// <summary>
        /// Mounts the drive. On failure an alert is published, on success the application exit events are subscribed
        /// and favorites are cleared if they are disabled.
        /// </summary>
        public void StartState()
        {
            try
            {
                Mount(serviceLocator.Paths.DriveCachePath, VolumeLabel);
            }
            catch (DriveMountFailureException mountEx)
            {
                // IsEnabled always returns true in this class, so the failure is rethrown as
                // InvalidOperationException only when no drive path is set; in every other case
                // the failure is logged, published on MountError and StartState returns normally.
                if (SyncPath == null || !IsEnabled)
                {
                    throw new InvalidOperationException(Language.CantCommunicateWithDrive, mountEx);
                }

                log.Error(mountEx.Message);
                serviceLocator.Drive.MountError.Publish(mountEx);

                AlertType? alertType;
                // Map the failure to a user alert. A null alert type means no alert; two results
                // do something else instead of alerting.
                switch (mountEx.Result)
                {
                    case DriveMountFailureException.ResultEnum.PathConflict:
                        alertType = AlertType.DrivePathConflict;
                        break;
                    case DriveMountFailureException.ResultEnum.InstallationProblem:
                        alertType = AlertType.DriveInstallationProblem;
                        break;
                    case DriveMountFailureException.ResultEnum.WrongDriverVersion:
                        alertType = null; // a reboot is scheduled instead
                        // WrongDriverVersion: the platform is flagged to reboot rather than
                        // showing an alert.
                        serviceLocator.Platform.IsRebootScheduled = true;
                        break;
                    case DriveMountFailureException.ResultEnum.KernelExtensionBlocked:
                        alertType = null;
                        log.ErrorFormat(Language.DriveKextBlocked, VolumeLabel);
                        break;
                    default:
                        alertType = AlertType.DriveUnexpectedError;
                        break;
                }

                // Quiet failures and the two null cases above end with only the log entry and the
                // MountError publication; the alert carries the original path of the failing sync
                // path as its parameter.
                if (!mountEx.Quiet && alertType.HasValue)
                {
                    var alertParameters = new string[] { mountEx.SyncPath.CalculateOriginalPath() };
                    var alertMessage = new AlertMessage(alertType.Value, mountEx.SyncPath, alertParameters);
                    serviceLocator.Events.AlertMessage.Publish(alertMessage);
                }
                return;
            }

            // Exit events are subscribed only after a successful mount, because a failed mount
            // returns above; so after a failed mount the exit path never tries to unmount.
            serviceLocator.Application.BeforeExit += Application_BeforeExit;
            serviceLocator.Application.Exiting += Application_Exiting;
            serviceLocator.Application.Terminating += Application_Terminating;

            // With favorites disabled in settings, any favorites still recorded in the cache are
            // cleared; ClearFavorites only queues that work on the handler fiber.
            if (!serviceLocator.Settings.RegistrySettings.IsFavoritesEnabled)
            {
                ClearFavorites();
            }
        }

        void Application_BeforeExit(object sender, BeforeExitEventArgs e)
        {
            // If another handler already cancelled the exit and the exit isn't forced, no unmount
            // is attempted, since the application keeps running.
            if (e.Cancel && !e.ForceExit)
            {
                return;
            }
            log.InfoFormat(Language.UnmountingStarted, this.SyncPath);
            // Non-forced unmount: UnMount_Int decides whether it can proceed, and a FilesOpened
            // status carries the files still open.
            var umountResult = UnMount(false);

            // With files open and no forced exit, the exit is vetoed and the open files are
            // reported in the exit results; a forced exit continues even when files are open.
            if (umountResult.Status == UnmountStatus.FilesOpened && !e.ForceExit)
            {
                log.WarnFormat(Language.CancelAt_ApplicationExitingFilesOpened, this.SyncPath);
                e.Cancel = true;
                e.ExitResults.Add(new CancelExitResult(CancelExitReason.SyncDriveFilesOpened, umountResult.OpenFiles));
            }
        }

        void Application_Exiting(object sender, ExitEventArgs e)
        {
            // The unmount and dispose run on a separate non-background thread that is added to
            // e.Threads; as a foreground thread it keeps the process alive until the work has
            // finished.
            var thread = new Thread(Application_Exiting)
            {
                Name = Language.DriveHandlerApplicationExitingThread,
                IsBackground = false
            };
            thread.Start();
            e.Threads.Add(thread);
        }

        void Application_Exiting()
        {
            // exitingSync serialises this with the Terminating path, which calls the same method
            // directly on the caller's thread.
            lock (exitingSync)
            {
                try
                {
                    log.Info(string.Format(Language.UnmountingStarted, this.SyncPath));
                    // StopState forces the unmount; any exception from it or from Dispose is only
                    // logged so the exit itself continues.
                    StopState();
                    Dispose();
                }
                catch (Exception ex)
                {
                    log.Error(Language.EArrorWhileUnmounting, ex);
                }
                // Unsubscribing Terminating after the work means a Terminating event raised later
                // does not run the unmount again.
                serviceLocator.Application.Terminating -= Application_Terminating;
            }
        }

        void Application_Terminating(object sender, EventArgs eventArgs)
        {
            Application_Exiting();
        }

        /// <summary>
        /// called from application.StopState
        /// </summary>
        public void StopState()
        {
            // Forced unmount; UnMount does nothing and reports Success if the drive is not
            // mounted.
            UnMount(true);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void OnFileFavorited(TrackedFile trackedFile)
        {
            // Only files that still need a download are queued: not Synchronized, not ready for
            // upload and not waiting for a hash. Example: a Synchronized file is already local, so
            // nothing is published for it.
            if (trackedFile.SyncState != SyncState.Synchronized && !trackedFile.SyncState.IsReadyForUpload() && !trackedFile.SyncState.IsHashNeeded())
            {
                serviceLocator.Download.DownloadsAvailable.Publish(new DownloadsAvailableMessage(null, new[] { trackedFile }));
            }
        }

        private void OnFileUnfavorited(TrackedFile trackedFile)
        {
            // Unfavoriting evicts the local copy unless something requires keeping it; the checks
            // run in order and the first that matches returns without evicting.
            bool isForeground;
            var isInDownloads = IsInDownloads(trackedFile, out isForeground);
            // A foreground download serves a read from the drive, so it is left running and the
            // file is not evicted at all.
            if (isForeground)
            {
                // a foreground download can't be stopped here
                return;
            }

            try
            {
                IEnumerable<string> _;
                // Excluded files are not evicted; the names of the matching exclusions are logged.
                if (serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false, out _))
                {
                    //File name is excluded
                    log.InfoFormat("Do not evict file {0} because it's excluded by {1}", trackedFile.SyncPath, _.Join(", "));
                    return;
                }

                // Files with local content changes keep their cached copy.
                if (trackedFile.SyncState.HasLocalChangesInContent())
                {
                    log.InfoFormat("Do not evict file {0} because it's removed", trackedFile.SyncPath);
                    return;
                }

                // CantUpload files keep their cached copy too; the state and reason are logged.
                if (trackedFile.SyncState == SyncState.CantUpload)
                { // this file cant be synced because of some platform condition
                    log.InfoFormat("Do not evict file {0} because it's cant be uploaded, with SyncState {1} and CantChangeReason {2}",
                        trackedFile.SyncPath, trackedFile.SyncState, trackedFile.CantChangeReason);
                    return;
                }

                // A background download in progress is stopped by force-closing its reader-writer
                // under the IO fiber lock; the download then fails at its next chunk because
                // DownloadDataReady no longer finds a reader-writer.
                if (isInDownloads)
                {
                    serviceLocator.IO.Fiber.LockAndRun(Language.RemoveFavoritedFileTask, () => // acquire optimisticLock                            
                    {
                        log.Debug(string.Format("Removing favorite of a file that is currently downloading {0}", trackedFile));
                        CloseFileReadWriterIfUnused(trackedFile, true); // stop downloading
                    });
                }
                // Evict the cached copy; the false flag is ignored by the base RemoveFromCache.
                RemoveFromCache(trackedFile.SyncPath, false);
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so one file cannot stop the folder-wide loop in
                // OnFolderUnvaforited_Int.
                log.Warn(string.Format(Language.RemoveFavoritedFileError, trackedFile.SyncPath), ex);
            }
        }

        public bool IsInDownloads(TrackedFile trackedFile, out bool isForeground)
        {
            // Linear scan of the current snapshot by tracked file Id, so both foreground and
            // background downloads count as downloading.
            var runningDownload = currentDownloads.Values.FirstOrDefault(currentDownload => currentDownload.trackedFile.Id == trackedFile.Id);
            if (runningDownload != null)
            {
                isForeground = runningDownload?.isForegroundDownload ?? false;
                return true;
            }
            isForeground = false;
            return false;
        }

        protected void OnFolderFavorited(TrackedFolder trackedFolder)
        {
            var forBackgroundDownload = new List<TrackedFile>();

            // subfolders of a favorited folder may not be loaded in metadata yet,
            // so the result of GetSubDirectoriesInFolder may not be complete
            var trackedFolders = trackedFolder.Flatten(tf => serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id)).ToArray();
            // Files of all folders in the tree are materialised before the loop, so the per-file
            // checks run over a fixed list; a failure for one file is logged and the rest
            // continue.
            foreach (var trackedFile in trackedFolders
                .SelectMany(tf => serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id))
                .ToArray())
            {
                try
                {
                    // Same rule as OnFileFavorited: only files not yet Synchronized that aren't
                    // waiting to upload or to be hashed need a download.
                    if (trackedFile.SyncState != SyncState.Synchronized && !trackedFile.SyncState.IsReadyForUpload() && !trackedFile.SyncState.IsHashNeeded())
                    {
                        forBackgroundDownload.Add(trackedFile);
                    }
                }
                catch (Exception ex)
                {
                    log.Warn(string.Format(Language.FailedToProcessFilesForFavoritedFolder, trackedFile.SyncPath, trackedFolder.SyncPath), ex);
                }
            }

            if (forBackgroundDownload.Count > 0)
            {
                // One message carries all files; the folder list is empty because only files are
                // queued here.
                serviceLocator.Download.DownloadsAvailable.Publish(new DownloadsAvailableMessage(Enumerable.Empty<TrackedFolder>(), forBackgroundDownload));
            }

            // update unloaded directories
            if (trackedFolders.Any(f => f.MetaDataRecoveryReason.IsMetadataNotLoadedOrPurged()))
            {
                // If any folder in the tree has unloaded or purged metadata, recovery runs on the
                // favorited root with reason FavoritedFolder under the IO fiber lock;
                // OnFolderUnvaforited_Int later resets folders that carry this reason.
                serviceLocator.IO.Fiber.LockAndRun(Language.TaskRecoverUnloadedOrPurgedFolder, () => // acquire optimisticLock                            
                    {
                        serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                            {
                                serviceLocator.MetaData.MetaDataVerifierController.Recover(MetaDataRecoveryReason.FavoritedFolder, trackedFolder, syncDataCacheModifier);
                            });
                    });
            }
        }

        private void OnFolderUnvaforited(TrackedFolder trackedFolder)
        {
            // Folders and files are captured once here; OnFolderUnvaforited_Int then walks the
            // file array in time-limited slices starting at index 0.
            var trackedFolders = trackedFolder.Flatten(tf => serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id)).ToArray();
            var trackedFiles = trackedFolders.SelectMany(tf => serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id)).ToArray();

            OnFolderUnvaforited_Int(trackedFolder, trackedFolders, trackedFiles, 0);
        }

        /// <summary>
        /// Time-sliced loop: each call processes files from trackedFileCtr until
        /// MAX_TIME_TO_REMOVE_FAVORITES has passed, then re-enqueues itself on the IO fiber with
        /// the next index, so other IO work can run between slices.
        /// </summary>
        private void OnFolderUnvaforited_Int(TrackedFolder trackedFolder, TrackedFolder[] trackedFolders, TrackedFile[] trackedFiles, int trackedFileCtr)
        {
            // take fresh reference on cache
            if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFolder))
            {
                return; // in compare to files, folders/SyncPoints sensitive to no longer existing
            }
            // Each slice rechecks the refreshed folder; if it is favorited again, directly or
            // through a parent, the remaining files are left alone and no reset follows.
            if (trackedFolder.Favorite.IsFavoritedOrInherited())
            {
                log.Warn( string.Format("We found {0} to be FavoritedOrInherited due to an earlier failure in recalculating favorites upon folder being unfavorited. Not commencing another favorite recalculation.", trackedFolder));
                return; // the folder or one of its parents is still favorite, so the files are kept locally
            }

            var start = serviceLocator.GetUtcNow();                        

            while (trackedFileCtr < trackedFiles.Length)
            {
                OnFileUnfavorited(trackedFiles[trackedFileCtr]);
                var diff = serviceLocator.GetUtcNow() - start;
                // Example: files 0 to 3 are processed and the limit is exceeded right after index
                // 3; the continuation starts at index 4, because the file at the current index was
                // already handled before the time check.
                if (diff > MAX_TIME_TO_REMOVE_FAVORITES)
                {
                    if (log.IsInfoEnabled)
                    {
                        log.Info($"Removed favourites from {trackedFolder} through {trackedFileCtr} of {trackedFiles.Length}. Re-enqueueing to continue.");
                    }
                    serviceLocator.IO.Fiber.Enqueue(
                        $"Remove favorites from {trackedFolder} continuation ",
                        () => OnFolderUnvaforited_Int(trackedFolder, trackedFolders, trackedFiles, trackedFileCtr + 1));
                    return;
                }
                trackedFileCtr++;
            }

            // Only after every file is handled are folders whose metadata was loaded for the
            // favorite given a not-loaded reason again.
            if (trackedFolders.Any(_ => _.MetaDataRecoveryReason == MetaDataRecoveryReason.FavoritedFolder))
            {
                // folders loaded because of the favorite are marked as not (fully) loaded again
                serviceLocator.IO.Fiber.LockAndRun(Language.TaskSwitchChangedToInherited, () =>
                    {
                        serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                            {
                                // Inside the modification the folder and its subtree are re-read
                                // from the modifier, since the tree may have changed while the
                                // slices ran.
                                if (!syncDataCacheModifier.TryRefresh(ref trackedFolder))
                                {
                                    return; // in compare to files, folders/SyncPoints sensitive to no longer existing
                                }
                                foreach (var folder in trackedFolder.Flatten(tf => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id))
                                    .Where(f => f.MetaDataRecoveryReason == MetaDataRecoveryReason.FavoritedFolder)
                                    .ToArray())
                                {
                                    // A folder that was ever accessed (LastAccessTimeUtc set)
                                    // becomes MetadataPartiallyLoaded; one never accessed becomes
                                    // MetadataNotLoaded.
                                    var recoveryReason = folder.LastAccessTimeUtc.HasValue
                                        ? MetaDataRecoveryReason.MetadataPartiallyLoaded
                                        : MetaDataRecoveryReason.MetadataNotLoaded;
                                    syncDataCacheModifier.UpdateRecord(folder.Set(metaDataRecoveryReason: (MetaDataRecoveryReason?)recoveryReason));
                                }
                            });
                    });
            }
        }

        /// <summary>
        /// When stopping sync, a previously mounted drive is fully disposed and must be recreated when starting again.
        /// The cache directory is deleted.
        /// </summary>
        public virtual void Reset()
        {
            try
            {
                // The drive is unmounted and disposed before the cache directory is deleted
                // recursively; any failure, including one in StopState, is logged as a warning and
                // Reset returns normally.
                StopState();
                Dispose();

                var cacheDirectory = serviceLocator.IO.FileSystemAdapter.GetDirectory(new SyncPath(serviceLocator.Paths.DriveCachePath));
                if (cacheDirectory.Exists)
                {
                    cacheDirectory.RecursiveDelete();
                }
            }
            catch (Exception ex)
            {
                log.WarnFormat(Language.FailedToResetDrive, ex.Message);
            }
        }

        public string VolumeLabel
        {
            get { return Language.CloudDriveVolumeName; }
        }

        public DriveState State
        {
            get; protected set;
        }

        protected abstract ulong MaxVolumeSize { get; }

        protected abstract void Dispose(bool disposing);
        /// <summary>
        /// called once when syncService is started. mounts to OS
        /// </summary>
        protected abstract void Mount(string cachePath, string volumeName);
        /// <summary>
        /// called from unmount, app Exit and cloud state transition
        /// </summary>
        /// <param name="forceUnmount">called with true if invokes from application exit</param>
        /// <returns></returns>
        protected abstract UnmountResult UnMount_Int(bool forceUnmount);

        public bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        public SyncPath SyncPath { get; protected set; }
        public abstract SyncPoint GetSyncPointByShortcutPath(SyncPath syncPath);

        public ulong Size
        {
            get
            {
                // Reported volume size is the fixed DRIVE_SPACE_AVAILABLE value, independent of
                // the cache size.
                return DRIVE_SPACE_AVAILABLE;
            }
        }

        public long EffectiveCacheSizeInBytes
        {
            get
            {
                // A cache size given by the VDI manager takes precedence over both the user and
                // the policy setting.
                var vdiCacheSize = serviceLocator.OS.VdiManager.CacheSizeOnVdiInBytes;
                if (vdiCacheSize.HasValue)
                {
                    return vdiCacheSize.Value;
                }

                // cache size chosen by the user, in gigabytes
                var userDriveCacheSizeInGb = serviceLocator.Settings.RegistrySettings.DriveCacheSize;
                // A user value of 0 means not set, so the modes below treat it like a missing
                // value.
                if (userDriveCacheSizeInGb == 0)
                    userDriveCacheSizeInGb = null;

                // cache size defined by policy in gigabytes
                var providedDriveCacheSizeInGb = serviceLocator.Settings.RegistrySettings.ProvidedDriveCacheSizeInGigabytes;
                // A policy value of 0 falls back to the default size.
                if (providedDriveCacheSizeInGb == 0)
                    providedDriveCacheSizeInGb = DRIVE_CACHE_SIZE_DEFAULT_IN_GIGABYTES;

                int cacheSizeInGb;
                // Combine policy and user values by mode. Example with policy 10 GB: user 20 gives
                // 10 under Fixed, 20 under FullControl, 20 under IncreaseOnly and 10 under
                // DecreaseOnly; user 5 gives 10, 5, 10 and 5; no user value gives 10 in each mode.
                switch (serviceLocator.Settings.RegistrySettings.DriveCacheMode)
                {
                    case CacheSizeRestrictionMode.Fixed: // applies policy
                        cacheSizeInGb = providedDriveCacheSizeInGb;
                        break;
                    case CacheSizeRestrictionMode.FullControl: // user is able to control cache
                        cacheSizeInGb = userDriveCacheSizeInGb ?? providedDriveCacheSizeInGb;
                        break;
                    case CacheSizeRestrictionMode.IncreaseOnly: // user could shift cache only upwards
                        cacheSizeInGb = !userDriveCacheSizeInGb.HasValue || userDriveCacheSizeInGb.Value < providedDriveCacheSizeInGb
                            ? providedDriveCacheSizeInGb : userDriveCacheSizeInGb.Value;
                        break;
                    case CacheSizeRestrictionMode.DecreaseOnly: // user could shift cache only downwards
                        cacheSizeInGb = !userDriveCacheSizeInGb.HasValue || userDriveCacheSizeInGb.Value > providedDriveCacheSizeInGb
                            ? providedDriveCacheSizeInGb : userDriveCacheSizeInGb.Value;
                        break;
                    default:
                        log.Warn(string.Format(Language.UnknownDriveCacheMode, serviceLocator.Settings.RegistrySettings.DriveCacheMode));
                        cacheSizeInGb = DRIVE_CACHE_SIZE_DEFAULT_IN_GIGABYTES;
                        break;
                }

                // Non-positive results, for example from a negative setting, fall back to the
                // default.
                if (cacheSizeInGb <= 0)
                {
                    cacheSizeInGb = DRIVE_CACHE_SIZE_DEFAULT_IN_GIGABYTES;
                }
                // The result is in bytes; SizeUtil converts from gigabytes.
                return SizeUtil.GigabytesToBytes(cacheSizeInGb);
            }
        }

        public ulong FreeSpace
        {
            get
            {
                // Sum of the known sizes of sync points mapped in the drive; a sync point without
                // a size counts as 0.
                var totalUsedSpace = serviceLocator.Sync.SyncPointSet.Where(sp => sp.State == SyncPointState.MappedInDrive)
                    .Sum(sp => Convert.ToInt64(sp.SyncPointSize ?? 0));

                // protection bad data
                totalUsedSpace = Math.Max(totalUsedSpace, 0);                
                // Free space is the fixed volume size minus that sum, with a negative sum clamped
                // to 0 first.
                return Size - Convert.ToUInt64(totalUsedSpace);
            }
        }

        /// <summary>
        /// Files in the CantUpload state that belong to a mapped sync point are retried.
        /// </summary>
        private void RetryUploads()
        {
            // Ids of mapped sync points are collected first so the per-file membership test is a
            // set lookup.
            var mappedSyncPointIds = new HashSet<SyncPointId>(serviceLocator.Sync.SyncPointSet.Where(sp => sp.State == SyncPointState.MappedInDrive).Select(sp => sp.Id));
            foreach (var tf in serviceLocator.Cache.SyncDataCache.GetFilesBySyncState(SyncState.CantUpload))
            {
                if (mappedSyncPointIds.Contains(tf.SyncPointId))
                {
                    // RetryUpload republishes the file unless it is excluded.
                    RetryUpload(tf); // files in cache
                }
            }
        }

        protected UnmountResult UnMount(bool forceUnmount)
        {
            // unmountSync serialises unmount calls from exit, stop and reset. Only a Mounted drive
            // reaches UnMount_Int; any other state reports Success, so repeated calls do nothing.
            lock (unmountSync)
            {
                if (State == DriveState.Mounted)
                {
                    return UnMount_Int(forceUnmount);
                }
                return new UnmountResult(UnmountStatus.Success);
            }
        }

        public virtual void RefreshDirectoryListing(SyncPath syncPath)
        {
        }

        /// <summary>
        /// Runs inside a ModifySyncData transaction. It rejects by throwing CanNotFavoriteException
        /// or NotInDriveSyncPointException; otherwise it sets the flag and queues the matching
        /// favorited or unfavorited event for after commit.
        /// </summary>
        private void SetFavorite_Int(ISyncDataCacheModifier syncDataCacheModifier, SyncPath syncPath, bool enabled, bool isDirectory)
        {
            IEnumerable<string> _;
            bool isMandatoryExclusion;
            // Exclusions only block favoriting; unfavoriting an excluded path goes ahead.
            if (enabled && serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, isDirectory, out _, out isMandatoryExclusion))
            {// check exclusion only on 'favorite' not on 'unfavorite'
                // Whether a file exists at the path selects file or folder reasons below; if the
                // existence check throws, fileExists stays false and a folder reason is reported.
                var fileExists = false;
                try
                {
                    fileExists = serviceLocator.IO.FileSystemAdapter.GetFile(syncPath).Exists;
                }
                catch (Exception ex)
                {
                    log.Warn($"Favoriting {syncPath} resulted in an exception when checking if the file exists", ex);
                }

                // Four outcomes: file or folder reason, each in a mandatory and a normal form
                // depending on isMandatoryExclusion; the matching exclusion names travel in the
                // exception.
                throw fileExists ? new CanNotFavoriteException(isMandatoryExclusion ? CanNotFavoriteReason.FileExcludedMandatory : CanNotFavoriteReason.FileExcluded, syncPath, _)
                    : new CanNotFavoriteException(isMandatoryExclusion ? CanNotFavoriteReason.FolderExcludedMandatory : CanNotFavoriteReason.FolderExcluded, syncPath, _); 
            }
            
            TrackedFolder trackedFolder = null;

            TrackedFile trackedFile = null;
            // A file lookup is tried first unless isDirectory; if it fails, the path must name a
            // directory. Past this block exactly one of trackedFile and trackedFolder is non-null.
            if (isDirectory || !serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile))
            {
                if (!serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out trackedFolder))
                {
                    var invalidOperationException = new NotInDriveSyncPointException(syncPath);
                    log.Warn(invalidOperationException.Message);
                    throw invalidOperationException;
                }
            }

            // query for local disk space here
            if (enabled)
            {
                // the space required is the cloud size of the file, or of all files in the folder and its subfolders
                long spaceRequiredOnDisk;

                if (trackedFile != null)
                {
                    // Cloud length is preferred, then local length, then 0.
                    spaceRequiredOnDisk = trackedFile.CloudLength ?? trackedFile.Length ?? 0;
                }
                else
                {
                    // For a folder, the lengths of all files in the folder and every subfolder are
                    // summed, read through the modifier.
                    spaceRequiredOnDisk = trackedFolder.Flatten(tf => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id))
                        .SelectMany(tf => syncDataCacheModifier.GetFilesInFolder(tf.Id))
                        .Sum(tf => tf.CloudLength ?? tf.Length ?? 0);
                }
                
                var availableSpace = serviceLocator.OS.SpaceInDriveProvider.GetSelectedDrive(serviceLocator.Paths.DriveCachePath).AvailableSpaceInBytes;                                

                // Example: 1000 bytes available, 900 required and a 100-byte reserve leave 0,
                // which is rejected; favoriting needs strictly positive space left after the
                // reserve.
                if (availableSpace - spaceRequiredOnDisk - serviceLocator.Settings.RegistrySettings.MinFreeDiskSpaceReqForDownload <= 0) //The value of MinFreeDiskSpaceReqForDownload is in Bytes!
                {
                    throw new CanNotFavoriteException(CanNotFavoriteReason.NotEnoughSpaceOnLocalStorage, syncPath, Enumerable.Empty<string>());
                }
            }

            log.InfoFormat("{0} {1}", (enabled ? "Favoriting" : "Unfavoriting"), syncPath);
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            // The path must also belong to a sync point in a drive state.
            if (syncPoint == null || !syncPoint.State.IsDrive())
            {
                var notInDriveSyncPointException = new NotInDriveSyncPointException(syncPath);
                log.Warn(notInDriveSyncPointException.Message);
                throw notInDriveSyncPointException;
            }

            if (trackedFile != null)
            {
                // PublishAfterCommit holds the event until the modification commits; the
                // unfavorite handlers subscribed in Initialize then evict files on the IO fiber.
                syncDataCacheModifier.SetFavorite(trackedFile, enabled);
                syncDataCacheModifier.PublishAfterCommit(enabled ? serviceLocator.Drive.FileFavorited : serviceLocator.Drive.FileUnfavorited,
                    trackedFile);
            }
            else
            {
                syncDataCacheModifier.SetFavorite(trackedFolder, enabled);
                syncDataCacheModifier.PublishAfterCommit(enabled ? serviceLocator.Drive.FolderFavorited : serviceLocator.Drive.FolderUnfavorited,
                    trackedFolder);
            }
        }

        public void SetFavorite(SyncPath syncPath, bool enabled, bool isDirectory = false)
        {
            // Favoriting runs under the IO fiber's LockAndRun and inside one ModifySyncData call,
            // so the checks and the record update in SetFavorite_Int happen within one
            // modification.
            serviceLocator.IO.Fiber.LockAndRun(Language.TaskFavoriteFile, () => // acquire optimisticLock                            
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
                    {
                        SetFavorite_Int(modifier, syncPath, enabled, isDirectory);
                    });
            });
        }

        /// <summary>
        /// Downloads a favorite file so it is available offline.
        /// </summary>
        /// <param name="trackedFile"></param>
        public virtual void DownloadInBackground(TrackedFile trackedFile)
        {
            long downloadToken;
            TDriveApiAdapter driveApiAdapter = default(TDriveApiAdapter);
            long startOffset;
            try
            {
                // DownloadOffline refuses when a download is already running or the file has local
                // changes; it also supplies the token (the file Id), the adapter and the resume
                // offset.
                DownloadOffline(trackedFile, out driveApiAdapter, out downloadToken, out startOffset);
            }
            catch (DownloadFavoriteFileException)
            {
                log.WarnFormat(Language.FailedToDownloadFavorite, trackedFile.SyncPath);

                // user never sees this event, its just notification for clouddrivestate
                serviceLocator.Download.FileDownloadError.Publish(new FileDownloadErrorMessage(trackedFile, true));
                return;
            }

            var eof = false;

            // The record is created before the stream so the OnFlush handler below can see whether
            // the file was promoted to a foreground download.
            var runningDownload = new RunningDownload { isForegroundDownload = false, trackedFile = trackedFile };
            var writeStream = CreateDownloadStream(trackedFile.SyncPath, startOffset,
                trackedFile.CloudLength ?? 0);

            // Each flushed chunk is forwarded while the token is in favoriteDownloads or the
            // download was promoted; otherwise the download ends by throwing. Example: with
            // CloudLength 1000, a 200-byte flush ending at position 1000 sets eof and writes at
            // 800.
            writeStream.OnFlush += (buffer, offset, count) =>
            {
                if (!eof)
                {
                    if (favoriteDownloads.ContainsKey(downloadToken) || runningDownload.isForegroundDownload)
                    {
                        //we were in downloads, but already unmounting/unmounted
                        if (State.IsAny(DriveState.Unmounting, DriveState.Unmounted))
                        {
                            throw new DownloadAbortedDueToDriveUnmountException(trackedFile);
                        }
                        eof = writeStream.Position >= trackedFile.CloudLength;
                        DownloadDataReady(driveApiAdapter, downloadToken, eof, writeStream.Position - count, buffer, offset,
                            count);
                    }
                    else
                    {
                        //we were in background downloads, but no longer, since downloads finished on their own (like due to filechange, default SyncState, acl)
                        eof = false;
                        throw new DownloadAbortedInDriveException(trackedFile);
                    }
                }
            };
            try
            {
                // Registered in both maps before the download starts and removed in finally, so
                // IsDownloading reports the file as downloading for the download's duration.
                ThreadEx.CopyModify(ref currentDownloads, ad => ad.SetItem(downloadToken, runningDownload));
                ThreadEx.CopyModify(ref favoriteDownloads, ad => { ad[downloadToken] = trackedFile; });
                log.InfoFormat(Language.StartFavoriteFileDownload, trackedFile.SyncPath);
                // The foreground flag is passed as a delegate, so the downloader sees a promotion
                // made later by the DataRequired handler.
                serviceLocator.Download.Downloader.Download(trackedFile,
                    () => runningDownload.isForegroundDownload, () => writeStream, null);
            }
            finally
            {
                ThreadEx.CopyModify(ref currentDownloads, ad => ad.Remove(downloadToken));
                ThreadEx.CopyModify(ref favoriteDownloads, ad => { ad.Remove(downloadToken); });
                var trackedFileNew = trackedFile;
                // The refreshed record is used when available so completion handling sees the
                // latest state.
                if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFileNew))
                {
                    trackedFile = trackedFileNew;
                }
                // eof decides the outcome: an incomplete download also sets a quarantine, a
                // complete one only closes the reader-writer.
                if (!eof)
                {
                    DownloadIncomplete(driveApiAdapter, trackedFile, downloadToken);
                }
                else
                {
                    DownloadComplete(driveApiAdapter, trackedFile, downloadToken);
                }

                DownloadThreadFinished();
            }
        }

        private void InformWatchersFolder(SyncPoint syncPoint)
        {
            if (syncPoint.SyncPath == null)
            {
                //transferred drive syncpoints
                return;
            }

            ExpiringTrackedFolder mappedFolder;
            // TryRemove means a mapped folder is reported here at most once per mapping.
            if (mappedFolders.TryRemove(syncPoint.SyncPath, out mappedFolder))
            {
                // the last load tree operation may emit folder creation after the whole tree was created, so inform once more
                InformWatchersFolderCreated_Int(mappedFolder.trackedFolder);
            }
        }

        /// <summary>
        /// This method is called on cloud event queue thread when the original sync point is modified.
        /// Rename is only done by link acceptance.
        /// </summary>
        /// <param name="syncPointModified">The sync point modified event.</param>
        private void HandleSyncPointModified(SyncPointModified syncPointModified)
        {
            TrackedFolder trackedFolder;
            // Only a path change of a sync point mapped in the drive both before and after is
            // reported, as a folder move from the original path.
            if (syncPointModified.Original.State == SyncPointState.MappedInDrive
                && syncPointModified.Modified.State == SyncPointState.MappedInDrive
                && syncPointModified.Original.SyncPath != syncPointModified.Modified.SyncPath
                && this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPointModified.Modified, syncPointModified.Modified.SyncPath, out trackedFolder))
            {
                InformWatchersFolderMoved_Int(syncPointModified.Original.SyncPath, trackedFolder);
            }            
        }

        /// <summary>
        /// Informs watchers folder created due to syncpoint completion.
        /// </summary>
        /// <param name="trackedFolder">The tracked folder.</param>
        protected virtual void HandleDriveFolderReady(TrackedFolder trackedFolder)
        {
            InformWatchersFolderCreated_Int(trackedFolder);
        }

        protected void HandleOpenFileWithPolicyControl(TrackedFile trackedFile)
        {
            // A file already marked CanNotDownload needs nothing more.
            if (trackedFile.SyncState == SyncState.CanNotDownload)
                return;

            serviceLocator.IO.Fiber.Enqueue(Language.TaskOpenFileWithPolicyControl, () =>
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
                        {
                            // The record is updated only if it is unchanged since it was captured;
                            // if it changed meanwhile, this marking is dropped.
                            if (serviceLocator.Cache.SyncDataCache.IsUnchanged(trackedFile))
                            {
                                modifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CanNotDownload, trackedFile.CantChangeReason, serviceLocator.GetUtcNow()));
                            }
                        });
                });
        }

        /// <summary>
        /// Before this method is called a lot of check are performed to ensure the download can take place.
        /// The part begins the actual data stream(HTTP) to build up the temporary file or to continue with HTTP
        /// range request.
        /// </summary>        
        /// <param name="syncPath"></param>
        /// <param name="startOffset">0 for new file</param>
        public virtual void BeginDownload(TDriveApiAdapter driveApiAdapter, SyncPath syncPath, long downloadToken, long startOffset, int? proccesId)
        {
            // Excluded paths fail with PathNotFoundException.
            EnforceExclusions(Language.DriveDownloadOperation, syncPath);

            if (!serviceLocator.Sync.Session.Connected)
            {
                throw new DisconnectedException(string.Format(Language.CannotBeginDownloadDueToDisconnected, syncPath));
            }

            var trackedFile = serviceLocator.Cache.SyncDataCache.GetFile(syncPath);

            // Files with local-only or pending local changes must not be overwritten by a cloud
            // download.
            if (trackedFile.SyncState.IsAny(SyncState.Added, SyncState.Added_NeedsHash, SyncState.CheckIfUpdated,
                SyncState.Updated, SyncState.Updated_Rehash))
            {
                throw new InvalidOperationException(string.Format(Language.CannotBeginDownloadDueToStateChange,
                    trackedFile.SyncPath, trackedFile.SyncState));
            }

            // A zero-length file needs no transfer: a temporary foreground entry lets
            // DownloadDataReady find the download, and one empty write with eof flushes the
            // reader-writer.
            if (trackedFile.CloudLength == 0)
            {
                log.InfoFormat(Language.SkippingZeroByteDownload, syncPath);
                ThreadEx.CopyModify(ref currentDownloads, cd => cd.SetItem(downloadToken, new RunningDownload { isForegroundDownload = true, trackedFile = trackedFile }));
                try
                {
                    DownloadDataReady(driveApiAdapter, downloadToken, true, 0, new byte[0], 0, 0);
                }
                finally
                {
                    ThreadEx.CopyModify(ref currentDownloads, cd => cd.Remove(downloadToken));
                }
                return;
            }

            // A policy-flagged file is marked CanNotDownload asynchronously and the request fails
            // with FileIsSensitiveException.
            if (trackedFile.CantChangeReason.IsFlaggedByPolicy())
            {
                HandleOpenFileWithPolicyControl(trackedFile);
                log.Warn(string.Format(Language.CannotDownloadDueToFileIsSensitive, trackedFile.CantChangeReason, trackedFile));
                throw new FileIsSensitiveException(string.Format(Language.CannotDownloadDueToFileIsSensitive, trackedFile.CantChangeReason, trackedFile));
            }

            //If the partially downloaded data does not belong to the current cloud version, the file has to be downloaded entirely.
            if (startOffset > 0 && trackedFile.DownloadingHash != trackedFile.CloudHash)
            {
                startOffset = 0;
            }

            // TrackedFile is a record and has to be a local copy of it captured at the time of the begin download.
            // This is because the record can change while download is still pending.
            var eof = false;

            // The stream writes into the file's existing reader-writer; CreateDownloadStream
            // throws if none is registered.
            var writeStream = CreateDownloadStream(trackedFile.SyncPath, startOffset, trackedFile.CloudLength ?? 0);

            // Same gating as in DownloadInBackground, keyed on activeDownloads: EndDownload
            // removes the token, so the next flush throws DownloadAbortedInDriveException and the
            // download ends.
            writeStream.OnFlush += (buffer, offset, count) =>
            {
                if (!eof)
                {
                    if (activeDownloads.ContainsKey(downloadToken))
                    {
                        //we were in downloads, but already unmounting/unmounted
                        if (State.IsAny(DriveState.Unmounting, DriveState.Unmounted))
                        {
                            throw new DownloadAbortedDueToDriveUnmountException(trackedFile);
                        }

                        eof = writeStream.Position >= trackedFile.CloudLength;
                        DownloadDataReady(driveApiAdapter, downloadToken, eof, writeStream.Position - count, buffer, offset,
                            count);
                    }
                    else
                    {
                        //we were previously in downloads, but no longer, since downloads finished on their own (like due to filechange, default SyncState, acl)
                        eof = false;
                        throw new DownloadAbortedInDriveException(trackedFile);
                    }                    
                }
            };

            //Select a new download thread by prefix
            string threadName;
            // A unique name is taken from the pool; when all 15 are in use, the shared fallback
            // name is used and nothing is returned to the pool afterwards.
            if (!foregroundDownloadThreadNames.TryDequeue(out threadName))
            {
                log.Warn(Language.OutOfForegroundDownloadThreadNames);
                threadName = null;
            }

            var downloadThread = CreateDownloadThread(threadName ?? FOREGROUND_DOWNLOAD_THREAD_NAME_WHEN_TOO_MANY_IN_USE, syncPath, () =>
            {
                var runningDownload = new RunningDownload { isForegroundDownload = true, trackedFile = trackedFile };
                // The download thread registers itself in currentDownloads before the download
                // runs.
                ThreadEx.CopyModify(ref currentDownloads, cd => cd.SetItem(downloadToken, runningDownload));

                try
                {
                    serviceLocator.Download.DownloadController.RunForegroundDownload(trackedFile, () => writeStream, proccesId);
                }
                catch (FileTooLargeForDriveException)
                {
                    log.WarnFormat("{0} is too large to download", syncPath);
                }
                finally
                {
                    // Cleanup order: drop both registrations, refresh the record, then run
                    // completion, so IsDownloading is already false when DownloadComplete or
                    // DownloadIncomplete close the reader-writer.
                    ThreadEx.CopyModify(ref currentDownloads, cd => cd.Remove(downloadToken));
                    ThreadEx.CopyModify(ref activeDownloads, ad => { ad.Remove(downloadToken); });

                    var trackedFileNew = trackedFile;
                    serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFileNew);
                    // Falls back to the captured record if the refresh leaves the reference null.
                    trackedFileNew = trackedFileNew ?? trackedFile;

                    if (!eof)
                    {
                        DownloadIncomplete(driveApiAdapter, trackedFileNew, downloadToken);
                    }
                    else
                    {
                        DownloadComplete(driveApiAdapter, trackedFileNew, downloadToken);

                        TrackedFolder trackedParent;
                        // After a completed download the parent folder's FolderAccessed event is
                        // raised again.
                        if (this.serviceLocator.Cache.SyncDataCache.TryGetById(trackedFile.ParentId, out trackedParent))
                        {   // raise event again as notification that we just finished a download
                            this.serviceLocator.Drive.FolderAccessed.Publish(trackedParent);
                        }
                    }

                    // Only pooled names go back to the pool; the fallback name was never taken
                    // from it.
                    if (threadName != null)
                    {
                        foregroundDownloadThreadNames.Enqueue(threadName);
                    }
                    DownloadThreadFinished();
                }
            });
            // activeDownloads is filled before Start, so the thread's first flush finds its token.
            var activeDownload = new DriveDownload
            {
                trackedFile = trackedFile,
                downloadThread = downloadThread
            };

            ThreadEx.CopyModify(ref activeDownloads, ad => { ad[downloadToken] = activeDownload; });
            downloadThread.Start(); 
        }

        /// <summary>
        /// Called when the download thread has finished, regardless of success or failure.
        /// </summary>
        protected virtual void DownloadThreadFinished()
        {
            // noting is needed here
        }

        /// <summary>
        /// Throw if the syncPath is excluded
        /// </summary>
        /// <param name="operation">What is about to be attempted</param>
        /// <param name="syncPath">The file being acted on</param>
        /// <exception cref="PathNotFoundException">If the path is excluded</exception>
        protected void EnforceExclusions(string operation, SyncPath syncPath)
        {
            IEnumerable<string> _;
            if (serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, false, out _))
            {
                log.WarnFormat(Language.CannotFilePerformActionDueToExcluded, operation, syncPath, _.Join(", "));
                throw new PathNotFoundException(syncPath);
            }
        }

        /// <summary>
        /// Creates a download thread with a particular name.
        /// </summary>
        /// <param name="threadName">The name of the thread. Should be unique for debugging.</param>
        /// <param name="fileSyncPath">The threads SyncPath</param>
        /// <param name="threadStart">The work of the thread.</param>        
        /// <returns>A thread prepared for work but not started.</returns>
        protected virtual Thread CreateDownloadThread(string threadName, SyncPath fileSyncPath, ThreadStart threadStart)
        {            
            // Exceptions are caught and logged inside the thread, because an unhandled exception
            // on a .NET thread ends the process.
            return new Thread(() =>
            {
                try
                {
                    threadStart();
                }
                catch (Exception ex)
                {
                    log.Error($"Exception in background thread for 'download file in drive', syncPath = {fileSyncPath}", ex);
                }                
            }){IsBackground = true, Name = threadName};
        }

        /// <summary>
        /// This should be called when the file has been closed in the drive.
        /// </summary>
        /// <param name="downloadToken">The token generated for this download process.</param>
        public void EndDownload(long downloadToken)
        {
            DriveDownload driveDownload;
            // For a foreground download the token is removed first, so the running thread stops at
            // its next chunk; then the caller waits up to DOWNLOAD_THREAD_END_TIMEOUT before
            // aborting the thread.
            if (activeDownloads.TryGetValue(downloadToken, out driveDownload))
            {
                ThreadEx.CopyModify(ref activeDownloads, _ => { _.Remove(downloadToken); });
                if (!driveDownload.downloadThread.Join(DOWNLOAD_THREAD_END_TIMEOUT))
                {
                    log.WarnFormat(Language.DownloadThreadStillActive, driveDownload.trackedFile);
                    driveDownload.downloadThread.Abort();
                }
            }
            else
            {
                // For a background download, removing the token stops it at its next chunk unless
                // it was promoted to foreground.
                if (favoriteDownloads.ContainsKey(downloadToken))
                {
                    ThreadEx.CopyModify(ref favoriteDownloads, _ => { _.Remove(downloadToken); });
                }
            }
        }

        /// <summary>
        /// Throws unless the path lies strictly inside a writable upload sync point; the sync point
        /// root itself is read-only. Outputs the upload sync point and its outermost mapped
        /// ancestor.
        /// </summary>
        protected void CheckCanModify(string logAction, SyncPath syncPath, out SyncPoint uploadSyncPoint, out SyncPoint syncPoint)
        {
            uploadSyncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(syncPath);

            if (uploadSyncPoint == null)
            {
                var message = string.Format(Language.DriveCheckModificationFailedWithNoSyncPoint, logAction, syncPath);
                log.Warn(message);
                throw new NoSyncPointException(message);
            }
            if (uploadSyncPoint.SyncPath == syncPath)
            {
                var message = string.Format(Language.DriveCheckModificationFailedOnSyncPointRoot, logAction, syncPath);
                log.Warn(message);
                throw new ReadOnlyException(message);
            }
            if (!uploadSyncPoint.CanWrite)
            {
                var message = string.Format(Language.DriveCheckModificationFailedWithReadOnly, logAction, syncPath, uploadSyncPoint);
                log.Warn(message);
                throw new ReadOnlyException(message);
            }

            // Find the outermost sync point
            syncPoint = uploadSyncPoint;
            // Example: upload sync point C under B under A. If B and A are mapped, the result is
            // A; if B isn't mapped or implicitly mapped, the walk stops and the result is C.
            while (syncPoint.ParentId.HasValue)
            {
                var parent = serviceLocator.Sync.SyncPointSet.GetById(syncPoint.ParentId.Value);
                if (!parent.State.IsMappedOrImplicitlyMapped())
                {
                    break;
                }
                syncPoint = parent;
            }
        }

        public void SetCacheSize(long cacheSizeInBytes)
        {
            // Compared with the effective size, so a request equal to the size in force does
            // nothing even if the stored setting differs.
            if (EffectiveCacheSizeInBytes == cacheSizeInBytes)
            {
                // nothing to do
                return;
            }

            // On VDI the size comes from the VDI manager and the request is ignored with a
            // warning.
            if (serviceLocator.OS.VdiManager.CacheSizeOnVdiInBytes != null)
            {
                log.Warn(string.Format(Language.CantChangeDriveSizeOnVdi, cacheSizeInBytes, EffectiveCacheSizeInBytes));
                return;
            }

            log.Info(string.Format(Language.ChangeDriveSize, cacheSizeInBytes));
            // Stored in whole gigabytes via SizeUtil and an int cast; the effective size is then
            // recomputed, which applies the policy mode.
            serviceLocator.Settings.RegistrySettings.DriveCacheSize =
                (int)SizeUtil.BytesToGigabytes(cacheSizeInBytes);

            var bytesCacheSize = EffectiveCacheSizeInBytes;
            SetCacheSizeInternal(bytesCacheSize);
            // If policy or rounding gives a size other than requested, the applied size is logged.
            // Example: with DecreaseOnly and a 10 GB policy, asking for 20 GB applies 10 GB.
            if (bytesCacheSize != cacheSizeInBytes)
            {
                log.Warn(string.Format(Language.DriveCacheSizePolicyChanged, EffectiveCacheSizeInBytes));
            }
        }

        protected void OnMounted()
        {
            // State is set before Mounted is published, so subscribers see the Mounted state.
            State = DriveState.Mounted;
            serviceLocator.Drive.Mounted.Publish(null);
        }

        protected void OnUnmounted()
        {
            State = DriveState.Unmounted;
            Unmounted?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> Unmounted;

        protected void OnUnmounting(bool forced)
        {
            // Only a forced unmount moves State to Unmounting, which makes chunks of running
            // downloads throw DownloadAbortedDueToDriveUnmountException; a non-forced attempt only
            // raises the event.
            if (forced)
            {
                State = DriveState.Unmounting;
            }
            Unmounting?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Unmounting;

        public void ClearFavorites()
        {
            // Three hops: handler fiber, then the IO fiber lock, then one ModifySyncData
            // transaction covering all drive sync points.
            fiber.Enqueue(() =>
                {
                    serviceLocator.IO.Fiber.LockAndRun(Language.TaskClearFavorites, () =>  // acquire optimisticLock
                        {
                            serviceLocator.Cache.SyncDataCache.ModifySyncData(ClearFavorites);
                        });
                });
        }

        private void ClearFavorites(ISyncDataCacheModifier modifier)
        {
            foreach (var syncPoint in serviceLocator.Sync.SyncPointSet.ToArray())
            {
                // Only DordalorDrive sync points are cleared, folders before files; only items
                // whose Favorite is exactly Favorited are unset, and each failure is logged while
                // the loop continues.
                if (syncPoint.Type == SyncPointType.DordalorDrive)
                {
                    // folders first
                    foreach (
                        var trackedFolder in
                            serviceLocator.Cache.SyncDataCache.AllTrackedFoldersInSyncPoint(syncPoint.Id).ToArray()
                    )
                    {
                        if (trackedFolder.Favorite == Favorite.Favorited)
                        {
                            try
                            {
                                SetFavorite_Int(modifier, trackedFolder.SyncPath, false, true);
                            }
                            catch (Exception ex)
                            {
                                log.Warn(string.Format(Language.ErrorClearingFolderFavorite, trackedFolder.SyncPath), ex);
                            }

                        }
                    }
                    foreach (
                        var trackedFile in
                            serviceLocator.Cache.SyncDataCache.AllTrackedFilesInSyncPoint(syncPoint.Id).ToArray()
                    )
                    {
                        if (trackedFile.Favorite == Favorite.Favorited)
                        {
                            try
                            {
                                SetFavorite_Int(modifier, trackedFile.SyncPath, false, false);
                            }
                            catch (Exception ex)
                            {
                                log.Warn(string.Format(Language.ClearFileFavoriteFailture, trackedFile.SyncPath), ex);
                            }
                        }
                    }
                }
            }
        }

        public void ClearCacheSync(bool onlySynced = false)
        {
            var exclusionSet = serviceLocator.Exclude.ExclusionSet;
            var downloadController = serviceLocator.Download.DownloadController;
            var cache = serviceLocator.Cache.SyncDataCache;

            // A file may be evicted only if it isn't favorited, has no local content changes,
            // isn't excluded, isn't queued for download, and either isn't AddedInCloud or
            // Moved_VisibleInSyncDrive or has a DownloadingHash.
            Func<TrackedFile, bool> trackedFilePredicateFunc = trackedFile =>
                trackedFile.Favorite == Favorite.None && !trackedFile.SyncState.HasLocalChangesInContent() &&
                !exclusionSet.Excludes(trackedFile.SyncPath, false) && !downloadController.IsInDownloadQueue(trackedFile)
                && (!trackedFile.SyncState.IsAny(SyncState.AddedInCloud, SyncState.Moved_VisibleInSyncDrive)
                || trackedFile.DownloadingHash != null);

            // onlySynced further requires the file to be Synchronized.
            var predicate = onlySynced
                ? (Func<TrackedFile, bool>)
                    (trackedFile => (trackedFile.SyncState == SyncState.Synchronized &&
                                     trackedFilePredicateFunc(trackedFile)))
                : trackedFilePredicateFunc;

            // Lazy query over MappedInDrive sync points; it is evaluated as the loop below evicts
            // files one by one.
            var filesToCache =
                from syncPoint in serviceLocator.Sync.SyncPointSet
                where syncPoint.State == SyncPointState.MappedInDrive
                from trackedFile in cache.AllTrackedFilesInSyncPoint(syncPoint.Id).Where(predicate)
                select trackedFile;


            var count = 0;
            foreach (var trackedFile in filesToCache)
            {
                RemoveFromCache(trackedFile.SyncPath, false);
                ++count;
            }

            log.InfoFormat("Cleared {0} files from the cache", count);
        }

        public void ClearCache()
        {
            // ClearCacheSync runs under the IO fiber lock.
            serviceLocator.IO.Fiber.LockAndRun(Language.TaskClearCache, () => // acquire optimisticLock                            
                    {
                        ClearCacheSync();
                    });
        }

        /// <summary>
        /// Called when a file is no longer excluded. The base implementation leaves the file unchanged.
        /// </summary>
        /// <param name="syncDataCacheModifier"></param>
        /// <param name="trackedFile"></param>
        /// <param name="fileAdapter"></param>
        /// <returns></returns>
        public virtual TrackedFile HandleFileUnexcluded(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile, IFileAdapter fileAdapter = null)
        {
            return trackedFile;
        }

        #region Inform watchers

        private void OnDriveDownloadReady(DriveDownloadReadyMessage driveDownloadReady)
        {
            // New files are reported as created, all others as updated.
            if (driveDownloadReady.IsNewFile)
            {
                InformWatchersFileCreated_Int(driveDownloadReady.TrackedFile);
            }
            else
            {
                InformWatchersFileUpdated_Int(driveDownloadReady.TrackedFile);
            }
        }

        private void OnFileUpdatedBypassingDownloadController(TrackedFile trackedFile)
        {
            InformWatchersFileUpdated_Int(trackedFile);
        }

        private bool IsDriveSyncPath(SyncPath syncPath)
        {
            // Membership is checked against the drive handler registered in the service locator.
            return syncPath.IsContainedWithin(this.serviceLocator.Drive.DriveHandler.SyncPath);
        }

        private void InformWatchersFileCreated_Int(TrackedFile trackedFile)
        {
            // Events for paths outside the drive are dropped without logging.
            if (!IsDriveSyncPath(trackedFile.SyncPath))
            {
                return;
            }
            log.DebugFormat(Language.InfromWatchersFileCreated, trackedFile);
            InformWatchersFileCreated(trackedFile);
        }

        private void InformWatchersFileUpdated_Int(TrackedFile trackedFile)
        {
            if (!IsDriveSyncPath(trackedFile.SyncPath))
            {
                return;
            }
            log.DebugFormat(Language.InformWatchersFileUpdated, trackedFile);
            InformWatchersFileUpdated(trackedFile);
        }

        private void InformWatchersFileDeleted_Int(TrackedFile trackedFile)
        {
            if (!IsDriveSyncPath(trackedFile.SyncPath))
            {
                return;
            }
            log.DebugFormat(Language.InformWatchersFileDeleted, trackedFile);
            InformWatchersFileDeleted(trackedFile);
            // A deleted file may free a folder blocked by ConflictingFile at the same path.
            TryEnableFolderIfConflictedWithFile(trackedFile.SyncPath);
        }

        private void InformWatchersFileMoved_Int(SyncPath originalSyncPath, TrackedFile trackedFile)
        {
            if (!IsDriveSyncPath(trackedFile.SyncPath))
            {
                return;
            }
            log.DebugFormat(Language.InformWatchersFileMoved, originalSyncPath, trackedFile);
            InformWatchersFileMoved(originalSyncPath, trackedFile);
            // After a move, the old path may free a folder blocked by ConflictingFile.
            TryEnableFolderIfConflictedWithFile(originalSyncPath);
        }

        private void InformWatchersFolderCreated_Int(TrackedFolder trackedFolder)
        {
            if (!IsDriveSyncPath(trackedFolder.SyncPath))
            {
                return;
            }
            log.DebugFormat(Language.InformWatchersFolderCreated, trackedFolder);
            InformWatchersFolderCreated(trackedFolder);
        }

        private void InformWatchersFolderMoved_Int(SyncPath originalSyncPath, TrackedFolder trackedFolder)
        {
            if (!IsDriveSyncPath(trackedFolder.SyncPath))
            {
                return;
            }
            log.DebugFormat(Language.InformWatchersFolderMoved, originalSyncPath, trackedFolder);
            InformWatchersFolderMoved(originalSyncPath, trackedFolder);
            // After a folder move or delete, a file blocked by ConflictingFolder at the old path
            // may resume.
            TryEnableFileIfConflictedWithFolder(originalSyncPath);
        }

        private void InformWatchersFolderDeleted_Int(TrackedFolder trackedFolder)
        {
            if (!IsDriveSyncPath(trackedFolder.SyncPath))
            {
                return;
            }
            log.DebugFormat(Language.InformWatchersFolderDeleted, trackedFolder);
            InformWatchersFolderDeleted(trackedFolder);
            TryEnableFileIfConflictedWithFolder(trackedFolder.SyncPath);
        }

        private void InformWatchersLinkCreated_Int(SyncPointLink link)
        {
            log.Debug($"Informing watchers link added {link}");
            InformWatchersLinkCreated(link);
        }

        private void InformWatchersLinkDeleted_Int(SyncPointLink link)
        {
            log.Debug($"Informing watchers link removed {link}");
            InformWatchersLinkDeleted(link);
        }

        private void OnFolderMoved(TrackedFolder trackedFolder)
        {
            // The conflict check runs only when the cache knows an original path.
            var originalSyncPath = serviceLocator.Cache.SyncDataCache.GetOriginalSyncPath(trackedFolder);
            if (originalSyncPath != null)
            {
                TryEnableFileIfConflictedWithFolder(originalSyncPath);
            }
        }

        private void OnFileMoved(TrackedFile trackedFile)
        {
            var originalSyncPath = serviceLocator.Cache.SyncDataCache.GetOriginalSyncPath(trackedFile);
            if (originalSyncPath != null)
            {
                TryEnableFolderIfConflictedWithFile(originalSyncPath);
            }
        }

        #endregion Inform watchers

        protected abstract void InformWatchersFileCreated(TrackedFile trackedFile);
        protected abstract void InformWatchersFileUpdated(TrackedFile trackedFile);
        protected abstract void InformWatchersFileDeleted(TrackedFile trackedFile);
        protected abstract void InformWatchersFileMoved(SyncPath originalSyncPath, TrackedFile trackedFile);
        protected abstract void InformWatchersFolderCreated(TrackedFolder trackedFolder);
        protected abstract void InformWatchersFolderMoved(SyncPath originalSyncPath, TrackedFolder trackedFolder);
        protected abstract void InformWatchersFolderDeleted(TrackedFolder trackedFolder);
        protected abstract void InformWatchersLinkCreated(SyncPointLink link);
        protected abstract void OnFileChunkDownloaded(IEnumerable<TrackedFile> trackedFile);
        protected abstract void InformWatchersLinkDeleted(SyncPointLink link);
        protected abstract bool IsFileOpen(TrackedFile trackedFile);
        public abstract IEnumerable<Process> GetProcessesWithOpenFilesAndDirectories(TrackedItem trackedItem);
        public abstract bool IsFileOpenWithUncommittedChanges(TrackedFile trackedFile);
        public abstract IEnumerable<PathAndProcess> GetOpenFiles();

        /// <summary>
        /// Runs the meta data recovery if required by the meta data verification controller
        /// </summary>
        /// <param name="trackedFolder">The folder about to be listed.</param>
        /// <returns>If loading iteratively returns the items being loaded, otherwise returns null i.e. no further recovery, but continue to read metadata from cache</returns>
        /// <exception cref="PathNotFoundException">When no longer available on disk</exception>
        protected internal IEnumerable<TrackedItem> RunIterativeContentsLoadingIfRequired(TrackedFolder trackedFolder, int? processId = null)
        {
            // make a local copy of the folder path, since the original may be invalidated during metadata recovery
            var syncPath = trackedFolder.SyncPath;

            // A folder missing from the cache is reported as PathNotFoundException with the path
            // captured before the refresh.
            if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFolder))
            {
                throw new PathNotFoundException(syncPath);
            }

            // Null means the metadata needs no loading and the caller lists from the cache.
            if (!trackedFolder.MetaDataRecoveryReason.ShouldLoadMetadataWhenFolderListed())
            {
                return null;
            }

            var connectionError = false;
            // Online, iterative foreground recovery returns the items as they load. A connection
            // error or being offline raises the offline alert and DisconnectedException; a server
            // error raises its own alert and returns null, so the listing falls back to cached
            // data.
            if (this.serviceLocator.Sync.Session.Connected)
            {
                try
                {
                    return serviceLocator.MetaData.MetaDataVerifierController.RecoverIterativelyInForeground(trackedFolder, processId);
                }
                catch (ConnectionErrorOnMetaDataRecoveryException ex)
                {
                    connectionError = true;
                    log.Warn($"{trackedFolder.SyncPath} cannot be listed in Cloud Drive due to Connection Error", ex);
                }
                catch (ServerErrorOnMetaDataRecoveryException ex)
                {
                    PublishListingNotificationDueToServerError();
                    log.Warn($"{trackedFolder.SyncPath} cannot be listed in Cloud Drive due to Server Error", ex);
                }
            }
            else
            {
                connectionError = true;
            }

            if (connectionError)
            {
                PublishListingNotificationDueToNetworkError();
                throw new DisconnectedException();
            }

            return null;
        }

        protected void PublishListingNotificationDueToNetworkError()
        {
            PublishListingNotification(AlertType.DriveCantListDirectoryContentsDueToOffline);
        }

        protected void PublishListingNotificationDueToServerError()
        {
            PublishListingNotification(AlertType.DriveCantListDirectoryContentsDueToServerError);
        }

        private void PublishListingNotification(AlertType alertType)
        {
            var utcNow = serviceLocator.GetUtcNow();
            // Throttled by CANT_LIST_DIRECTORY_ALERT_DELAY with one shared timestamp, so an
            // offline alert also suppresses a server-error alert published soon after.
            if (utcNow - cantListDirectoryContentsAlertLastTime > CANT_LIST_DIRECTORY_ALERT_DELAY)
            {
                cantListDirectoryContentsAlertLastTime = utcNow;
                serviceLocator.Events.AlertMessage.Publish(new AlertMessage(alertType));
            }
        }

        public virtual bool CanModifyFile(SyncPath syncPath)
        {
            return CanCreate(syncPath);
        }

        public virtual bool CanModifyDirectory(SyncPath syncPath)
        {
            return CanCreate(syncPath);
        }

        public virtual bool CanCreateDirectory(SyncPath syncPath)
        {
            // A direct child of the drive root would be a new sync point, so the sync point
            // strategy decides; Offline also publishes an alert naming the folder.
            if (syncPath.ParentSyncPath != null && syncPath.ParentSyncPath == SyncPath)
            {
                // Shortcut needed
                var result = serviceLocator.Sync.SyncPointStrategy.CanCreateSyncDriveSyncPoint(syncPath);
                switch (result)
                {
                    case CanModifySyncPointResult.True:
                        return true;
                    case CanModifySyncPointResult.Offline:
                        serviceLocator.Events.AlertMessage.Publish(new AlertMessage(AlertType.DriveCantCreateSyncPointDueToOffline, syncPath.OriginalName));
                        return false;
                    default:
                        return false;
                }
            }

            // Deeper paths need a writable containing sync point and a directory name that isn't
            // excluded.
            if (CanCreate(syncPath))
            {
                IEnumerable<string> _;
                if (serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, true, out _))
                {
                    log.WarnFormat("Can not create directory {0} because it has been excluded by {1}", syncPath, _.Join(", "));
                    return false;
                }
                return true;
            }
            return false;
        }

        private bool CanCreate(SyncPath syncPath)
        {
            // Uses the nearest sync point containing the path; no sync point means the path can't
            // be created or modified.
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                return false;
            }
            return syncPoint.CanWrite;
        }

        private bool CanDelete(SyncPath syncPath, bool isDirectory)
        {
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                return false;
            }
            // Deleting a sync point's root directory depends on the level above: a top-level sync
            // point uses CanDeleteRootLevelSyncPoint, a nested one needs write access in the
            // parent's sync point.
            if (isDirectory && syncPoint.SyncPath == syncPath)
            {
                // can delete root directory

                if (!syncPoint.ParentId.HasValue) // implication is the syncPath is for the root sync point
                    return CanDeleteRootLevelSyncPoint;

                syncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath.ParentSyncPath);
                if (syncPoint == null)
                {
                    return false;
                }
            }
            return syncPoint.CanWrite;
        }

        public virtual bool CanDeleteFile(SyncPath syncPath)
        {
            return CanDelete(syncPath, false);
        }

        public virtual bool CanDeleteDirectory(SyncPath syncPath)
        {
            return CanDelete(syncPath, true);
        }

        public void UpdateLastWriteTimeForParentFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, SyncPath syncPath)
        {
            TrackedFolder parent;
            // The parent must be found in the same sync point; otherwise nothing changes.
            if (syncPath.ParentSyncPath != null &&
                syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath.ParentSyncPath, out parent))
            {
                var utcNow = serviceLocator.GetUtcNow();
                syncDataCacheModifier.UpdateRecord(
                    parent.Set(lastWriteTimeUtc: utcNow));
            }
        }

        protected void RenameSyncPoint(SyncPoint syncPoint, SyncPath newSyncPath)
        {
            log.InfoFormat("Renaming {0} to {1}", syncPoint.SyncPath, newSyncPath);
            // Only the name changes, taken from OriginalName of the new path.
            syncPoint = syncPoint.SetName(newSyncPath.OriginalName);
            serviceLocator.Sync.SyncPointSet.UpdateSyncPoint(syncPoint);
        }

        protected virtual bool CanDeleteRootLevelSyncPoint
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Must run before Start and StartState, which use fiber and serviceLocator. Creates both
        /// fibers and wires each event to its handler.
        /// </summary>
        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            storageAuthAccumulateFiber = serviceLocator.Threading.CreateNewFiber(this);
            // SubscribeToLast delivers only the latest endpoint per STORAGE_AUTH_INTERVAL; the
            // lambda reads this.serviceLocator at delivery time, after it is assigned below.
            this.storageAuthRequired.SubscribeToLast(this.storageAuthAccumulateFiber, se =>
                            {
                                this.serviceLocator.Sync.StorageEndpointTokenRequired.Publish(new StorageEndpointTokenRequiredMessage(se, true, true));
                            }, STORAGE_AUTH_INTERVAL);

            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);

            serviceLocator.Download.DriveFolderReady.Subscribe(fiber, HandleDriveFolderReady);

            serviceLocator.Download.DriveDownloadReady.Subscribe(fiber, OnDriveDownloadReady);
            serviceLocator.Download.FileUpdatedBypassingDownloadController.Subscribe(fiber, OnFileUpdatedBypassingDownloadController);
            serviceLocator.Delete.RemoteFileDeletedProcessed.Subscribe(fiber, InformWatchersFileDeleted_Int);
            serviceLocator.Delete.RemoteFolderDeletedProcessed.Subscribe(fiber, InformWatchersFolderDeleted_Int);
            serviceLocator.Delete.DriveFolderDeletedInternally.Subscribe(fiber, InformWatchersFolderDeleted_Int);
            // Fired when cloud event processing ends, giving recently mapped folders a second
            // created notification.
            serviceLocator.Events.CloudEventProcessingEnded.Subscribe(fiber, InformWatchersFolder);            
            serviceLocator.MoveRename.RemoteFileMoveProcessed.Subscribe(fiber,
                fmm => InformWatchersFileMoved_Int(fmm.OriginalSyncPath, fmm.TrackedItem));
            serviceLocator.MoveRename.RemoteFolderMoveProcessed.Subscribe(fiber,
                fmm => InformWatchersFolderMoved_Int(fmm.OriginalSyncPath, fmm.TrackedItem));

            serviceLocator.Sync.SyncPointMapped.Subscribe(fiber, HandleSyncPointMapped);
            serviceLocator.Sync.SyncPointUnMapped.Subscribe(fiber, HandleSyncPointUnMapped);
            serviceLocator.Sync.SyncPointDeleted.Subscribe(fiber, HandleSyncPointDeleted);
            //Called at cloud change queue thread
            serviceLocator.Sync.SyncPointModified.Subscribe(fiber, HandleSyncPointModified);

            //Called at the producer thread
            serviceLocator.Sync.SyncPointBeforeUnMap.SubscribeOnProducerThreads(HandleSyncPointBeforeUnMapOrDelete);
            serviceLocator.Sync.SyncPointBeforeDelete.SubscribeOnProducerThreads(HandleSyncPointBeforeUnMapOrDelete);

            // Removing exclusions can make CantUpload files uploadable again.
            serviceLocator.Exclude.ExclusionsRemoved.Subscribe(fiber, _ => RetryUploads());

            serviceLocator.Drive.FileFavorited.Subscribe(fiber, OnFileFavorited);
            // Unfavorite handlers run on the IO fiber, where OnFolderUnvaforited_Int also
            // re-enqueues its continuations.
            serviceLocator.Drive.FileUnfavorited.Subscribe(serviceLocator.IO.Fiber.WithMessage("OnFileUnfavorited dispatch in IO thread"), OnFileUnfavorited);
            serviceLocator.Drive.FolderFavorited.Subscribe(fiber, OnFolderFavorited);
            serviceLocator.Drive.FolderUnfavorited.Subscribe(serviceLocator.IO.Fiber.WithMessage("OnFolderUnvaforited dispatch in IO thread"), OnFolderUnvaforited);

            serviceLocator.Drive.SyncPointLinkAdded.Subscribe(fiber, InformWatchersLinkCreated_Int);
            serviceLocator.Drive.SyncPointLinkRemoved.Subscribe(fiber, InformWatchersLinkDeleted_Int);

            serviceLocator.IO.FolderMoved.Subscribe(fiber, OnFolderMoved);
            serviceLocator.IO.FileMoved.Subscribe(fiber, OnFileMoved);

            // Chunk notifications are delivered in batches every 3 seconds.
            serviceLocator.Drive.FileChunkDownloaded.SubscribeToBatch(fiber, OnFileChunkDownloaded, TimeSpan.FromSeconds(3));

            //Removes expired mapped folders
            fiber.Schedule(() =>
            {
                // Every FOLDER_TTL, entries past their expiry are dropped, so mappedFolders
                // doesn't grow when no cloud event processing end follows a mapping.
                foreach (var failedMapFolder in mappedFolders.ToArray().Where(a => a.Value.expiryTime < serviceLocator.GetUtcNow()))
                {
                    ExpiringTrackedFolder expiringTrackedFolder;
                    mappedFolders.TryRemove(failedMapFolder.Key, out expiringTrackedFolder);
                }
            }, FOLDER_TTL, FOLDER_TTL);

            //When the service adds an exclusion filter while the drive is up, an opened excluded file may not be released,
            //making the file and its parent folders inaccessible.
            serviceLocator.Exclude.PathsExcludedStateChanged.Subscribe(serviceLocator.IO.Fiber.WithMessage($"{nameof(serviceLocator.Exclude.PathsExcludedStateChanged)} message since it modifies the cache with potentially a huge call stack"), OnExclusionAdded);
        }

        public virtual IFileReadWriter GetOrCreateFileReadWriter(TrackedFile trackedFile, int? processId)
        {
            // Files of a sync point being unmapped or deleted get no new reader-writer.
            if (unmappingSyncPointIds.ContainsKey(trackedFile.SyncPointId))
            {
                throw new CantGetOrCreateFileReadWriterException(string.Format(Language.CantCreateFileReadWriterSyncpointConsideredForUnmap, trackedFile.SyncPointId));
            }

            IFileReadWriter readWriter;
            // One reader-writer per file Id is shared by all opens of that file.
            if (fileReadWriters.TryGetValue(trackedFile.Id, out readWriter))
            {
                return readWriter;
            }

            //Call GetPathInCache on main thread to ensure cloud file name generation occurs only once
            serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
            readWriter = serviceLocator.Drive.FileReadWriterProvider.Get(trackedFile, processId);
            ThreadEx.CopyModify(ref fileReadWriters, copy => { copy[trackedFile.Id] = readWriter; });
            // DataRequired is raised when a read needs data not yet present; locking the
            // reader-writer keeps concurrent requests for one file from starting two downloads.
            readWriter.DataRequired += procId =>
            {
                lock (readWriter)
                {
                    // Already downloading: a background download is promoted to foreground, so
                    // removal from favoriteDownloads no longer stops it, and no second download
                    // starts.
                    if (IsDownloading(trackedFile))
                    {
                        bool isForeground;
                        IsInDownloads(trackedFile, out isForeground);
                        if (!isForeground)
                        {
                            SetRunningDownloadType(trackedFile, true);
                        }
                        return;
                    }

                    DateTime quarantineEndTime;
                    // Quarantine example: an incomplete download at t=0s sets an end time of t=5s;
                    // a request at t=3s throws CannotBeginDownloadException, one at t=6s removes
                    // the entry and starts a download.
                    if (downloadQuarantineEndTimes.TryGetValue(trackedFile.Id, out quarantineEndTime))
                    {
                        if (serviceLocator.GetUtcNow() < quarantineEndTime)
                        {
                            var message = string.Format(Language.DriveDownloadQuarantined, trackedFile, quarantineEndTime);
                            log.Debug(message);
                            throw new CannotBeginDownloadException(message);
                        }
                        else
                        {
                            ThreadEx.CopyModify(ref downloadQuarantineEndTimes, copy => { copy.Remove(trackedFile.Id); });
                        }
                    }

                    try
                    {
                        // The token is the file Id, and the resume offset is the data length the
                        // reader-writer already holds.
                        BeginDownload(driveApiAdapter, trackedFile.SyncPath, trackedFile.Id, readWriter.Length, procId);
                    }
                    catch (Exception ex)
                    {
                        // Disconnection and sensitivity reach the caller as
                        // CannotBeginDownloadException; other errors propagate unchanged.
                        if (ex is DisconnectedException || ex is FileIsSensitiveException)
                        {
                            throw new CannotBeginDownloadException(ex.Message, ex);
                        }
                        throw;
                    }
                }
            };

            return readWriter;
        }

        protected virtual DownloadStream CreateDownloadStream(SyncPath syncPath, long startOffset, long expectedLength)
        {
            TrackedFile trackedFile;
            if (!serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile))
            {
                throw new PathNotFoundException(syncPath);
            }
            IFileReadWriter readWriter;
            if (!fileReadWriters.TryGetValue(trackedFile.Id, out readWriter))
            {
                log.ErrorFormat(Language.DownloadDataReadyDriveError, trackedFile);
                throw new DriveErrorWhileDownloadingException(trackedFile);
            }
            return new DownloadStream(serviceLocator, readWriter, startOffset, expectedLength);
        }

        /// <summary>
        /// Called when the sync point is just mapped.
        /// </summary>
        /// <param name="syncPoint">The sync point</param>
        protected virtual void HandleSyncPointMapped(SyncPoint syncPoint)
        {
            // Clears any pending-unmap mark set by HandleSyncPointBeforeUnMapOrDelete, so
            // reader-writers can be created again.
            RemoveFromUnmappingSyncPoints(syncPoint);

            TrackedFolder trackedFolder;
            if (syncPoint.SyncPath.IsContainedWithin(SyncPath) &&
                this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, syncPoint.SyncPath, out trackedFolder))
            {
                InformWatchersFolderCreated_Int(trackedFolder);
                // The folder is remembered for FOLDER_TTL so the end of cloud event processing
                // reports it again.
                var folderTTL = new ExpiringTrackedFolder
                {
                    trackedFolder = trackedFolder,
                    expiryTime = serviceLocator.GetUtcNow().Add(FOLDER_TTL)
                };
                mappedFolders.AddOrUpdate(syncPoint.SyncPath, folderTTL, (_, __) => folderTTL);
            }
        }

        /// <summary>
        /// Called on sync point manager thread when the sync point is unmapped.
        /// </summary>
        /// <param name="syncPointUnMappedMessage">The message.</param>
        protected virtual void HandleSyncPointUnMapped(SyncPointUnMappedMessage syncPointUnMappedMessage)
        {
            RemoveFromUnmappingSyncPoints(syncPointUnMappedMessage.OriginalSyncPoint);

            // Only folders inside the drive path are reported as deleted.
            if (syncPointUnMappedMessage.TrackedFolder != null && syncPointUnMappedMessage.SyncPath.IsContainedWithin(SyncPath))
            {
                InformWatchersFolderDeleted_Int(syncPointUnMappedMessage.TrackedFolder);
            }
        }

        /// <summary>
        /// Handles to SyncPointDeleted event coming from SyncPoint manager
        /// </summary>
        /// <param name="syncPointDeletedMessage">The message.</param>
        protected virtual void HandleSyncPointDeleted(SyncPointDeletedMessage syncPointDeletedMessage)
        {
            RemoveFromUnmappingSyncPoints(syncPointDeletedMessage.OriginalSyncPoint);            
            if (syncPointDeletedMessage.TrackedFolder != null && syncPointDeletedMessage.SyncPath.IsContainedWithin(SyncPath))
            {
                InformWatchersFolderDeleted_Int(syncPointDeletedMessage.TrackedFolder);
            }
        }

        
        protected virtual void HandleSyncPointBeforeUnMapOrDelete(SyncPoint syncPoint)
        {
            // The sync point is marked first, so no new reader-writer appears while existing ones
            // are closed.
            AddToUnmappingSyncPoints(syncPoint);
            foreach (var fileReadWriter in this.fileReadWriters)
            {
                TrackedFile trackedFile;
                if (serviceLocator.Cache.SyncDataCache.TryGetById(fileReadWriter.Key, out trackedFile) && trackedFile.SyncPointId == syncPoint.Id)
                {
                    log.Debug($"Syncpoint is going unmapping, closing filereader for file {trackedFile}");
                    // Closing is forced even while downloading, but CloseFileReadWriterIfUnused
                    // still keeps reader-writers of files that are open.
                    CloseFileReadWriterIfUnused(trackedFile, true);
                }
            }
        }

        /// <summary>
        /// When the service adds new exclusion filters one or more files may be within the drive. Favorited files are unfavorited.
        /// Files without a length are removed from the cache and hidden from the user, the others are updated.
        /// </summary>
        /// <param name="syncPaths">The changed paths.</param>
        private void OnExclusionAdded(IEnumerable<SyncPath> syncPaths)
        {
            serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                var filesToHide = new List<TrackedFile>();
                var filesToUpdateState = new List<TrackedFile>();

                // Only paths under the drive that are still excluded are handled; all changes
                // happen in one modification, and watchers are told after commit.
                foreach (var syncPath in syncPaths.Where(sp => sp.IsContainedWithin(SyncPath)))
                {
                    if (this.serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, false))
                    {
                        TrackedFile trackedFile;
                        if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile))
                        {
                            if (trackedFile.Favorite == Favorite.Favorited)
                            {
                                //Unfavorite the file
                                trackedFile = modifier.UpdateRecord(trackedFile.SetFavorite(Favorite.None));
                            }
                            // A file with a local Length stays visible, because
                            // IsFileVisibleToFileSystem keeps excluded files that have one, and is
                            // reported updated.
                            if (trackedFile.Length != null)
                            {
                                filesToUpdateState.Add(trackedFile);
                            }
                            else
                            {
                                //Does not have a length - remove from the cache
                                long localLength;
                                // Without a Length, any cached copy is removed and the record
                                // refreshed, and the file is reported deleted so it disappears
                                // from the drive.
                                if (serviceLocator.Drive.DriveCacheManager.TryGetLengthInCache(trackedFile, out localLength))
                                {

                                    log.DebugFormat("{0} does not have a cloud length so we are removing from the cache", trackedFile);
                                    RemoveFromCache(trackedFile.SyncPath, true);
                                    modifier.TryRefresh(ref trackedFile);
                                }
                                filesToHide.Add(trackedFile);
                            }
                        }
                    }
                }

                modifier.RunAfterCommit(log, () =>
                    {
                        filesToUpdateState.ForEach(InformWatchersFileUpdated);
                        filesToHide.ForEach(InformWatchersFileDeleted);
                    });
            });
        }

        protected virtual void DownloadDataReady(TDriveApiAdapter driveApiAdapter, long downloadToken, bool eof,
            long position, byte[] buffer, int offset, int count)
        {
            //Get the file path at beginning of download thread as it can change if the cloud folder is renamed
            var runningDownload = currentDownloads[downloadToken];
            var trackedFile = runningDownload.trackedFile;
            var syncPath = trackedFile.SyncPath;
            IFileReadWriter readWriter;
            // fileReadWriters is keyed by file Id; it is looked up by token here, and both callers
            // in this class pass the file Id as token.
            if (!fileReadWriters.TryGetValue(downloadToken, out readWriter))
            {
                log.ErrorFormat(Language.DownloadDataReadyDriveError, trackedFile);
                throw new DriveErrorWhileDownloadingException(trackedFile);
            }
            // The file must still exist in the cache, otherwise the chunk fails.
            if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
            {
                log.ErrorFormat(Language.FileMissingDuringDownload, runningDownload.trackedFile);
                throw new DriveErrorWhileDownloadingException(runningDownload.trackedFile);
            }

            try
            {
                // Writes count bytes from buffer at offset to the given file position; any failure
                // becomes DriveErrorWhileDownloadingException.
                readWriter.Write(buffer, position, offset, count);
            }
            catch (Exception ex)
            {
                log.ErrorFormat(Language.WriteDataForDownloadFailure, syncPath);
                log.Error(ex);
                throw new DriveErrorWhileDownloadingException(trackedFile);
            }

            // Before eof the download stops if the file is neither favorited, directly or
            // inherited, nor open in the drive.
            if (!eof)
            {
                // a favorite file is downloaded even when it is not open
                if (!trackedFile.Favorite.IsFavoritedOrInherited() && !IsFileOpen(trackedFile))
                {
                    log.InfoFormat(Language.FileClosedDuringDownload, trackedFile.SyncPath);
                    throw new UserClosedFileInDriveWhileDownloadingException(trackedFile);
                }
            }
            else
            {
                // At eof the reader-writer is flushed.
                readWriter.Flush();
            }
        }

        /// <summary>
        /// Prepares an offline download: validates that no download is running and determines the offset to continue from.
        /// </summary>
        /// <param name="trackedFile"></param>
        /// <param name="driveApiAdapter"> </param>                
        /// <param name="downloadToken"> </param>
        /// <param name="startOffset"> </param>
        protected virtual void DownloadOffline(TrackedFile trackedFile, out TDriveApiAdapter driveApiAdapter,
          out long downloadToken, out long startOffset)
        {
            // A second download of the same file is rejected.
            if (IsDownloading(trackedFile))
            {
                var message = string.Format(Language.CommandOfflineDownloadAlreadyStarted, trackedFile.SyncPath);
                log.Debug(message);
                throw new DownloadFavoriteFileException(message);
            }

            var startOffsetInner = 0L;
            var hasLocalChanges = false;
            
            serviceLocator.IO.Fiber.LockAndRun(Language.TaskOfflineDownload, () => // acquire optimisticLock                            
            {
                // Under the IO lock, resume only when partial data matches the current cloud hash.
                // Example: 4096 bytes held and DownloadingHash equal to CloudHash give offset
                // 4096; a different hash clears the data and starts at 0.
                if (!trackedFile.SyncState.HasLocalChangesInContent())
                {
                    var readWriter = GetOrCreateFileReadWriter(trackedFile, null);
                    var fileAdapterLength = readWriter.Length;

                    if (fileAdapterLength > 0)
                    {
                        // partially downloaded data of another version is discarded and downloaded again
                        if (trackedFile.DownloadingHash != trackedFile.CloudHash)
                        {
                            readWriter.ClearData();
                        }
                        else
                        {
                            startOffsetInner = fileAdapterLength;
                        }
                    }
                }
                else
                {
                    // offline download of a modified file is forbidden
                    hasLocalChanges = true;
                }
            });

            // do it on calling thread
            if (hasLocalChanges)
            {
                var messasge = string.Format(Language.FileNotReadyForOfflineDownload, trackedFile);
                serviceLocator.Download.ErrorLog.Warn(messasge);
                throw new DownloadFavoriteFileException(messasge);
            }

            downloadToken = trackedFile.Id; // downloadToken here is file Id
            driveApiAdapter = this.driveApiAdapter;
            startOffset = startOffsetInner;
        }

        protected virtual void DownloadComplete(TDriveApiAdapter driveApiAdapter, TrackedFile trackedFile,
            long downloadToken)
        {
            serviceLocator.IO.Fiber.LockAndRun(Language.TaskDownloadComplete, () => // acquire optimisticLock                            
            {
                // Forced close after the download deregistered; the reader-writer is still kept
                // while the file is open.
                CloseFileReadWriterIfUnused(trackedFile, true);
            });
        }

        protected virtual void DownloadIncomplete(TDriveApiAdapter driveApiAdapter, TrackedFile trackedFile,
            long downloadToken)
        {
            serviceLocator.IO.Fiber.LockAndRun(Language.TaskDownloadIncomplete, () => // acquire optimisticLock                            
            {
                // The quarantine is set first, but CloseFileReadWriterIfUnused below removes it
                // again unless the file is open, so it persists only for an open file.
                ThreadEx.CopyModify(ref downloadQuarantineEndTimes, copy =>
                {
                    copy[trackedFile.Id] = CalculateDownloadQuarantineEndTime();
                });
                IFileReadWriter readWriter;
                if (fileReadWriters.TryGetValue(downloadToken, out readWriter))
                {
                    // Wakes reads blocked on this reader-writer.
                    readWriter.PulseBlockedReads();
                }
                CloseFileReadWriterIfUnused(trackedFile, true);

            });
        }

        /// <summary>
        /// forced call is made from DownloadComplete/DownloadIncomplete which are launched from download thread. all other invokes are from optimisiticlock queue
        /// </summary>
        public virtual void CloseFileReadWriterIfUnused(TrackedFile trackedFile, bool forceCloseIfDownloading)
        {
            // An open file keeps its reader-writer.
            if (IsFileOpen(trackedFile))
            {
                return;
            }

            // Unforced calls also keep it while any download of the file runs.
            if (!forceCloseIfDownloading && IsDownloading(trackedFile))
            {
                return;
            }

            // The quarantine is cleared together with the reader-writer.
            ThreadEx.CopyModify(ref downloadQuarantineEndTimes, copy => { copy.Remove(trackedFile.Id); });

            IFileReadWriter readWriter;
            if (fileReadWriters.TryGetValue(trackedFile.Id, out readWriter))
            {
                // Removed from the map before disposal, so later lookups miss it.
                ThreadEx.CopyModify(ref fileReadWriters, copy => { copy.Remove(trackedFile.Id); });
                readWriter.Dispose();
            }
        }

        protected bool IsDownloading(TrackedFile trackedFile)
        {
            // True for a foreground registration or a running download of either kind.
            return activeDownloads.ContainsKey(trackedFile.Id) || currentDownloads.ContainsKey(trackedFile.Id);
        }

        protected void SetRunningDownloadType(TrackedFile trackedFile, bool isForeground)
        {
            RunningDownload runningDownload;
            if (currentDownloads.TryGetValue(trackedFile.Id, out runningDownload))
            {
                // Only an actual change is applied and logged.
                if (runningDownload.isForegroundDownload != isForeground)
                {
                    runningDownload.isForegroundDownload = isForeground;
                    log.DebugFormat(Language.SwitchingCurrentlyDownloadingFile, trackedFile.SyncPath, isForeground ? Language.Background : Language.Foreground, isForeground ? Language.Foreground : Language.Background);
                }
            }
        }

        protected DateTime CalculateDownloadQuarantineEndTime()
        {
            return serviceLocator.GetUtcNow().Add(DOWNLOAD_QUARANTINE_INTERVAL);
        }

        public virtual bool IsItemVisibleToFileSystem(TrackedItem trackedItem)
        {
            var trackedFile = trackedItem as TrackedFile;
            if (trackedFile != null)
            {
                return IsFileVisibleToFileSystem(trackedFile);
            }
            var trackedFolder = trackedItem as TrackedFolder;
            if (trackedFolder != null)
            {
                return IsFolderVisibleToFileSystem(trackedFolder);
            }
            return false;
        }

        protected bool IsFileVisibleToFileSystem(TrackedFile trackedFile)
        {
            // Hidden: cloud-only, removed or replaced files, and CanNotDownload files blocked by
            // link, rights, sensitivity, ACL or endpoint reasons.
            if (!trackedFile.SyncState.IsAny(SyncState.AddedInCloud, SyncState.Removed, SyncState.ConfirmRemoved, SyncState.ReplacedByMove) &&
                 !(trackedFile.SyncState == SyncState.CanNotDownload && trackedFile.CantChangeReason.IsAny(CantChangeReason.NotAcceptedLink,
                     CantChangeReason.NoRightsToDownload, CantChangeReason.FileIsSensitive, CantChangeReason.SupposedToAcceptLink,
                     CantChangeReason.AccessControlListChanged, CantChangeReason.NotSupportedStorageEndpoint)))
            {
                // An excluded file is shown only if it has a local Length.
                if (serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
                {
                    return trackedFile.Length != null;
                }
                return true;
            }
            return false;
        }

        public virtual bool IsFileInCache(TrackedFile trackedFile, out long length)
        {
            return serviceLocator.Drive.DriveCacheManager.TryGetLengthInCache(trackedFile, out length);
        }

        public virtual bool IsFolderInCache(TrackedFolder trackedFolder)
        {
            var dir = serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFolder);
            return serviceLocator.IO.FileSystemAdapter.GetDirectory(dir).Exists;
        }

        protected bool IsFolderVisibleToFileSystem(TrackedFolder trackedFolder)
        {
            return !trackedFolder.IsDeleted && !trackedFolder.SyncDirState.IsAny(SyncDirState.CantCreate, SyncDirState.AddedInCloud);
        }

        protected bool IsReadOnlyItem(TrackedItem trackedItem)
        {
            // Starts from the immediate sync point's write permission.
            var result = !serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedItem.SyncPath).CanWrite;

            var trackedFile = trackedItem as TrackedFile;
            if (trackedFile != null)
            {
                // A cloud-only file that is excluded is also read-only.
                if (trackedFile.SyncState == SyncState.AddedInCloud)
                {
                    result |= serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false);
                }
                else if (trackedFile.SyncState.IsAny(SyncState.Added, SyncState.Added_NeedsHash, SyncState.CantUpload, SyncState.CheckIfUpdated, SyncState.Moved_CheckIfChanged,
                    SyncState.Moved_Updated, SyncState.Moved_Updated_NeedsHash, SyncState.Updated, SyncState.Updated_Rehash))
                {
                    // Files with pending local changes are writable even in a read-only sync
                    // point.
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Like TryGetFile on the modifier, but an invisible file counts as not found and the out
        /// value is null.
        /// </summary>
        protected bool TryGetVisibleFileFromModifier(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, SyncPath syncPath, out TrackedFile trackedFile)
        {
            if (syncDataCacheModifier.TryGetFile(syncPoint.Id, syncPath, out trackedFile))
            {
                if (IsFileVisibleToFileSystem(trackedFile))
                {
                    return true;
                }
                trackedFile = null;
            }
            return false;
        }

        /// <summary>
        /// Like TryGetDirectory on the modifier, but an invisible folder counts as not found and
        /// the out value is null.
        /// </summary>
        protected bool TryGetVisibleFolderFromModifier(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, SyncPath syncPath, out TrackedFolder trackedFolder)
        {
            if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath, out trackedFolder))
            {
                if (IsFolderVisibleToFileSystem(trackedFolder))
                {
                    return true;
                }
                trackedFolder = null;
            }
            return false;
        }

        /// <summary>
        /// Same as the modifier variant, read from the cache directly.
        /// </summary>
        protected bool TryGetVisibleFile(SyncPoint syncPoint, SyncPath syncPath, out TrackedFile trackedFile)
        {
            if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out trackedFile))
            {
                if (IsFileVisibleToFileSystem(trackedFile))
                {
                    return true;
                }
                trackedFile = null;
            }
            return false;
        }

        /// <summary>
        /// Same as the modifier variant, read from the cache directly.
        /// </summary>
        protected bool TryGetVisibleFolder(SyncPoint syncPoint, SyncPath syncPath, out TrackedFolder trackedFolder)
        {
            if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, syncPath, out trackedFolder))
            {
                if (IsFolderVisibleToFileSystem(trackedFolder))
                {
                    return true;
                }
                trackedFolder = null;
            }
            return false;
        }

        /// <summary>
        /// Runs the modifier overload under the IO lock, then hands the refreshed record back
        /// through the ref argument; if the file or its sync point is gone nothing is deleted.
        /// </summary>
        public virtual void DeleteFile(ref TrackedFile trackedFileArg) // ref to return the updated copy
        {
            var trackedFile = trackedFileArg;
            serviceLocator.IO.Fiber.LockAndRun(string.Format(Language.TaskDeleteFile, trackedFile.SyncPath), () => // acquire optimisticLock                            
                    {
                        serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                            {
                                // take fresh reference on cache (acquire lock)
                                SyncPoint syncPoint;
                                if (syncDataCacheModifier.TryRefresh(ref trackedFile)
                                    && serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint))
                                {
                                    DeleteFile(syncDataCacheModifier, syncPoint, trackedFile);
                                }
                            });
                    });
            trackedFileArg = trackedFile; // returning updated copy 
        }

        public virtual void DeleteFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile)
        {
            // Delete permission is checked first; ReadOnlyException otherwise.
            if (!CanDeleteFile(trackedFile.SyncPath))
            {
                throw new ReadOnlyException(string.Format(Language.CanNotDeleteDriveFile, trackedFile.SyncPath));
            }

            // Excluded file: with a cloud copy the record is kept as CanNotDownload with hash,
            // length, time and version cleared; a local-only record is deleted. No FileDeleted
            // event is published in this branch.
            if (serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
            {
                if (trackedFile.CloudFileId != null)
                {
                    // the cloud file is kept, the local excluded file is marked as not downloadable
                    log.InfoFormat(Language.MarkRemovedFileAsExcludedExternally, trackedFile.SyncPath);
                    trackedFile = syncDataCacheModifier.UpdateRecord(
                        trackedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.CanNotDownload, null, null, null, null,
                        (CantChangeReason?)null));
                }
                else
                {                    
                    log.InfoFormat(Language.DeleteLocalOnlyFile, trackedFile.SyncPath);                    
                    syncDataCacheModifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
                }
                DeleteFile_RemoveFromCache(trackedFile);
            }
            else
            {
                // Not excluded: a cloud file is marked Removed, a local-only one loses its record;
                // both publish FileDeleted after commit.
                if (trackedFile.CloudFileId != null)
                {
                    log.InfoFormat(Language.DeleteLocalFileWithRemote, trackedFile.SyncPath);
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.Removed));
                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileDeleted, trackedFile);
                }
                else
                {
                    log.InfoFormat(Language.DeleteLocalOnlyFile, trackedFile.SyncPath);         
                    syncDataCacheModifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileDeleted, trackedFile);
                }
                DeleteFile_RemoveFromCache(trackedFile);
            }

            // The parent's last write time moves to now in either case.
            UpdateLastWriteTimeForParentFolder(syncDataCacheModifier, syncPoint, trackedFile.SyncPath);

            // after the file is deleted, check if any folder is Conflicted
            syncDataCacheModifier.RunAfterCommit(log, () => { TryEnableFolderIfConflictedWithFile(trackedFile.SyncPath); });
        }

        protected virtual bool DeleteFile_RemoveFromCache(TrackedFile trackedFile)
        {
            bool removedFromTheDisk = false;
            // Deletes the cached copy on disk if present and returns whether it did.
            var path = serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
            var file = serviceLocator.IO.FileSystemAdapter.GetFile(path);
            if (file.Exists)
            {
                file.Delete();
                removedFromTheDisk = true;
            }
            return removedFromTheDisk;
        }

        public virtual void DeleteFolder(ref TrackedFolder trackedFolderArg) // ref to return the updated copy
        {
            var trackedFolder = trackedFolderArg;
            serviceLocator.IO.Fiber.LockAndRun(string.Format(Language.TaskDeleteFile, trackedFolder.SyncPath), () => // acquire optimisticLock                            
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                        {
                            // take fresh reference on cache (acquire lock)
                            syncDataCacheModifier.TryRefresh(ref trackedFolder); // folder or syncpoint
                            SyncPoint syncPoint;
                            // The sync point comes from the folder's SyncPointId; if it is gone
                            // nothing happens.
                            if (serviceLocator.Sync.SyncPointSet.TryGetById(trackedFolder.SyncPointId, out syncPoint))
                            {
                                DeleteFolder(syncDataCacheModifier, syncPoint, trackedFolder);
                            }
                        });
                });
            trackedFolderArg = trackedFolder; // returning updated copy 
        }

        public virtual void DeleteFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
        {
            // Order: permission, then the parent's last write time, then an emptiness check that
            // throws DirectoryNotEmpty.
            if (!CanDeleteDirectory(trackedFolder.SyncPath))
            {
                throw new ReadOnlyException(string.Format(Language.CanNotDeleteDriveFolder, trackedFolder.SyncPath));
            }

            UpdateLastWriteTimeForParentFolder(syncDataCacheModifier, syncPoint, trackedFolder.SyncPath);

            // check if directory is empty
            AssertDirectoryNotEmpty(syncDataCacheModifier, trackedFolder); // throws exception on invalid attempt

            var path = serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFolder);
            var folder = serviceLocator.IO.FileSystemAdapter.GetDirectory(path);

            // Local-only folder: contents and record removed. Cloud folder below the sync point
            // root: blocked folders go to ConfirmRemoved without an event, others to Removed with
            // FolderDeleted. A sync point root goes to DeleteSyncPoint_OrFail and returns before
            // touching disk.
            if (trackedFolder.CloudFolderId == null)
            {
                log.InfoFormat(Language.DeleteLocalOnlyFolder, trackedFolder.SyncPath);
                syncDataCacheModifier.RecursiveDeleteDirectoryContents(syncPoint, trackedFolder.SyncPath);
                syncDataCacheModifier.DeleteFolderRecord(syncPoint, trackedFolder.SyncPath);
            }
            else if (syncPoint.SyncPath != trackedFolder.SyncPath)
            {
                if (trackedFolder.SyncDirState.IsAny(SyncDirState.CantSyncWithCloud, SyncDirState.CantCreate))
                {
                    log.InfoFormat(Language.DeleteBlockedFolder, trackedFolder.SyncPath, trackedFolder.SyncDirState, trackedFolder.CantChangeDirReason);
                    trackedFolder = syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.ConfirmRemoved));
                }
                else
                {
                    log.InfoFormat(Language.DeleteLocalFolderWithRemote, trackedFolder.SyncPath);
                    trackedFolder = syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Removed));
                    syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FolderDeleted, trackedFolder);
                }
            }
            else
            {
                DeleteSyncPoint_OrFail(syncPoint);
                return;
            }

            // Finally the folder's cache directory is removed if present.
            if (folder.Exists)
            {
                folder.Delete();
            }

            // after the folder is deleted, check if any file is Conflicted
            syncDataCacheModifier.RunAfterCommit(log, () =>
            {
                TryEnableFileIfConflictedWithFolder(trackedFolder.SyncPath);
            });
        }

        /// <summary>
        /// By default a sync point can't be deleted this way; the method is virtual.
        /// </summary>
        protected virtual void DeleteSyncPoint_OrFail(SyncPoint syncPoint)
        {
            var message = string.Format(Language.CanNotDeleteSyncPoint, syncPoint.SyncPath);
            log.Info(message);
            throw new ReadOnlyException(message);
        }

        /// <summary>
        /// Throws if the folder still contains visible files or folders.
        /// </summary>
        /// <returns></returns>
        protected virtual void AssertDirectoryNotEmpty(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            // Only visible items count, so hidden records don't block deletion; the message lists
            // their names.
            var tfs = syncDataCacheModifier.GetFilesInFolder(trackedFolder.Id).Where(tf => IsFileVisibleToFileSystem(tf)).ToArray();
            var fds = syncDataCacheModifier.GetSubDirectoriesInFolder(trackedFolder.Id).Where(tf => IsFolderVisibleToFileSystem(tf)).ToArray();
            if (tfs.Length + fds.Length > 0)
            {
                var messasge = string.Format(Language.CannotDeleteFolderWithContents, trackedFolder.SyncPath, tfs.Select(tf => tf.SyncPath.OriginalName).Join(", "),
                    fds.Select(tf => tf.SyncPath.OriginalName).Join(", "));
                log.Warn(messasge);
                throw new DirectoryNotEmpty(messasge);
            }
        }

        public virtual IEnumerable<TrackedItem> ListRootDirectory(out IEnumerable<SyncPointLink> localSyncPointLinks)
        {
            // The root listing is the mapped sync points plus the links from SyncPointLinkManager.
            var items = GetItemsInRootDirectory();
            localSyncPointLinks = this.serviceLocator.Drive.SyncPointLinkManager.GetLinks();
            return FilterTrackedItemsInDirectoryListing(items);
        }

        public virtual IEnumerable<TrackedItem> ListDirectory(TrackedFolder trackedFolder, int? processId)
        {
            SyncPoint syncPoint;
            // An unknown sync point gives an empty listing.
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFolder.SyncPointId, out syncPoint))
            {
                return Enumerable.Empty<TrackedItem>();
            }

            return ListDirectory(syncPoint, trackedFolder, processId);
        }

        protected IEnumerable<TrackedItem> ListDirectory(SyncPoint syncPoint, TrackedFolder trackedFolder, int? processId)
        {
            // False means authentication is pending; the folder looks empty meanwhile.
            if (!CheckIfStorageEndpointNeedsAuthentication(syncPoint))
            {
                return Enumerable.Empty<TrackedItem>();
            }

            return GetItemsInDirectory(trackedFolder, processId);
        }

        protected bool CheckIfStorageEndpointNeedsAuthentication(SyncPoint syncPoint)
        {
            // Returns true to proceed. A required certificate without thumbprint publishes
            // CertificateRequired; a missing token for an endpoint needing storage auth is queued
            // on storageAuthRequired. A null sync point or unknown endpoint proceeds.
            if (syncPoint != null)
            {
                StorageEndpoint endpoint;
                if (this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(syncPoint.StorageEndpointId, out endpoint))
                {
                    if (endpoint.CertificateRequired && endpoint.CertificateThumbprint == null)
                    {
                        this.serviceLocator.Certificate.CertificateRequired.Publish(new CertificateRequiredMessage(endpoint, syncPoint, UserNotificationMode.Periodic));
                        return false;
                    }

                    if (this.serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(syncPoint.StorageEndpointId) == null
                        && endpoint.RequiresStorageAuthentication)
                    {
                        this.storageAuthRequired.Publish(endpoint);
                        return false;
                    }
                }
            }
            return true;
        }

        protected virtual IEnumerable<TrackedItem> GetItemsInRootDirectory()
        {
            foreach (var syncPoint in serviceLocator.Sync.SyncPointSet.Where(sp => sp.State == SyncPointState.MappedInDrive))
            {
                TrackedFolder trackedFolder;
                // Only sync points directly under the drive root appear at the top level.
                if (SyncPath == syncPoint.SyncPath.ParentSyncPath &&
                    serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, syncPoint.SyncPath, out trackedFolder))
                {
                    yield return trackedFolder;
                }
            }
        }

        private IEnumerable<TrackedItem> GetItemsInDirectory(TrackedFolder trackedFolder, int? processId)
        {
            // Listing a hidden folder fails as not found.
            if (!IsFolderVisibleToFileSystem(trackedFolder))
            {
                throw new PathNotFoundException(trackedFolder.SyncPath);
            }

            //HACK: raise foldernotify for current folder
            //without it the first level folders of a newly synced online folder are displayed as online folders in windows explorer until refresh
            serviceLocator.Drive.FolderAccessed.Publish(trackedFolder);

            //Run recovery if required and continuation of loading is iterative
            var iterateContinuation = RunIterativeContentsLoadingIfRequired(trackedFolder, processId);
            //Enumerate results from cache if no iterative loading is required
            var rawTrackedItems = iterateContinuation ?? GetItemsInDirectoryFromCacheOnly(trackedFolder);
            return FilterTrackedItemsInDirectoryListing(rawTrackedItems);
        }

        private IEnumerable<TrackedItem> GetItemsInDirectoryFromCacheOnly(TrackedFolder trackedFolder)
        {
            // Subfolders first, then files, enumerated lazily.
            var trackedFolders = serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(trackedFolder.Id);
            foreach (var _ in trackedFolders)
            {
                yield return _;
            }

            var trackedFiles = serviceLocator.Cache.SyncDataCache.GetFilesInFolder(trackedFolder.Id);
            foreach (var _ in trackedFiles)
            {
                yield return _;
            }
        }

        public IEnumerable<TrackedItem> FilterTrackedItemsInDirectoryListing(IEnumerable<TrackedItem> trackedItems)
        {
            // Hidden items are skipped; if the name is also invalid on this platform,
            // AlertAboutInvalidItem reports it. Visible files whose names the platform excludes
            // from listings are skipped silently.
            foreach (var item in trackedItems)
            {
                var trackedFolder = item as TrackedFolder;
                if (trackedFolder != null)
                {
                    if (!IsFolderVisibleToFileSystem(trackedFolder))
                    {
                        if (!this.serviceLocator.Platform.DirectoryNameValid(trackedFolder.SyncPath.OriginalName))
                        {
                            AlertAboutInvalidItem(trackedFolder.SyncPath, Language.Folder);
                        }

                        continue;
                    }

                    yield return trackedFolder;
                }
                else
                {
                    var trackedFile = (TrackedFile)item;
                    if (!this.IsFileVisibleToFileSystem(trackedFile))
                    {
                        if (!this.serviceLocator.Platform.FileNameValid(trackedFile.SyncPath.OriginalName))
                        {
                            AlertAboutInvalidItem(trackedFile.SyncPath, Language.File);
                        }

                        continue;
                    }

                    if (this.serviceLocator.Platform.IsExcludedFromDirectoryListing(trackedFile.SyncPath.OriginalName))
                    {
                        continue;
                    }

                    yield return trackedFile;
                }
            }
        }

        private void AlertAboutInvalidItem(SyncPath syncPath, string logItemType)
        {
            // Example: two invalid files in one folder log two error lines but publish one alert
            // for the folder.
            if (this.invalidItemsSyncPaths.TryAdd(syncPath, true))
            {
                this.serviceLocator.Download.ErrorLog.Warn($"Requested path is invalid {logItemType} {syncPath}, it cant be visualized in filesystem");
            }
            if (this.invalidItemsParentSyncPaths.TryAdd(syncPath.ParentSyncPath, true))
            {
                this.serviceLocator.Events.AlertMessage.Publish(new AlertMessage(AlertType.FolderHasItemsWithInvalidPath, syncPath.ParentSyncPath));
            }
        }

        /// <summary>
        /// also called from listener thread and in UI commands on file/folder cut (favorites)
        /// </summary>
        /// <param name="syncPath"></param>
        public virtual void RemoveFromCache(SyncPath syncPath, bool removeFromDirectoryListings)
        {
            // The base version ignores removeFromDirectoryListings.
            serviceLocator.Drive.DriveCacheManager.RemoveFromCache(syncPath);
        }

        protected virtual void SetCacheSizeInternal(long cacheSizeInBytes)
        {
            // noting is needed here
        }

        protected virtual void RetryUpload(TrackedFile trackedFile)
        {
            // Republishing FileCreatedOrModified sends non-excluded files through upload again.
            if (!serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
            {
                log.DebugFormat(Language.DriveCauseToRetryUpload, trackedFile);
                serviceLocator.IO.FileCreatedOrModified.Publish(trackedFile);
            }
        }

        /// <summary>
        /// Get SyncPath of the folder and checks if it is conflicted with a file. if yes
        /// put it into sync queue.
        /// </summary>
        /// <param name="syncPath"></param>
        protected virtual void TryEnableFolderIfConflictedWithFile(SyncPath syncPath)
        {
            TrackedFolder trackedFolder;
            // Only a folder blocked by CantCreate with ConflictingFile is retried;
            // ResolveConflictedFolder repeats the check on the IO fiber.
            if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out trackedFolder)
                && trackedFolder.SyncDirState == SyncDirState.CantCreate && trackedFolder.CantChangeDirReason == CantChangeDirReason.ConflictingFile)
            {
                // can be populated by event without calling thread
                serviceLocator.IO.Fiber.Enqueue("TryEnableFolderIfConflictedWithFile", () => ResolveConflictedFolder(trackedFolder));
            }
        }

        /// <summary>
        /// Get SyncPath of the file and checks if it is conflicted with a folder. if yes
        /// put it into sync queue.
        /// </summary>
        /// <param name="syncPath"></param>
        protected virtual void TryEnableFileIfConflictedWithFolder(SyncPath syncPath)
        {
            TrackedFile trackedFile;
            // Only a file blocked by CanNotDownload with ConflictingFolder is retried;
            // ResolveConflictedFile repeats the check on the IO fiber.
            if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile)
                && trackedFile.SyncState == SyncState.CanNotDownload && trackedFile.CantChangeReason == CantChangeReason.ConflictingFolder)
            {
                // can be populated by event without calling thread
                serviceLocator.IO.Fiber.Enqueue("TryEnableFileIfConflictedWithFolder", () => ResolveConflictedFile(trackedFile));
            }
        }

        private void ResolveConflictedFile(TrackedFile trackedFile)
        {
            serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                // Re-read the record; if it vanished or no longer matches, nothing changes.
                if (!modifier.TryRefresh(ref trackedFile))
                {
                    log.Warn($"ResolveConflictedFile: phantom file ({trackedFile})");
                    return;
                }

                if (trackedFile.SyncState == SyncState.CanNotDownload && trackedFile.CantChangeReason == CantChangeReason.ConflictingFolder)
                {
                    TrackedFolder trackedFolder;
                    // If the conflicting folder is still visible at the path, the file stays
                    // blocked.
                    if (modifier.TryGetDirectory(trackedFile.SyncPointId, trackedFile.SyncPath, out trackedFolder)
                        && IsFolderVisibleToFileSystem(trackedFolder))
                    {
                        log.Warn($"ResolveConflictedFile: phantom file ({trackedFile}). Folder was conflicted and at the same path but now is visible, could be indicative of user turning on and off the Drive app repeatedly!");
                        return;
                    }

                    log.Info($"ResolveConflictedFile: Resuming paused download ({trackedFile})");
                    // Reset to AddedInCloud with metadata cleared and queue the file for download
                    // after commit.
                    trackedFile = modifier.UpdateRecord(trackedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.AddedInCloud, null, null, null, null, null));
                    modifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable,
                                                new DownloadsAvailableMessage(null, null, new[] { trackedFile }));
                }
            });
        }

        private void ResolveConflictedFolder(TrackedFolder trackedFolder)
        {
            serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                if (!modifier.TryRefresh(ref trackedFolder))
                {
                    log.Warn($"ResolveConflictedFolder: phantom directory ({trackedFolder})");
                    return;
                }

                if (trackedFolder.SyncDirState == SyncDirState.CantCreate
                    && trackedFolder.CantChangeDirReason == CantChangeDirReason.ConflictingFile)
                {
                    TrackedFile trackedFile;
                    // A still-visible conflicting file keeps the folder blocked.
                    if (modifier.TryGetFile(trackedFolder.SyncPointId, trackedFolder.SyncPath, out trackedFile)
                        && IsFileVisibleToFileSystem(trackedFile))
                    {
                        log.Warn($"ResolveConflictedFolder: phantom directory ({trackedFolder}). File was conflicted and at the same path but still visible, could be indicative of user turning on and off the Drive app repeatedly!");
                        return;
                    }

                    log.Info($"ResolveConflictedFolder: Resuming paused downloads ({trackedFolder})");

                    var trackedFolders = new List<TrackedFolder>();
                    var trackedFiles = new List<TrackedFile>();
                    // Every folder Flatten yields, and every file in them, is reset to
                    // AddedInCloud; all go out in one DownloadsAvailable message after commit.
                    foreach (var trackedSubFolder in trackedFolder.Flatten(tf => modifier.GetSubDirectoriesInFolder(tf.Id)).ToArray())
                    {
                        trackedFolders.Add(modifier.UpdateRecord(trackedSubFolder.SetSyncDirState(SyncDirState.AddedInCloud)));

                        foreach (var trackedSubFile in modifier.GetFilesInFolder(trackedSubFolder.Id))
                        {
                            trackedFiles.Add(modifier.UpdateRecord(trackedSubFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.AddedInCloud, null, null, null, null, null)));
                        }
                    }
                    var downloadsAvailable = new DownloadsAvailableMessage(trackedFolders, trackedFiles, null);
                    modifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, downloadsAvailable);
                }
            });
        }

        /// <summary>
        /// Add a sync point to the transition collection
        /// </summary>
        /// <param name="syncPoint"></param>
        private void AddToUnmappingSyncPoints(SyncPoint syncPoint)
        {
            // TryAdd makes a duplicate mark a no-op.
            if (unmappingSyncPointIds.TryAdd(syncPoint.Id, true))
            {
                log.DebugFormat("Syncpoint {0} added as going unmapping", syncPoint);
            }
                
        }

        /// <summary>
        /// Try to remove a sync point from the transition collection
        /// </summary>
        /// <param name="syncPoint"></param>
        private void RemoveFromUnmappingSyncPoints(SyncPoint syncPoint)
        {
            bool value;
            // Removing an absent id is a no-op.
            if (unmappingSyncPointIds.TryRemove(syncPoint.Id, out value))
            {
                log.DebugFormat("Syncpoint {0} removed as going unmapping", syncPoint);
            }
        }

        /// <summary>
        /// Foreground download record stored in activeDownloads; EndDownload joins downloadThread.
        /// </summary>
        protected class DriveDownload
        {
            public TrackedFile trackedFile;
            public Thread downloadThread;
            public Stream downloadStream;
        }

        public class RunningDownload
        {
            /// <summary>
            /// Volatile, since it is written by the DataRequired handler and read by the downloader
            /// through a delegate on another thread.
            /// </summary>
            public volatile bool isForegroundDownload;
            public TrackedFile trackedFile;
        }

        /// <summary>
        /// Used for cleaning out expired folders
        /// </summary>
        private class ExpiringTrackedFolder
        {
            /// <summary>
            /// Folder plus the UTC time after which the periodic cleanup drops it.
            /// </summary>
            public TrackedFolder trackedFolder;
            public DateTime expiryTime;
        }
    }
}
