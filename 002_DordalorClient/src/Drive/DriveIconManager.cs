using System;
using System.Reflection;
using log4net;
using Microsoft.Win32;

namespace Dordalor.Client.Windows.Drive
{
    /// <summary>
    /// Gives the client's drive letter the program's icon in Explorer, through the user's
    /// Explorer drive-icon key, and takes it off again.
    /// </summary>
    public class DriveIconManager : IDriveIconManager
    {
        private const string DRIVE_ICONS_PATH = @"Software\Classes\Applications\Explorer.exe\Drives\";
        private static readonly ILog log = LogManager.GetLogger(typeof(DriveIconManager));

        private readonly string driveKeyPath;
        private readonly ServiceLocator serviceLocator;

        public DriveIconManager(char driveLetter, ServiceLocator serviceLocator)
        {
            // The letter is upper-cased so that SetIcon and UnsetIcon use the same key whatever
            // case was passed.
            this.driveKeyPath = DRIVE_ICONS_PATH + char.ToUpperInvariant(driveLetter);
            this.serviceLocator = serviceLocator;
        }

        public void SetIcon()
        {
            // Falls back to the executing assembly's file when there is no platform or it has no
            // icon path.
            var iconPath = this.serviceLocator.Platform?.SharedFolderIconPath ?? Assembly.GetExecutingAssembly().Location;
            using (var key = Registry.CurrentUser.CreateSubKey(this.driveKeyPath + @"\DefaultIcon"))
            {
                // Writes the key's default value. ",0" selects the first icon resource in that
                // file.
                key.SetValue(string.Empty, iconPath + ",0");
            }
        }

        public void UnsetIcon()
        {
            try
            {
                // With false, a missing key does not throw. Any other failure is only logged, so
                // UnsetIcon never throws.
                Registry.CurrentUser.DeleteSubKeyTree(this.driveKeyPath, false);
            }
            catch (Exception ex)
            {
                log.Warn("Could not remove the drive icon key " + this.driveKeyPath, ex);
            }
        }
    }
}
