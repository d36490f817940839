/*
 * Collects folder-created and folder-deleted events in a batching queue keyed by folder Id, then
 * sends each batch to the service, grouped by every mapped sync point above each folder. Deletions
 * are checked against the deleter's changelogs and the disk before they are sent. A successful
 * create marks the folder synchronized in the data store. A deletion that succeeded for all of a
 * folder's sync points removes the folder from the sync data cache and may request a state update
 * for its parent. Failed sends are re-queued on the fiber after RESUBMITDELAY, and two counters
 * feed NumUnsubmittedDirectories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    public class DirectorySubmitter : Submitter<CachedFolderAndStatus, long>, IDirectorySubmitter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DirectorySubmitter));

        private ServiceLocator serviceLocator;
        private ISyncDataCache syncDataCache;
        private IFiber fiber;
        /// <summary>
        /// Size of the batch currently inside Submit; the finally block resets it to zero even when
        /// Submit throws.
        /// </summary>
        private int numUnsubmittedDirectories;
        /// <summary>
        /// Folders whose send failed and that wait on the fiber to be re-queued; changed only
        /// through Interlocked.
        /// </summary>
        private int numUnsubmittedDirectoriesInError;

        /// <summary>
        /// Count and Interval are read once here, so set them before this call. base.Initialize
        /// runs first because Submit and CleanQueue use the services it stores.
        /// </summary>
        public override void Initialize(ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);

            this.serviceLocator = serviceLocator;
            syncDataCache = serviceLocator.IO.SyncDataCache;

            fiber = serviceLocator.Threading.CreateNewFiber();

            // Items are keyed by CachedFolder.Id. The subscriber, the retries scheduled by
            // TryTransmitToService and CleanQueue all share the fiber created above.
            subscriber = new TimedBatchSubscriber<CachedFolderAndStatus, long>(fiber, Submit, x => x.CachedFolder.Id,
                                                                               Count, TimeSpan.FromMilliseconds(200), Interval);

            // Created and deleted folders share one queue; each item's FolderStatus tells Submit
            // which kind it is.
            serviceLocator.IO.FolderCreated.SubscribeOnProducerThreads(x => subscriber.ReceiveOnProducerThread(x));
            serviceLocator.IO.FolderDeleted.SubscribeOnProducerThreads(x => subscriber.ReceiveOnProducerThread(x));

            // After sync point mappings change, queued folders with no sync point above them are
            // dropped.
            serviceLocator.Sync.SyncPointsMappingsChanged.Subscribe(fiber, _ => CleanQueue());
        }

        /// <summary>
        /// Adds queued, in-flight and retry-waiting folders: 5 queued, a batch of 3 in Submit and 2
        /// awaiting retry report 10.
        /// </summary>
        public int NumUnsubmittedDirectories
        {
            get { return GetCount() + numUnsubmittedDirectories + numUnsubmittedDirectoriesInError; }
        }


        private void Submit(IList<CachedFolderAndStatus> batch)
        {
            Thread.VolatileWrite(ref numUnsubmittedDirectories, batch.Count);
            try
            {
                // The duplicate check only logs; duplicate paths still go through the rest of
                // Submit.
                if (log.IsWarnEnabled)
                {
                    HashSet<string> pathsSeen = new HashSet<string>();
                    foreach (var b in batch)
                    {
                        if (pathsSeen.Contains(b.CachedFolder.SyncPath.OriginalPath))
                        {
                            log.WarnFormat("Duplicate folder sent to Submit(): {0}", b.CachedFolder.SyncPath.OriginalPath);
                        }
                        pathsSeen.Add(b.CachedFolder.SyncPath.OriginalPath);
                    }
                }

                // Both maps go from sync point Id to the folders to send there; one folder appears
                // once for each mapped ancestor sync point.
                Dictionary<int, List<CachedFolderAndRestFolder>> createdBySyncPoint = new Dictionary<int, List<CachedFolderAndRestFolder>>();
                Dictionary<int, List<CachedFolderAndRestFolder>> deletedBySyncPoint = new Dictionary<int, List<CachedFolderAndRestFolder>>();



                // Get a Dictionary mapping folder IDs to lists of Syncpoints in which they should be deleted.
                PathsAndSyncpointIds pathsAndSyncpointIds = new PathsAndSyncpointIds();
                // Keyed by OriginalPath, holding one rest Folder per ancestor sync point; used to
                // upgrade statuses after the deleter check.
                Dictionary<string, List<Folder>> mapOfFolderRest = new Dictionary<string, List<Folder>>();
                // If a folder is to be deleted, this maps the CachedFolder ID of the folder to the list of SyncPoints of ancestors
                Dictionary<long, HashSet<int>> deletedByFolderId = new Dictionary<long, HashSet<int>>();
                {
                    foreach (var cachedFolderAndStatus in batch)
                    {
                        // Removed and ConfirmedRemoved both count as deletions.
                        var removed = cachedFolderAndStatus.FolderStatus == FolderStatus.Removed || cachedFolderAndStatus.FolderStatus == FolderStatus.ConfirmedRemoved;
                        var folder = cachedFolderAndStatus.CachedFolder;

                        var directoriesAndStatuses = removed ? deletedBySyncPoint : createdBySyncPoint;


                        // Only mapped sync points come back, so a folder with no mapped ancestor
                        // adds no entries and is not sent.
                        SyncPoint[] ancestorSyncPointIDs = GetAncestors(cachedFolderAndStatus.CachedFolder.SyncPath).ToArray();
                        if (removed)
                        {
                            // If the same Id appears twice in a batch, the later item's set
                            // replaces the earlier one.
                            deletedByFolderId[folder.Id] = new HashSet<int>(ancestorSyncPointIDs.Select(s => s.Id));
                        }

                        // For each SyncPoint containing this folder...
                        foreach (var syncPoint in ancestorSyncPointIDs)
                        {
                            // Deleting a sync point's own root unmaps that sync point, and no
                            // deletion is sent to it.
                            if (removed && folder.SyncPath.OriginalPath.Equals(syncPoint.Path))
                            {
                                log.InfoFormat("Root directory for syncpoint {0} was deleted.  Unmapping Syncpoint", syncPoint.Name);
                                syncPointSet.UnmapDueToNotFound(syncPoint.Id);
                                continue;
                            }
                            else if(removed && !Directory.Exists(syncPoint.Path))
                            {
                                log.ErrorFormat("Attempted to submit deletion of directory, when syncpoint's root folder doesn't exist: {0}", cachedFolderAndStatus.CachedFolder.SyncPath.OriginalPath);
                                syncPointSet.UnmapDueToNotFound(syncPoint.Id);
                                continue;
                            }

                            // Status starts as the incoming status and may be raised to
                            // ConfirmedRemoved below.
                            var restFolder = new Folder
                            {
                                SyncpointId = syncPoint.Id,
                                VirtualPath = PathUtil.GetVirtualPath(syncPoint, cachedFolderAndStatus.CachedFolder.SyncPath),
                                Status = cachedFolderAndStatus.FolderStatus
                            };

                            // Add this restfolder to the data structures mapping Syncpoint IDs to lists of rest folders
                            List<CachedFolderAndRestFolder> list;
                            if (!directoriesAndStatuses.TryGetValue(syncPoint.Id, out list))
                            {
                                list = new List<CachedFolderAndRestFolder>();
                                directoriesAndStatuses[syncPoint.Id] = list;
                            }

                            // The same restFolder object is stored here and in mapOfFolderRest, so
                            // later status changes reach what gets sent.
                            var cachedFolderAndRestFolder = new CachedFolderAndRestFolder()
                            {
                                RestFolder = restFolder,
                                CachedFolder = folder,
                            };

                            list.Add(cachedFolderAndRestFolder);
                            List<Folder> folderRestList;
                            if (!mapOfFolderRest.TryGetValue(folder.SyncPath.OriginalPath, out folderRestList))
                            {
                                folderRestList = new List<Folder>();
                                mapOfFolderRest[folder.SyncPath.OriginalPath] = folderRestList;
                            }

                            // for checking later on. The mapping is 1 CachedFolder (corresponding to folder in path) to possibly 0 or more restFolders
                            folderRestList.Add(restFolder);

                            // Every path and sync point pair is recorded, created ones included,
                            // and the deleter then filters the set.
                            pathsAndSyncpointIds.AddPathAndSyncpointId(folder.SyncPath.OriginalPath, syncPoint.Id);
                        }
                    }

                    // Sanity check - did the folders actually receive deletion changelogs?
                    pathsAndSyncpointIds = deleter.FilterToDeletedFolders(pathsAndSyncpointIds);

                    // For each pair of path and syncpoint IDs, loop over all folders with this path
                    // if they are in this list, mark this folder as confirmed removed
                    foreach (var kvp in pathsAndSyncpointIds)
                    {
                        // The key is matched against mapOfFolderRest, whose keys are OriginalPath
                        // values.
                        var virtualPath = kvp.Key;
                        var syncpointIds = kvp.Value;

                        List<Folder> restFolders;
                        if (mapOfFolderRest.TryGetValue(virtualPath, out restFolders))
                        {
                            foreach (var restFolder in restFolders)
                            {
                                if (syncpointIds.Contains(restFolder.SyncpointId))
                                {
                                    // Only the sync points the deleter returned are upgraded: for
                                    // a folder under sync points 1 and 2 with only 2 returned,
                                    // just the Folder for 2 becomes ConfirmedRemoved.
                                    restFolder.Status = FolderStatus.ConfirmedRemoved;
                                }
                            }
                        }
                    }
                }

                // Send all created folders
                foreach (var kvp in createdBySyncPoint)
                {
                    // Captures this iteration's folders and syncPointId for the IO executor.
                    Action ancestor_action = null;
                    {
                        int syncPointId = kvp.Key;
                        List<CachedFolderAndRestFolder> folders = kvp.Value;

                        // Log folders
                        if (log.IsInfoEnabled)
                        {
                            StringBuilder builder = new StringBuilder(string.Format("Submitting directories to {0}", syncPointSet.GetNameForLogging(syncPointId)));
                            foreach (var folder in folders)
                            {
                                builder.AppendFormat("\n\t{0}", folder.RestFolder.ToLoggingString());
                            }
                            log.Info(builder.ToString());
                        }

                        SyncPoint sp;
                        // A sync point that is no longer known is skipped; its folders are neither
                        // sent nor re-queued.
                        if (syncPointSet.TryGetById(syncPointId, out sp))
                        {
                            // Read-only sync points get no creates; the folders are logged and
                            // dropped.
                            if (sp.UploadEnabled)
                            {
                                // Transmit folders
                                if (TryTransmitToService("created", PostFolders, syncPointId, folders))
                                {
                                    // Runs only after a successful post; a failed post was already
                                    // re-queued inside TryTransmitToService.
                                    serviceLocator.IO.Execute(ancestor_action ?? (ancestor_action = () =>
                                    {
                                        foreach (var folder in folders)
                                        {
                                            log.DebugFormat("Setting {0} as synchronized", folder.CachedFolder.SyncPath.OriginalPath);
                                            dataStore.UpsertSyncDirState(folder.CachedFolder.Id, syncPointId, true);
                                        }
                                    }));
                                }
                            }
                            else
                            {
                                log.InfoFormat("Not submitting {0} to {1} because it is read-only", folders.Select(folder => folder.CachedFolder.SyncPath.OriginalPath).Join(","), sp.Name);
                            }
                        }
                    }
                }

                {
                    // Parent paths are collected across all sync points and deduplicated, then
                    // published once each after the loop.
                    HashSet<string> updateQueuePaths = new HashSet<string>();

                    // Send all deleted folders
                    foreach (var kvp in deletedBySyncPoint)
                    {
                        Action ancestor_action = null;
                        {
                            int syncPointId = kvp.Key;
                            List<CachedFolderAndRestFolder> folders = kvp.Value;

                            SyncPoint sp;
                            if (syncPointSet.TryGetById(syncPointId, out sp))
                            {
                                {
                                    // Sanity check - make sure each folder actually got deleted from disk
                                    List<CachedFolderAndRestFolder> foldersToCheckDeletion = new List<CachedFolderAndRestFolder>(folders.Count);
                                    foreach (var folder in folders)
                                    {
                                        // ConfirmedRemoved folders skip both the disk check and
                                        // the read-only check.
                                        if (folder.RestFolder.Status == FolderStatus.ConfirmedRemoved)
                                        {
                                            foldersToCheckDeletion.Add(folder);
                                        }
                                        else if (Directory.Exists(folder.CachedFolder.SyncPath.OriginalPath)
                                              || Directory.Exists(folder.CachedFolder.SyncPath.OriginalPath.Normalize(NormalizationForm.FormC))
                                              || Directory.Exists(folder.CachedFolder.SyncPath.OriginalPath.Normalize(NormalizationForm.FormD)))
                                        {
                                            log.ErrorFormat("Attempted to delete a directory that still exists: {0}", folder.CachedFolder.SyncPath.OriginalPath);
                                        }
                                        else if (sp.UploadEnabled)
                                        {
                                            log.DebugFormat("Verified that {0} is missing", folder.CachedFolder.SyncPath.OriginalPath);
                                            foldersToCheckDeletion.Add(folder);
                                        }
                                        else
                                        {
                                            log.InfoFormat("Not submitting {0} because {1} is read-only", folder.CachedFolder.SyncPath.OriginalPath, sp.Name);
                                        }
                                    }
                                    // Only verified folders are logged and sent. The list may be
                                    // empty, and the send is still attempted with an empty array.
                                    folders = foldersToCheckDeletion;
                                }

                                // Log folders
                                if (log.IsInfoEnabled)
                                {
                                    StringBuilder builder = new StringBuilder(String.Format("Deleting directories from {0}", syncPointSet.GetNameForLogging(syncPointId)));
                                    foreach (var folder in folders)
                                    {
                                        builder.AppendFormat("\n\t{0}", folder.RestFolder.ToLoggingString());
                                    }
                                    log.Info(builder.ToString());
                                }

                                List<CachedFolder> directories = new List<CachedFolder>();

                                // Transmit folders
                                if (TryTransmitToService("deleted", session.DeleteFolders, syncPointId, folders))
                                {
                                    // Removes this sync point from the folder's pending set. A
                                    // folder under sync points 4 and 7 goes to {7} after 4
                                    // succeeds and to {} after 7, and only then is it queued for
                                    // cache removal.
                                    foreach (var folder in folders)
                                    {
                                        HashSet<int> syncPointIds = deletedByFolderId[folder.CachedFolder.Id];
                                        syncPointIds.Remove(syncPointId);
                                        if (syncPointIds.Count == 0)
                                        {
                                            log.DebugFormat("Successfully deleted folder {0} ({1}) from all syncpoints", folder.CachedFolder.SyncPath.OriginalPath, folder.CachedFolder.Id);
                                            directories.Add(folder.CachedFolder);
                                            // Only when the cache does not report the path as
                                            // synchronized is a parent update requested.
                                            if (!syncDataCache.IsSynchronized(folder.CachedFolder.SyncPath))
                                            {
                                                // A trailing separator is trimmed first so the
                                                // parent is found: "C:\a\b\" becomes "C:\a\b", whose
                                                // directory is "C:\a".
                                                string pathToUpdateAfterDir = Path.GetDirectoryName(folder.CachedFolder.SyncPath.OriginalPath.TrimEnd(Path.DirectorySeparatorChar));
                                                updateQueuePaths.Add(pathToUpdateAfterDir);
                                            }
                                        }
                                    }
                                    // The cache removal runs on the IO executor, even when no
                                    // folder has finished all its sync points.
                                    serviceLocator.IO.Execute(ancestor_action ?? (ancestor_action = () =>
                                        serviceLocator.IO.SyncDataCache.ModifySyncData(syncDataModifier =>
                                        {
                                            foreach (var directory in directories)
                                            {
                                                syncDataModifier.DeleteDirectory(directory.SyncPath);
                                            }
                                        })));
                                }
                            }
                        }
                    }
                    
                    foreach (var updateQueuePath in updateQueuePaths)
                    {
                        serviceLocator.Events.UpdateStateRequired.Publish(new SyncPath(updateQueuePath));
                    }
                }
            }
            finally
            {
                // Reset even on an exception, so NumUnsubmittedDirectories stops counting the
                // batch.
                Thread.VolatileWrite(ref numUnsubmittedDirectories, 0);
            }
        }

        /// <summary>
        /// Adapts session.PostFolders to the Action&lt;int, Folder[]&gt; form that
        /// TryTransmitToService takes.
        /// </summary>
        private void PostFolders(int syncPointId, Folder[] folders)
        {
            session.PostFolders(syncPointId, folders);
        }

        private class CachedFolderAndRestFolder
        {
            public Folder RestFolder;
            public CachedFolder CachedFolder;
        }

        /// <summary>
        /// Returns true after a successful call. On any exception it logs, returns false and, if
        /// the sync point is still known, schedules a re-queue; it never rethrows.
        /// </summary>
        private bool TryTransmitToService(string description, Action<int, Folder[]> serviceMethod, int syncPointId, List<CachedFolderAndRestFolder> folders)
        {
            int foldersCount = folders.Count;
            try
            {
                serviceMethod(syncPointId, folders.Select(f => f.RestFolder).ToArray());
                return true;
            }
            catch (Exception ex)
            {
                // Shown in the log when the sync point can no longer be found; in that case
                // nothing is re-queued.
                string syncPointName = "???";
                SyncPoint syncPoint;
                if (syncPointSet.TryGetById(syncPointId, out syncPoint))
                {
                    syncPointName = syncPoint.Name;
                    // Counted before scheduling and subtracted after re-queueing, so
                    // NumUnsubmittedDirectories covers the wait.
                    Interlocked.Add(ref numUnsubmittedDirectoriesInError, foldersCount);
                    fiber.Schedule(() =>
                    {
                        foreach (var pair in folders)
                        {
                            // Re-queues with the rest status, so a folder raised to
                            // ConfirmedRemoved keeps that status on retry.
                            subscriber.ReceiveOnProducerThread(new CachedFolderAndStatus(pair.CachedFolder, pair.RestFolder.Status));
                        }
                        Interlocked.Add(ref numUnsubmittedDirectoriesInError, -1 * foldersCount);
                    }, RESUBMITDELAY);
                }

                string logMessage =
                    string.Format("Exception when posting {0} folders to SyncPoint {1} ({2}):\n\t{3}",
                                    description, syncPointName, syncPointId, string.Join("\n\t", folders.Select(f => f.RestFolder.VirtualPath).ToArray()));

                log.Warn(logMessage, ex);
                return false;
            }
        }

        /// <summary>
        /// Uses syncPointSet.GetAncestors directly, not the mapped-only helper, so a folder stays
        /// queued if any sync point, mapped or not, lies above it.
        /// </summary>
        private void CleanQueue()
        {
            subscriber.RemoveWhere(cf => null == syncPointSet.GetAncestors(cf.CachedFolder.SyncPath).FirstOrDefault());
        }
    }
}
