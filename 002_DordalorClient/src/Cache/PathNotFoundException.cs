using System;

namespace Dordalor.Client.Cache
{
    /// <summary>
    /// Thrown by the sync data cache when a path (or the parent a change needs) is not tracked.
    /// </summary>
    public class PathNotFoundException : Exception
    {
        public PathNotFoundException(SyncPath syncPath)
            : base(Convert.ToString(syncPath))
        {
            SyncPath = syncPath;
        }

        public SyncPath SyncPath { get; }
    }
}
