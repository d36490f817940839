/*
 * Reports the volume label, free bytes and total bytes of the drive that holds a path. Listing all
 * drives is not supported and throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dordalor.Client.OS;
using log4net;

namespace Dordalor.Client.Windows
{
	public class SpaceInDriveProvider : ISpaceInDriveProvider
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(SpaceInDriveProvider));
        
        public IEnumerable<SpaceInDrive> GetAllDrives()
        {
            throw new NotImplementedException("This function is not implemented in Windows!");
        }

        /// <summary>
        /// The path root, such as C:\ for C:\Sync\docs, is passed to DriveInfo. An invalid root
        /// (ArgumentException) or a drive that is not ready (IOException) is logged and reported as
        /// zero space with an empty label. Other exceptions propagate.
        /// </summary>
        public SpaceInDrive GetSelectedDrive(string syncPath)
        {
            string pathRoot = Path.GetPathRoot(syncPath);
            try
            {
                DriveInfo driveInfo = new DriveInfo(pathRoot);
                return new SpaceInDrive(driveInfo.VolumeLabel, pathRoot, driveInfo.AvailableFreeSpace, driveInfo.TotalSize);
            }
            catch (ArgumentException e)
            {
                log.Error("Drive access error", e);
                return new SpaceInDrive(string.Empty, pathRoot, 0, 0);
            }
            catch (IOException e)
            {
                log.Error("Drive access error", e);
                return new SpaceInDrive(string.Empty, pathRoot, 0, 0);
            }
        }
	}
}
