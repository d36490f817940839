/*
 * Reports drive space: all drives, the drive for a given sync path, and any drive by its root
 * path.
 */
using System.Collections.Generic;

namespace Dordalor.Client.OS
{
    public interface ISpaceInDriveProvider
    {
        IEnumerable<SpaceInDrive> GetDrives();
        /// <summary>
        /// The path is a plain string here, not a SyncPath.
        /// </summary>
        SpaceInDrive GetSelectedDrive(string syncPath);
        SpaceInDrive GetDriveInfo(string rootPath);
    }
}
