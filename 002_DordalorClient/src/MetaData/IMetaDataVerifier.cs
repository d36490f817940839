/*
 * Declares how tracked metadata for folders and files is verified against the REST side: folders
 * are checked either one at a time in the foreground or as a batch, and file entries are created
 * from or compared with a REST File within a SyncPoint.
 */
using System.Collections.Generic;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.MetaData
{
    public interface IMetaDataVerifier
    {
        IEnumerable<TrackedItem> RunForegroundIterativeFolderVerification(TrackedFolder trackedFolder);
        /// <summary>
        /// Problem folders come back through the out parameter rather than the return value, so
        /// callers must read errorFolders after the call.
        /// </summary>
        void VerifyFolders(IEnumerable<TrackedFolder> trackedFolders, out IEnumerable<TrackedFolder> errorFolders);
        /// <summary>
        /// The ref parameter lets an implementation hand the caller a different TrackedFile
        /// instance than the one passed in.
        /// </summary>
        bool ComparePolicyStatusAndUpdate(ILog log, SyncPoint syncPoint, ref TrackedFile trackedFile, File restFile);
        TrackedFile CreateTrackedFile(ILog log, SyncPoint syncPoint, SyncPath syncPath, File restFile, ISyncDataCacheModifier syncDataCacheModifier, ActiveState activeState, string serviceName);
        void VerifyFilesWithCloudHashesLoading(SyncPoint syncPoint, IEnumerable<TrackedFile> trackedFiles);
    }
}
