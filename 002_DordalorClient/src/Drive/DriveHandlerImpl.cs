/*
 * Mounts a virtual drive backed by a file-system driver and keeps that drive in step with the sync
 * cache. The constructor first reads the expected driver build id. Mount then picks a drive
 * letter, builds the file system, struct adapter and driver handler in ConnectToDriver, and
 * rejects a driver whose build id differs. It then sets the drive icon, mounts, and runs the
 * driver loop on its own thread. UnMount_Int and Dispose tear this down, and the InformWatchers
 * overrides turn cache changes into watcher events and shell notifications. The fileSystem,
 * driverStructAdapter and fileSystemDriverHandler fields stay unset until Mount has called
 * ConnectToDriver.
 */
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Sync;
using Dordalor.Client.Windows.Drive;
using UILabels = Dordalor.Client.Properties.Resources;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Retlang.Channels;
using Retlang.Core;

namespace Dordalor.Client.Drive
{
    public class DriveHandlerImpl : DriveHandler<object>
    {
        /// <summary>
        /// Only D to Z may be chosen, so A, B and C are never picked; the letter search in
        /// DeterminePathToMountAt wraps from the last of these characters to the first.
        /// </summary>
        public const string ALLOWED_DRIVE_LETTERS = "DEFGHIJKLMNOPQRSTUVWXYZ";
        public const char DEFAULT_DRIVE_LETTER = 'S';
        public const bool DEFAULT_SHOW_LINKS_TO_SUBFOLDER_SHARES = true;
        private const string DRIVER_BUILD_ID_RESOURCE = "Dordalor.Client.Resources.DriverBuildId.txt";

        /// <summary>
        /// Debounce delay for the shell overlay refresh scheduled in OnFileChunkDownloaded.
        /// </summary>
        private static readonly TimeSpan DELAY_REFRESH_EXPLORER_TIME = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Process names that should be ignored when trying to force close some process on drive before unmounting.
        ///  - "explorer.exe" because we should not close it.
        ///  - "msiexec.exe" because closing it will create an MSI installation broken error.
        /// </summary>
        private static readonly ImmutableHashSet<string> PROCESSES_TO_IGNORE_AT_QUIT =
            new HashSet<string> { "explorer.exe", "msiexec.exe" }.ToImmutableHashSet();

        /// <summary>
        /// Set once by Dispose; after that UnMount_Int returns Success at once.
        /// </summary>
        private bool disposed;
        protected ConstructFileSystemDelegate constructFileSystemDelegate;
        private ITimerControl refreshExplorerTimerControl;
        /// <summary>
        /// Called with the chosen drive letter in Mount to build the icon manager for that letter.
        /// </summary>
        private Func<char, IDriveIconManager> driveIconManagerFactory;

        /// <summary>
        /// Created in ConnectToDriver; used for open-file queries, force closing and closing open
        /// files at unmount.
        /// </summary>
        protected IFileSystemDriverStructAdapter driverStructAdapter;
        protected IFileSystemDriverHandler fileSystemDriverHandler;
        /// <summary>
        /// Disposed through the Unmounted handler that ConnectToDriver adds; the watcher
        /// notifications do nothing while it is null.
        /// </summary>
        protected IFileSystemWithWatcherEvent fileSystem;
        protected Thread driveHandlerThread;
        protected IDriveIconManager driveIconManager;

        public DriveHandlerImpl(Func<char, IDriveIconManager> driveIconManagerFactory,
            ConstructFileSystemDelegate constructFileSystemDelegate)
        {
            this.driveIconManagerFactory = driveIconManagerFactory;
            this.constructFileSystemDelegate = constructFileSystemDelegate;

            // read the expected driver build id from resources in the assembly. It's part of the FileSystemDriver project.
            using (Stream stream =
                Assembly.GetExecutingAssembly().GetManifestResourceStream(DRIVER_BUILD_ID_RESOURCE))
            {
                // Without the embedded build id no driver could be checked, so construction fails
                // with WrongDriverVersion instead of mounting later against an unknown driver.
                if (stream == null)
                {
                    string message = UILabels.DriverBuildId_Not_Found_For_Client;
                    log.Error(message);
                    throw new DriveMountFailureException(message, SyncPath, DriveMountFailureException.ResultEnum.WrongDriverVersion, false);
                }
                using (StreamReader reader = new StreamReader(stream))
                {
                    // Trimmed so a trailing newline in the resource text does not make the
                    // comparison in Mount fail.
                    ExpectedDriverBuildId = reader.ReadToEnd().Trim();
                }
            }
        }

        public string ExpectedDriverBuildId { get; }

        protected override void Mount(string cachePath, string volumeName)
        {
            // Sets SyncPath, or throws PathConflict before any driver connection is made.
            DeterminePathToMountAt();
            DriverOptions driverOptions = new DriverOptions { DriveLetter = GetDriveLetter(SyncPath) };

            try
            {
                // Any failure while building the file system or driver handler is rethrown as
                // InstallationProblem, with the message of the original exception.
                ConnectToDriver(driverOptions, volumeName);
            }
            catch (Exception e)
            {
                log.Error(UILabels.DriveHandlerImpl_Mount_DeviceIOControl_failed, e);
                throw new DriveMountFailureException(e.Message, SyncPath, DriveMountFailureException.ResultEnum.InstallationProblem, false);
            }

            string buildId = this.fileSystemDriverHandler.BuildId;
            var version = this.fileSystemDriverHandler.Version;
            // Ordinal string comparison of the build id the driver reports against the embedded
            // one; any difference, even with a matching version, stops the mount.
            if (this.ExpectedDriverBuildId != buildId)
            {
                var message = string.Format(UILabels.DriveHandlerImpl_WrongDriverVersion,
                                            version, buildId, this.ExpectedDriverBuildId);
                log.Error(message);
                throw new DriveMountFailureException(message, SyncPath, DriveMountFailureException.ResultEnum.WrongDriverVersion, false);
            }

            // The icon is set before the driver mounts the volume.
            this.driveIconManager = this.driveIconManagerFactory(driverOptions.DriveLetter);
            driveIconManager.SetIcon();

            try
            {
                this.fileSystemDriverHandler.Mount();
            }
            catch (Exception e)
            {
                log.Error(UILabels.DriveHandlerImpl_Mount_Mounting_failed, e);
                throw new DriveMountFailureException(e.Message, SyncPath, DriveMountFailureException.ResultEnum.InstallationProblem, false);
            }


            // The chosen path is saved so the next mount tries the same letter first; the setting
            // is written only when it differs.
            if (this.serviceLocator.Settings.RegistrySettings.ActualUsedDrivePath != SyncPath)
                this.serviceLocator.Settings.RegistrySettings.ActualUsedDrivePath = SyncPath;

            // The driver loop runs on its own named thread so Mount can return; State becomes
            // Mounted and Mounted is published only after the thread has started.
            driveHandlerThread = new Thread(this.RunDrive) { Name = UILabels.DriveHandlerImpl_Mount_Drive_handler_thread };
            driveHandlerThread.Start();

            State = DriveState.Mounted;
            serviceLocator.Drive.Mounted.Publish(null);
        }

        /// <summary>
        /// Chooses the mount path and stores it in SyncPath. A saved path with an allowed letter
        /// must be free, or PathConflict is thrown. Otherwise it searches the free letters,
        /// starting at the default.
        /// </summary>
        private void DeterminePathToMountAt()
        {
            HashSet<char> usedDriveLetters = GetUsedDriveLetters();
            SyncPath = serviceLocator.Settings.RegistrySettings.ActualUsedDrivePath;

            // on first mount use default drive letter
            if (SyncPath == null || ALLOWED_DRIVE_LETTERS.IndexOf(GetDriveLetter(SyncPath)) < 0)
            {
                SyncPath defaultSyncPath = serviceLocator.Settings.RegistrySettings.DefaultDrivePath;
                // With no default path in settings, or a default outside D to Z, the search starts
                // at S.
                char defaultDriveLetter = defaultSyncPath != null ? GetDriveLetter(defaultSyncPath) : DEFAULT_DRIVE_LETTER;
                if (ALLOWED_DRIVE_LETTERS.IndexOf(defaultDriveLetter) < 0)
                {
                    defaultDriveLetter = DEFAULT_DRIVE_LETTER;
                }

                char? driveLetter = null;
                char l = defaultDriveLetter;
                // Walks the letters upward from the start letter and wraps once. Example: S and T
                // are in use, so U is taken. If Z is in use, l becomes the character after Z,
                // which wraps it to D. The loop stops when it comes back to the start letter.
                do
                {
                    if (!usedDriveLetters.Contains(l))
                    {
                        driveLetter = l;
                        break;
                    }

                    l++;
                    if (l > ALLOWED_DRIVE_LETTERS.Last())
                        l = ALLOWED_DRIVE_LETTERS.First();
                } while (l != defaultDriveLetter);

                if (driveLetter.HasValue)
                {
                    // Formats the letter and the directory separator into the path, for example U
                    // with a backslash.
                    SyncPath = new SyncPath(string.Format(UILabels.DriveHandlerImpl_GetMounted_0_1, driveLetter, Path.DirectorySeparatorChar));
                }
                else
                {
                    log.Error(UILabels.DriveHandlerImpl_GetMounted_All_possible_drive_letters_are_already_reserved);
                    // SyncPath is still set to the default letter so that the exception and
                    // callers can report which path conflicted.
                    SyncPath = new SyncPath(string.Format(UILabels.DriveHandlerImpl_GetMounted_0_1, defaultDriveLetter, Path.DirectorySeparatorChar));
                    throw new DriveMountFailureException(
                        string.Format(UILabels.DriveHandlerImpl_Mount_CannotMountOnThisDriveLetter, SyncPath),
                        SyncPath, DriveMountFailureException.ResultEnum.PathConflict, false);
                }
            }
            else
            {
                char driveLetter = GetDriveLetter(SyncPath);
                if (usedDriveLetters.Contains(driveLetter))
                {
                    throw new DriveMountFailureException(
                        string.Format(UILabels.DriveHandlerImpl_Mount_CannotMountOnThisDriveLetter, SyncPath),
                        SyncPath, DriveMountFailureException.ResultEnum.PathConflict, false);
                }
            }
        }

        private static char GetDriveLetter(SyncPath syncPath)
        {
            // Takes the upper-cased first character of the root's original name, so a root of s:
            // gives S.
            return char.ToUpperInvariant(syncPath.Root.OriginalName[0]);
        }

        protected virtual HashSet<char> GetUsedDriveLetters()
        {
            // Drive letters already present on the system, upper-cased to match the allowed set.
            IEnumerable<char> usedSystemDrives = DriveInfo.GetDrives().Select(d => char.ToUpperInvariant(d.Name[0]));
            IEnumerable<char> usedNetworkDrives = null;
            try
            {
                // Mapped network drives, connected or remembered, also count as used; if they
                // cannot be read, the error is logged and only the system drives are used.
                usedNetworkDrives = WNetResourceProvider.GetDriveLettersInUse().Select(d => char.ToUpperInvariant(d[0]));
            }
            catch (Exception exc)
            {
                log.Error(UILabels.DriveHandlerImpl_GetDriveLetterInUse_could_not_read_mapped_network_drives_that_are_connected_or_remembered, exc);
            }

            return new HashSet<char>(usedSystemDrives.Union(usedNetworkDrives ?? Enumerable.Empty<char>()).Distinct());
        }

        protected virtual void ConnectToDriver(DriverOptions driverOptions, string volumeLabel)
        {
            var process = Process.GetCurrentProcess();
            // Opens the current process token for query only, to read its TokenStatistics.
            var result = NativeMethods.OpenProcessToken(process.Handle, (uint)TokenAccessLevels.Query, out var handle);
            if (result)
            {
                // This must be done to avoid separataion of the connection between user and admin
                var info = NativeMethods.TOKEN_INFORMATION_CLASS.TokenStatistics;
                var length = Marshal.SizeOf(typeof(NativeMethods.TOKEN_STATISTICS));
                // Unmanaged buffer sized for TOKEN_STATISTICS; it is freed in the finally block
                // whether or not the query succeeds.
                var ptrInfo = Marshal.AllocHGlobal(length);

                try
                {
                    result = NativeMethods.GetTokenInformation(handle, info, ptrInfo, (uint)length, out var retLength);
                    if (result)
                    {
                        var ptrStructure = Marshal.PtrToStructure(ptrInfo, typeof(NativeMethods.TOKEN_STATISTICS));
                        var id = (NativeMethods.TOKEN_STATISTICS)ptrStructure;
                        var authenticationId = id.AuthenticationId.LowPart;
                        // Appends the low part of the logon authentication id in lowercase hex,
                        // for example 999 becomes 3e7. If the token cannot be opened or queried,
                        // RemoteName is left as it was.
                        driverOptions.RemoteName = driverOptions.RemoteName + Convert.ToString(authenticationId, 16);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(ptrInfo);
                }
            }

            // Driver tuning options are applied only when the settings object is the concrete
            // RegistrySettings type.
            var registrySettings = serviceLocator.Settings.RegistrySettings as RegistrySettings;
            if (registrySettings != null)
            {
                driverOptions.ApiTraceLoggingEnabled = registrySettings.FilesystemDiagnosticsLogging;
                if (registrySettings.DriverBufferManager != null)
                {
                    // Parsed with Enum.TryParse, which matches enum names case-sensitively here;
                    // an unknown value is logged as a warning and the buffer manager option stays
                    // as it was.
                    if (Enum.TryParse(registrySettings.DriverBufferManager, out BufferManagerType bufferManagerType))
                    {
                        log.InfoFormat(UILabels.DriveHandlerImpl_ConnectToDriver_Setting_the_driver_to_use_the_0_buffer_manager, bufferManagerType);
                        driverOptions.BufferManagerType = bufferManagerType;
                    }
                    else
                    {
                        log.Warn(UILabels.DriveHandlerImpl_ConnectToDriver_Must_be_Agnostic_Direct_or_Independent + registrySettings.DriverBufferManager);
                    }
                }

                // A buffer size is applied only when one is set.
                if (registrySettings.DriverBufferSize is int bufferSize)
                {
                    log.InfoFormat(UILabels.DriveHandlerImpl_ConnectToDriver_Setting_the_driver_buffer_size_to_0, registrySettings.DriverBufferSize);
                    driverOptions.BufferSize = bufferSize;
                }
            }

            fileSystem = constructFileSystemDelegate(driverOptions, volumeLabel);
            // The file system is disposed when the drive raises Unmounted, not in Dispose.
            Unmounted += (_, __) => fileSystem.Dispose();
            // The file system and driver handler share one adapter instance, and it is also stored
            // in driverStructAdapter for later queries.
            var structAdapter = new FileSystemDriverStructAdapter(fileSystem, driverOptions);
            driverStructAdapter = structAdapter;
            fileSystemDriverHandler = new FileSystemDriverHandler(driverOptions, structAdapter);
        }

        private void RunDrive()
        {
            try
            {
                // Runs the driver on the drive handler thread.
                fileSystemDriverHandler.RunDrive();
            }
            catch (Exception ex)
            {
                // An exception from the driver loop is logged as fatal and published as a
                // DriveUnexpectedError alert carrying the drive's original path; the thread then
                // ends.
                log.Fatal(UILabels.DriveHandlerImpl_Mount_Drive_handler_failed, ex);
                string[] errorInfo = { SyncPath.CalculateOriginalPath() };
                AlertMessage alert = new AlertMessage(AlertType.DriveUnexpectedError, SyncPath, errorInfo);
                serviceLocator.Events.AlertMessage.Publish(alert);
            }
        }

        protected override UnmountResult UnMount_Int(bool forceUnmount)
        {
            if (disposed)
                return UnmountResult.Success;

            // Open files come from GetOpenFiles, so files held by ignored processes or not found
            // in the sync cache do not block the unmount.
            var openFiles = GetOpenFiles();

            if (openFiles.Any())
            {
                var message = new StringBuilder(UILabels.DriveHandlerImpl_UnMount_Int_ForceUnmount_On_Window_closure_openFiles);

                foreach (var fp in openFiles)
                {
                    message.Append(string.Format(UILabels.DriveHandlerImpl_UnMount_Int_ForceUnmount_On_Window_closure_openFiles_flat, fp.DrivePath, fp.ProcessName, fp.ProcessId));
                }

                log.Info(message.ToString());

                // With force set, State becomes Unmounting and the call blocks until every open
                // file is closed, rethrowing any failure. Without force, nothing is unmounted and
                // the caller gets the file names with the friendly process name, or the process
                // name when there is none.
                switch (forceUnmount)
                {
                    case true:
                        State = DriveState.Unmounting;

                        driverStructAdapter.CloseOpenFiles().WaitAndThrow();
                        break;
                    default:
                        return new UnmountResult(
                            UnmountStatus.FilesOpened,
                            openFiles
                                .Select(fp => new FileAndProcess(Path.GetFileName(fp.DrivePath), fp.ProcessFriendlyName ?? fp.ProcessName))
                                .ToList());
                }
            }

            // Pending driver I/O is cancelled, the icon removed and Unmounted raised, which
            // disposes the file system.
            fileSystemDriverHandler.CancelIO();
            driveIconManager.UnsetIcon();
            OnUnmounted();

            return UnmountResult.Success;
        }

        /// <summary>
        /// Disposes the driver handler and adapter at most once; either may be null if Mount never
        /// reached ConnectToDriver.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                fileSystemDriverHandler?.Dispose();
                driverStructAdapter?.Dispose();

                disposed = true;
            }
        }

        protected override ulong MaxVolumeSize => ulong.MaxValue;

        protected override bool IsFileOpen(TrackedFile trackedFile)
        {
            // Asks the driver adapter, by file-system id, whether the file has an open handle.
            return driverStructAdapter.IsFileOpen(trackedFile.FileSystemFileId);
        }

        public override IEnumerable<Process> GetProcessesWithOpenFilesAndDirectories(TrackedItem trackedItem)
        {
            return driverStructAdapter.GetProcessesWithOpenFileHandlesToFile(trackedItem.FileSystemFileId);
        }

        public override bool IsFileOpenWithUncommittedChanges(TrackedFile trackedFile)
        {
            // Returns true only when the item is open, is a file, and its stream has changes;
            // folders, closed files and unknown ids give false.
            if (driverStructAdapter.TryGetOpenItem(trackedFile.FileSystemFileId, out IOpenItem openItem))
            {
                if (openItem is IOpenFile openFile)
                {
                    return openFile.Stream.HasChanges;
                }
            }
            return default(bool);
        }

        public override SyncPoint GetSyncPointByShortcutPath(SyncPath syncPath)
        {
            // A path that is not a sync point link gives null.
            if (serviceLocator.Drive.SyncPointLinkManager.TryGetSyncPointLink(syncPath, out var link))
                return link.SyncPoint;

            return null;
        }

        public override void DeleteFile(ref TrackedFile trackedFileArg)
        {
            // The cache deletion runs first, then watchers are told about the removal.
            base.DeleteFile(ref trackedFileArg);
            InformWatchersFileDeleted(trackedFileArg);
        }

        public override void DeleteFolder(ref TrackedFolder trackedFolderArg)
        {
            base.DeleteFolder(ref trackedFolderArg);
            InformWatchersFolderDeleted(trackedFolderArg);
        }

        public override IEnumerable<PathAndProcess> GetOpenFiles()
        {
            // Drops processes named explorer.exe or msiexec.exe, matched by exact, case-sensitive
            // name, and keeps only paths that the sync data cache knows as files. The result is
            // materialized so callers can enumerate it more than once.
            return driverStructAdapter.GetOpenFiles()
                .Where(p => !PROCESSES_TO_IGNORE_AT_QUIT.Contains(p.ProcessName))
                .Where(p => serviceLocator.Cache.SyncDataCache.TryGetFile(new SyncPath(p.DrivePath), out TrackedFile trackedFile))
                .ToArray();
        }

        protected override void InformWatchersFileCreated(TrackedFile trackedFile)
        {
            InformWatchersItemCreated(trackedFile.SyncPath);
        }

        protected override void InformWatchersFolderCreated(TrackedFolder trackedFolder)
        {
            InformWatchersItemCreated(trackedFolder.SyncPath);
        }

        private void InformWatchersItemCreated(SyncPath syncPath)
        {
            // Raised as ADDED with the name, directory name and creation filters set, so watchers
            // of either files or folders see it.
            fileSystem?.OnFileSystemWatcherEventOccurred(syncPath.CalculateOriginalPath(), FILE_ACTION.ADDED,
                FILE_NOTIFY_CHANGE.FILE_NAME | FILE_NOTIFY_CHANGE.DIR_NAME | FILE_NOTIFY_CHANGE.CREATION);
        }

        protected override void InformWatchersFileDeleted(TrackedFile trackedFile)
        {
            InformWatchersItemDeleted(trackedFile.SyncPath);
        }

        protected override void InformWatchersFolderDeleted(TrackedFolder trackedFolder)
        {
            InformWatchersItemDeleted(trackedFolder.SyncPath);
            // Folders also get a shell DELETE notification, which deleted files do not.
            SHChangeNotify(Integration.Integration.ChangeNotifyEventID.DELETE, trackedFolder.SyncPath.CalculateOriginalPath());
        }

        private void InformWatchersItemDeleted(SyncPath syncPath)
        {
            fileSystem?.OnFileSystemWatcherEventOccurred(syncPath.CalculateOriginalPath(), FILE_ACTION.REMOVED,
                FILE_NOTIFY_CHANGE.FILE_NAME | FILE_NOTIFY_CHANGE.DIR_NAME | FILE_NOTIFY_CHANGE.LAST_WRITE | FILE_NOTIFY_CHANGE.LAST_ACCESS);
        }

        protected override void InformWatchersFileMoved(SyncPath originalSyncPath, TrackedFile trackedFile)
        {
            // The shell is notified of the rename before watchers get the old and new name events.
            SHChangeNotify(Integration.Integration.ChangeNotifyEventID.RENAMEITEM, originalSyncPath.CalculateOriginalPath(), trackedFile.SyncPath.CalculateOriginalPath());
            InformWatchersItemMoved(originalSyncPath, trackedFile);
        }

        protected override void InformWatchersFolderMoved(SyncPath originalSyncPath, TrackedFolder trackedFolder)
        {
            SHChangeNotify(Integration.Integration.ChangeNotifyEventID.RENAMEFOLDER, originalSyncPath.CalculateOriginalPath(), trackedFolder.SyncPath.CalculateOriginalPath());
            InformWatchersItemMoved(originalSyncPath, trackedFolder);
        }

        /// <summary>
        /// Virtual so tests can replace the shell call.
        /// </summary>
        protected virtual void SHChangeNotify(Integration.Integration.ChangeNotifyEventID eventId, string path1, string path2 = null)
        {
            Integration.Integration.SHChangeNotify(eventId, path1, path2);
        }

        private void InformWatchersItemMoved(SyncPath originalSyncPath, TrackedItem trackedItem)
        {
            // The old name event is raised before the new name event, the pairing order that
            // rename watchers expect.
            if (fileSystem != null)
            {
                fileSystem.OnFileSystemWatcherEventOccurred(originalSyncPath.CalculateOriginalPath(), FILE_ACTION.RENAMED_OLD_NAME,
                    FILE_NOTIFY_CHANGE.FILE_NAME | FILE_NOTIFY_CHANGE.DIR_NAME | FILE_NOTIFY_CHANGE.LAST_ACCESS);
                fileSystem.OnFileSystemWatcherEventOccurred(trackedItem.SyncPath.CalculateOriginalPath(), FILE_ACTION.RENAMED_NEW_NAME,
                    FILE_NOTIFY_CHANGE.FILE_NAME | FILE_NOTIFY_CHANGE.DIR_NAME | FILE_NOTIFY_CHANGE.LAST_ACCESS);
            }
        }

        protected override void InformWatchersFileUpdated(TrackedFile trackedFile)
        {
            // Changes to content are reported as MODIFIED with size, last write and last access
            // filters.
            fileSystem?.OnFileSystemWatcherEventOccurred(trackedFile.SyncPath.CalculateOriginalPath(), FILE_ACTION.MODIFIED,
                FILE_NOTIFY_CHANGE.SIZE | FILE_NOTIFY_CHANGE.LAST_WRITE | FILE_NOTIFY_CHANGE.LAST_ACCESS);
        }

        /// <summary>
        /// Links are announced both to file system watchers and to the shell.
        /// </summary>
        protected override void InformWatchersLinkCreated(SyncPointLink link)
        {
            InformWatchersItemCreated(link.SyncPath);
            SHChangeNotify(Integration.Integration.ChangeNotifyEventID.CREATE, link.SyncPath.CalculateOriginalPath());
        }

        protected override void InformWatchersLinkDeleted(SyncPointLink link)
        {
            InformWatchersItemDeleted(link.SyncPath);
            SHChangeNotify(Integration.Integration.ChangeNotifyEventID.DELETE, link.SyncPath.CalculateOriginalPath());
        }

        protected override void AssertDirectoryNotEmpty(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            // Empty implementation. We don't need to throw in this case.
        }

        protected override void DeleteSyncPoint_OrFail(SyncPoint syncPoint)
        {
            // Deleting a sync point from the drive unmaps it instead of deleting it.
            serviceLocator.Sync.SyncPointStrategy.UnmapSyncPoint(syncPoint);
        }

        protected override void HandleSyncPointBeforeUnMapOrDelete(SyncPoint syncPoint)
        {
            // Only sync points mapped in the drive have driver handles to close. Every tracked
            // file and folder in the point is force-closed one at a time, and a failure stops the
            // loop before the base handling runs.
            if (syncPoint.State == SyncPointState.MappedInDrive)
            {
                IEnumerable<TrackedFile> trackedFileIds = serviceLocator.Cache.SyncDataCache.AllTrackedFilesInSyncPoint(syncPoint.Id);
                IEnumerable<TrackedFolder> trackedFolderIds = serviceLocator.Cache.SyncDataCache.AllTrackedFoldersInSyncPoint(syncPoint.Id);
                foreach (TrackedItem trackedItem in trackedFileIds.Cast<TrackedItem>().Concat(trackedFolderIds))
                {
                    driverStructAdapter.ForceClose(trackedItem.FileSystemFileId).WaitAndThrow();
                }
            }

            base.HandleSyncPointBeforeUnMapOrDelete(syncPoint);
        }

        /// <summary>
        /// Debounces shell overlay refreshes. Each call cancels the pending refresh and schedules a
        /// new one five seconds later on the fiber. A burst of calls less than five seconds apart
        /// therefore gives one refresh, for the folders of the files passed in the last call.
        /// </summary>
        protected override void OnFileChunkDownloaded(IEnumerable<TrackedFile> trackedFiles)
        {
            // cancel current refresh explorer request
            if (refreshExplorerTimerControl != null)
            {
                refreshExplorerTimerControl.Cancel();
                refreshExplorerTimerControl = null;
                log.Debug(UILabels.CancelTimerTaskToCallSHChangeNotify);
            }

            // call refresh explorer
            log.Debug(string.Format(UILabels.ScheduleingOverlayRefreshAt_0, serviceLocator.GetUtcNow().AddSeconds(DELAY_REFRESH_EXPLORER_TIME.TotalSeconds)));
            refreshExplorerTimerControl = fiber.Schedule(() =>
            {
                log.Debug(UILabels.StartOverlayrRefresh);
                // Files without a sync path are skipped, and the parent folders are made distinct,
                // so two files in one folder refresh that folder once.
                var parentFolders =
                    trackedFiles.Where(tf => tf.SyncPath != null).Select(tf => tf.SyncPath?.ParentSyncPath.CalculateOriginalPath()).Distinct().ToList();

                foreach (var path in parentFolders)
                {
                    log.Debug(UILabels.Updating_Shell_Folder_Overlay + path);
                    Integration.Integration.UpdateShellFolderOverlay(path);
                }
            }, DELAY_REFRESH_EXPLORER_TIME);
        }
    }
}
