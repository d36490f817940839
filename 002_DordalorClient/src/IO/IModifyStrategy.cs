/*
 * Checks whether a sync point may be modified, handing it back through an out parameter, and runs
 * a modify action on a file, returning a string.
 */
using System;
using log4net;

namespace Dordalor.Client.IO
{
    using Sync;

    public interface IModifyStrategy
    {
        bool CanModifySyncPoint(SyncPointId syncPointId, string fileSyncPath,
            Func<SyncPoint, bool> additionalSyncPointChecks, out SyncPoint syncPoint);

        string TryModify(IFileAdapter file, bool checkSynchronized, Action modify, ILog errorLog);
    }
}
