/*
 * Sets and clears a custom folder icon for folders in local sync points by calling the shell's
 * folder customization API, which writes desktop.ini itself, instead of tracking the file in the
 * sync cache. Both methods run their disk checks and shell calls under the IO fiber's lock. Each
 * treats the presence of desktop.ini as the sign that the folder is customized.
 */
using log4net;
using System;
using System.IO;
using System.Runtime.InteropServices;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Shell
{
    public class LocalFolderIconSetter : IFolderIconSetter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LocalFolderIconSetter));

        public LocalFolderIconSetter(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void SetIcon(SyncPoint syncPoint, SyncPath folderSyncPath)
        {
            serviceLocator.IO.Fiber.LockAndRun($"Set INI ({folderSyncPath}).", () =>
            {
                SyncPath iniFileSyncPath = folderSyncPath.Append(SharedFolderIconManager.INI_FILENAME);
                // An existing desktop.ini is never overwritten, so a folder with its own
                // customization keeps it; the shell result code is only logged, not checked.
                if (!serviceLocator.IO.FileSystemAdapter.GetFile(iniFileSyncPath).Exists)
                {
                    var customSettings = new NativeMethods.SHFOLDERCUSTOMSETTINGS
                    {
                        dwMask = NativeMethods.FolderCustomSettingsMask.IconFile,
                        pszIconFile = serviceLocator.Platform.SharedFolderIconPath,
                        iIconIndex = 0,
                    };
                    string folderPath = folderSyncPath.CalculateOriginalPath();

                    uint result = NativeMethods.SHGetSetFolderCustomSettings(ref customSettings, folderPath + @"\desktop.ini", NativeMethods.FolderCustomSettingsRW.ForceWrite);
                    log.Debug($"Set CustomIcon folder {folderSyncPath}, SHR={result}.");
                }
            });
        }

        public void UnsetCustomIcon(SyncPoint syncPoint, SyncPath folderSyncPath)
        {
            serviceLocator.IO.Fiber.LockAndRun($"Unset INI ({folderSyncPath}).", () =>
            {
                SyncPath iniFileSyncPath = folderSyncPath.Append(SharedFolderIconManager.INI_FILENAME);
                IFileAdapter iniFile = serviceLocator.IO.FileSystemAdapter.GetFile(iniFileSyncPath);
                if (iniFile.Exists)
                {
                    // With the IconFile mask set and no icon file given, the ForceWrite call below
                    // clears the icon entry.
                    var customSettings = new NativeMethods.SHFOLDERCUSTOMSETTINGS
                    {
                        dwMask = NativeMethods.FolderCustomSettingsMask.IconFile,
                        iIconIndex = 0,
                    };
                    string folderPath = folderSyncPath.CalculateOriginalPath();

                    ShellIconUtility.ShFileInfo fileInfo = default(ShellIconUtility.ShFileInfo);
                    ShellIconUtility.SHGetFileInfo(folderPath, ShellIconUtility.FILE_ATTRIBUTE_NORMAL, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), ShellIconUtility.FILE_PATH_FLAG);
                    // The folder is kept as it is only when its shell info matches neither the
                    // shared icon path nor the default folder icon index; a match on either one is
                    // enough to go on and remove the icon.
                    if ((fileInfo.szDisplayName != serviceLocator.Platform.SharedFolderIconPath) && (fileInfo.iIcon != ShellIconUtility.DEFEAULT_WINDOWS_FOLDER_ICON_INDEX))
                    {
                        return;
                    }

                    uint result = NativeMethods.SHGetSetFolderCustomSettings(ref customSettings, folderPath + @"\desktop.ini", NativeMethods.FolderCustomSettingsRW.ForceWrite);
                    try
                    {
                        // Deleting the file and clearing ReadOnly on the folder undo what the
                        // shell does to a customized folder; a failure in either step is logged at
                        // debug level and does not stop the final log line.
                        iniFile.Delete();

                        FileAttributes attributes = File.GetAttributes(folderPath);
                        if (attributes.HasFlag(FileAttributes.ReadOnly))
                        {
                            File.SetAttributes(folderPath, attributes & ~FileAttributes.ReadOnly);
                        }
                    }
                    catch (Exception e)
                    {
                        log.Debug("Desktop.ini can't be delete on path: " + folderPath + ", because of exception:  " + e.Message);
                    }
                    log.Debug($"UnsetCustomIcon folder {folderSyncPath}, attr {File.GetAttributes(folderPath)} SHR={result}.");
                }
            });
        }

        private readonly ServiceLocator serviceLocator;
    }
}
