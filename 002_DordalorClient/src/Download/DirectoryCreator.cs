/*
 * Creates local directories, and marks drive folders ready, for tracked folders taken from the
 * sync data cache, and writes each outcome back through the cache modifier. CreateDirectories
 * refreshes each folder and splits the folders by whether their sync point is local or drive. Each
 * group then goes to its own routine. Both routines take folders in order of path depth, so
 * parents come before children. A folder that cannot be created is recorded as CantCreate with a
 * reason instead of throwing. The exception is that TestMode rethrows failures in the disk loop.
 * Initialize must run before CreateDirectories, since it supplies the locator, exclusion set, file
 * system and fiber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Download
{
    public class DirectoryCreator : IDirectoryCreator, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Downloader));
        private ServiceLocator serviceLocator;
        private IExclusionSet exclusionSet;
        private IFileSystemAdapter fileSystem;
        private IFiber fiber;

        /// <summary>
        /// When TestMode == true, exceptions when creating directories will be raised to the caller, as opposed to logging the error.
        /// </summary>
        public bool TestMode { get; set; }

        #region IInitializable Implementation

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.exclusionSet = serviceLocator.Exclude.ExclusionSet;
            this.fileSystem = serviceLocator.IO.FileSystemAdapter;
            // The fiber is used only to schedule the delayed retry after an unanticipated failure
            // while creating a directory on disk.
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
        }

        #endregion IInitializable Implementation

        public void CreateDirectories(
            ISyncDataCacheModifier syncDataCacheModifier,
            IEnumerable<TrackedFolder> trackedFolders,
            bool publishDriveFolderReady = true)
        {
            // The sync point set is copied once, so both id sets below come from the same
            // snapshot.
            SyncPoint[] syncPoints = serviceLocator.Sync.SyncPointSet.ToArray();

            var localSlaveSyncPoints =
                new HashSet<SyncPointId>(syncPoints.Where(sp => sp.State.IsLocal()).Select(sp => sp.Id));
            var driveSyncPoints = new HashSet<SyncPointId>(syncPoints.Where(sp => sp.State.IsDrive()).Select(sp => sp.Id));

            List<TrackedFolder> trackedFolderAdd = new List<TrackedFolder>();
            List<TrackedFolder> trackedFolderDrive = new List<TrackedFolder>();

            foreach (TrackedFolder trackedFolder in trackedFolders)
            {
                // TryRefresh needs a ref argument and a foreach variable cannot be passed by ref,
                // hence the copy. Folders that fail to refresh are dropped, and so are folders
                // whose sync point is neither local nor drive.
                TrackedFolder tracked = trackedFolder;

                if (syncDataCacheModifier.TryRefresh(ref tracked))
                {
                    // A sync point that is both local and drive goes only to the disk list,
                    // because of the else-if.
                    if (localSlaveSyncPoints.Contains(tracked.SyncPointId))
                    {
                        trackedFolderAdd.Add(tracked);
                    }
                    else if (driveSyncPoints.Contains(tracked.SyncPointId))
                    {
                        trackedFolderDrive.Add(tracked);
                    }
                }
            }

            // Local folders are processed before drive folders.
            if (trackedFolderAdd.Count > 0)
            {
                CreateDirectoriesOnDisk(syncDataCacheModifier, trackedFolderAdd);
            }

            if (trackedFolderDrive.Count > 0)
            {
                CreateDirectoriesOnDrive(syncDataCacheModifier, trackedFolderDrive, publishDriveFolderReady);
            }
        }

        private void CreateDirectoriesOnDisk(ISyncDataCacheModifier syncDataCacheModifier, IEnumerable<TrackedFolder> trackedFoldersToCreate)
        {
            // Only active folders are tried: those AddedInCloud, or CantCreate for a
            // ConflictingFile or Unanticipated reason. CantCreate for Excluded, InvalidPath,
            // PathTooLong or EmbeddedSyncpoint is not retried here.
            trackedFoldersToCreate =
                trackedFoldersToCreate.Where(
                    cf =>
                        cf.Active == ActiveState.True &&
                        (cf.SyncDirState == SyncDirState.AddedInCloud ||
                         (cf.SyncDirState == SyncDirState.CantCreate &&
                          cf.CantChangeDirReason.IsAny(
                              CantChangeDirReason.ConflictingFile,
                              CantChangeDirReason.Unanticipated)))).ToArray();
            // Sorting by depth puts "A" (depth 1) before "A/B" (depth 2), so a parent is created
            // before its child.
            foreach (TrackedFolder trackedFolder in trackedFoldersToCreate.OrderBy(cf => cf.SyncPath.DepthLevel))
            {
                try
                {
                    CreateFoldersOnDisk_Int(syncDataCacheModifier, trackedFolder);
                }
                catch (Exception ex)
                {
                    // Outside TestMode, one folder's failure is logged and the loop goes on with
                    // the next folder.
                    if (TestMode)
                    {
                        throw;
                    }
                    serviceLocator.Download.ErrorLog.Error(string.Format(g.awv.lye(), trackedFolder.SyncPath), ex);
                }
            }
        }


        /// <summary>
        /// Applies a chain of checks, and each check either returns early or records CantCreate.
        /// Only a folder that passes all of them is created, or found already present, and then
        /// marked Synchronized.
        /// </summary>
        private void CreateFoldersOnDisk_Int(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            var sp = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedFolder.SyncPath);
            // With no sync point for the path, the folder is only warned about, and its record is
            // left unchanged.
            if (sp == null)
            {
                serviceLocator.Download.ErrorLog.WarnFormat(g.awv.lyf(), trackedFolder, trackedFolder.SyncPointId);
                return;
            }
            // The folder's recorded sync point differs from the nearest one for its path, so it
            // lies inside another sync point. It is marked EmbeddedSyncpoint, which the filter
            // above never retries.
            if (trackedFolder.SyncPointId != sp.Id)
            {
                serviceLocator.Download.ErrorLog.WarnFormat(g.awv.lyg(), trackedFolder, sp);
                trackedFolder =
                    syncDataCacheModifier.UpdateRecord(
                        trackedFolder.SetSyncDirState(
                            Cache.SyncDirState.CantCreate,
                            Cache.CantChangeDirReason.EmbeddedSyncpoint,
                            timeOfObservation: serviceLocator.GetUtcNow()));
                return;
            }

            // An unmapped sync point gives only a warning, with no change to the record.
            if (!sp.State.IsMappedOrImplicitlyMapped())
            {
                serviceLocator.Download.ErrorLog.WarnFormat(g.awv.lyh(), trackedFolder, sp);
                return;
            }

            // If the cache reports the record as changed, nothing is done and the record is left
            // as it is.
            if (serviceLocator.Cache.SyncDataCache.IsUnchanged(trackedFolder))
            {
                // refresh the active, dirstate and id properties.
                serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFolder);

                // A null SyncPath skips the exclusion check.
                if (trackedFolder.SyncPath != null && exclusionSet.Excludes(trackedFolder.SyncPath, true))
                {
                    log.InfoFormat(g.awv.lyi(), trackedFolder.SyncPath);
                    trackedFolder = syncDataCacheModifier.UpdateRecord(
                        trackedFolder.SetSyncDirState(
                            Cache.SyncDirState.CantCreate,
                            Cache.CantChangeDirReason.Excluded,
                            timeOfObservation: serviceLocator.GetUtcNow()));
                    return;
                }

                try
                {
                    IDirectoryAdapter dir = fileSystem.GetDirectory(trackedFolder.SyncPath);
                    // The name check uses the path's OriginalName and runs before any directory is
                    // created.
                    if (!serviceLocator.Platform.DirectoryNameValid(trackedFolder.SyncPath.OriginalName))
                    {
                        log.InfoFormat(g.awv.lyj(), trackedFolder.SyncPath);
                        trackedFolder = syncDataCacheModifier.UpdateRecord(
                            trackedFolder.SetSyncDirState(
                                Cache.SyncDirState.CantCreate,
                                Cache.CantChangeDirReason.InvalidPath,
                                timeOfObservation: serviceLocator.GetUtcNow()));
                        return;
                    }

                    // An existing directory is not recreated and goes straight to the success step
                    // below.
                    if (!dir.Exists)
                    {
                        try
                        {
                            // A file at the same path blocks the directory. The ConflictingFile
                            // reason lets the filter above retry it on a later call.
                            if (fileSystem.GetFile(trackedFolder.SyncPath).Exists)
                            {
                                trackedFolder = syncDataCacheModifier.UpdateRecord(
                                    trackedFolder.SetSyncDirState(
                                        Cache.SyncDirState.CantCreate,
                                        Cache.CantChangeDirReason.ConflictingFile,
                                        timeOfObservation: serviceLocator.GetUtcNow()));
                                serviceLocator.Download.ErrorLog.WarnFormat(g.awv.lyk(), trackedFolder, Cache.CantChangeDirReason.ConflictingFile);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // If the file check itself throws, the error is logged at info level
                            // and creation is still attempted.
                            log.InfoFormat(g.awv.lyl(), ex.GetType(), trackedFolder.SyncPath);
                        }

                        // Any exception from Create goes to the catch blocks below.
                        dir.Create();
                    }
                }
                catch (System.IO.PathTooLongException ex)
                {
                    // Caught before the general handler because it is more specific. PathTooLong
                    // is not retried by the filter above.
                    serviceLocator.Download.ErrorLog.Warn(string.Format(g.awv.lym(), trackedFolder.SyncPath), ex);
                    trackedFolder = syncDataCacheModifier.UpdateRecord(
                        trackedFolder.SetSyncDirState(
                            Cache.SyncDirState.CantCreate,
                            Cache.CantChangeDirReason.PathTooLong,
                            timeOfObservation: serviceLocator.GetUtcNow()));
                    return;
                }
                catch (Exception ex)
                {
                    // This catches exceptions besides 'File not found' (which would occur when the directory does not already exist) such as:
                    // - wraps IO.IOException for situation where parent directory under creation itself
                    //      fails (which might occur when parent was a file and we failed to delete it).
                    // - wraps Security.UnauthorizedAccess Exception for situation where directory can't be created
                    //      because of the current user account's permissions
                    // - System.Exception for cases I haven't tracked down.
                    //
                    // In all these cases, we should mark that we attempted to create it, but could not.
                    // and then generate a notification to the UI.
                    serviceLocator.Download.ErrorLog.Warn(string.Format(g.awv.lym(), trackedFolder.SyncPath), ex);
                    // The Unanticipated reason keeps the folder eligible for the disk filter on
                    // the next pass.
                    trackedFolder = syncDataCacheModifier.UpdateRecord(
                        trackedFolder.SetSyncDirState(Cache.SyncDirState.CantCreate, Cache.CantChangeDirReason.Unanticipated, timeOfObservation: serviceLocator.GetUtcNow()));

                    // After the delay, the lambda refreshes the captured folder from the cache. If
                    // the refresh works, it publishes the folder as available for download so it
                    // comes back through this code.
                    fiber.Schedule(() =>
                        {
                            if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFolder))
                            {
                                serviceLocator.Download.DownloadsAvailable.Publish(new DownloadsAvailableMessage(new[] { trackedFolder }));
                            }
                        }, DownloadController.MAX_DELAY_ON_DOWNLOAD_ERROR);
                    return;
                }

                // Success moves only AddedInCloud or CantCreate to Synchronized. Other states are left as
                // they are.
                if (trackedFolder.SyncDirState.IsAny(SyncDirState.AddedInCloud, SyncDirState.CantCreate))
                {
                    // No time of observation is passed when marking the folder Synchronized,
                    // unlike the CantCreate updates.
                    trackedFolder = syncDataCacheModifier.UpdateRecord(
                        trackedFolder.SetSyncDirState(Cache.SyncDirState.Synchronized));
                }
            }
        }

        /// <summary>
        /// No Active check is made here. The download strategy alone decides whether each drive
        /// folder may be changed.
        /// </summary>
        private void CreateDirectoriesOnDrive(
            ISyncDataCacheModifier syncDataCacheModifier,
            IEnumerable<TrackedFolder> trackedFoldersOnDrive,
            bool publishDriveFolderReady)
        {
            // Any CantCreate reason is accepted here, unlike the disk filter.
            var directoryFolderDrives = trackedFoldersOnDrive.Where(f =>
                f.SyncDirState.IsAny(SyncDirState.AddedInCloud, SyncDirState.CantCreate));

            foreach (TrackedFolder trackedFolder in directoryFolderDrives.OrderBy(cf => cf.SyncPath.DepthLevel))
            {
                TrackedFolder folder = trackedFolder;
                CantChangeDirReason? adviseReason;
                // When refused, the folder is marked CantCreate with the strategy's advised
                // reason, which may be null.
                if (!serviceLocator.Download.DownloadStrategy.CanModifyDirectoryOnDrive(folder, out adviseReason))
                {
                    folder = folder.SetSyncDirState(
                     Cache.SyncDirState.CantCreate
                     , adviseReason
                     , timeOfObservation: serviceLocator.GetUtcNow());
                    serviceLocator.Download.ErrorLog.Warn(string.Format(g.awv.lyk(), folder, adviseReason));
                }
                else
                {
                    folder = folder.SetSyncDirState(Cache.SyncDirState.Synchronized);
                    if (publishDriveFolderReady)
                    {
                        // The DriveFolderReady message goes to the modifier instead of being
                        // published here, and it is skipped when the caller passes false.
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.Download.DriveFolderReady, folder);
                    }
                }
                // Every folder in the loop is written back, whether refused or synchronized.
                syncDataCacheModifier.UpdateRecord(folder);
            }
        }
    }
}
