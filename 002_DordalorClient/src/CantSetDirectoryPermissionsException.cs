using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
    /// <summary>
    /// Thrown by FileSystemAdapter when the access rules of a directory can't be changed; the
    /// inner exception is the failure of the file system.
    /// </summary>
    public class CantSetDirectoryPermissionsException : Exception
    {
        public CantSetDirectoryPermissionsException(SyncPath syncPath, Exception innerException)
            : base(string.Format("Can't set the permissions of directory: {0}.", syncPath), innerException)
        {
            SyncPath = syncPath;
        }

        public SyncPath SyncPath { get; }
    }
}
