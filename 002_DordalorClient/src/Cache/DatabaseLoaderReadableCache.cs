/*
 * Builds the in-memory tracked folder and file indexes at startup from the records in the
 * persistent data store, and repairs the store where records cannot be placed. The constructor
 * groups every stored directory and file by parent id, then walks down from each root directory
 * whose sync point is mapped, and ConstructTrackedFiles and ConstructTrackedFolders remove each
 * parent's group once it is placed. Leftover groups, duplicated sibling paths, roots of unknown or
 * unmapped sync points and mapped sync points lacking a root are then deleted from or created in
 * the store in a single modifier commit. The index mutators are committed last, after the store
 * changes.
 */
namespace Dordalor.Client.Cache
{
using log4net;
using Dordalor.Client.Collections;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using System;
using System.Collections.Immutable;
using System.Linq;

public sealed class DatabaseLoaderReadableCache : ReadableCache
{
    private static readonly ILog log = LogManager.GetLogger(typeof(DatabaseLoaderReadableCache));

    /// <summary>
    /// Siblings whose path repeats an earlier sibling's path are collected here by the recursive
    /// iterators during traversal, deleted from the store in the constructor, and then cleared.
    /// </summary>
    private readonly System.Collections.Generic.List<SyncDir> foldersWithDuplicatedPaths = new System.Collections.Generic.List<SyncDir>();
    private readonly System.Collections.Generic.List<SyncFile> filesWithDuplicatedPaths = new System.Collections.Generic.List<SyncFile>();

    /// <summary>
    /// Both indexes are handed back through the out parameters as well as stored in the base
    /// fields, and are filled only through their mutators, which are committed at the end of the
    /// constructor.
    /// </summary>
    public DatabaseLoaderReadableCache(ServiceLocator serviceLocator, out ReadSafeIndexedDictionary<TrackedFolder, long> indexedTrackedFolders, out ReadSafeIndexedDictionary<TrackedFile, long> indexedTrackedFiles)
        : base(serviceLocator)
    {
        // Grouping by parent id lets the traversal pull children folder by folder; any group still
        // present after the traversal belongs to a parent that was never reached, and its records
        // are deleted from the store.
        var syncFilesByParentId = new AutoDictionary_New<long, System.Collections.Generic.List<SyncFile>>();
        var topSyncDirs = new System.Collections.Generic.List<SyncDir>();
        var syncDirsThatShouldChange = new System.Collections.Generic.List<SyncDir>();
        var syncDirsByParentId = new AutoDictionary_New<long, System.Collections.Generic.List<SyncDir>>();

        // Snapshot of the newest event id per sync point; entries for sync points whose root is
        // recreated below are removed from both the store and this snapshot.
        NewestEventIds = serviceLocator.IO.DataStore.GetAllNewestEventIds().ToImmutableDictionary(KV => KV.Key, KV => KV.Value);
        trackedFoldersIndex = indexedTrackedFolders = ConstructEmptyReadSafeTrackedFoldersIndex();
        trackedFilesIndex = indexedTrackedFiles = ConstructEmptyReadSafeTrackedFilesIndex();

        foreach (var syncDir in serviceLocator.IO.DataStore.GetAllSyncDirs())
        {
            // A directory with no parent id is a sync point root; every other directory joins its
            // parent's group, relying on the dictionary indexer to supply a list for a key not
            // seen before.
            if (syncDir.parentId.HasValue == false)
            {
                //top dir
                topSyncDirs.Add(syncDir);
            }
            else
            {
                syncDirsByParentId[syncDir.parentId.Value].Add(syncDir);
            }
        }

        // Becomes true when at least one file is in CantUpload for a reason other than Excluded;
        // files blocked only as Excluded leave it false.
        isAnyFileCantUpload = false;
        foreach (var syncFile in serviceLocator.IO.DataStore.GetAllSyncFiles())
        {
            syncFilesByParentId[syncFile.parentId].Add(syncFile);
            if (syncFile.syncState == SyncState.CantUpload && syncFile.cantChangeReason != CantChangeReason.Excluded)
            {
                isAnyFileCantUpload = true;
            }
        }

        // Changes made through these mutators stay pending until the Commit calls at the end, and
        // the later query for sync points without a root reads through the folder mutator, so
        // roots added in this loop count.
        using (var trackedFoldersIndexMutator = indexedTrackedFolders.GetMutator())
        using (var trackedFilesIndexMutator = indexedTrackedFiles.GetMutator())
        {
            // Roots whose sync point is unknown to the sync point set or not mapped go here for
            // deletion; their descendants are never traversed and so stay in the parent groups,
            // where the orphan cleanup deletes them too.
            var syncDirsForNotActiveSyncPoints = new System.Collections.Generic.List<SyncDir>();
            foreach (var topSyncDir in topSyncDirs)
            {
                // A sync point is identified by the pair of the stored sync point id and regional
                // orchestration id.
                var syncPointId = new SyncPointId(topSyncDir.syncPointId, topSyncDir.regionalOrchestrationId);
                if (serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out var trackedSyncPoint))
                {
                    // we must construct only SyncPoint which is already on disk
                    if (trackedSyncPoint.State.IsMapped())
                    {
                        // make sure the enumerators are all called
                        ConstructTrackedFiles(trackedFilesIndexMutator, trackedSyncPoint, trackedSyncPoint.SyncPath, topSyncDir.id, syncFilesByParentId).ToArray();
                        // Both construct methods are lazy iterators, so ToArray forces them to
                        // run; without it nothing would be indexed and no parent group would be
                        // removed. Files of the root are placed before its folders, and only the
                        // folder walk descends further.
                        ConstructTrackedFolders(trackedFoldersIndexMutator, trackedFilesIndexMutator, trackedSyncPoint, trackedSyncPoint.SyncPath, topSyncDir.id, syncFilesByParentId, syncDirsByParentId).ToArray();

                        var attributes = topSyncDir.attributes;
                        // For a Drive sync point on macOS, the root's ReadOnly and Windows12 flags
                        // are cleared; if either was set, the cleared attributes are used for the
                        // in-memory root and the record is queued for an update in the store.
                        if (trackedSyncPoint.State.IsDrive()
                            && serviceLocator.Platform.PlatformName == "macOS")
                        {
                            if (attributes.HasFlag(ItemFileAttributes.ReadOnly) || attributes.HasFlag(ItemFileAttributes.Windows12))
                            {
                                attributes = attributes & ~(ItemFileAttributes.ReadOnly | ItemFileAttributes.Windows12);

                                var syncDir = topSyncDir;
                                syncDir.attributes = attributes;
                                syncDirsThatShouldChange.Add(syncDir);
                            }
                        }

                        // create root folder
                        var trackedFolder = TrackedFolder.Construct(
                            topSyncDir.id,
                            syncPointId,
                            topSyncDir.parentId,
                            topSyncDir.cloudFolderId,
                            trackedSyncPoint.SyncPath,
                            topSyncDir.active,
                            topSyncDir.cantChangeDirReason,
                            topSyncDir.syncDirState,
                            topSyncDir.metaDataRecoveryReason,
                            topSyncDir.oldName,
                            topSyncDir.oldParentId,
                            topSyncDir.favorite,
                            topSyncDir.cloudMovedParentId,
                            topSyncDir.cloudMovedName,
                            topSyncDir.creationTimeUtc,
                            topSyncDir.lastWriteTimeUtc,
                            attributes,
                            topSyncDir.lastSyncErrorTimeUtc,
                            topSyncDir.lastAccessTimeUtc,
                            topSyncDir.changeTimeUtc);
                        // The root is indexed under the sync point's own path, not a path built
                        // from a stored name.
                        trackedFoldersIndexMutator.AddOrUpdate(trackedFolder);
                        // Dropping the root's groups keeps nothing under the root id for the
                        // orphan cleanup below.
                        syncFilesByParentId.Remove(topSyncDir.id);
                        syncDirsByParentId.Remove(topSyncDir.id);
                    }
                    else
                    {
                        syncDirsForNotActiveSyncPoints.Add(topSyncDir);
                    }
                }
                else
                {
                    syncDirsForNotActiveSyncPoints.Add(topSyncDir);
                }
            }

            // The duplicate lists are filled during the traversal above, so this check must come
            // after it.
            var isError = foldersWithDuplicatedPaths.Any() || filesWithDuplicatedPaths.Any();
            if (isError)
            {
                log.ErrorFormat("Some folders or files were tracked (i.e. in db) but has the same path as other tracked folders or files");
            }

            // Remove root folders which disappeared from disk or DB
            var syncPointsWithoutDbEntry = serviceLocator.Sync.SyncPointSet
                .Where(sp => sp.State.IsMapped())
                .Where(sp => trackedFoldersIndexMutator.GetValuesByProperty(trackedFoldersSyncPointIdIndex, sp.Id).Any() == false)
                .ToArray();
            // Mapped sync points with no folder indexed under their id, because their root record
            // was missing or discarded, get a new root. The store is opened for writing only when
            // some repair is needed; otherwise just the index mutators are committed.
            if (syncPointsWithoutDbEntry.Length > 0 || syncDirsForNotActiveSyncPoints.Count > 0 || syncDirsByParentId.Count > 0 || syncFilesByParentId.Count > 0
                || isError || syncDirsThatShouldChange.Count > 0)
            {
                log.Warn("Updating database with missing root folders and missing child folders and files");
                using (var modifier = serviceLocator.IO.DataStore.GetModifier())
                {
                    //this will handle migration on first launch
                    foreach (var syncDir in syncDirsThatShouldChange)
                    {
                        // These are the macOS Drive roots whose attribute flags were cleared
                        // above.
                        modifier.UpdateDirectory(syncDir);
                    }

                    foreach (var syncPoint in syncPointsWithoutDbEntry)
                    {
                        log.WarnFormat("SyncPoint {0} (Id: {1}) folder not found in the database, creating the root folder", syncPoint.Name, syncPoint.Id);
                        var currentUtcTime = serviceLocator.GetUtcNow();
                        // The missing root is created with no name and no parent, as Synchronized
                        // with recovery reason SyncPointNotLoadedOrEmpty and all four timestamps
                        // set to one current UTC time; the same values go into the index under the
                        // id the store returns.
                        var folderId = modifier.CreateDirectory(
                            new SyncDir()
                            {
                                cloudFolderId = syncPoint.RootFolderId,
                                parentId = null,
                                name = null, // root folder should have no name
                                active = ActiveState.True,
                                syncPointId = syncPoint.Id.Id,
                                regionalOrchestrationId = syncPoint.Id.RegionalOrchestrationLayerId,
                                syncDirState = SyncDirState.Synchronized,
                                cantChangeDirReason = null,
                                metaDataRecoveryReason = MetaDataRecoveryReason.SyncPointNotLoadedOrEmpty, // this will force initial sync
                                oldName = null,
                                oldParentId = null,
                                favorite = Favorite.None,
                                creationTimeUtc = currentUtcTime,
                                lastAccessTimeUtc = currentUtcTime,
                                changeTimeUtc = currentUtcTime,
                                lastWriteTimeUtc = currentUtcTime
                            });

                        trackedFoldersIndexMutator.AddOrUpdate(TrackedFolder.Construct(
                            folderId,
                            syncPoint.Id,
                            null,
                            syncPoint.RootFolderId,
                            syncPoint.SyncPath,
                            ActiveState.True,
                            null, // cantChangeDirReason
                            SyncDirState.Synchronized,
                            MetaDataRecoveryReason.SyncPointNotLoadedOrEmpty, // force initial sync 
                            null, // oldName
                            null, // oldParentId
                            Favorite.None,
                            null, // cloudMovedParentId
                            null, // cloudMovedName
                            currentUtcTime,
                            currentUtcTime,
                            ItemFileAttributes.None,
                            null, // lastSyncErrorTimeUtc
                            currentUtcTime,
                            currentUtcTime));

                        // this ID was assigned to Sync Point that does not exists anymore, lets remove it so it can crate new EventId if new Sync Point gets same ID
                        modifier.DeleteNewestEventId(syncPoint.Id);
                        // Keeps the in-memory snapshot in step with the store deletion just above.
                        NewestEventIds = NewestEventIds.Remove(syncPoint.Id);
                    }

                    // Only the second and later siblings with a repeated path are deleted; the
                    // first stays indexed. For example, two files named a.txt under folder 5 leave
                    // the first one indexed and delete the second.
                    foreach (var filesWithDuplicatedPath in filesWithDuplicatedPaths)
                    {
                        modifier.DeleteFile(filesWithDuplicatedPath.id);
                    }

                    foreach (var foldersWithDuplicatedPath in foldersWithDuplicatedPaths)
                    {
                        modifier.DeleteDirectory(foldersWithDuplicatedPath.id);
                    }

                    foreach (var syncDir in syncDirsForNotActiveSyncPoints)
                    {
                        log.WarnFormat("Sub syncDir {0} (Id: {1}) is deeper in file hierarchy that it's SyncPoint, deleting folder info from database and all children", syncDir.name, syncDir.id);
                        modifier.DeleteDirectory(syncDir.id);
                    }

                    // Remaining directory groups belong to parents that were never placed:
                    // children of deleted roots, of duplicated folders, or of parent ids with no
                    // stored directory.
                    foreach (var syncDir in syncDirsByParentId.Values.SelectMany(syncDir => syncDir))
                    {
                        log.WarnFormat("SyncDir {0} (Id: {1}) cannot be loaded into memory, persistent store is malformed - deleting folder info from database and all children", syncDir.name, syncDir.id);
                        modifier.DeleteDirectory(syncDir.id);
                    }

                    // Remaining file groups are orphans for the same reasons as the directory
                    // groups above.
                    foreach (var syncFile in syncFilesByParentId.Values.SelectMany(syncFile => syncFile))
                    {
                        log.WarnFormat("SyncFile {0} (Id: {1}) cannot be loaded into memory, persistent store is malformed - deleting file info from database", syncFile.name, syncFile.id);
                        modifier.DeleteFile(syncFile.id);
                    }

                    // Emptying the duplicate lists after their records are deleted leaves these
                    // instance fields empty once construction ends.
                    filesWithDuplicatedPaths.Clear();
                    foldersWithDuplicatedPaths.Clear();

                    // Store changes are committed before the index mutators below.
                    modifier.Commit();
                }
            }

            // Files are committed before folders, and both commits run whether or not the store
            // was modified.
            trackedFilesIndexMutator.Commit();
            trackedFoldersIndexMutator.Commit();
        }
    }

    /// <summary>
    /// Lazily indexes and yields the files stored under parentId, each with a path built from the
    /// parent's path and its own name. Duplicates are detected only among files of this one parent.
    /// The group for parentId is removed only after the sequence is fully enumerated, so callers
    /// must run it to the end.
    /// </summary>
    private System.Collections.Generic.IEnumerable<TrackedFile> ConstructTrackedFiles(ReadSafeIndexedDictionaryMutator<TrackedFile, long> trackedFilesIndexMutator, SyncPoint syncPoint, SyncPath parentSyncPath, long parentId, AutoDictionary<long, System.Collections.Generic.List<SyncFile>> syncFilesByParentId)
    {
        var constructedSyncPaths = new System.Collections.Generic.HashSet<SyncPath>();
        foreach (var syncFile in syncFilesByParentId[parentId])
        {
            var syncPath = new SyncPath(parentSyncPath, syncFile.name);
            // The first file with a given path wins, in the order the store returned them; later
            // ones are recorded as duplicates and not indexed.
            if (constructedSyncPaths.Contains(syncPath))
            {
                filesWithDuplicatedPaths.Add(syncFile);
                log.WarnFormat("File path {0} does exists more then once in the database", syncPath);
            }
            else
            {
                constructedSyncPaths.Add(syncPath);

                // create files for this folder
                var trackedFile = TrackedFile.Construct(
                    syncFile.id,
                    syncFile.parentId,
                    syncPoint.Id,
                    syncPath,
                    syncFile.cloudFileId,
                    syncFile.versionId,
                    syncFile.cloudVersionId,
                    syncFile.length,
                    syncFile.cloudLength,
                    Sha256Hash.FromStringToNullable(syncFile.hash),
                    Sha256Hash.FromStringToNullable(syncFile.cloudHash),
                    Sha256Hash.FromStringToNullable(syncFile.downloadingHash),
                    syncFile.creationTimeUtc,
                    syncFile.lastWriteTimeUtc,
                    syncFile.lastAccessTimeUtc,
                    syncFile.lastSyncErrorTimeUtc,
                    syncFile.cloudLastWriteTimeUtc,
                    syncFile.dateAddedUtc,
                    syncFile.cloudDateAddedUtc,
                    syncFile.changeTimeUtc,
                    syncFile.active,
                    syncFile.cantChangeReason,
                    syncFile.syncState,
                    syncFile.eTag,
                    syncFile.oldName,
                    syncFile.oldParentId,
                    syncFile.favorite,
                    syncFile.replacedFileId,
                    syncFile.cloudMovedParentId,
                    syncFile.cloudMovedName,
                    syncFile.attributes,
                    syncFile.lockStartDateUtc,
                    syncFile.lockExpiresAtUtc,
                    syncFile.lockOwnerUserId,
                    syncFile.lockOwnerDeviceId,
                    syncFile.lockOwnerAppId,
                    syncFile.lockOwnerAppName);
                trackedFilesIndexMutator.AddOrUpdate(trackedFile);
                yield return trackedFile;
            }
        }

        syncFilesByParentId.Remove(parentId);
    }

    /// <summary>
    /// Lazily indexes the whole subtree under parentId but yields only its direct subfolders. Each
    /// distinct child is handled depth first: its files, then its subfolders recursively, then the
    /// child itself, so descendants reach the index before their folder. A duplicated child is
    /// skipped with its whole subtree, which stays in the parent groups for the orphan cleanup.
    /// </summary>
    private System.Collections.Generic.IEnumerable<TrackedFolder> ConstructTrackedFolders(ReadSafeIndexedDictionaryMutator<TrackedFolder, long> trackedFoldersIndexMutator, ReadSafeIndexedDictionaryMutator<TrackedFile, long> trackedFilesIndexMutator, SyncPoint syncPoint, SyncPath parentSyncPath, long parentId, AutoDictionary<long, System.Collections.Generic.List<SyncFile>> syncFilesByParentId, AutoDictionary<long, System.Collections.Generic.List<SyncDir>> syncDirsByParentId)
    {
        var constructedSyncPaths = new System.Collections.Generic.HashSet<SyncPath>();
        foreach (var syncDir in syncDirsByParentId[parentId])
        {
            var syncPath = new SyncPath(parentSyncPath, syncDir.name);
            // Folder names are compared only with sibling folders, so a file and a folder with the
            // same name under one parent are not treated as duplicates.
            if (constructedSyncPaths.Contains(syncPath))
            {
                foldersWithDuplicatedPaths.Add(syncDir);
                log.WarnFormat("Folder path {0} does exists more then once in the database", syncPath);
            }
            else
            {
                constructedSyncPaths.Add(syncPath);

                // create files for this folder
                ConstructTrackedFiles(trackedFilesIndexMutator, syncPoint, syncPath, syncDir.id, syncFilesByParentId).ToArray();

                // create sub folders
                ConstructTrackedFolders(trackedFoldersIndexMutator, trackedFilesIndexMutator, syncPoint, syncPath, syncDir.id, syncFilesByParentId, syncDirsByParentId).ToArray();
                // The parent id is the folder it was reached from, while the sync point id comes
                // from the record's own stored fields rather than from the sync point passed in.
                var trackedFolder = TrackedFolder.Construct(
                    syncDir.id,
                    new SyncPointId(syncDir.syncPointId, syncDir.regionalOrchestrationId),
                    parentId,
                    syncDir.cloudFolderId,
                    syncPath,
                    syncDir.active,
                    syncDir.cantChangeDirReason,
                    syncDir.syncDirState,
                    syncDir.metaDataRecoveryReason,
                    syncDir.oldName,
                    syncDir.oldParentId,
                    syncDir.favorite,
                    syncDir.cloudMovedParentId,
                    syncDir.cloudMovedName,
                    syncDir.creationTimeUtc,
                    syncDir.lastWriteTimeUtc,
                    syncDir.attributes,
                    syncDir.lastSyncErrorTimeUtc,
                    syncDir.lastAccessTimeUtc,
                    syncDir.changeTimeUtc);
                trackedFoldersIndexMutator.AddOrUpdate(trackedFolder);
                yield return trackedFolder;
            }
        }

        // Removed after the loop, as in ConstructTrackedFiles; recursion depth follows folder
        // nesting depth.
        syncDirsByParentId.Remove(parentId);
    }
}
}
