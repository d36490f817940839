/*
 * Reports the volume label, name, free space, total size and readiness of drives through
 * DriveInfo. Invalid roots and unreadable drives come back as placeholder entries with an empty
 * label, zero sizes and false readiness instead of as exceptions.
 */
using Dordalor.Client.OS;
using System.Collections.Generic;
using System.IO;

namespace Dordalor.Client
{
    public class SpaceInDriveProvider : ISpaceInDriveProvider
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SpaceInDriveProvider));

        /// <summary>
        /// Drives are enumerated lazily. A drive whose properties throw IOException, such as one
        /// that is not ready, still yields a placeholder entry.
        /// </summary>
        public IEnumerable<SpaceInDrive> GetDrives()
        {
            foreach (var drive in DriveInfo.GetDrives())
            {
                yield return CreateSpaceInDrive(drive);
            }
        }

        /// <summary>
        /// Example: C:\Users\x\Sync gives the root C:\. A relative or null path gives an empty or
        /// null root, which DriveInfo rejects, so the placeholder is returned.
        /// </summary>
        public SpaceInDrive GetSelectedDrive(string syncPath)
        {
            var drivePath = Path.GetPathRoot(syncPath);
            return GetDriveInfo(drivePath);
        }

        public SpaceInDrive GetDriveInfo(string rootPath)
        {
            try
            {
                var drive = new DriveInfo(rootPath);
                return CreateSpaceInDrive(drive);
            }
            catch (System.ArgumentException ex)
            {
                log.Error(Resources.Messages.SpaceInDriveError, ex);
                // Only ArgumentException for a bad root is caught here, and the placeholder keeps
                // the requested root as its name.
                return new SpaceInDrive(string.Empty, rootPath, 0, 0, false);
            }
        }

        private SpaceInDrive CreateSpaceInDrive(DriveInfo driveInfo)
        {
            try
            {
                // AvailableFreeSpace counts the space open to the current user, which disk quotas
                // can make smaller than the drive's total free space.
                return new SpaceInDrive(
                    driveInfo.VolumeLabel, 
                    driveInfo.Name, 
                    driveInfo.AvailableFreeSpace, 
                    driveInfo.TotalSize,
                    driveInfo.IsReady);
            }
            catch (IOException ex)
            {
                log.Error(Resources.Messages.SpaceInDriveError, ex);
                return new SpaceInDrive(string.Empty, driveInfo.Name, 0, 0, false);
            }
        }
    }
}
