using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
    /// <summary>
    /// The access rules of a directory could not be read or written; carries the directory's path.
    /// </summary>
    public class CantSetDirectoryPermissionsException : Exception
    {
        public CantSetDirectoryPermissionsException(SyncPath syncPath, Exception innerException)
            : base(string.Format("Can't set permissions on directory {0}.", syncPath), innerException)
        {
            SyncPath = syncPath;
        }

        public SyncPath SyncPath { get; private set; }
    }
}
