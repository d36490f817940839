/*
 * Serves drive file contents through one reader-writer per file, kept in the drive cache, starting
 * downloads on demand and releasing them when files close, downloads end or sync points unmap.
 * GetOrCreateFileReadWriter registers each reader-writer by file id and hooks its DataRequired
 * event to BeginDownload. CreateDownloadStream and DownloadDataReady find the reader-writer by
 * that same id, which DownloadOffline also hands out as the download token, and DownloadComplete,
 * DownloadIncomplete and unmapping release it through CloseFileReadWriterIfUnused. An incomplete
 * download puts the file on a five-second quarantine that blocks a new start while the file stays
 * open. The class also decides which tracked items the file system sees, lists directories after
 * checking certificates and storage tokens, applies local deletes to the sync data cache under the
 * IO fiber lock, and enqueues work on that fiber to re-enable a file or folder once the item
 * blocking its path is gone.
 */
namespace Dordalor.Client.Drive
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;

    using log4net;

    using Retlang.Channels;
    using Retlang.Fibers;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Certificates;
    using Dordalor.Client.Events;
    using Dordalor.Client.IO;
    using static Dordalor.Client.IO.DataStore;
    using Dordalor.Client.Sync;
    using Dordalor.Client.Threading;

    /// <summary>
    /// A type of implementation of <see cref="IDriveHandler"/> that serves file data through
    ///   <see cref="IFileReadWriter"/> instances backed by the drive cache.
    /// </summary>
    public abstract class ReaderWriterDriveHandler : DriveHandler<IDriveApiAdapter, long>
    {
        /// <summary>
        /// Length of the quarantine set by DownloadIncomplete. With the 5-second value, a download
        /// that ends incomplete at t=0 makes a DataRequired at t=3 throw
        /// CannotBeginDownloadException, while one at t=6 drops the entry and starts a new
        /// download.
        /// </summary>
        public static readonly TimeSpan DOWNLOAD_QUARANTINE_INTERVAL = TimeSpan.FromSeconds(5.0);

        /// <summary>
        /// Reader-writers keyed by tracked file id. Because DownloadOffline hands out the file id
        /// as the download token, DownloadDataReady and DownloadIncomplete also look entries up by
        /// token. Changes go through ThreadEx.CopyModify with the field passed by ref rather than
        /// editing the dictionary in place.
        /// </summary>
        protected Dictionary<long, IFileReadWriter> fileReadWriters = new Dictionary<long, IFileReadWriter>();

        /// <summary>
        /// Per-file UTC times before which DataRequired refuses to start a download; written by
        /// DownloadIncomplete and removed once the time has passed or the reader-writer is closed.
        /// </summary>
        protected Dictionary<long, DateTime> downloadQuarantineEndTimes = new Dictionary<long, DateTime>();

        protected IChannel<SyncPath> listingRefreshRequired = new Channel<SyncPath>();

        /// <summary>
        /// Endpoints found without a token during a directory listing; the subscription made in
        /// Initialize turns them into token requests to the sync service.
        /// </summary>
        protected IChannel<StorageEndpoint> storageAuthRequired = new Channel<StorageEndpoint>();

        /// <summary>
        /// Window for SubscribeToLast in Initialize: within each 10-second window only the most
        /// recently published endpoint is forwarded, so a burst of listings of an unauthenticated
        /// folder produces one token request.
        /// </summary>
        protected static readonly TimeSpan STORAGE_AUTH_INTERVAL = TimeSpan.FromSeconds(10.0);

        /// <summary>
        /// Ids of sync points between the before-unmap notice and the following mapped or unmapped
        /// notice, used as a set whose bool value is ignored; while an id is here
        /// GetOrCreateFileReadWriter refuses files of that sync point.
        /// </summary>
        private ConcurrentDictionary<SyncPointId, bool> unmappingSyncPointIds =
            new ConcurrentDictionary<SyncPointId, bool>();

        /// <summary>
        /// Paths whose names the platform rejected during listing. Nothing in this class removes
        /// entries, so each unsupported name is warned about and alerted at most once per handler
        /// instance.
        /// </summary>
        private HashSet<SyncPath> disallowedPaths = new HashSet<SyncPath>();

        /// <summary>
        /// A fiber used to handle events from <see cref="storageAuthRequired"/> channel.
        /// </summary>
        protected IFiber storageAuthAccumulateFiber;

        /// <summary>
        /// Gets API adapter instance.
        /// </summary>
        protected IDriveApiAdapter driveApiAdapter;

        protected ReaderWriterDriveHandler()
        {
        }

        /// <summary>
        /// Tells whether an application still holds the file; a true answer keeps the reader-writer
        /// alive in CloseFileReadWriterIfUnused and lets a non-favorite download continue in
        /// DownloadDataReady.
        /// </summary>
        protected abstract bool IsFileOpen(TrackedFile trackedFile);

        /// <summary>
        ///   Initialize object with the given <paramref name="serviceLocator" />.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        public override void Initialize(ServiceLocator serviceLocator)
        {
            // The fiber is created and subscribed before base.Initialize runs. The lambda reads
            // this.serviceLocator when a message is delivered, not when the subscription is made.
            this.storageAuthAccumulateFiber = serviceLocator.Threading.CreateNewFiber(this);
            this.storageAuthRequired.SubscribeToLast(
                this.storageAuthAccumulateFiber,
                se => this.serviceLocator.Sync.StorageEndpointTokenRequired.Publish(
                    new StorageEndpointTokenRequiredMessage(se, true, true)),
                STORAGE_AUTH_INTERVAL);

            base.Initialize(serviceLocator);
        }

        /// <summary>
        /// Overridable factory; the default reader-writer is opened on the file's cache path with
        /// the length chosen by GetOrCreateFileReadWriter.
        /// </summary>
        protected virtual IFileReadWriter CreateFileReadWriter(SyncPath pathInCache, long fullLength)
        {
            return new FileReadWriter(pathInCache, fullLength);
        }

        /// <summary>
        /// Returns the single reader-writer for a file id, creating and registering one on first
        /// use. Creation is refused while the file's sync point is pending unmap, so
        /// HandleSyncPointBeforeUnMapOrDelete can close existing reader-writers without new ones
        /// appearing.
        /// </summary>
        public override IFileReadWriter GetOrCreateFileReadWriter(TrackedFile trackedFile)
        {
            if (this.unmappingSyncPointIds.ContainsKey(trackedFile.SyncPointId))
            {
                throw new CantGetOrCreateFileReadWriterException(
                    string.Format("Sync point '{0}' is pending for unmapping.", trackedFile.SyncPointId));
            }

            IFileReadWriter readWriter;
            if (this.fileReadWriters.TryGetValue(trackedFile.Id, out readWriter))
            {
                return readWriter;
            }

            var pathInCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
            // Length falls back from the local length to the cloud length to zero: Length null and
            // CloudLength 4096 gives 4096; both null gives 0.
            readWriter = this.CreateFileReadWriter(pathInCache, trackedFile.Length ?? trackedFile.CloudLength ?? 0);

            // Registered before any download can begin, because CreateDownloadStream and
            // DownloadDataReady look the reader-writer up by file id and throw
            // DriveErrorWhileDownloadingException when it is absent.
            ThreadEx.CopyModify(
                ref this.fileReadWriters,
                copy => { copy[trackedFile.Id] = readWriter; });

            // Runs when a read needs data the reader-writer does not have. Locking on the
            // reader-writer keeps two requests for the same file from running these checks and
            // BeginDownload at the same time.
            readWriter.DataRequired += () =>
            {
                lock (readWriter)
                {
                    // A download already in progress is reused; a read waiting on it promotes it
                    // to foreground instead of starting a second one.
                    if (this.IsDownloading(trackedFile))
                    {
                        if (!this.IsInForegroundDownloads(trackedFile))
                        {
                            this.SetRunningDownloadType(trackedFile, true); // Set foreground download
                        }

                        return;
                    }

                    DateTime quarantineEndTime;
                    // An active quarantine fails the request with CannotBeginDownloadException; an
                    // expired entry is removed before downloading so it does not linger for later
                    // requests.
                    if (this.downloadQuarantineEndTimes.TryGetValue(trackedFile.Id, out quarantineEndTime))
                    {
                        if (this.serviceLocator.GetUtcNow() < quarantineEndTime)
                        {
                            string message = string.Format(
                                "Will not begin download for {0} as it is on quarantine until {1}",
                                trackedFile,
                                quarantineEndTime);
                            log.Debug(message);
                            throw new CannotBeginDownloadException(message);
                        }

                        ThreadEx.CopyModify(
                            ref this.downloadQuarantineEndTimes,
                            copy => copy.Remove(trackedFile.Id));
                    }

                    try
                    {
                        // Passes the reader-writer's current length, with the file id serving as
                        // the download token.
                        this.BeginDownload(
                            this.driveApiAdapter,
                            trackedFile.SyncPath,
                            trackedFile.Id,
                            readWriter.Length);
                    }
                    catch (Exception e)
                    {
                        // Disconnection and sensitive-file errors become
                        // CannotBeginDownloadException with the cause kept as inner exception; any
                        // other exception propagates unchanged.
                        if (e is DisconnectedException || e is FileIsSensitiveException)
                        {
                            throw new CannotBeginDownloadException(e.Message, e);
                        }

                        throw;
                    }
                }
            };

            return readWriter;
        }

        /// <summary>
        /// Builds the stream a download writes into: the path must resolve to a tracked file in the
        /// sync data cache, else PathNotFoundException, and that file must already have a
        /// reader-writer from GetOrCreateFileReadWriter.
        /// </summary>
        protected override DownloadStream CreateDownloadStream(SyncPath syncPath, long startOffset, long expectedLength)
        {
            TrackedFile trackedFile;
            if (!this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile))
            {
                throw new PathNotFoundException(syncPath);
            }

            IFileReadWriter readWriter;
            if (!this.fileReadWriters.TryGetValue(trackedFile.Id, out readWriter))
            {
                log.ErrorFormat("Failed to create download stream for '{0}'. FileReadWriter is missed", trackedFile);
                throw new DriveErrorWhileDownloadingException(trackedFile);
            }

            return new ReadWriterDownloadStream(readWriter, this.serviceLocator, startOffset, expectedLength);
        }

        /// <summary>
        /// Clearing the pending-unmap mark lets GetOrCreateFileReadWriter serve files of this sync
        /// point again.
        /// </summary>
        protected override void HandleSyncPointMapped(SyncPoint syncPoint)
        {
            this.RemoveFromUnmappingSyncPoints(syncPoint);
            base.HandleSyncPointMapped(syncPoint);
        }

        protected override void HandleSyncPointUnMapped(SyncPointUnMappedOrDeletedMessage syncPointUnMappedMessage)
        {
            this.RemoveFromUnmappingSyncPoints(syncPointUnMappedMessage.SyncPoint);
            base.HandleSyncPointUnMapped(syncPointUnMappedMessage);
        }

        /// <summary>
        /// Marks the sync point first so no new reader-writer is created during the loop, then
        /// force-closes each reader-writer whose file belongs to it. Files still open by an
        /// application keep their reader-writer, since CloseFileReadWriterIfUnused returns early
        /// for them even when forced.
        /// </summary>
        protected override void HandleSyncPointBeforeUnMapOrDelete(SyncPoint syncPoint)
        {
            this.AddToUnmappingSyncPoints(syncPoint);

            foreach (var fileReadWriterInfo in this.fileReadWriters)
            {
                TrackedFile fileReadWriterTrackedFile;
                // Reader-writer keys whose id is no longer in the sync data cache are skipped.
                if (this.serviceLocator.Cache.SyncDataCache.TryGetById(
                        fileReadWriterInfo.Key,
                        out fileReadWriterTrackedFile) && fileReadWriterTrackedFile.SyncPointId == syncPoint.Id)
                {
                    log.Debug(
                        $"Closing FileReadWriter for '{fileReadWriterTrackedFile}' before unmpapping.");
                    this.CloseFileReadWriterIfUnused(fileReadWriterTrackedFile, true);
                }
            }

            base.HandleSyncPointBeforeUnMapOrDelete(syncPoint);
        }
        
        /// <summary>
        /// Handles one chunk of downloaded bytes. The token is the file id, so it indexes both
        /// currentDownloads and fileReadWriters; a missing reader-writer or a file gone from the
        /// sync data cache aborts the download with DriveErrorWhileDownloadingException.
        /// </summary>
        protected override void DownloadDataReady(
            IDriveApiAdapter driveApiAdapter,
            long downloadToken,
            bool eof,
            long position,
            byte[] buffer,
            int offset,
            int count)
        {
            RunningDownload runningDownload = currentDownloads[downloadToken];
            TrackedFile trackedFile = runningDownload.trackedFile;
            SyncPath syncPath = trackedFile.SyncPath;

            IFileReadWriter readWriter;
            if (!this.fileReadWriters.TryGetValue(downloadToken, out readWriter))
            {
                log.ErrorFormat("Failed to download file '{0}'. FileReadWriter is missed", trackedFile);
                throw new DriveErrorWhileDownloadingException(trackedFile);
            }

            // Refreshing picks up the current favorite state used below, not the state captured
            // when the download started.
            if (!serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
            {
                log.ErrorFormat(
                    "Failed to download file '{0}'. File is no more in SyncDataCache",
                    runningDownload.trackedFile);
                throw new DriveErrorWhileDownloadingException(runningDownload.trackedFile);
            }

            try
            {
                // Writes count bytes from buffer, starting at offset, into the cached file at
                // position; any write failure is logged and reported as
                // DriveErrorWhileDownloadingException.
                readWriter.Write(buffer, position, offset, count);
            }
            catch (Exception e)
            {
                log.ErrorFormat(
                    "Unexpected error while saving downloaded data in cache for '{0}'",
                    syncPath);
                log.Error(e);
                throw new DriveErrorWhileDownloadingException(trackedFile);
            }

            // Between chunks, a file that is neither favorited, directly or by inheritance, nor
            // open is no longer wanted, and throwing
            // UserClosedFileInDriveWhileDownloadingException stops the download. At end of file
            // the data is flushed instead and no such check is made.
            if (!eof)
            {
                if (!trackedFile.Favorite.IsFavoritedOrInherited() && !this.IsFileOpen(trackedFile))
                {
                    log.InfoFormat(
                        "'{0}' is not used by any application and not favorited. Downloading will be stopped",
                        trackedFile.SyncPath);
                    throw new UserClosedFileInDriveWhileDownloadingException(trackedFile);
                }
            }
            else
            {
                readWriter.Flush();
            }
        }

        /// <summary>
        /// Prepares a download of a favorite file for offline use and reports the adapter, token
        /// and start offset. A file already downloading, or one with local content changes, makes
        /// it throw DownloadFavoriteFileException.
        /// </summary>
        protected override void DownloadOffline(
            TrackedFile trackedFile,
            out IDriveApiAdapter driveApiAdapter,
            out long downloadToken,
            out long startOffset)
        {
            if (this.IsDownloading(trackedFile))
            {
                 string message = $"Skipping downloading of favorite file {trackedFile.SyncPath}, because it's already downloading.";
                log.Debug(message);
                throw new DownloadFavoriteFileException(message);
            }

            // Locals stand in for the out parameter and the local-changes flag because C# lambdas
            // cannot use out parameters; the results are copied out after LockAndRun returns.
            long startOffsetInner = 0;
            bool hasLocalChanges = false;
            this.serviceLocator.IO.Fiber.LockAndRun(
                "DownloadOffline",
                () =>
                    {
                        // If local changes are detected in the file, report to user instead of downloading.
                        if (!trackedFile.SyncState.HasLocalChangesInContent())
                        {
                            IFileReadWriter readWriter = this.GetOrCreateFileReadWriter(trackedFile);
                            long readWriterLength = readWriter.Length;
                            // Cached data is resumed or discarded by hash: with 3 MB cached and
                            // DownloadingHash equal to CloudHash the download starts at offset 3
                            // MB; if the hashes differ the data is cleared and it starts at 0. An
                            // empty reader-writer also starts at 0.
                            if (readWriterLength > 0)
                            {
                                if (trackedFile.DownloadingHash != trackedFile.CloudHash)
                                {
                                    readWriter.ClearData();
                                }
                                else
                                {
                                    startOffsetInner = readWriterLength;
                                    // Leaves the lambda only; the out parameters are still set
                                    // after LockAndRun.
                                    return; // OUT
                                }
                            }
                        }
                        else
                        {
                            // Local content changes are not overwritten; the caller gets a warning
                            // in the download error log and an exception.
                            hasLocalChanges = true;
                        }
                    });
            if (hasLocalChanges)
            {
                string message =
                    $"Failed to download favorite file '{trackedFile}', because it has local changes.";
                this.serviceLocator.Download.ErrorLog.Warn(message);
                throw new DownloadFavoriteFileException(message);
            }

            // The token handed to the download machinery is the file id, matching the keys of
            // fileReadWriters and currentDownloads.
            downloadToken = trackedFile.Id;
            driveApiAdapter = this.driveApiAdapter;
            startOffset = startOffsetInner;
        }

        /// <summary>
        /// Runs under the IO fiber lock and force-closes the reader-writer, so the finished
        /// download does not keep it; a file still open keeps it.
        /// </summary>
        protected override void DownloadComplete(
            IDriveApiAdapter driveApiAdapter,
            TrackedFile trackedFile,
            long downloadToken)
        {
            this.serviceLocator.IO.Fiber.LockAndRun(
                "DownloadComplete",
                () =>
                    {
                        this.CloseFileReadWriterIfUnused(trackedFile, true);
                    });
        }

        /// <summary>
        /// Puts the file on quarantine, pulses reads blocked on the reader-writer, then
        /// force-closes it. Because CloseFileReadWriterIfUnused removes the quarantine entry
        /// whenever it disposes the reader-writer, the quarantine survives only while the file is
        /// still open, which is when the reader-writer and its DataRequired handler remain.
        /// </summary>
        protected override void DownloadIncomplete(
            IDriveApiAdapter driveApiAdapter,
            TrackedFile trackedFile,
            long downloadToken
            )
        {
            this.serviceLocator.IO.Fiber.LockAndRun(
                "DownloadIncomplete",
                () =>
                    {
                        ThreadEx.CopyModify(
                            ref this.downloadQuarantineEndTimes,
                            copy => { copy[trackedFile.Id] = this.CalculateDownloadQuarantineEndTime(); });
                        IFileReadWriter readWriter;
                        if (this.fileReadWriters.TryGetValue(downloadToken, out readWriter))
                        {
                            // Pulsed before the close below, which may dispose the reader-writer.
                            readWriter.PulseBlockedReads();
                        }

                        this.CloseFileReadWriterIfUnused(trackedFile, true);
                    });
        }

        /// <summary>
        /// Releases a file's reader-writer and quarantine unless an application has the file open.
        /// With forceCloseIfDownloading false, a file whose id is in activeDownloads or
        /// currentDownloads is also kept; with true, only an open file is kept.
        /// </summary>
        public override void CloseFileReadWriterIfUnused(TrackedFile trackedFile, bool forceCloseIfDownloading)
        {
            if (this.IsFileOpen(trackedFile))
            {
                return;
            }

            if (!forceCloseIfDownloading && this.IsDownloading(trackedFile))
            {
                return;
            }

            ThreadEx.CopyModify(
                ref this.downloadQuarantineEndTimes,
                copy => copy.Remove(trackedFile.Id));

            IFileReadWriter readWriter;
            if (this.fileReadWriters.TryGetValue(trackedFile.Id, out readWriter))
            {
                // Removed from the map before Dispose, so a later lookup by id creates a new
                // reader-writer instead of finding a disposed one.
                ThreadEx.CopyModify(
                    ref this.fileReadWriters,
                    copy => copy.Remove(trackedFile.Id));
                readWriter.Dispose();
            }
        }

        /// <summary>
        /// A file counts as downloading when its id is in either activeDownloads or
        /// currentDownloads.
        /// </summary>
        protected bool IsDownloading(TrackedFile trackedFile)
        {
            return this.activeDownloads.ContainsKey(trackedFile.Id) || this.currentDownloads.ContainsKey(trackedFile.Id);
        }

        /// <summary>
        /// Only a download in currentDownloads can change type; one known only through
        /// activeDownloads, or already of the requested type, is left as is and nothing is logged.
        /// </summary>
        protected void SetRunningDownloadType(TrackedFile trackedFile, bool isForeground)
        {
            RunningDownload runningDownload;
            if (this.currentDownloads.TryGetValue(trackedFile.Id, out runningDownload))
            {
                if (runningDownload.isForegroundDownload != isForeground)
                {
                    runningDownload.isForegroundDownload = isForeground;
                    log.DebugFormat(
                        "Downloading type changed for {0}: {1} -> {2}",
                        trackedFile.SyncPath,
                        isForeground ? "Background" : "Foreground",
                        isForeground ? "Foreground" : "Background");
                }
            }
        }

        /// <summary>
        /// Current UTC time from the service locator plus DOWNLOAD_QUARANTINE_INTERVAL.
        /// </summary>
        protected DateTime CalculateDownloadQuarantineEndTime()
        {
            return this.serviceLocator.GetUtcNow().Add(DOWNLOAD_QUARANTINE_INTERVAL);
        }

        /// <summary>
        /// Dispatches on item type; an item that is neither a file nor a folder is not visible.
        /// </summary>
        public override bool IsItemVisibleToFileSystem(TrackedItem trackedItem)
        {
            var trackedFile = trackedItem as TrackedFile;
            if (trackedFile != null)
            {
                return this.IsFileVisibleToFileSystem(trackedFile);
            }

            var trackedFolder = trackedItem as TrackedFolder;
            return trackedFolder != null && this.IsFolderVisibleToFileSystem(trackedFolder);
        }

        /// <summary>
        /// A file is hidden when its state is AddedInCloud, Removed, ConfirmRemoved or
        /// ReplacedByMove, or when it is CanNotDownload for a name, path or folder-conflict reason.
        /// Otherwise an excluded path is visible only if its local Length is known, and a
        /// non-excluded path is visible. Example: an excluded file with Length null is hidden, with
        /// Length 10 visible; a CanNotDownload file with another reason stays visible.
        /// </summary>
        protected bool IsFileVisibleToFileSystem(TrackedFile trackedFile)
        {
            if (!trackedFile.SyncState.IsAny(
                    SyncState.AddedInCloud, SyncState.Removed, SyncState.ConfirmRemoved, SyncState.ReplacedByMove))
            {
                if (!(trackedFile.SyncState == SyncState.CanNotDownload
                      && trackedFile.CantChangeReason.IsAny(
                          CantChangeReason.FileNameOrPathIsTooLong,
                          CantChangeReason.FileNameInvalid,
                          CantChangeReason.PathIsReserved,
                          CantChangeReason.FileNameIsReserved,
                          CantChangeReason.FolderNameInvalid,
                          CantChangeReason.ConflictingFolder)))
                {
                    return this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath)
                               ? trackedFile.Length != null
                               : true;
                }
            }

            return false;
        }

        /// <summary>
        /// Delegates to the drive cache manager, which also reports the cached length through the
        /// out parameter.
        /// </summary>
        public override bool IsFileInCache(TrackedFile trackedFile, out long length)
        {
            return this.serviceLocator.Drive.DriveCacheManager.TryGetLengthInCache(trackedFile, out length);
        }

        /// <summary>
        /// Checks for the folder's directory on disk in the cache, not for a record.
        /// </summary>
        public override bool IsFolderInCache(TrackedFolder trackedFolder)
        {
            var pathInCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFolder);
            return this.serviceLocator.IO.FileSystemAdapter.GetDirectory(pathInCache).Exists;
        }

        /// <summary>
        /// Deleted folders and folders that could not be created are hidden; any other state is
        /// visible.
        /// </summary>
        protected bool IsFolderVisibleToFileSystem(TrackedFolder trackedFolder)
        {
            return !trackedFolder.IsDeleted && trackedFolder.SyncDirState != SyncDirState.CantCreate;
        }

        /// <summary>
        /// Starts from whether the item's sync point allows writing. For files first seen in the
        /// cloud, an excluded path also makes them read-only; for files in one of the listed local
        /// add, update or move states the result is forced to writable even in a read-only sync
        /// point. Folders and files in other states keep the sync point's answer.
        /// </summary>
        protected bool IsReadOnlyItem(TrackedItem trackedItem)
        {
            bool isReadOnly = !this.serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedItem.SyncPath)
                .CanWrite;
            var trackedFile = trackedItem as TrackedFile;
            if (trackedFile != null)
            {
                if (trackedFile.SyncState == SyncState.AddedInCloud)
                {
                    // If the file is first seen in cloud (Read only file in Dordalor)
                    // make sure the type of the file is not supported
                    // A file can be excluded but still have sync state is AddedInCloud meaning it was not yet downloaded
                    isReadOnly |= this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath);
                }
                else if (
                    trackedFile.SyncState.IsAny(
                        SyncState.Added,
                        SyncState.Added_NeedsHash,
                        SyncState.CantUpload,
                        SyncState.CheckIfUpdated,
                        SyncState.Moved_CheckIfChanged,
                        SyncState.Moved_Updated,
                        SyncState.Moved_Updated_NeedsHash,
                        SyncState.Updated,
                        SyncState.Updated_Rehash))
                {
                    // If the state is not AddedInCloud the file is not read-only
                    isReadOnly = false;
                }
            }

            return isReadOnly;
        }

        /// <summary>
        /// Looks the file up through a modifier by sync point id, so it sees changes made in the
        /// same ModifySyncData call; a record that exists but is hidden yields false and a null out
        /// value.
        /// </summary>
        protected bool TryGetVisibleFileFromModifier(
            ISyncDataCacheModifier syncDataCacheModifier,
            SyncPoint syncPoint,
            SyncPath syncPath,
            out TrackedFile trackedFile)
        {
            if (syncDataCacheModifier.TryGetFile(syncPoint.Id, syncPath, out trackedFile))
            {
                if (this.IsFileVisibleToFileSystem(trackedFile))
                {
                    return true;
                }

                trackedFile = null;
            }

            return false;
        }

        /// <summary>
        /// Folder counterpart of TryGetVisibleFileFromModifier, with the same null-on-hidden rule.
        /// </summary>
        protected bool TryGetVisibleFolderFromModifier(
            ISyncDataCacheModifier syncDataCacheModifier,
            SyncPoint syncPoint,
            SyncPath syncPath,
            out TrackedFolder trackedFolder)
        {
            if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath, out trackedFolder))
            {
                if (this.IsFolderVisibleToFileSystem(trackedFolder))
                {
                    return true;
                }

                trackedFolder = null;
            }

            return false;
        }

        /// <summary>
        /// Reads from the sync data cache itself rather than a modifier; a hidden file yields false
        /// and null.
        /// </summary>
        protected bool TryGetVisibleFile(SyncPoint syncPoint, SyncPath syncPath, out TrackedFile trackedFile)
        {
            if (this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out trackedFile))
            {
                if (this.IsFileVisibleToFileSystem(trackedFile))
                {
                    return true;
                }

                trackedFile = null;
            }

            return false;
        }

        /// <summary>
        /// Folder counterpart of TryGetVisibleFile.
        /// </summary>
        protected bool TryGetVisibleFolder(SyncPoint syncPoint, SyncPath syncPath, out TrackedFolder trackedFolder)
        {
            if (this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, syncPath, out trackedFolder))
            {
                if (this.IsFolderVisibleToFileSystem(trackedFolder))
                {
                    return true;
                }

                trackedFolder = null;
            }

            return false;
        }

        /// <summary>
        /// Deletes a file record under the IO fiber lock and hands the updated record back through
        /// the ref argument.
        /// </summary>
        public override void DeleteFile(ref TrackedFile trackedFileArg)
        {
            // Copied to a local because C# lambdas cannot capture ref parameters.
            var trackedFile = trackedFileArg;
            this.serviceLocator.IO.Fiber.LockAndRun(
                string.Format("Deleting {0}", trackedFile.SyncPath),
                () =>
                    {
                        this.serviceLocator.Cache.SyncDataCache.ModifySyncData(
                            syncDataCacheModifier =>
                                {
                                    SyncPoint syncPoint;
                                    // Nothing is deleted if the record is gone from the cache or
                                    // its sync point is no longer known.
                                    if (syncDataCacheModifier.TryRefresh(ref trackedFile)
                                        && this.serviceLocator.Sync.SyncPointSet.TryGetById(
                                            trackedFile.SyncPointId,
                                            out syncPoint))
                                    {
                                        this.DeleteFile(syncDataCacheModifier, trackedFile, syncPoint);
                                    }
                                });
                    });
            trackedFileArg = trackedFile;
        }

        /// <summary>
        /// Applies a local delete inside an open modifier, after a ReadOnlyException check.
        /// Excluded files are kept as ConfirmRemoved if in the cloud, files with unsupported
        /// attributes go back to being cloud files to download again, and other files are marked
        /// Removed, or dropped from the cache if they have no cloud id.
        /// </summary>
        protected void DeleteFile(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile, SyncPoint syncPoint)
        {   
            if (!this.CanDeleteFile(trackedFile.SyncPath))
                throw new ReadOnlyException(string.Format("Can not delete file {0}", trackedFile.SyncPath));

            if (this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath))
            {
                if (trackedFile.CloudFileId != null)
                {
                    log.InfoFormat("Deleting '{0}'. It is excluded and won't be deleted from the cloud", trackedFile.SyncPath);
                    // Keeps the record as ConfirmRemoved with hash, length, write time and version
                    // cleared; ConfirmRemoved is one of the states IsFileVisibleToFileSystem
                    // hides.
                    trackedFile = trackedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(
                        SyncState.ConfirmRemoved,
                        null,
                        null,
                        null,
                        null,
                        CantChangeReason.None);
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile);
                }
                else
                {
                    log.InfoFormat("Deleting '{0}' which is not in cloud", trackedFile.SyncPath);
                    syncDataCacheModifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
                }

                this.DeleteFile_RemoveFromCache(trackedFile);
            }
            else if (trackedFile.HasUnsupportedAttributes)
            {
                // The cached copy goes first; an active cloud file is reset to AddedInCloud with
                // attributes cleared and offered for download after commit, otherwise its record
                // is deleted.
                this.DeleteFile_RemoveFromCache(trackedFile);

                if (trackedFile.CloudFileId != null && trackedFile.Active == ActiveState.True)
                {
                    trackedFile = trackedFile.Set(
                        syncState: SyncState.AddedInCloud,
                        cantChangeReason: null,
                        cloudFileId: trackedFile.CloudFileId,
                        cloudHash: null,
                        downloadingHash: null,
                        lastWriteTime: null,
                        fileAttributes: ItemFileAttributes.None);
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile);
                    syncDataCacheModifier.PublishAfterCommit(
                        this.serviceLocator.Download.DownloadsAvailable,
                        new DownloadsAvailableMessage(null, null, new[] {trackedFile}));
                }
                else
                {
                    syncDataCacheModifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
                }
            }
            else
            {
                if (trackedFile.CloudFileId != null)
                {
                    log.InfoFormat("Deleting '{0}'", trackedFile.SyncPath);
                    // A cloud file is only marked Removed here; FileDeleted is queued for after
                    // commit in both cases so listeners learn of the delete.
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.Removed));
                    syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FileDeleted, trackedFile);
                }
                else
                {
                    log.InfoFormat("Deleting '{0}' which is not in cloud", trackedFile.SyncPath);
                    syncDataCacheModifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
                    syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FileDeleted, trackedFile);
                }

                this.DeleteFile_RemoveFromCache(trackedFile);
            }

            // Runs for every branch; after commit, a folder at the same path left as CantCreate
            // because of this file can be enabled again.
            this.UpdateLastWriteTimeForParentFolder(syncDataCacheModifier, syncPoint, trackedFile.SyncPath);
            syncDataCacheModifier.RunAfterCommit(
                log,
                () => { this.TryEnableFolderIfConflictedWithFile(trackedFile.SyncPath); });
        }

        /// <summary>
        /// Deletes the cached copy if one exists and returns true only in that case; a file with
        /// nothing in the cache returns false.
        /// </summary>
        protected virtual bool DeleteFile_RemoveFromCache(TrackedFile trackedFile)
        {
            bool isDeleted = false;

            var pathInCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
            IFileAdapter fileInCacheAdapter = this.serviceLocator.IO.FileSystemAdapter.GetFile(pathInCache);
            if (fileInCacheAdapter.Exists)
            {
                fileInCacheAdapter.Delete();
                isDeleted = true;
            }

            return isDeleted;
        }

        /// <summary>
        /// Folder counterpart of DeleteFile(ref): runs under the IO fiber lock, refreshes the
        /// record and returns it through the ref argument; nothing is deleted when the sync point
        /// is not found.
        /// </summary>
        public override void DeleteFolder(ref TrackedFolder trackedFolderArg)
        {
            var trackedFolder = trackedFolderArg;
            this.serviceLocator.IO.Fiber.LockAndRun(
                string.Format("Deleting {0}", trackedFolder.SyncPath),
                () =>
                    {
                        this.serviceLocator.Cache.SyncDataCache.ModifySyncData(
                            syncDataCacheModifier =>
                            {
                                syncDataCacheModifier.TryRefresh(ref trackedFolder);
                                SyncPoint syncPoint;
                                if (this.serviceLocator.Sync.SyncPointSet.TryGetById(
                                    trackedFolder.SyncPointId,
                                    out syncPoint))
                                {
                                    this.DeleteFolder_Int(syncDataCacheModifier, trackedFolder, syncPoint);
                                }
                            });
                    });
            trackedFolderArg = trackedFolder;
        }

        /// <summary>
        /// Applies a local folder delete: refuses read-only folders and folders with visible
        /// contents, then picks one of three outcomes from the cloud id and whether the folder is
        /// the sync point's root.
        /// </summary>
        protected void DeleteFolder_Int(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder, SyncPoint syncPoint)
        {
            if (!this.CanDeleteDirectory(trackedFolder.SyncPath))
                throw new ReadOnlyException(string.Format("Can not delete folder {0}", trackedFolder.SyncPath));

            this.UpdateLastWriteTimeForParentFolder(syncDataCacheModifier, syncPoint, trackedFolder.SyncPath);
            // Counts only visible children, so hidden records such as AddedInCloud files do not
            // block the delete; for a folder with no cloud id they are removed by
            // RecursiveDeleteDirectoryContents below.
            this.AssertDirectoryNotEmpty(syncDataCacheModifier, trackedFolder);

            var pathInCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFolder);
            IDirectoryAdapter folderInCacheAdapter = this.serviceLocator.IO.FileSystemAdapter.GetDirectory(pathInCache);

            // A folder with no cloud id has its records and everything under them dropped instead
            // of being marked Removed.
            if (trackedFolder.CloudFolderId == null)
            {
                log.InfoFormat(
                    "Aborting submit of {0} because it is deleted",
                    trackedFolder.SyncPath);
                syncDataCacheModifier.RecursiveDeleteDirectoryContents(syncPoint, trackedFolder.SyncPath);
                syncDataCacheModifier.DeleteFolderRecord(syncPoint, trackedFolder.SyncPath);
            }
            else if (syncPoint.SyncPath != trackedFolder.SyncPath)
            {
                // A folder already in CantSyncWithCloud or CantCreate is kept as CantCreate, which
                // IsFolderVisibleToFileSystem hides, and no FolderDeleted is published for it.
                if (trackedFolder.SyncDirState.IsAny(SyncDirState.CantSyncWithCloud, SyncDirState.CantCreate))
                {
                    log.InfoFormat("Folder {0} with state {1}/{2} was removed locally, but cloud has folder with the same path. Setting CantCreate instead of removing.", 
                        trackedFolder.SyncPath, trackedFolder.SyncDirState, trackedFolder.CantChangeDirReason);
                    trackedFolder =
                        syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.CantCreate));
                }
                else
                {
                    log.InfoFormat("Delete [{0}]", trackedFolder.SyncPath);
                    trackedFolder =
                        syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Removed));
                    syncDataCacheModifier.PublishAfterCommit(this.serviceLocator.IO.FolderDeleted, trackedFolder);
                }
            }
            else
            {
                // The sync point's own root folder goes to DeleteSyncPoint_OrFail, and the method
                // returns without removing the cache directory or scheduling conflict resolution.
                DeleteSyncPoint_OrFail(syncPoint);
                return;
            }

            // The cached directory is deleted only after the record is updated; after commit a
            // file at the same path that was blocked by this folder can be enabled again.
            if (folderInCacheAdapter.Exists)
            {
                folderInCacheAdapter.Delete();
            }

            syncDataCacheModifier.RunAfterCommit(
                log,
                () => { this.TryEnableFileIfConflictedWithFolder(trackedFolder.SyncPath); });
        }

        /// <summary>
        /// Default refuses deleting a sync point root with ReadOnlyException; subclasses may
        /// override.
        /// </summary>
        protected virtual void DeleteSyncPoint_OrFail(SyncPoint syncPoint)
        {
            string message = string.Format("Delete syncpoint {0} is not permitted", syncPoint.SyncPath);
            log.Info(message);
            throw new ReadOnlyException(message);
        }

        /// <summary>
        /// Throws DirectoryNotEmpty when the folder has any visible file or subfolder, naming them.
        /// Example: two visible files and one hidden file give a message naming the two visible
        /// files.
        /// </summary>
        protected virtual void AssertDirectoryNotEmpty(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            TrackedFile[] filesInDir = syncDataCacheModifier.GetFilesInFolder(trackedFolder.Id)
                .Where(this.IsFileVisibleToFileSystem)
                .ToArray();
            TrackedFolder[] subDirsInDir = syncDataCacheModifier.GetSubDirectoriesInFolder(trackedFolder.Id)
                .Where(this.IsFolderVisibleToFileSystem)
                .ToArray();

            if (filesInDir.Length + subDirsInDir.Length > 0)
            {
                string message =
                    $"Can not delete \"{trackedFolder.SyncPath}\" because it is not empty:\n\tFiles: {filesInDir.Select(tf => tf.SyncPath.OriginalName).Join(",")}\n\tSubFolders: {subDirsInDir.Select(tf => tf.SyncPath.OriginalName).Join(",")}";
                log.Warn(message);

                throw new DirectoryNotEmpty(message);
            }
        }

        /// <summary>
        /// Lists the root items through the same visibility and name filter as other directories
        /// and returns the sync point links separately.
        /// </summary>
        public override IEnumerable<TrackedItem> ListRootDirectory(
            out IEnumerable<SyncPointLink> localSyncPointLinks)
        {
            IEnumerable<TrackedItem> trackedItems = this.GetItemsInRootDirectory();
            localSyncPointLinks = this.serviceLocator.Drive.SyncPointLinkManager.GetLinks();
            return this.FilterTrackedItemsInDirectoryListing(trackedItems);
        }

        /// <summary>
        /// A folder whose sync point is unknown lists as empty.
        /// </summary>
        public override IEnumerable<TrackedItem> ListDirectory(TrackedFolder trackedFolder)
        {
            SyncPoint syncPoint;
            if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(
                    trackedFolder.SyncPointId,
                    out syncPoint))
            {
                return Enumerable.Empty<TrackedItem>();
            }

            return this.ListDirectory(syncPoint, trackedFolder);
        }

        /// <summary>
        /// A listing that needs a certificate or storage token returns empty after the request has
        /// been published, rather than reading the folder.
        /// </summary>
        protected IEnumerable<TrackedItem> ListDirectory(SyncPoint syncPoint, TrackedFolder trackedFolder)
        {
            if (!this.CheckIfStorageEndpointNeedsAuthentication(syncPoint))
            {
                return Enumerable.Empty<TrackedItem>();
            }

            return this.GetItemsInDirectory(trackedFolder);
        }

        /// <summary>
        /// Returns false when listing must wait: the endpoint requires a certificate and has no
        /// thumbprint, so a certificate request is published, or it requires storage authentication
        /// and has no token, so the endpoint goes to storageAuthRequired. A null sync point or
        /// unknown endpoint returns true.
        /// </summary>
        protected bool CheckIfStorageEndpointNeedsAuthentication(SyncPoint syncPoint)
        {
            StorageEndpoint storageEndpoint;
            if (syncPoint != null
                && this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(
                    syncPoint.StorageEndpointId,
                    out storageEndpoint))
            {
                if (storageEndpoint.CertificateRequired && storageEndpoint.CertificateThumbprint == null)
                {
                    this.serviceLocator.Certificate.CertificateRequired.Publish(
                        new CertificateRequiredMessage(storageEndpoint, syncPoint, UserNotificationMode.Periodic));
                    return false;
                }

                if (this.serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(
                        syncPoint.StorageEndpointId) == null
                    && storageEndpoint.RequiresStorageAuthentication)
                {
                    this.storageAuthRequired.Publish(storageEndpoint);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Lazy: runs when enumerated. Yields the root folder of each sync point mapped in the
        /// drive whose parent path is this handler's SyncPath; sync points without a cached root
        /// folder are skipped.
        /// </summary>
        protected virtual IEnumerable<TrackedItem> GetItemsInRootDirectory()
        {
            foreach (SyncPoint syncPoint in this.serviceLocator.Sync.SyncPointSet.Where(sp => sp.State == SyncPointState.MappedInDrive))
            {
                TrackedFolder trackedFolder;
                if (this.SyncPath == syncPoint.SyncPath.ParentSyncPath
                    && this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(
                        syncPoint,
                        syncPoint.SyncPath,
                        out trackedFolder))
                {
                    yield return trackedFolder;
                }
            }
        }

        /// <summary>
        /// Not an iterator, so the active and deleted check and the FolderAccessed publish happen
        /// at call time; only the filtering is deferred. Iterative loading is used when it returns
        /// a result, and a null result falls back to the cache.
        /// </summary>
        private IEnumerable<TrackedItem> GetItemsInDirectory(TrackedFolder trackedFolder)
        {
            if (!trackedFolder.IsActive || trackedFolder.IsDeleted)
            {
                throw new PathNotFoundException(trackedFolder.SyncPath);
            }

            this.serviceLocator.Drive.FolderAccessed.Publish(trackedFolder);

            IEnumerable<TrackedItem> result = this.RunIterativeContentsLoadingIfRequired(trackedFolder)
                                              ?? this.GetItemsInDirectoryFromCacheOnly(trackedFolder);
            return this.FilterTrackedItemsInDirectoryListing(result);
        }

        /// <summary>
        /// Subfolders are yielded before files.
        /// </summary>
        private IEnumerable<TrackedItem> GetItemsInDirectoryFromCacheOnly(TrackedFolder trackedFolder)
        {
            var subDirs = this.serviceLocator.Cache.SyncDataCache
                .GetSubDirectoriesInFolder(trackedFolder.Id);
            foreach (TrackedFolder f in subDirs)
                yield return f;

            var files = this.serviceLocator.Cache.SyncDataCache
                .GetFilesInFolder(trackedFolder.Id);
            foreach (TrackedFile f in files)
                yield return f;
        }

        /// <summary>
        /// Lazy filter that drops hidden items and items whose names the platform rejects. Every
        /// item that is not a TrackedFolder is cast to TrackedFile, so any other item type throws
        /// InvalidCastException during enumeration.
        /// </summary>
        public IEnumerable<TrackedItem> FilterTrackedItemsInDirectoryListing(IEnumerable<TrackedItem> trackedItems)
        {
            foreach (var trackedItem in trackedItems)
            {
                var trackedFolder = trackedItem as TrackedFolder;
                if (trackedFolder != null)
                {
                    if (this.IsFolderVisibleToFileSystem(trackedFolder))
                    {
                        if (!this.serviceLocator.Platform.DirectoryNameValid(trackedFolder.SyncPath.OriginalName))
                        {
                            // Warning and alert are raised once per path, guarded by
                            // disallowedPaths; later listings skip the item silently.
                            if (!this.disallowedPaths.Contains(trackedFolder.SyncPath))
                            {
                                this.serviceLocator.Download.ErrorLog.WarnFormat(
                                    "Folder name is not supported on this platfom, not listing: {0}",
                                    trackedFolder.SyncPath);
                                this.serviceLocator.Events.AlertMessage.Publish(
                                    new AlertMessage(AlertType.FilenameNotSupported, trackedFolder.SyncPath));
                                ThreadEx.CopyModify(ref this.disallowedPaths, d => d.Add(trackedFolder.SyncPath));
                            }
                        }
                        else
                        {
                            yield return trackedFolder;
                        }
                    }
                }
                else
                {
                    var trackedFile = (TrackedFile)trackedItem;
                    if (this.IsFileVisibleToFileSystem(trackedFile))
                    {
                        if (!this.serviceLocator.Platform.FileNameValid(trackedFile.SyncPath.OriginalName))
                        {
                            if (!this.disallowedPaths.Contains(trackedFile.SyncPath))
                            {
                                this.serviceLocator.Download.ErrorLog.WarnFormat(
                                    "File name is not supported on this platfom, not listing: {0}",
                                    trackedFile.SyncPath);
                                this.serviceLocator.Events.AlertMessage.Publish(
                                    new AlertMessage(AlertType.FilenameNotSupported, trackedFile.SyncPath));
                                ThreadEx.CopyModify(ref this.disallowedPaths, d => d.Add(trackedFile.SyncPath));
                            }
                        }
                        else
                        {
                            yield return trackedFile;
                        }
                    }
                }
            }
        }

        public override void RemoveFromCache(SyncPath syncPath, bool removeFromDirectoryListings)
        {
            this.serviceLocator.Drive.DriveCacheManager.RemoveFromCache(syncPath);
        }

        protected override void SetCacheSizeInternal(long cacheSizeInBytes)
        {
        }

        /// <summary>
        /// Republishes the file as created or modified so upload is tried again, except for files
        /// with unsupported attributes or excluded paths, the same two cases DeleteFile treats
        /// apart.
        /// </summary>
        protected override void RetryUpload(TrackedFile trackedFile)
        {
            if (!trackedFile.HasUnsupportedAttributes && !this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath))
            {
                log.DebugFormat("Trying to ReUpload: {0}", trackedFile);
                this.serviceLocator.IO.FileCreatedOrModified.Publish(trackedFile);
            }
        }

        protected override void SetOffline(SyncPath syncPath, bool offline)
        {
        }
        
        /// <summary>
        /// Called after a file delete commits. Work is enqueued on the IO fiber rather than run
        /// inline, and ResolveConflictedFolder checks the state again when it runs.
        /// </summary>
        protected override void TryEnableFolderIfConflictedWithFile(SyncPath syncPath)
        {
            TrackedFolder existsTf;
            if (this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out existsTf))
            {
                if (existsTf.SyncDirState == SyncDirState.CantCreate
                    && existsTf.CantChangeDirReason == CantChangeDirReason.ConflictingFile)
                {
                    this.serviceLocator.IO.Fiber.Enqueue(
                        "DriveHandler handling resolve conflicted fodler",
                        () => { this.ResolveConflictedFolder(existsTf); });
                }
            }
        }

        /// <summary>
        /// Mirror of TryEnableFolderIfConflictedWithFile, called after a folder delete commits, for
        /// a file that was CanNotDownload because of a folder.
        /// </summary>
        protected override void TryEnableFileIfConflictedWithFolder(SyncPath syncPath)
        {
            TrackedFile trackedFile;
            if (this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile))
            {
                if (trackedFile.SyncState == SyncState.CanNotDownload
                    && trackedFile.CantChangeReason == CantChangeReason.ConflictingFolder)
                {
                    this.serviceLocator.IO.Fiber.Enqueue(
                        "DriveHandler handling resolve conflicted file",
                        () => { this.ResolveConflictedFile(trackedFile); });
                }
            }
        }

        /// <summary>
        /// Re-reads the file inside a modifier because it may have changed or vanished since it was
        /// enqueued. If no visible folder remains at the path, the file is reset to AddedInCloud
        /// with its cached values cleared and announced for download after commit.
        /// </summary>
        private void ResolveConflictedFile(TrackedFile trackedFile)
        {
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(
                modifier =>
                    {
                        if (!modifier.TryRefresh(ref trackedFile))
                        {
                            log.Warn(string.Format("File {0} does not exists in cache anymore", trackedFile));
                            return;
                        }

                        if (trackedFile.SyncState == SyncState.CanNotDownload
                            && trackedFile.CantChangeReason == CantChangeReason.ConflictingFolder)
                        {
                            TrackedFolder existsTf;
                            if (modifier.TryGetDirectory(trackedFile.SyncPointId, trackedFile.SyncPath, out existsTf)
                                && this.IsFolderVisibleToFileSystem(existsTf))
                            {
                                log.Warn(
                                    string.Format(
                                        "Can not enable file '{0}'. Directory with the same name still exists",
                                        trackedFile));
                            }
                            else
                            {
                                log.Info(
                                    string.Format(
                                        "File {0} was overriden by folder. The folder doesn't exist anymore. File will be available again.",
                                        trackedFile));
                                trackedFile = trackedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(
                                    SyncState.AddedInCloud,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null);
                                trackedFile = modifier.UpdateRecord(trackedFile);

                                var message = new DownloadsAvailableMessage(null, null, new[] { trackedFile });
                                modifier.PublishAfterCommit(this.serviceLocator.Download.DownloadsAvailable, message);
                            }
                        }
                    });
        }

        /// <summary>
        /// Re-enables a folder blocked by a file once no visible file is left at its path: the
        /// folders found by Flatten are marked SubmitCreate and their files reset to AddedInCloud,
        /// and one DownloadsAvailable message with both lists goes out after commit.
        /// </summary>
        private void ResolveConflictedFolder(TrackedFolder trackedFolder)
        {
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(
                modifier =>
                {
                    if (!modifier.TryRefresh(ref trackedFolder))
                    {
                        log.Warn(string.Format("Folder {0} does not exists in cache anymore", trackedFolder));
                        return;
                    }

                    if (trackedFolder.SyncDirState == SyncDirState.CantCreate
                        && trackedFolder.CantChangeDirReason == CantChangeDirReason.ConflictingFile)
                    {
                        TrackedFile existsTf;
                        if (modifier.TryGetFile(trackedFolder.SyncPointId, trackedFolder.SyncPath, out existsTf)
                            && this.IsFileVisibleToFileSystem(existsTf))
                        {
                            log.Warn(
                                string.Format(
                                    "Can not enable folder {0}. File with the same name still exists",
                                    trackedFolder));
                        }
                        else
                        {
                            log.Info(
                                string.Format(
                                    "Folder {0} was overriden by file. The file doesn't exist anymore. Folder will be available again.",
                                    trackedFolder));

                            var foldersToSubmit = new List<TrackedFolder>();
                            var filesToDownload = new List<TrackedFile>();
                            // ToArray finishes walking the subfolder tree before any record is
                            // updated, so the updates cannot change the walk.
                            foreach (
                                var tf in trackedFolder
                                    .Flatten<TrackedFolder>(dir => modifier.GetSubDirectoriesInFolder(dir.Id))
                                    .ToArray())
                            {
                                foldersToSubmit.Add(
                                    modifier.UpdateRecord(tf.SetSyncDirState(Cache.SyncDirState.SubmitCreate)));

                                foreach (var f in modifier.GetFilesInFolder(tf.Id))
                                {
                                    filesToDownload.Add(
                                        modifier.UpdateRecord(
                                            f.Set_SyncState_Hash_Length_LastWriteTime_VersionId(
                                                Cache.SyncState.AddedInCloud,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null)));
                                }
                            }

                            var message = new DownloadsAvailableMessage(foldersToSubmit, filesToDownload, null);
                            modifier.PublishAfterCommit(this.serviceLocator.Download.DownloadsAvailable, message);
                        }
                    }
                });
        }

        /// <summary>
        /// TryAdd returns false for a sync point already pending, so a repeated notice is not
        /// logged again.
        /// </summary>
        private void AddToUnmappingSyncPoints(SyncPoint syncPoint)
        {
            if (this.unmappingSyncPointIds.TryAdd(syncPoint.Id, true))
            {
                log.Debug(string.Format("Added sync point '{0}' to pending for unmapping.", syncPoint));
            }
        }

        /// <summary>
        /// Removing a sync point that was never pending is a no-op and logs nothing.
        /// </summary>
        private void RemoveFromUnmappingSyncPoints(SyncPoint syncPoint)
        {
            bool dummy;
            if (this.unmappingSyncPointIds.TryRemove(syncPoint.Id, out dummy))
            {
                log.Debug(string.Format("Removed sync point '{0}' from pending for unmapping.", syncPoint));
            }
        }
    }
}
