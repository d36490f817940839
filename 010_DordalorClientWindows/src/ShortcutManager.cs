/*
 * Creates Explorer entry points to the sync folder and records them for removal at uninstall.
 * ManageLinksShortcut writes a desktop.ini that gives the folder the executable's icon. On Windows
 * 10 or later it registers a storage provider and pins the active folder to Quick Access. On Vista
 * through 8 it keeps a .lnk in the user's Links folder. On older systems it adds nothing. Each
 * created file's path goes into a shared cleanup list, one path per line. Invalid-machine and
 * remote-wipe events delete those files. CleanupShortcutLinks reverses the pinning or the link.
 * Initialize must run first, since every other method reads the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using Dordalor.Client.AppConstants;
using Dordalor.Client.Cache;
using Dordalor.Client.Interop;
using Dordalor.Client.Resources;
using Dordalor.Client.Startup;
using Dordalor.Client.Windows.Shell;
using log4net;

namespace Dordalor.Client.Windows
{
    public class ShortcutManager : IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ShortcutManager));

        private const string DORDALOR_SHORTCUT_NAME = "Dordalor.lnk";

        /// <summary>
        /// Earlier link name, deleted on each ManageLinksShortcut run on Vista through 8 so only
        /// the current name remains.
        /// </summary>
        private const string DORDALOR_DRIVE_SHORTCUT_NAME_OLD = "SyncDrive.lnk";

        private RegistrySettings registrySettings;

        private ServiceLocator serviceLocator;

        private IWindowsStorageProvider dordalorStorageProvider;

        /// <summary>
        /// Both casts throw InvalidCastException if the locator's settings or shell integration are
        /// of another type.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator; 
            registrySettings = (RegistrySettings)serviceLocator.Settings;
            
            dordalorStorageProvider = ((ShellIntegration)this.serviceLocator.OS.ShellIntegration).DordalorStorageProvider;
        }

        /// <summary>
        /// Combined with the executing assembly's directory to form the icon path used in
        /// desktop.ini and in the default-folder link.
        /// </summary>
        private string GetDordalorExeFileName()
        {
            return "Dordalor.exe"; 
        }

        /// <summary>
        /// The whole sequence sits inside one try. A failure is logged, never thrown, but every
        /// step after the failing one is skipped for that run.
        /// </summary>
        public void ManageLinksShortcut()
        {
            try
            {
                // The default sync folder as a plain path. It serves as the desktop.ini folder,
                // the pin or unpin target, and the default link target.
                var syncPointLocation = registrySettings.DefaultSyncPointLocation.CalculateOriginalPath();
                var FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), GetDordalorExeFileName());
               
                log.Info(string.Format("Icon is located at {0} ", FileName));

                // Create the ini file to be used for display of the folder(s) and change attributes
                var desktopShortcutName = "desktop.ini";
                var desktopShortcutInIFile = Path.Combine(syncPointLocation, desktopShortcutName);
                // Returns false when the folder does not exist or the write failed. In that case
                // no attributes, cleanup entry or delete handlers are set up.
                var attemptDesktopIni = CreateDesktopIniFile(desktopShortcutInIFile, FileName);
                
                // Explorer applies a folder's desktop.ini only when the folder carries the
                // read-only or system attribute, so the folder is marked read-only and the ini is
                // hidden from listings.
                if (attemptDesktopIni)
                {
                    // Set ini - file to be hidden
                    SetFileFolderAttributes(desktopShortcutInIFile, FileAttributes.Hidden);
                    
                    // Set folder to be read-only
                    SetFileFolderAttributes(syncPointLocation, FileAttributes.ReadOnly);

                    // Added only if the cleanup list does not already hold this path, so repeated
                    // runs leave a single entry.
                    CreateUninstallCleanupEntry(desktopShortcutInIFile);

                    // On an invalid-machine message or a remote wipe, the ini is deleted and its
                    // cleanup entry is dropped, so the list stops naming a file that no longer
                    // exists.
                    serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(_ =>
                    {
                        SafeDeleteFile(desktopShortcutInIFile);
                        DeleteUninstallCleanupEntry(desktopShortcutInIFile);
                    });

                    serviceLocator.Delete.RemoteWipeEndpoint.SubscribeOnProducerThreads(_ =>
                    {
                        SafeDeleteFile(desktopShortcutInIFile);
                        DeleteUninstallCleanupEntry(desktopShortcutInIFile);
                    });
                }

                //Check if Windows 10 and create a shortcut for the pin.
                if (PlatformDetector.IsWindows10OrHigher)
                {
                    log.Info("OS : Win10 or Greater");
                    

                    // With the drive enabled, the provider is registered at the drive path and
                    // unregistered when the drive unmounts. The default folder is unpinned and the
                    // drive path, with a trailing separator, is pinned instead.
                    if (serviceLocator.Drive.DriveHandler.IsEnabled) 
                    {
                        dordalorStorageProvider.Register(serviceLocator.Drive.DriveHandler.SyncPath.CalculateOriginalPath(), 116);
                        serviceLocator.Drive.DriveHandler.Unmounted += (_, __) => {
                            dordalorStorageProvider.Unregister();
                        };
                        UnpinFromQuickAccess(syncPointLocation);
                        PinToQuickAccess(serviceLocator.Drive.DriveHandler.SyncPath.AppendSeparator());
                    }
                    else
                    {
                        // Without the drive, the provider covers the default folder until the
                        // application exits. A drive path still pinned from earlier use is
                        // unpinned.
                        dordalorStorageProvider.Register(syncPointLocation, 118);
                        serviceLocator.Application.Exiting += (_, __) => {
                            dordalorStorageProvider.Unregister();
                        };
                        SyncPath syncPathToUnpin = serviceLocator.Settings.ActualUsedDrivePath;
                        if(syncPathToUnpin != null) {
                            UnpinFromQuickAccess(syncPathToUnpin.AppendSeparator());
                        }
                        // Pinning is attempted only while the flag is false. A failed pin stores
                        // false again, so the next run retries.
                        if (!registrySettings.AddedShortcutToDordalorFolder)
                        {
                            if (!PinToQuickAccess(syncPointLocation))
                            {
                                registrySettings.AddedShortcutToDordalorFolder = false;
                            }
                        }
                    }
                }
                else //Create a shortcut in the user links folder for other Operating systems
                {
                    if (PlatformDetector.IsWindowsVistaOrHigher)
                    {
                        log.Info("OS : Greater than Vista");
                        /* 
                         * The links folder does not exist with the folder structure in XP therefore cannot add this 
                         * link if platfrom is XP or less.
                         */
                        
                        var linkFolder = Win32Wrapper.GetLinksFolderPath();
                        if (!string.IsNullOrEmpty(linkFolder))
                        {
                            // Removes the link under its former name, whether or not one exists.
                            var driveLinkPathOld = Path.Combine(linkFolder, DORDALOR_DRIVE_SHORTCUT_NAME_OLD);
                            SafeDeleteFile(driveLinkPathOld);

                            var driveLinkPath = Path.Combine(linkFolder, DORDALOR_SHORTCUT_NAME);
                            // With the drive enabled, the link targets the drive path and uses
                            // SyncDrive.ico. Otherwise it targets the default folder with the
                            // executable as icon.
                            if (serviceLocator.Drive.DriveHandler.IsEnabled)
                            {
                                var linkTargetPath = serviceLocator.Drive.DriveHandler.SyncPath.CalculateOriginalPath();
                                using (var link = new ShellLink(false, FileAttributes.Normal))
                                {
                                    // A missing link is created and recorded for uninstall. An
                                    // existing one is loaded and rewritten only when its target
                                    // differs after trailing separators are trimmed. For example,
                                    // a stored C:\Sync\ trims to C:\Sync, which matches a target
                                    // of C:\Sync, so the link is left alone.
                                    if (!File.Exists(driveLinkPath))
                                    {
                                        CreateOrUpdateSyncDriveLink(link, driveLinkPath, linkTargetPath);
                                        CreateUninstallCleanupEntry(driveLinkPath);
                                    }
                                    else
                                    {
                                        link.Load(driveLinkPath);

                                        if (CreatePurePath(link.Path) != linkTargetPath)
                                        {
                                            CreateOrUpdateSyncDriveLink(link, driveLinkPath, linkTargetPath);
                                        }
                                    }
                                }

                                // The drive link is deleted on an invalid-machine message or a
                                // remote wipe. Unlike the desktop.ini handlers, these leave its
                                // cleanup entry in place.
                                serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(_ =>
                                {
                                    SafeDeleteFile(driveLinkPath);
                                });

                                serviceLocator.Delete.RemoteWipeEndpoint.SubscribeOnProducerThreads(_ =>
                                {
                                    SafeDeleteFile(driveLinkPath);
                                });
                            }
                            else
                            {
                                var linkPath = Path.Combine(linkFolder, DORDALOR_SHORTCUT_NAME);
                                var linkTargetPath = syncPointLocation;
                                var linkIconPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), GetDordalorExeFileName());
                                using (var link = new ShellLink(false, FileAttributes.Normal))
                                {
                                    if (!File.Exists(linkPath))
                                    {
                                        CreateOrUpdateDefaultFolderLink(link, linkPath, linkTargetPath, linkIconPath);
                                        CreateUninstallCleanupEntry(linkPath);
                                    }
                                    else
                                    {
                                        link.Load(linkPath);

                                        if (CreatePurePath(link.Path) != linkTargetPath)
                                        {
                                            CreateOrUpdateDefaultFolderLink(link, linkPath, linkTargetPath, linkIconPath);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            log.Error("Unable to find links folder ");
                        }

                    }
                    else
                    {
                        log.Warn("Not creating favorites on OS less then Windows Vista.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception creating shortcut in user favorite links ", ex);
            }
        }

        /// <summary>
        /// Points the link at the drive path with SyncDrive.ico, which is looked up beside the
        /// entry assembly, not the executing one. Null or empty arguments throw
        /// ArgumentNullException before anything is written.
        /// </summary>
        private void CreateOrUpdateSyncDriveLink(ShellLink link, string linkPath, string linkTargetPath)
        {
            if (link == null) throw new ArgumentNullException("link");
            if (string.IsNullOrEmpty(linkPath)) throw new ArgumentNullException("linkPath");
            if (string.IsNullOrEmpty(linkTargetPath)) throw new ArgumentNullException("linkTargetPath");

            ShellResourceLocation linkIconLocation = new ShellResourceLocation(
                Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "SyncDrive.ico"),
                0);

            link.Path = linkTargetPath;
            link.IconLocation = linkIconLocation;
            link.Description = Messages.ShortcutManager_Description_Drive;

            link.Save(linkPath);
        }

        /// <summary>
        /// Same as the drive variant, but the caller supplies the icon path and the description
        /// text differs. All four arguments are checked before the link is saved.
        /// </summary>
        private void CreateOrUpdateDefaultFolderLink(ShellLink link, string linkPath, string linkTargetPath, string linkIconPath)
        {
            if (link == null) throw new ArgumentNullException("link");
            if (string.IsNullOrEmpty(linkPath)) throw new ArgumentNullException("linkPath");
            if (string.IsNullOrEmpty(linkTargetPath)) throw new ArgumentNullException("linkTargetPath");
            if (string.IsNullOrEmpty(linkIconPath)) throw new ArgumentNullException("linkIconPath");
            link.Path = linkTargetPath;
            link.IconLocation = new ShellResourceLocation(linkIconPath, 0);
            link.Description = Messages.ShortcutManager_Description_DefaultFolder;
            link.Save(linkPath);
        }

        /// <summary>
        /// A null path throws, because that check sits outside the try. A file that is missing is a
        /// no-op, and any other failure is logged and swallowed.
        /// </summary>
        private void SafeDeleteFile(string filePath)
        {
            if (filePath == null) throw new ArgumentNullException("filePath");

            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    log.InfoFormat("File \"{0}\" was deleted.", filePath);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Failed to delete a file \"{0}\"", filePath), ex);
            }
        }

        /// <summary>
        /// On Windows 10 or later it unpins the default folder, then the drive path or the last
        /// used drive path. On Vista through 8 it deletes the current-name link. Any exception,
        /// including a null Links folder path reaching Path.Combine, is logged as a warning.
        /// </summary>
        public void CleanupShortcutLinks()
        {
            try
            {
                var syncPointLocation = registrySettings.DefaultSyncPointLocation.CalculateOriginalPath();
                
                if (PlatformDetector.IsWindows10OrHigher)
                {
                    log.Info("OS : Win10 or Greater");
                    UnpinFromQuickAccess(syncPointLocation);
                    if (serviceLocator.Drive.DriveHandler.IsEnabled) 
                    {
                        UnpinFromQuickAccess(serviceLocator.Drive.DriveHandler.SyncPath.AppendSeparator());
                    }
                    else
                    {
                        SyncPath syncPathToUnpin = serviceLocator.Settings.ActualUsedDrivePath;
                        if (syncPathToUnpin != null)
                        {
                            UnpinFromQuickAccess(syncPathToUnpin.AppendSeparator());
                        }
                    }
                }
                else if (PlatformDetector.IsWindowsVistaOrHigher)
                {
                    log.Info("OS : Greater than Vista");

                    var linkFolder = Win32Wrapper.GetLinksFolderPath();
                    var prevDriveLinkPath = Path.Combine(linkFolder, DORDALOR_SHORTCUT_NAME);
                    SafeDeleteFile(prevDriveLinkPath);
                }
            }
            catch (Exception ex)
            {
                log.Warn("Exception deleting shortcut in user favorite links ", ex);
            }
        }

        /// <summary>
        /// Removes every trailing separator, so C:\Sync\\ becomes C:\Sync, and a bare root such as
        /// C:\ becomes C:.
        /// </summary>
        private static string CreatePurePath(string path)
        {
            return path.TrimEnd(Path.DirectorySeparatorChar);
        } 

        /// <summary>
        /// Keeps the shared cleanup list. It creates the parent directory and the file when
        /// missing. Later calls append a path only if the list lacks it, compared
        /// case-insensitively, so C:\Links\A.lnk and c:\links\a.lnk count as one entry.
        /// </summary>
        private void CreateUninstallCleanupEntry(string filePath)
        {
            var createEntry = false;

            var cleanupPath = serviceLocator.Paths.GlobalCleanupPath;
            log.Info(string.Format("The cleanup path for links file is  {0} ", cleanupPath));
            var parentFolder = Path.GetDirectoryName(cleanupPath);
            if (!Directory.Exists(parentFolder))
                Directory.CreateDirectory(parentFolder);
            
            if (!File.Exists(cleanupPath))
            {
                // The handle is opened only to create an empty file, and it is closed right away.
                var dummy = File.Open(cleanupPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                File.SetAttributes(cleanupPath, FileAttributes.Normal);
                createEntry = true;
                dummy.Close();

                // make sure the uninstall can come back in and remove this entry
                var ac = File.GetAccessControl(cleanupPath);
                // WorldSid is the Everyone group; it is granted full control of the list file.
                var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                ac.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(cleanupPath, ac);
            }
            else
            {
                createEntry = !File.ReadAllLines(cleanupPath).Contains(filePath, StringComparer.OrdinalIgnoreCase);
            }
            if (createEntry)
            {
                File.AppendAllText(cleanupPath, filePath + Environment.NewLine);
            }
        }
        
        /// <summary>
        /// A missing list means nothing to remove. Lines are loaded into a case-insensitive set,
        /// which also merges duplicate lines. The file is rewritten only when the path was present,
        /// and the rewrite may reorder the remaining entries.
        /// </summary>
        private void DeleteUninstallCleanupEntry(string filePath)
        {
            var cleanupPath = serviceLocator.Paths.GlobalCleanupPath;
            if (!File.Exists(cleanupPath))
            {
                return;
            }

            var entries = new HashSet<string>(File.ReadAllLines(cleanupPath), StringComparer.OrdinalIgnoreCase);
            if (entries.Remove(filePath))
            {
                File.WriteAllLines(cleanupPath, entries);
            }
        }

        /// <summary>
        /// Starts the folder with the pintohome shell verb through ShellExecute, wrapped in
        /// RunWithReentrantLoggingOff. The result is whatever the action left in the captured
        /// local. True means only that Process.Start did not throw, not that the folder appeared in
        /// Quick Access.
        /// </summary>
        private bool PinToQuickAccess(string folderPath)
        {
            var isSuccessful = false;
            serviceLocator.Drive.DriveHandler.RunWithReentrantLoggingOff(
                () =>
                {
                    try
                    {
                        var PinToQuickAccess = new ProcessStartInfo(folderPath)
                        {
                            UseShellExecute = true,
                            Verb = "pintohome"
                        };
                        Process.Start(PinToQuickAccess);
                        isSuccessful = true;
                    }
                    catch (Exception ex)
                    {
                        log.Error("error trying to pin ", ex);
                        isSuccessful = false;
                    }
                });
            return isSuccessful;
        }

        /// <summary>
        /// A Shell wrapper, whose own calls also go through RunWithReentrantLoggingOff, finds the
        /// Quick Access entry for the path and invokes unpinfromhome. A missing entry is only
        /// logged. The COM object is released even when the verb throws, and that exception still
        /// reaches the caller.
        /// </summary>
        private void UnpinFromQuickAccess(string folderPath)
        {
            serviceLocator.Drive.DriveHandler.RunWithReentrantLoggingOff(
                () => {
                    using ( var shell = new Client.Windows.Interop.Shell.Shell((action) => serviceLocator.Drive.DriveHandler.RunWithReentrantLoggingOff(action))) {           
                        var parsedFolder = shell.GetQuickAccessFolderByPath(folderPath);
                        try {
                            if (parsedFolder != null) {
                                parsedFolder.InvokeVerb("unpinfromhome");
                                log.Info("Unpin from quick access command executed successfully");
                            }
                            else {
                                log.Warn("Unpin from quick access command was not executed. The path is probably missing");
                            }
                        }
                        finally {
                            Client.Windows.Interop.COMInterop.SafeReleaseComObject(parsedFolder);
                        }
                    }
                });
        }

        /// <summary>
        /// Fails only when the parent directory is missing or a write throws. A missing icon file
        /// is logged but still written. Entries go under .ShellClassInfo, and InfoTip is written
        /// only when non-empty. Failure also clears AddedShortcutToDordalorFolder.
        /// </summary>
        private bool CreateDesktopIniFile(string iniFilePath, string iconFilePath, int iconIndex = 0, string infoTip = "")
        {
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(iniFilePath)))
                {
                    return false;
                }

                if (!File.Exists(iconFilePath))
                {
                    log.Info("The icon file does not exist");
                }

                var ini = new IniFileWrapper(iniFilePath);
                ini.WriteValue(".ShellClassInfo", "IconFile", iconFilePath);

                ini.WriteValue(".ShellClassInfo", "IconIndex", iconIndex.ToString());

                if (!string.IsNullOrEmpty(infoTip))
                {
                    ini.WriteValue(".ShellClassInfo", "InfoTip", infoTip);
                }
            }
            catch (Exception ex)
            {
                registrySettings.AddedShortcutToDordalorFolder = false;
                log.Error("error creating desktop INI file", ex);

                return false; 
            }
            
            return true;
        }

        private void SetFileFolderAttributes(string fileFolderPath, FileAttributes fileFolderAttribute)
        {
            try
            {
                // The attribute is added only when not already fully set, and it is OR-ed with the
                // current attributes to keep the others. For example, a folder with only Directory
                // becomes Directory plus ReadOnly. Failures are logged.
                if ((File.GetAttributes(fileFolderPath) & fileFolderAttribute) != fileFolderAttribute)
                {
                    File.SetAttributes(fileFolderPath, File.GetAttributes(fileFolderPath) | fileFolderAttribute);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Exception Setting the attributes for {0} ", fileFolderPath), ex);
            }
        }
    }
}
