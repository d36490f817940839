using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using static Dordalor.Client.IO.DataStore;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.RestExtensions;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.MetaData
{
    /// <summary>
    /// Compares a tracked folder's children with the service's listing of the folder, through the
    /// session, and records what differs: a folder or file only the cloud has is added
    /// (AddedInCloud), a file whose cloud version changed takes the cloud's fields, and a child
    /// the cloud no longer lists becomes inactive. The folder's recovery reason is then cleared,
    /// and downloads and deletes are announced after the commit.
    /// </summary>
    public class MetaDataVerifier : IMetaDataVerifier, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MetaDataVerifier));
        private readonly HashVerifier hashVerifier = new HashVerifier();
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            hashVerifier.Initialize(serviceLocator);
        }

        /// <summary>
        /// The folder's children once verified. The listing is asked for without retries, so a
        /// reader sees an unreachable service or a server error as the exception the drive expects.
        /// </summary>
        public IEnumerable<TrackedItem> RunForegroundIterativeFolderVerification(TrackedFolder trackedFolder)
        {
            TrackedItem[] trackedItems;
            try
            {
                trackedItems = VerifyFolder(trackedFolder, false);
            }
            catch (WebException e) when (e.Response == null)
            {
                throw new ConnectionErrorOnMetaDataRecoveryException(trackedFolder.SyncPath.ToString(), e);
            }
            catch (WebErrorException e)
            {
                throw new ServerErrorOnMetaDataRecoveryException(trackedFolder.SyncPath.ToString(), e);
            }
            foreach (var trackedItem in trackedItems)
            {
                yield return trackedItem;
            }
        }

        /// <summary>
        /// Verifies the folders and every folder the cloud holds below them; files whose cloud hash
        /// is missing are loaded again. A folder that fails keeps its recovery reason.
        /// </summary>
        public void VerifyFolders(IEnumerable<TrackedFolder> trackedFolders, out IEnumerable<TrackedFolder> errorFolders)
        {
            var failed = new List<TrackedFolder>();
            var pending = new Stack<TrackedFolder>(trackedFolders);
            while (pending.Count > 0)
            {
                var trackedFolder = pending.Pop();
                try
                {
                    var trackedItems = VerifyFolder(trackedFolder, true);
                    foreach (var subFolder in trackedItems.OfType<TrackedFolder>().Where(f => f.IsActive && f.CloudFolderId.HasValue))
                    {
                        pending.Push(subFolder);
                    }
                    var hashNeeded = trackedItems.OfType<TrackedFile>().Where(f => f.IsActive && f.IsCloudHashNeeded).ToArray();
                    if (hashNeeded.Length > 0)
                    {
                        VerifyFilesWithCloudHashesLoading(SyncPointOf(trackedFolder), hashNeeded);
                    }
                }
                catch (Exception e)
                {
                    log.Warn($"Metadata recovery of {trackedFolder.SyncPath} failed", e);
                    failed.Add(trackedFolder);
                }
            }
            errorFolders = failed;
        }

        /// <summary>
        /// Sets the reason a DLP or AVS policy holds the file back, from the cloud file's scan
        /// results and the sync point's policies. True when the reason changed.
        /// </summary>
        public bool ComparePolicyStatusAndUpdate(ILog log, SyncPoint syncPoint, ref TrackedFile trackedFile, File restFile)
        {
            var reason = PolicyReason(syncPoint, restFile);
            if (reason == trackedFile.CantChangeReason || (reason == null && !trackedFile.CantChangeReason.IsFlaggedByPolicy()))
            {
                return false;
            }
            log.InfoFormat("Policy status of {0} changes from {1} to {2}", trackedFile.SyncPath, trackedFile.CantChangeReason, reason);
            trackedFile = trackedFile.Set(cantChangeReason: reason);
            return true;
        }

        /// <summary>
        /// Records a file only the cloud has: AddedInCloud with the cloud's fields, held back while
        /// its cloud hash is missing or a policy keeps it.
        /// </summary>
        public TrackedFile CreateTrackedFile(ILog log, SyncPoint syncPoint, SyncPath syncPath, File restFile, ISyncDataCacheModifier syncDataCacheModifier, ActiveState activeState, string serviceName)
        {
            var cloudFile = new FileNeeded(restFile, syncPath);
            var cloudHash = Sha256Hash.FromStringToNullable(restFile.Hash);
            var trackedFile = syncDataCacheModifier.CreateFileRecord(syncPoint, syncPath, SyncState.AddedInCloud, null, null, null, activeState,
                cloudFile.CreationTimeUtc, null, null, restFile.FileId, restFile.LatestVersionId, restFile.Length, cloudHash,
                cloudFile.LastWriteTimeUtc, null, null, cantChangeReason: cloudHash == null ? CantChangeReason.CloudHashMissing : PolicyReason(syncPoint, restFile));
            log.DebugFormat("{0} recorded {1} from the cloud", serviceName, trackedFile);
            return trackedFile;
        }

        /// <summary>
        /// Loads the files' cloud metadata with their hashes, waiting a while for hashes the
        /// service does not have yet, and records what differs.
        /// </summary>
        public void VerifyFilesWithCloudHashesLoading(SyncPoint syncPoint, IEnumerable<TrackedFile> trackedFiles)
        {
            var restFiles = serviceLocator.Sync.Session.GetFiles(syncPoint.Id, trackedFiles.Where(f => f.CloudFileId.HasValue).Select(f => f.CloudFileId.Value), true)
                .SelectMany(page => page).ToArray();
            hashVerifier.GetMissingHashes(syncPoint, log, restFiles);
            serviceLocator.IO.Fiber.LockAndRun("MetaDataVerifier.VerifyFiles", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                var updated = new List<TrackedFile>();
                foreach (var restFile in restFiles)
                {
                    TrackedFile trackedFile;
                    if (modifier.TryGetByCloudId(syncPoint.Id, restFile.FileId, out trackedFile) && UpdateFromCloud(modifier, syncPoint, ref trackedFile, restFile))
                    {
                        updated.Add(modifier.UpdateRecord(trackedFile));
                    }
                }
                modifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, new DownloadsAvailableMessage(null, updated));
            }));
        }

        private SyncPoint SyncPointOf(TrackedFolder trackedFolder)
        {
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetById(trackedFolder.SyncPointId);
            if (syncPoint.SyncPath == null || !serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, syncPoint.SyncPath, out _))
            {
                throw new SyncPointNotMappedException(syncPoint);
            }
            return syncPoint;
        }

        /// <summary>
        /// Records the differences between the folder's children and the cloud's listing of them,
        /// matched by name, and returns the children as they then stand.
        /// </summary>
        private TrackedItem[] VerifyFolder(TrackedFolder trackedFolder, bool autoRetry)
        {
            var syncPoint = SyncPointOf(trackedFolder);
            var session = serviceLocator.Sync.Session;
            var cloudFolders = session.GetFolder_Folders(syncPoint.Id, trackedFolder.CloudFolderId.Value, autoRetry: autoRetry).SelectMany(page => page).ToArray();
            var cloudFiles = session.GetFolder_Files(syncPoint.Id, trackedFolder.CloudFolderId.Value, hash: true, scanResult: true, autoRetry: autoRetry)
                .SelectMany(page => page).ToArray();
            TrackedItem[] trackedItems = null;
            serviceLocator.IO.Fiber.LockAndRun("MetaDataVerifier.VerifyFolder", () => serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
            {
                if (!modifier.TryRefresh(ref trackedFolder))
                {
                    throw new PathNotFoundException(trackedFolder.SyncPath);
                }
                var seen = new HashSet<long>();
                var addedFolders = new List<TrackedFolder>();
                var addedFiles = new List<TrackedFile>();
                var updatedFiles = new List<TrackedFile>();
                foreach (var cloudFolder in cloudFolders)
                {
                    var syncPath = trackedFolder.SyncPath.Append(cloudFolder.Name);
                    TrackedFolder subFolder;
                    if (!modifier.TryGetDirectory(syncPoint.Id, syncPath, out subFolder))
                    {
                        addedFolders.Add(subFolder = modifier.CreateFolderRecord(syncPoint, syncPath, cloudFolder.FolderId, ActiveState.True,
                            SyncDirState.AddedInCloud, null, null, serviceLocator.GetUtcNow()));
                    }
                    else if (subFolder.CloudFolderId != cloudFolder.FolderId || !subFolder.IsActive)
                    {
                        subFolder = modifier.UpdateRecord(subFolder.Set(cloudFolderId: cloudFolder.FolderId, active: ActiveState.True));
                    }
                    seen.Add(subFolder.FileSystemFileId);
                }
                foreach (var cloudFile in cloudFiles)
                {
                    var syncPath = trackedFolder.SyncPath.Append(cloudFile.Filename);
                    TrackedFile trackedFile;
                    if (!modifier.TryGetFile(syncPoint.Id, syncPath, out trackedFile))
                    {
                        addedFiles.Add(trackedFile = CreateTrackedFile(log, syncPoint, syncPath, cloudFile, modifier, ActiveState.True, nameof(MetaDataVerifier)));
                    }
                    else if (UpdateFromCloud(modifier, syncPoint, ref trackedFile, cloudFile))
                    {
                        updatedFiles.Add(trackedFile = modifier.UpdateRecord(trackedFile));
                    }
                    seen.Add(trackedFile.FileSystemFileId);
                }

                // Children the cloud had and no longer lists were deleted there.
                var removed = modifier.GetSubDirectoriesInFolder(trackedFolder.Id).Cast<TrackedItem>().Concat(modifier.GetFilesInFolder(trackedFolder.Id))
                    .Where(item => item.IsActive && !seen.Contains(item.FileSystemFileId)
                        && ((item as TrackedFolder)?.CloudFolderId ?? ((TrackedFile)item).CloudFileId).HasValue)
                    .Select(item => item is TrackedFolder folder
                        ? (TrackedItem)modifier.UpdateRecord(folder.SetActive(ActiveState.False))
                        : modifier.UpdateRecord(((TrackedFile)item).SetActive(ActiveState.False)))
                    .ToArray();
                trackedFolder = modifier.UpdateRecord(trackedFolder.Set(metaDataRecoveryReason: (MetaDataRecoveryReason?)null));
                if (addedFolders.Count + addedFiles.Count + updatedFiles.Count > 0)
                {
                    modifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, new DownloadsAvailableMessage(addedFolders, updatedFiles, addedFiles));
                }
                if (removed.Any())
                {
                    modifier.PublishAfterCommit(serviceLocator.Delete.DeletesAvailable, new TrackedFoldersAndFiles(removed));
                }
                trackedItems = modifier.GetSubDirectoriesInFolder(trackedFolder.Id).Cast<TrackedItem>().Concat(modifier.GetFilesInFolder(trackedFolder.Id)).ToArray();
            }));
            return trackedItems;
        }

        /// <summary>
        /// Takes the cloud's fields when the cloud's file or version differs, a missing hash has come
        /// or the cloud lists an inactive file again (restored), then the policy status and the lock,
        /// announced once the change is committed. True when the file changed.
        /// </summary>
        private bool UpdateFromCloud(ISyncDataCacheModifier modifier, SyncPoint syncPoint, ref TrackedFile trackedFile, File restFile)
        {
            var cloudHash = Sha256Hash.FromStringToNullable(restFile.Hash);
            var changed = trackedFile.CloudFileId != restFile.FileId || trackedFile.CloudVersionId != restFile.LatestVersionId
                || (trackedFile.IsCloudHashNeeded && cloudHash != null) || !trackedFile.IsActive;
            if (changed)
            {
                trackedFile = trackedFile.Set(active: ActiveState.True, cloudFileId: restFile.FileId, cloudVersionId: restFile.LatestVersionId, cloudLength: restFile.Length,
                    cloudHash: cloudHash, cloudLastWriteTimeUtc: new FileNeeded(restFile).LastWriteTimeUtc,
                    cantChangeReason: cloudHash == null ? CantChangeReason.CloudHashMissing : trackedFile.IsCloudHashNeeded ? null : trackedFile.CantChangeReason);
            }
            changed = ComparePolicyStatusAndUpdate(log, syncPoint, ref trackedFile, restFile) || changed;
            var oldLock = trackedFile.Lock;
            var fileLock = restFile.Lock == null ? null : new Cache.FileLock(restFile.Lock);
            if (fileLock == oldLock)
            {
                return changed;
            }
            trackedFile = trackedFile.SetLock(fileLock);
            if (fileLock == null)
            {
                modifier.PublishAfterCommit(serviceLocator.Sync.FileUnlocked, new FileUnlockedMessage(trackedFile, oldLock));
            }
            else
            {
                modifier.PublishAfterCommit(oldLock == null ? serviceLocator.Sync.FileLocked : serviceLocator.Sync.FileLockUpdated, trackedFile);
            }
            return true;
        }

        /// <summary>
        /// The hold of both policies together: prohibited beats waiting for the scan.
        /// </summary>
        private static CantChangeReason? PolicyReason(SyncPoint syncPoint, File restFile)
        {
            var dlp = Hold(syncPoint.DlpSettings, restFile.GetScanResult(DasType.DLP));
            var avs = Hold(syncPoint.AvsSettings, restFile.GetScanResult(DasType.AVS));
            if (dlp == 2 || avs == 2)
            {
                return dlp == avs ? CantChangeReason.ProhibitedByAVSAndDLP : dlp == 2 ? CantChangeReason.DLPProhibited : CantChangeReason.AVSProhibited;
            }
            if (dlp == 1 || avs == 1)
            {
                return dlp == avs ? CantChangeReason.InAvsAndDlpScanQueue : dlp == 1 ? CantChangeReason.InDLPScanQueue : CantChangeReason.InAVSScanQueue;
            }
            return null;
        }

        /// <summary>
        /// What one policy's access through the folder does with the scan's result: 0 allows the
        /// file, 1 holds it until it is classified, 2 prohibits it.
        /// </summary>
        private static int Hold(SyncPointPolicySettings settings, SyncScanResult scanResult)
        {
            if (settings == null || !settings.Enabled || scanResult == null)
            {
                return 0;
            }
            switch (scanResult.DasScanResultType)
            {
                case DasScanResultType.Sensitive:
                    return settings.AccessViaFolder.Restricted == PolicyReaction.Disallow ? 2 : 0;
                case DasScanResultType.Insensitive:
                    return settings.AccessViaFolder.Unrestricted == PolicyReaction.Disallow ? 2 : 0;
                case DasScanResultType.Unclassified:
                    return settings.AccessViaFolder.Unclassified == PolicyReaction.Disallow ? 1 : 0;
                default:
                    return 0;
            }
        }
    }
}
