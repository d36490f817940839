using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop;
using static Dordalor.Client.IO.DataStore;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Path = System.IO.Path;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using PathNotFoundException = Dordalor.Client.IO.DataStore.PathNotFoundException;

namespace Dordalor.Client.Drive
{
    public class FileSystem : IFileSystemWithWatcherEvent
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileSystem));
        private static readonly string DESKTOP_INI_WITH_PATH_SEPARATOR = PathUtil.DIRECTORY_SEPARATOR + Exclude.ExclusionSetBase.DESKTOP_INI_FILENAME;

        private readonly ServiceLocator serviceLocator;
        private readonly char driveLetter;
        private readonly string requestedPathPrefix;
        private readonly HashSet<SyncPath> recentlyCantRenameSyncPoints = new HashSet<SyncPath>();

        public event FileSystemWatcherEventHandler FileSystemWatcherEventOccurred;

        public FileSystem(ServiceLocator serviceLocator, char driveLetter, string volumeLabel)
        {
            this.serviceLocator = serviceLocator;
            this.driveLetter = driveLetter;
            requestedPathPrefix = $"{driveLetter}:";
            VolumeLabel = volumeLabel;
            DriveName = volumeLabel;
        }

        #region Dispose


        public void Dispose()
        {
        }

        #endregion

        #region DriverCalls

        public Task<Result<OpenFileResult, IReadableFileSystemItem>> CheckAccessAndGetFileSystemItem(
            IFileSystemRequestInfo fileSystemRequestInfo,
            long id, ACCESS_MASK desiredAccess,
            CreateDisposition disposition,
            CreateOptions options)
        {
            return Task.FromResult(
                CheckAccessAndGetFileSystemItemInt(fileSystemRequestInfo, id, desiredAccess, disposition, options)
            );
        }

        private Result<OpenFileResult, IReadableFileSystemItem> CheckAccessAndGetFileSystemItemInt(
            IFileSystemRequestInfo fileSystemRequestInfo,
            long id,
            ACCESS_MASK desiredAccess,
            CreateDisposition disposition,
            CreateOptions options)
        {
            // long.MaxValue is reserved for the root directory and is checked before the modulo
            // split, so it never reaches the kind switch.
            if (id == long.MaxValue)
            {
                return CheckAccessAndGetFileSystemItem_RootDirectory(desiredAccess);
            }

            // The id packs kind and key: id % 3 selects file (0), folder (1) or sync point link
            // (2), and id / 3 is the cache or sync point key. For example id 22 gives kind 1
            // (folder) with key 7, and id 21 gives kind 0 (file) with key 7. Any change to this
            // packing must match whoever builds the ids.
            long handleType = id % 3;

            switch (handleType)
            {
                case 0: // file
                    {
                        TrackedFile trackedFile;

                        // An id whose record is gone from the cache answers InvalidParameter
                        // instead of throwing, because stale handles can outlive their records.
                        if (!serviceLocator.Cache.SyncDataCache.TryGetById(id / 3, out trackedFile))
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.InvalidParameter, null);
                        }

                        if (!serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(trackedFile))
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.InvalidParameter, null);
                        }

                        SyncPoint syncPoint;
                        if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint))
                        {
                            // Every tracked item must belong to a known sync point. Breaking that
                            // rule is treated as corrupt state, not as a missing file.
                            throw new InvalidOperationException($"Found a {nameof(TrackedFile)}: {trackedFile} without a {nameof(SyncPoint)}.");
                        }

                        // A read-only sync point refuses any write access here, before the
                        // per-item checks run.
                        if (!syncPoint.CanWrite && ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.WriteAll))
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
                        }

                        return CheckAccessAndGetFileSystemItem_TrackedFile(desiredAccess, syncPoint, trackedFile);
                    }

                case 1: // folder
                    {
                        TrackedFolder trackedFolder;

                        if (!serviceLocator.Cache.SyncDataCache.TryGetById(id / 3, out trackedFolder))
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.InvalidParameter, null);
                        }

                        if (!serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(trackedFolder))
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.InvalidParameter, null);
                        }

                        SyncPoint syncPoint;
                        if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFolder.SyncPointId, out syncPoint))
                        {
                            throw new InvalidOperationException($"Found a {nameof(TrackedFolder)}: {trackedFolder} without a {nameof(SyncPoint)}.");
                        }

                        if (!syncPoint.CanWrite && ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.WriteAll))
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
                        }

                        return CheckAccessAndGetFileSystemItem_TrackedFolder(desiredAccess, syncPoint, trackedFolder);
                    }

                case 2: // sync point link
                    {
                        long syncPointId = id / 3;
                        // This is a linear scan over the sync point set that compares the raw
                        // numeric id.
                        var syncPoint = serviceLocator.Sync.SyncPointSet.FirstOrDefault(sp => sp.Id.Id == syncPointId);

                        if (syncPoint == null)
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.InvalidParameter, null);
                        }

                        SyncPointLink syncPointLink;
                        if (!serviceLocator.Drive.SyncPointLinkManager.TryGetSyncPointLink(syncPoint.Id, out syncPointLink))
                        {
                            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.InvalidParameter, null);
                        }

                        return CheckAccessAndGetFileSystemItem_SyncPointLink(desiredAccess, syncPointLink);
                    }

                default:
                    // Unreachable for non-negative ids, since id % 3 is then always 0, 1 or 2. A
                    // negative id yields a negative remainder and lands here.
                    throw new InvalidOperationException($"Unkwown handle type {id % 3}.");
            }
        }

        public Task<Result<OpenFileResult, IReadableFileSystemItem>> CheckAccessAndGetFileSystemItem(
            IFileSystemRequestInfo fileSystemRequestInfo,
            string requestedPath,
            ACCESS_MASK desiredAccess,
            CreateDisposition disposition,
            CreateOptions options)
        {
            return Task.FromResult(
                CheckAccessAndGetFileSystemItemInt(fileSystemRequestInfo, requestedPath, desiredAccess, disposition, options)
            );
        }

        private Result<OpenFileResult, IReadableFileSystemItem> CheckAccessAndGetFileSystemItemInt(
            IFileSystemRequestInfo fileSystemRequestInfo,
            string requestedPath,
            ACCESS_MASK desiredAccess,
            CreateDisposition disposition,
            CreateOptions options)
        {
            //  Handle the root directory item.
            if (requestedPath.Length <= 1)
            {
                return CheckAccessAndGetFileSystemItem_RootDirectory(desiredAccess);
            }

            // The driver sends paths without the drive letter, so the "X:" prefix is added to form
            // a full SyncPath.
            SyncPath syncPath = new SyncPath(requestedPathPrefix + requestedPath);

            try
            {
                // This must run before any lookup. A process with no shell window gets a network
                // error status, so the open fails without a path-not-found result.
                serviceLocator.Drive.ShellWatcher.EnsureOpenWindows(fileSystemRequestInfo.ProcessId, syncPath);
            }
            catch (NoShellWindowException)
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>((OpenFileResult)NTSTATUS.UnexpectedNetworkError, null);
            }

            SyncPoint syncPoint;
            SyncPointLink syncPointLink;

            // A link lookup comes first because a link path maps to its own sync point. The
            // upload-and-submit resolution is only the fallback.
            if (serviceLocator.Drive.SyncPointLinkManager.TryGetSyncPointLink(syncPath, out syncPointLink))
            {
                syncPoint = syncPointLink.SyncPoint;
            }
            else
            {
                syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(syncPath);
            }

            if (syncPoint == null)
            {
                //  If the syncpoint is null, then the syncpath doesn't point to anything in Dordalor. 

                if (syncPath.DepthLevel == 1
                    && disposition == CreateDisposition.CREATE
                    && CreateOptionsEx.Has(options, CreateOptions.NON_DIRECTORY_FILE))
                {
                    return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
                }

                // This handles a new top-level directory. It reports Success with no item, so the
                // driver goes on to CreateDirectory, which adds the sync point.
                if (disposition == CreateDisposition.CREATE
                    && CreateOptionsEx.HasAny(options, CreateOptions.DIRECTORY_FILE)
                    && syncPath.DepthLevel == 1)
                {
                    //  A new directory in the root becomes a new sync point.
                    if (ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.DELETE))
                    {
                        return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
                    }

                    if (!serviceLocator.Drive.DriveHandler.CanCreateDirectory(syncPath))
                    {
                        return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
                    }

                    return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.Success, null);
                }

                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.ObjectPathNotFound, null);
            }

            if (!syncPoint.CanWrite &&
                ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.WriteAll))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
            }

            // Links are checked after the write-access gate, and their own check also refuses
            // write rights.
            if (syncPointLink != null)
            {
                return CheckAccessAndGetFileSystemItem_SyncPointLink(desiredAccess, syncPointLink);
            }

            TrackedFile trackedFile;

            //  A file with a conflicting folder is skipped, because the folder is shown instead.
            if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile) && !trackedFile.HasConflictingFolder)
            {
                return CheckAccessAndGetFileSystemItem_TrackedFile(desiredAccess, syncPoint, trackedFile);
            }

            TrackedFolder trackedFolder;

            if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out trackedFolder))
            {
                return CheckAccessAndGetFileSystemItem_TrackedFolder(desiredAccess, syncPoint, trackedFolder);
            }

            // If neither a file nor a folder is cached, the lookup falls back to loading metadata
            // for the missing parents.
            return CheckParentFolderMetadataLoaded(desiredAccess, syncPoint, syncPath, fileSystemRequestInfo.ProcessId);
        }


        private Result<OpenFileResult, IReadableFileSystemItem> CheckParentFolderMetadataLoaded(
            ACCESS_MASK desiredAccess,
            SyncPoint uploadSyncPoint,
            SyncPath syncPath,
            int processId)
        {
            //  Found no file or folder. Need to find the folder to see wether we need to load it.
            SyncPath parentSyncPath = syncPath.ParentSyncPath;
            List<SyncPath> pathsToLoad = new List<SyncPath>();
            TrackedFolder loadedFolder = null;
            // This uses the plain sync point lookup, which can differ from the upload sync point
            // the caller passes in. Only the upload point is handed to the item results.
            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);

            if (syncPoint == null)
            {
                //  Nothing found. Nothing to load.
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.ObjectPathNotFound, null);
            }

            // The walk stops at the sync point's boundary, so it never climbs into or above the
            // sync point's own parent.
            while (parentSyncPath != null && parentSyncPath.IsContainedWithin(syncPoint.SyncPath) &&
                   !serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, parentSyncPath, out loadedFolder))
            {
                pathsToLoad.Add(parentSyncPath);
                parentSyncPath = parentSyncPath.ParentSyncPath;
            }

            // If no cached ancestor exists inside the sync point, there is nothing to expand from.
            if (loadedFolder == null)
            {
                //  If a parent folder could not be found. Nothing to load.
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.ObjectPathNotFound, null);
            }

            // desktop.ini requests are excluded so that shell probes for folder settings do not
            // trigger metadata loads for whole folder chains.
            if (MetaDataRecoveryReasonEx.ShouldLoadMetadataWhenFolderListed(loadedFolder.MetaDataRecoveryReason) &&
                !syncPath.CalculateOriginalPath().EndsWith(DESKTOP_INI_WITH_PATH_SEPARATOR, StringComparison.OrdinalIgnoreCase))
            {
                //  We want to load metadata if the specific folder asks for that. However, we don't need to do it
                //  if we are requesting desktop.ini. 

                pathsToLoad.Reverse();
                TrackedItem foundItem;
                foreach (SyncPath notLoadedPath in pathsToLoad)
                {
                    // ListDirectory is called again at each level and returns the listing. The
                    // search matches on the exact SyncPath.
                    foundItem = serviceLocator.Drive.DriveHandler.ListDirectory(loadedFolder, processId)
                                              .FirstOrDefault(a => a.SyncPath == notLoadedPath);
                    if (foundItem == null)
                    {
                        //  There's not parentSyncPath/notLoadedPath
                        return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.ObjectPathNotFound, null);
                    }
                    // Every intermediate entry has to be a folder. A file in the middle of the
                    // path means the path cannot exist.
                    TrackedFolder folder = foundItem as TrackedFolder;
                    if (folder != null)
                    {
                        loadedFolder = folder;
                    }
                    else
                    {
                        //  There's a file parentSyncPath/notLoadedPath and not a folder.
                        return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.ObjectPathNotFound, null);
                    }
                }


                foundItem = serviceLocator.Drive.DriveHandler.ListDirectory(loadedFolder, processId)
                                          .FirstOrDefault(a => a.SyncPath == syncPath);


                TrackedFile trackedFile = foundItem as TrackedFile;
                if (trackedFile != null)
                {
                    return CheckAccessAndGetFileSystemItem_TrackedFile(desiredAccess, uploadSyncPoint, trackedFile);
                }

                TrackedFolder trackedFolder = foundItem as TrackedFolder;
                if (trackedFolder != null)
                {
                    return CheckAccessAndGetFileSystemItem_TrackedFolder(desiredAccess, uploadSyncPoint, trackedFolder);
                }

                // The parents loaded but the target is absent. Success with a null item lets a
                // create go ahead in this folder.
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.Success, null);
            }

            // With no metadata load, the result is Success only when the nearest cached folder is
            // the direct parent. That allows creating here, while deeper missing paths report not
            // found.
            return new Result<OpenFileResult, IReadableFileSystemItem>(
                loadedFolder.SyncPath == syncPath.ParentSyncPath
                    ? OpenFileResult.Success
                    : OpenFileResult.ObjectPathNotFound,
                null);
        }

        private Result<OpenFileResult, IReadableFileSystemItem> CheckAccessAndGetFileSystemItem_TrackedFolder(
            ACCESS_MASK desiredAccess,
            SyncPoint uploadSyncPoint,
            TrackedFolder trackedFolder)
        {
            // An item hidden from the file system returns Success with a null item. Callers treat
            // this as "not found here, may create", not as a denial.
            if (!serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(trackedFolder))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.Success, null);
            }

            if (ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.DELETE) &&
                !serviceLocator.Drive.DriveHandler.CanDeleteDirectory(trackedFolder.SyncPath))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
            }

            // FILE_APPEND_DATA is not in this mask. For a directory it means add-subdirectory,
            // which is governed elsewhere.
            if (ACCESS_MASKEx.HasAny(desiredAccess,
                    ACCESS_MASK.FILE_WRITE_DATA
                    | ACCESS_MASK.FILE_WRITE_ATTRIBUTES
                    | ACCESS_MASK.FILE_WRITE_EA
                    | ACCESS_MASK.WRITE_DAC
                    | ACCESS_MASK.WRITE_OWNER) &&
                !serviceLocator.Drive.DriveHandler.CanModifyDirectory(trackedFolder.SyncPath))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
            }

            // A null immediate sync point counts as not shared.
            var immediateSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedFolder.SyncPath);
            return new Result<OpenFileResult, IReadableFileSystemItem>(
                OpenFileResult.Success,
                new FolderReadableFileSystemItem(
                    uploadSyncPoint,
                    trackedFolder,
                    immediateSyncPoint?.Shared ?? false
                )
            );
        }

        private Result<OpenFileResult, IReadableFileSystemItem> CheckAccessAndGetFileSystemItem_TrackedFile(
            ACCESS_MASK desiredAccess,
            SyncPoint uploadSyncPoint,
            TrackedFile trackedFile)
        {
            if (!serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(trackedFile))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.Success, null);
            }


            if (ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.DELETE) && !serviceLocator.Drive.DriveHandler.CanDeleteFile(trackedFile.SyncPath))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
            }


            if (ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.WriteAll) && !serviceLocator.Drive.DriveHandler.CanModifyFile(trackedFile.SyncPath))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
            }

            // This flag tells the readable item whether a thumbnail can be produced for this file.
            bool hasImage = serviceLocator.Drive.ThumbnailsStrategy.SupportsThumbnail(trackedFile);

            return new Result<OpenFileResult, IReadableFileSystemItem>(
                OpenFileResult.Success,
                new FileReadableFileSystemItem(
                    uploadSyncPoint,
                    trackedFile,
                    hasImage
                )
            );
        }

        private Result<OpenFileResult, IReadableFileSystemItem> CheckAccessAndGetFileSystemItem_SyncPointLink(
            ACCESS_MASK desiredAccess,
            SyncPointLink syncPointLink)
        {
            // Links are read-only through the drive: any delete, write, attribute, EA, append or
            // security change is refused.
            if (ACCESS_MASKEx.HasAny(desiredAccess,
                    ACCESS_MASK.DELETE
                    | ACCESS_MASK.FILE_WRITE_DATA
                    | ACCESS_MASK.FILE_WRITE_ATTRIBUTES
                    | ACCESS_MASK.FILE_WRITE_EA
                    | ACCESS_MASK.FILE_APPEND_DATA
                    | ACCESS_MASK.WRITE_DAC
                    | ACCESS_MASK.WRITE_OWNER))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
            }

            return new Result<OpenFileResult, IReadableFileSystemItem>(
                OpenFileResult.Success,
                new SyncPointLinkReadableFileSystemItem(serviceLocator, syncPointLink));
        }

        private Result<OpenFileResult, IReadableFileSystemItem> CheckAccessAndGetFileSystemItem_RootDirectory(ACCESS_MASK desiredAccess)
        {
            // The root itself can be listed but never deleted or modified.
            if (ACCESS_MASKEx.HasAny(desiredAccess, ACCESS_MASK.DELETE
                                                    | ACCESS_MASK.FILE_WRITE_DATA
                                                    | ACCESS_MASK.FILE_WRITE_ATTRIBUTES
                                                    | ACCESS_MASK.FILE_WRITE_EA
                                                    | ACCESS_MASK.WRITE_DAC
                                                    | ACCESS_MASK.WRITE_OWNER))
            {
                return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.AccessDenied, null);
            }

            return new Result<OpenFileResult, IReadableFileSystemItem>(OpenFileResult.Success,
                new RootDirectoryReadableFileSystemItem(requestedPathPrefix + Path.DirectorySeparatorChar));
        }


        public Task<Result<OpenFileResult, IOpenDirectory>> OpenDirectory(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            IReadableFileSystemItem readableFileSystemItem)
        {
            return Task.FromResult(
                OpenDirectoryInt(fileSystemDriverStructAdapter, fileSystemRequestInfo, readableFileSystemItem)
            );
        }

        public Result<OpenFileResult, IOpenDirectory> OpenDirectoryInt(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            IReadableFileSystemItem readableFileSystemItem)
        {
            var folderReadableFileSystemItem = readableFileSystemItem as FolderReadableFileSystemItem;
            if (folderReadableFileSystemItem != null)
            {
                TrackedFolder trackedFolder = folderReadableFileSystemItem.TrackedFolder;
                // A folder that is itself a sync point root opens as SyncPointOpenDirectory. It
                // shares the recentlyCantRenameSyncPoints set, so that state persists across opens
                // of this FileSystem.
                SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(trackedFolder.SyncPath);

                if (trackedFolder.SyncPath == syncPoint.SyncPath)
                {
                    return new Result<OpenFileResult, IOpenDirectory>(
                        OpenFileResult.Success,
                        new SyncPointOpenDirectory(fileSystemDriverStructAdapter, serviceLocator, trackedFolder, recentlyCantRenameSyncPoints));
                }

                return new Result<OpenFileResult, IOpenDirectory>(
                    OpenFileResult.Success,
                    new OpenDirectory(fileSystemDriverStructAdapter, serviceLocator, trackedFolder));
            }

            // Any item that is not a folder, such as the root, opens as a directory with no
            // tracked folder.
            return new Result<OpenFileResult, IOpenDirectory>(OpenFileResult.Success,
                new OpenDirectory(fileSystemDriverStructAdapter, serviceLocator, null));
        }


        public async Task<Result<OpenFileResult, IOpenDirectory>> CreateDirectory(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            string requestedPath)
        {
            SyncPath syncPath = new SyncPath(requestedPathPrefix + requestedPath);

            if (!serviceLocator.Drive.DriveHandler.CanCreateDirectory(syncPath))
            {
                return new Result<OpenFileResult, IOpenDirectory>(OpenFileResult.AccessDenied, null);
            }

            // Names longer than 50 characters are rejected as invalid before any state changes.
            if (syncPath.OriginalName.Length > 50)
            {
                return new Result<OpenFileResult, IOpenDirectory>(OpenFileResult.ObjectNameInvalid, null);
            }

            OpenFileResult result = OpenFileResult.AccessDenied;
            TrackedFolder trackedFolder = null;
            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            // No owning sync point means this is a new top-level folder. It is registered as a new
            // upload sync point instead of being a record in an existing one.
            if (syncPoint == null)
            {
                // Task.Run keeps the sync point creation off the calling thread. The captured
                // trackedFolder and result are read only after the await.
                await Task.Run(() =>
                {
                    //  I.e. when a user wants to create a new syncpoint clientside and sync it serverside.
                    log.Info($"CreateDirecotry: calls as syncpoint: {syncPath}");
                    SyncPoint addedSyncPoint = serviceLocator.Sync.SyncPointSet.AddSyncPoint(
                        syncPath,
                        syncPath.OriginalName,
                        SyncPointType.Custom,       
                        SyncPointState.MappedInDrive,
                        null);

                    trackedFolder = serviceLocator.Cache.SyncDataCache.GetDirectory(addedSyncPoint, syncPath);
                    result = OpenFileResult.Success;
                });
            }
            else
            {
                // Records in an existing sync point change under the fiber lock, keyed by path, so
                // that concurrent creates are serialized.
                await serviceLocator.IO.Fiber.LockAndRunAsync($"FileSystem.CreateDirectory: {requestedPath}", () =>
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                    {
                        try
                        {
                            DateTime now = serviceLocator.GetUtcNow();

                            if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath, out trackedFolder))
                            {
                                // An inactive record with the same path is revived as Added
                                // instead of duplicated. Its removal time and cant-change reason
                                // are cleared.
                                if (trackedFolder.Active != ActiveState.True)
                                {
                                    trackedFolder = syncDataCacheModifier.UpdateRecord(
                                        trackedFolder.Set(
                                            syncDirState: SyncDirState.Added,
                                            active: ActiveState.True,
                                            cantChangeDirReason: null,
                                            removedTime: null));
                                }
                                else if (trackedFolder.SyncDirState == SyncDirState.Removed)
                                {
                                    SyncDirState syncDirState = trackedFolder.IsMovedLocally
                                        ? SyncDirState.Moved
                                        : SyncDirState.Synchronized;

                                    trackedFolder = syncDataCacheModifier.UpdateRecord(
                                        trackedFolder.Set(
                                            syncDirState: syncDirState
                                            ));
                                }
                                else
                                {
                                    log.Warn($"CreateDirecotry: tried to create a directory ({syncPath}), but it already existed in the map. It will just be opened, unless it was removed");
                                }
                            }
                            else
                            {
                                trackedFolder = syncDataCacheModifier
                                    .CreateFolderRecord(syncPoint, syncPath, null, ActiveState.True,
                                        SyncDirState.Added, null, null, now, now);
                            }

                            result = OpenFileResult.Success;

                            // Only records now in Added state raise FolderCreated. Revived Removed
                            // folders and existing ones do not. The event fires only after the
                            // modification commits.
                            if (trackedFolder.SyncDirState == SyncDirState.Added)
                            {
                                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, trackedFolder);
                            }
                        }
                        catch (PathNotFoundException)
                        {
                            result = OpenFileResult.ObjectPathNotFound;
                        }
                    });
                });
            }

            IOpenDirectory createdDirectory = null;
            if (trackedFolder != null)
            {
                // The branch matches the one above: a newly added sync point opens as a sync point
                // directory.
                if (syncPoint == null)
                {
                    createdDirectory = new SyncPointOpenDirectory(fileSystemDriverStructAdapter, serviceLocator, trackedFolder, recentlyCantRenameSyncPoints);
                }
                else
                {
                    createdDirectory = new OpenDirectory(fileSystemDriverStructAdapter, serviceLocator, trackedFolder);
                }
            }

            // result starts as AccessDenied, so it is the outcome if neither branch sets it.
            return new Result<OpenFileResult, IOpenDirectory>(
                result,
                createdDirectory
            );
        }
    
        public Task<Result<OpenFileResult, IOpenFile>> OpenFile(IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            IReadableFileSystemItem readableFileSystemItem)
        {
            return Task.FromResult(
                OpenFileInt(fileSystemDriverStructAdapter, fileSystemRequestInfo, readableFileSystemItem)
            );
        }

        private Result<OpenFileResult, IOpenFile> OpenFileInt(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            IReadableFileSystemItem readableFileSystemItem)
        {
            FileReadableFileSystemItem fileReadableFileSystemItem = readableFileSystemItem as FileReadableFileSystemItem;

            if (fileReadableFileSystemItem != null)
            {
                return new Result<OpenFileResult, IOpenFile>(
                    OpenFileResult.Success,
                    new OpenFile(serviceLocator, fileReadableFileSystemItem.TrackedFile, fileSystemRequestInfo.ProcessId));
            }

            SyncPointLinkReadableFileSystemItem syncPointLinkReadableFileSystemItem =
                    readableFileSystemItem as SyncPointLinkReadableFileSystemItem;
            if (syncPointLinkReadableFileSystemItem != null)
            {
                return new Result<OpenFileResult, IOpenFile>(
                    OpenFileResult.Success,
                    new OpenSyncPointLink(serviceLocator, syncPointLinkReadableFileSystemItem.SyncPointLink)
                );
            }

            // Only tracked files and sync point links can be opened as files. Any other item type
            // throws.
            throw new NotImplementedException("FileSystem.OpenFile: Only synced files can be opened yet.");
        }

        public async Task<Result<OpenFileResult, IOpenFile>> CreateFile(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            string requestedPath)
        {
            SyncPath syncPath = new SyncPath(requestedPathPrefix + requestedPath);

            // Creating a file uses the modify-file permission, since there is no separate create
            // check.
            if (!serviceLocator.Drive.DriveHandler.CanModifyFile(syncPath))
            {
                return new Result<OpenFileResult, IOpenFile>(OpenFileResult.AccessDenied, null);
            }

            OpenFileResult result = OpenFileResult.AccessDenied;
            TrackedFile trackedFile = null;

            await serviceLocator.IO.Fiber.LockAndRunAsync($"FileSystem.CreateFile: {requestedPath}", () =>
            {
                SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
                if (syncPoint == null)
                {
                    result = OpenFileResult.ObjectPathNotFound;
                    return;
                }

                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    DateTime now = serviceLocator.GetUtcNow();
                    try
                    {
                        // An existing record at this path is reused rather than duplicated.
                        // Opening it still counts as Success.
                        if (!syncDataCacheModifier.TryGetFile(syncPoint.Id, syncPath, out trackedFile))
                        {
                            trackedFile = syncDataCacheModifier.CreateFileRecord(
                                syncPoint, syncPath, SyncState.Added, null, null, 0L, ActiveState.True, now, now, now);
                        }

                        result = OpenFileResult.Success;

                        // Excluded files still get a record, marked Excluded, so they open, but no
                        // created event goes out to sync them.
                        if (serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
                        {
                            log.InfoFormat("CreateFile: created an excluded file {0}", trackedFile);
                            trackedFile = trackedFile.SetSyncState(SyncState.CantUpload, CantChangeReason.Excluded, serviceLocator.GetUtcNow());
                            syncDataCacheModifier.UpdateRecord(trackedFile);
                        }
                        else
                        {
                            log.InfoFormat("CreateFile: created {0}", trackedFile);
                            // The create event fires only after the cache change commits, so
                            // listeners see the stored record.
                            syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, trackedFile);
                        }
                    }
                    catch (PathNotFoundException)
                    {
                        result = OpenFileResult.ObjectPathNotFound;
                    }
                });
            });

            IOpenFile createdFile = null;
            if (trackedFile != null)
            {
                createdFile = new OpenFile(serviceLocator, trackedFile, fileSystemRequestInfo.ProcessId);
            }

            return new Result<OpenFileResult, IOpenFile>(
                result,
                createdFile
            );
        }

        #endregion

        #region File system watcher event

        /// <summary>
        /// Called when an event is observed from a external file system watcher
        /// </summary>
        /// <param name="filePath">Path of the file</param>
        /// <param name="action">Action that has occurred on the file</param>
        /// <param name="filterMatch">Observer filter matched for which the event occurred</param>
        public void OnFileSystemWatcherEventOccurred(string filePath, FILE_ACTION action, FILE_NOTIFY_CHANGE filterMatch)
        {
            FileSystemWatcherEventOccurred?.Invoke(this, filePath, filterMatch, action);
        }

        #endregion

        #region FilyInfo methods

        /// <summary>
        /// Each call returns the current local time, so the creation time varies between queries.
        /// </summary>
        public DateTime VolumeCreationTime => DateTime.Now;

        public uint VolumeSerialNumber => 0;

        public bool SupportsObjects => false;

        public string VolumeLabel { get; }

        public string DriveName { get; }

        public NtDll.DEVICE_TYPE DeviceType => NtDll.DEVICE_TYPE.FILE_DEVICE_DISK;

        public NtDll.FILE_TYPE Characteristics => NtDll.FILE_TYPE.FILE_REMOTE_DEVICE;

        /// <summary>
        /// 0xff is 255, the longest single path component allowed.
        /// </summary>
        public int MaximumComponentNameLength => 0xff;

        /// <summary>
        /// The drive reports NTFS as its file system name.
        /// </summary>
        public string FileSystemName => "NTFS";

        /// <summary>
        /// 0x28000000000000 bytes is 11258999068426240 bytes, about 10 PiB, reported as a fixed
        /// capacity no matter what the store holds.
        /// </summary>
        public ulong TotalSpace => (ulong)0x28000000000000;

        public ulong TotalFreeSpace
        {
            get
            {
                return serviceLocator.Drive.DriveHandler.FreeSpace;
            }
        }

        /// <summary>
        /// Total and available free space both read from the same DriveHandler value, so no
        /// per-user quota is set apart.
        /// </summary>
        public ulong AvailableFreeSpace
        {
            get
            {
                return serviceLocator.Drive.DriveHandler.FreeSpace;
            }
        }

        #endregion
    }
}
