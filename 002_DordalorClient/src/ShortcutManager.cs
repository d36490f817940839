/*
 * Shows the sync folder in Windows Explorer and removes it again. ManageLinksShortcut writes a
 * desktop.ini that gives the default sync folder an icon and a tooltip. Then, depending on the
 * Windows version, it either registers a storage provider and pins a folder to Quick Access
 * (Windows 10 or later) or keeps a shell link in the Links folder (Vista or later). The
 * desktop.ini and newly created links are appended to a shared cleanup list that an uninstaller
 * can read. Invalid-machine and remote-wipe handlers delete the desktop.ini and the drive link,
 * and CleanupShortcutLinks undoes the pinning or deletes the link. Initialize must run first,
 * because the other members read the fields it sets.
 */
using Dordalor.Client.IO;
using Retlang.Channels;
using Dordalor.Client.Resources;
using Dordalor.Client.Shell;
using Dordalor.Client.Startup;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop.Shell;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client
{
    public class ShortcutManager : IInitializable
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ShortcutManager));

        /// <summary>
        /// Link name that ManageLinksShortcut deletes from the Links folder on every run of the
        /// Vista-or-later branch.
        /// </summary>
        private const string DORDALOR_SHORTCUT_NAME = "Dordalor.lnk";
        private const string DORDALOR_DRIVE_SHORTCUT_NAME_OLD = "SyncDrive.lnk";

        private ISettings registrySettings;
        private ServiceLocator serviceLocator;
        private IWindowsStorageProvider dordalorStorageProvider;
        private IIniFileWrapper iniFileWrapper;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.registrySettings = serviceLocator.Settings.RegistrySettings;
            // Works only when the locator's ShellIntegration is the concrete ShellIntegration
            // class, since any other implementation makes this cast throw InvalidCastException.
            // The provider is read once here, so it must already be assigned.
            this.dordalorStorageProvider = ((ShellIntegration)this.serviceLocator.OS.ShellIntegration).DordalorStorageProvider;
            this.iniFileWrapper = serviceLocator.IO.IniFileWrapper;
        }

        #region Private Methods

        /// <summary>
        /// Virtual, so a subclass can swap the executable name. The result is joined to the running
        /// assembly's directory and used as the desktop.ini icon and as the default link's icon.
        /// </summary>
        protected virtual string GetDordalorExeFileName()
        {
            return Consts.Windows.Local.ExeFileName;
        }

        /// <summary>
        /// All steps share one try block, so the first exception is logged as
        /// FailedToCreateOrUpdateShortcutLink and the remaining steps are skipped instead of the
        /// error reaching the caller.
        /// </summary>
        public void ManageLinksShortcut()
        {
            try
            {
                var syncPath = registrySettings.DefaultSyncPointLocation.CalculateOriginalPath();
                var dordalorExePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), GetDordalorExeFileName());
                log.Info(String.Format("Dordalor Exe Path: {0}", dordalorExePath));
                // Create desktop.ini file
                var iniFilePath = Path.Combine(syncPath, WindowsConstants.DESKTOP_INI);
                // The folder attributes, the cleanup entry and the wipe handlers are set up only
                // when the ini was written. CreateDesktopIniFile returns false when the folder is
                // missing or a write fails, and the version-specific steps below still run in that
                // case.
                if (this.CreateDesktopIniFile(iniFilePath, dordalorExePath, 0, Messages.FolderIconTooltipMessageText))
                {
                    SetFileFolderAttributes(iniFilePath, FileAttributes.Hidden);
                    // Explorer applies desktop.ini only to a folder marked read-only or system, so
                    // the sync folder gets ReadOnly while the ini file itself is hidden.
                    SetFileFolderAttributes(syncPath, FileAttributes.ReadOnly);

                    // add the cleanup code
                    CreateUninstallCleanupEntry(iniFilePath);

                    // Both handlers run on the publishing thread. They remove the ini file and its
                    // cleanup-list line when the machine is declared invalid or a remote wipe
                    // arrives.
                    serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(_ =>
                      {
                          SafeDeleteFile(iniFilePath);
                          DeleteUninstallCleanupEntry(iniFilePath);
                      });

                    serviceLocator.Delete.RemoteWipeEndpoint.SubscribeOnProducerThreads(_ =>
                    {
                        SafeDeleteFile(iniFilePath);
                        DeleteUninstallCleanupEntry(iniFilePath);
                    });
                }

                if (PlatformDetector.IsWindows10OrHigher)
                {
                    log.Info(Messages.WindowsVersionDetectedWin10OrHigherNoteText);

                    // there's no way to affect the Quick Access menu in Windows beyond pinning/unpinning a folder.
                    // When the syncpoint is in place, create a link to it. Otherwise, fallback to the default syncpoint or exit.
                    if (serviceLocator.Drive.DriveHandler.IsEnabled)
                    {
                        // With the drive enabled, the provider is registered for the drive path
                        // with the Drive icon and unregistered on unmount. The default folder is
                        // unpinned and the drive path is pinned in its place.
                        dordalorStorageProvider.Register(serviceLocator.Drive.DriveHandler.SyncPath.CalculateOriginalPath(), (int)SyncPointIcon.Drive);
                        serviceLocator.Drive.DriveHandler.Unmounted += (_, __) =>
                        {
                            dordalorStorageProvider.Unregister();
                        };
                        UnpinFromQuickAccess(syncPath);
                        PinToQuickAccess(serviceLocator.Drive.DriveHandler.SyncPath.AppendSeparator());
                    }
                    else 
                    {
                        // Without the drive, the default sync folder is registered with the
                        // Default icon and unregistered when the application exits.
                        dordalorStorageProvider.Register(syncPath, (int)SyncPointIcon.Default);
                        serviceLocator.Application.Exiting += (_, __) =>
                        {
                            dordalorStorageProvider.Unregister();
                        };
                        var actualSyncDrivePath = serviceLocator.Settings.RegistrySettings.ActualUsedDrivePath;
                        // Any drive path stored in settings is unpinned so that only the default
                        // folder stays pinned.
                        if (actualSyncDrivePath != null)
                            UnpinFromQuickAccess(actualSyncDrivePath.AppendSeparator());
                        // Pinning is skipped while AddedShortcutToDordalorFolder is true. A failed
                        // pin sets the flag to false, so a later run tries again.
                        if (registrySettings.AddedShortcutToDordalorFolder)
                            return;
                        if (!this.PinToQuickAccess(syncPath))
                            registrySettings.AddedShortcutToDordalorFolder = false;
                    }
                }
                else if (PlatformDetector.IsWindowsVistaOrHigher)
                {
                    log.Info(Messages.WindowsVersionDetectedVistaOrHigherNoteText);

                    // Without a Links folder path, this branch only logs an error.
                    var linksFolderPath = Win32Wrapper.GetLinksFolderPath();
                    if (!String.IsNullOrEmpty(linksFolderPath))
                    {
                        // remove the default dordalor link on Win7 and Server 2008/2008R2
                        var dordalorLinkPath = Path.Combine(linksFolderPath, DORDALOR_SHORTCUT_NAME);
                        SafeDeleteFile(dordalorLinkPath);

                        var driveLinkPath = Path.Combine(linksFolderPath, Consts.Windows.Local.SyncDriveShortcutName);
                        // Both branches use the same SyncDriveShortcutName link. With the drive
                        // enabled it targets the drive path and is deleted on exit, on an invalid
                        // machine or on a remote wipe. Otherwise it targets the default sync
                        // folder and stays in place.
                        if (serviceLocator.Drive.DriveHandler.IsEnabled)
                        {
                            var ShordcutDrive = serviceLocator.Drive.DriveHandler.SyncPath.CalculateOriginalPath();
                            // re-create the link every time sync path changes but do not recreate with the same path.
                            using (var link = new ShellLink(false, FileAttributes.Normal))
                            {
                                // A new link also gets a cleanup entry. An existing link is loaded
                                // and rewritten only when its target differs, using a
                                // case-sensitive comparison. Example: a stored D:\Sync\ trims to
                                // D:\Sync and matches a drive path of D:\Sync, so it is left as
                                // is.
                                if (!File.Exists(driveLinkPath))
                                {
                                    this.CreateOrUpdateSyncDriveLink(link, driveLinkPath, ShordcutDrive);
                                    // Adding to get cleaned up when program is uninstalled.
                                    CreateUninstallCleanupEntry(driveLinkPath);
                                }
                                else
                                {
                                    // check the path.
                                    link.Load(driveLinkPath);
                                    if (CreatePurePath(link.Path) != ShordcutDrive)
                                        this.CreateOrUpdateSyncDriveLink(link, driveLinkPath, ShordcutDrive);
                                }
                            }                              
                                
                            // These handlers are added on every call, whether or not the link was
                            // written this time.
                            serviceLocator.Application.Exiting += (_, __) => SafeDeleteFile(driveLinkPath);    
                            serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(_ =>  SafeDeleteFile(driveLinkPath));  
                            serviceLocator.Delete.RemoteWipeEndpoint.SubscribeOnProducerThreads(_ => SafeDeleteFile(driveLinkPath));                       
                        }
                        else
                        {
                            // This is the same file as driveLinkPath above, so switching the drive
                            // on or off rewrites one link between the drive target and the
                            // default-folder target.
                            var defaultDordalorLinkPath = Path.Combine(linksFolderPath, Consts.Windows.Local.SyncDriveShortcutName);
                            using (var link = new ShellLink(false, FileAttributes.Normal))                            
                            {
                                if (!File.Exists(defaultDordalorLinkPath))
                                {
                                    // The icon here comes from the executable, not from the icon
                                    // file used for the drive link.
                                    CreateOrUpdateDefaultFolderLink(link, defaultDordalorLinkPath, syncPath, dordalorExePath);
                                    // Adding to get cleaned up when program is uninstalled.
                                    CreateUninstallCleanupEntry(defaultDordalorLinkPath);
                                }
                                else
                                {
                                    link.Load(defaultDordalorLinkPath);
                                    if (CreatePurePath(link.Path) != syncPath)
                                        CreateOrUpdateDefaultFolderLink(link, defaultDordalorLinkPath, syncPath, dordalorExePath);
                                } 
                            }
                        }
                    }
                    else
                    {
                        log.Error(Messages.WindowsVistaOrHigherDetectedButNoLinksFolderNoteText);
                    }
                }
                else
                {
                    // Versions older than Vista get no shortcut handling, only this warning.
                    log.Warn(Messages.WindowsVersionOthersNoteText);
                }
            }
            catch (Exception ex)
            {
                log.Error(Messages.FailedToCreateOrUpdateShortcutLink, ex);
            }
        }


    
        /// <summary>
        /// Checks its arguments, then points the link at the target, sets the description and saves
        /// the link to linkPath. The same ShellLink object serves both a new link and one rewritten
        /// after Load.
        /// </summary>
        private void CreateOrUpdateSyncDriveLink(ShellLink link, string linkPath, string linkTargetPath)
        {           
            if (link == null)
                throw new ArgumentNullException(Messages.FailedToCreateLinkParamNullError);
            if (String.IsNullOrEmpty(linkPath))
                throw new ArgumentNullException(Messages.FailedToCreateLinkLinkPathParamNullError);
            if (String.IsNullOrEmpty(linkTargetPath))
                throw new ArgumentNullException(Messages.FailedToCreateLinkLinkTargetPathParamNullError);    

            // The icon file is looked for next to the entry assembly, and index 0 picks the first
            // icon resource in it.
            ShellResourceLocation linkIconLocation = new ShellResourceLocation(
                Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Consts.Windows.Local.FileExplorerIconsFileName),
                0);
                                    
            link.Path = linkTargetPath;          
            link.IconLocation = linkIconLocation;
            link.Description = Messages.ShortcutManager_Description_Drive;
            link.Save(linkPath);

        }
        /// <summary>
        /// Works like CreateOrUpdateSyncDriveLink, except that the icon comes from linkIconPath,
        /// the description names the default folder, and an empty icon path is also rejected.
        /// </summary>
        private void CreateOrUpdateDefaultFolderLink(ShellLink link, string linkPath, string linkTargetPath, string linkIconPath)
        {
            if (link == null)
                throw new ArgumentNullException(Messages.FailedToCreateLinkParamNullError);
            if (String.IsNullOrEmpty(linkPath))
                throw new ArgumentNullException(Messages.FailedToCreateLinkLinkPathParamNullError);
            if (String.IsNullOrEmpty(linkTargetPath))
                throw new ArgumentNullException(Messages.FailedToCreateLinkLinkTargetPathParamNullError);
            if (String.IsNullOrEmpty(linkIconPath))
                throw new ArgumentNullException(Messages.FailedToCreateLinkLinkIconPathParamNullError);

            ShellResourceLocation linkIconLocation = new ShellResourceLocation(linkIconPath, 0);

            link.Path = linkTargetPath;
            link.IconLocation = linkIconLocation;
            link.Description = Messages.ShortcutManager_Description_DefaultFolder;
            link.Save(linkPath);
        }

        /// <summary>
        /// A null path throws before the try block, so that exception reaches the caller. A missing
        /// file is a no-op, and any failure during deletion is only logged.
        /// </summary>
        private void SafeDeleteFile(string filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException(Messages.FailedToCreateOrUpdateDesktopIniFileParamNullError);
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    log.InfoFormat("File was deleted '{0}'", filePath);
                }
            }
            catch (Exception ex)
            {
                log.Error(String.Format("Error while deleting: {0}", filePath), ex);
            }
        }

        /// <summary>
        /// Undoes ManageLinksShortcut for the current version. On Windows 10 or later it unpins the
        /// default folder and the drive path (the live one, or else the one stored in settings). On
        /// Vista or later it deletes the shared link. The desktop.ini and the cleanup list are left
        /// untouched, and failures are logged as warnings.
        /// </summary>
        public void CleanupShortcutLinks()
        {
            try
            {
                var syncPath = registrySettings.DefaultSyncPointLocation.CalculateOriginalPath();
                if (PlatformDetector.IsWindows10OrHigher)
                {
                    // Unpin the default Dordalor folder if any
                    log.Info(Messages.WindowsVersionDetectedWin10OrHigherNoteText);

                    UnpinFromQuickAccess(syncPath);                  
                    if (serviceLocator.Drive.DriveHandler.IsEnabled)
                        UnpinFromQuickAccess(serviceLocator.Drive.DriveHandler.SyncPath.AppendSeparator());
                    else
                    {
                        var actualSyncDrivePath = serviceLocator.Settings.RegistrySettings.ActualUsedDrivePath;
                        if (actualSyncDrivePath != null)
                            UnpinFromQuickAccess(actualSyncDrivePath.AppendSeparator());
                    }
                }
                else if (PlatformDetector.IsWindowsVistaOrHigher)
                {
                    log.Info(Messages.WindowsVersionDetectedVistaOrHigherNoteText);

                    // A null Links folder path makes Path.Combine throw, and the outer catch turns
                    // that into a warning.
                    var driveLinkPath = Path.Combine(Win32Wrapper.GetLinksFolderPath(), Consts.Windows.Local.SyncDriveShortcutName);
                    SafeDeleteFile(driveLinkPath);
                }
            }
            catch (Exception ex)
            {
                log.Warn(Messages.FailedToDeleteShurcutLinkMessageText, ex);
            }
        }

        /// <summary>
        /// Drops trailing directory separators so that a target saved with one compares equal to a
        /// path without one. For example, C:\Sync\ becomes C:\Sync.
        /// </summary>
        private static string CreatePurePath(string path)
        {
            return path.TrimEnd(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Appends filePath as one line to the shared cleanup file, creating the folder and the
        /// file first if needed. Existing lines are compared ignoring case, so a path that is
        /// already listed is not added twice.
        /// </summary>
        private void CreateUninstallCleanupEntry(string filePath)
        {
            bool createCleanupEntry;
            var globalCleanupPath = serviceLocator.Paths.GlobalCleanupPath;
            log.Info($"Global cleanup path: {globalCleanupPath}");

            // attempt to create the commoncleanup dir if it doesn't exist
            var dir = Path.GetDirectoryName(globalCleanupPath);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // Create commoncleanup file
            if (!File.Exists(globalCleanupPath))
            {
                // Create + allow share read, write, delete (share read is required for RO processes, e.g. windows uninstaller)
                FileStream stream = new FileStream(globalCleanupPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);

                File.SetAttributes(globalCleanupPath, FileAttributes.Normal);
                // A freshly created file is empty, so the entry is always appended.
                createCleanupEntry = true;
                stream.Close();

                // The new file gives the Everyone (world) SID full control, so processes running
                // under other accounts can read and rewrite the list later.
                FileSecurity fileSecurity = File.GetAccessControl(globalCleanupPath);
                SecurityIdentifier usersSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                fileSecurity.AddAccessRule(new FileSystemAccessRule(usersSid, FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(globalCleanupPath, fileSecurity);
            }
            else
                createCleanupEntry = (!File.ReadAllLines(globalCleanupPath).Contains(filePath, StringComparer.OrdinalIgnoreCase));

            if (createCleanupEntry)
                File.AppendAllText(globalCleanupPath, filePath + Environment.NewLine);
        }

        /// <summary>
        /// Removes lines equal to filePath, ignoring case, and rewrites the file only when
        /// something was removed. Passing the lines through a HashSet also merges duplicates, and
        /// their written order is not guaranteed to stay the same.
        /// </summary>
        private void DeleteUninstallCleanupEntry(string filePath)
        {
            var filePaths = serviceLocator.Paths.GlobalCleanupPath;
            if (!File.Exists(filePaths))
                return;
            var paths = new HashSet<string>(File.ReadAllLines(filePaths), StringComparer.OrdinalIgnoreCase);
            if (paths.Remove(filePath))
                File.WriteAllLines(filePaths, paths);
        }

        /// <summary>
        /// Starts the folder through the shell with an empty verb, so the shell runs the folder's
        /// default action. It returns true when the call did not throw, and false after logging the
        /// exception.
        /// </summary>
        protected virtual bool PinToQuickAccess(string folderPath)
        {
            try
            {
                Process.Start(new ProcessStartInfo(folderPath) { UseShellExecute = true, Verb = "" });
                return true;
            }
            catch (Exception ex)
            {
                log.Warn("Unable to pin a folder to Quick Access: " + folderPath, ex);
                return false;
            }
        }

        /// <summary>
        /// Looks up the folder's Quick Access entry and invokes the unpin verb on it, or only logs
        /// a warning when no entry matches. The COM object is released in finally and the shell is
        /// disposed by using. Exceptions from the lookup or the verb reach the caller.
        /// </summary>
        private void UnpinFromQuickAccess(string folderPath)
        {
            using (var shell = new Drive.Interop.Shell.Shell())
            {
                var folder = shell.GetQuickAccessFolderByPath(folderPath);
                try
                {
                    if (folder != null)
                    {
                        // use the Shell API name here. All localized versions will unpin the item properly.
                        folder.InvokeVerb("Unpinfromhome"); 
                        log.Info("Successfully Unpinned a folder from Quick Access");
                    }
                    else
                        log.Warn("Unable to get a corresponding folder to unpin from Quick Access");
                }
                finally
                {
                    COMInterop.SafeReleaseComObject(folder);
                }
            }
        }

        /// <summary>
        /// Writes the icon path, the icon index and, when infoTip is not empty, the tooltip into
        /// the class-info section through the ini wrapper. It returns false without writing when
        /// the containing folder is gone. A missing icon file is only logged.
        /// </summary>
        protected virtual bool CreateDesktopIniFile(string iniFilePath, string iconFilePath, int iconIndex = 0, string infoTip = "")
        {
            try
            {
                // Sub Folder Does not exist anymore
                if (!Directory.Exists(Path.GetDirectoryName(iniFilePath)))
                    return false;

                if (!File.Exists(iconFilePath))
                {
                    log.Info(Messages.IconNotFoundForDesktopIniNoteText);
                }
                
                iniFileWrapper.WriteValue(WindowsConstants.DESKTOP_INI_SHELL_CLASS_INFO_SECTION, WindowsConstants.DESKTOP_INI_ICON_RESOURCE_KEY, iconFilePath, iniFilePath);
                iniFileWrapper.WriteValue(WindowsConstants.DESKTOP_INI_SHELL_CLASS_INFO_SECTION, WindowsConstants.DESKTOP_INI_ICON_INDEX_KEY, iconIndex.ToString(), iniFilePath);
                if (!String.IsNullOrEmpty(infoTip))
                    iniFileWrapper.WriteValue(WindowsConstants.DESKTOP_INI_SHELL_CLASS_INFO_SECTION, WindowsConstants.DESKTOP_INI_INFO_TIP_KEY, infoTip, iniFilePath);
            }
            catch (Exception ex)
            {
                // Clearing this flag lets the Windows 10 branch of ManageLinksShortcut attempt
                // pinning on its next run.
                registrySettings.AddedShortcutToDordalorFolder = false;
                log.Error(Messages.UnableToCreateDesktopIniFileMessageText, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the given attribute bits to the existing ones and writes only when some bits are
        /// missing. For example, a folder marked Directory becomes Directory | ReadOnly. Errors are
        /// logged, not thrown.
        /// </summary>
        private void SetFileFolderAttributes(string fileFolderPath, FileAttributes fileFolderAttribute)
        {
            try
            {
                if ((File.GetAttributes(fileFolderPath) & fileFolderAttribute) != fileFolderAttribute)
                    File.SetAttributes(fileFolderPath, File.GetAttributes(fileFolderPath) | fileFolderAttribute);
            }
            catch (Exception ex)
            {
                log.Error($"Error applying file/folder Attributes for {fileFolderPath}", ex);
            }
        }

        #endregion

    }
}
