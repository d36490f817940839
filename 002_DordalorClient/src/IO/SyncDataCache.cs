/*
 * Keeps an in-memory tree of folders and files that mirrors the data store's sync records.
 * StartState reads every directory, file and file sync state through a reader, links each item
 * under its parent by comparison name, and deletes inconsistent rows and then reloads if it finds
 * any. Lookups walk the tree down from rootCachedFolder one path part at a time. ModifySyncData
 * hands a Modifier to a callback inside one store transaction; the Modifier's edits write to the
 * store and rebuild the edited folder and its ancestors as new CachedFolder values, ending with a
 * new root, and any failure reloads the tree from the store. After a commit, compression of the
 * current root is queued on a separate fiber, and Initialize must run before anything else.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Collections;
using Dordalor.Client.Startup;

namespace Dordalor.Client.IO
{
    public class SyncDataCache : ISyncDataCache, IInitializable
    {
        protected ServiceLocator serviceLocator;
        protected IDataStore dataStore;
        /// <summary>
        /// Fiber on which Compress runs, away from the thread making the edit.
        /// </summary>
        private IFiber compressFiber;
        /// <summary>
        /// Null until a load finds a root; the Modifier replaces this field with a rebuilt root
        /// rather than editing the tree in place.
        /// </summary>
        private CachedFolder rootCachedFolder;
        private static readonly ILog log = LogManager.GetLogger(typeof(SyncDataCache));
        /// <summary>
        /// One shared empty list, returned for files that are unchanged.
        /// </summary>
        private static readonly string[] noReasons = new string[0];

        /// <summary>
        /// Sets the locator, the data store and the fiber that StartState, ModifySyncData and
        /// Compress depend on.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            dataStore = serviceLocator.IO.DataStore;
            compressFiber = serviceLocator.Threading.CreateNewFiber.Invoke();
        }

        /// <summary>
        /// Builds the tree in one pass over the directories, which relies on each parent directory
        /// being read before its children; a child whose parent id has not been seen yet is handled
        /// as having an invalid parent. Broken rows are gathered in the two cleanup sets and
        /// deleted after the reader is closed. The load then repeats recursively until a pass finds
        /// nothing to clean.
        /// </summary>
        public void StartState()
        {
            var cleanupDirectoryIds = new HashSet<long>();
            var cleanupFileIds = new HashSet<long>();

            using (var reader = dataStore.GetReader())
            {
                // Per directory id: its sync path, and the mutable dictionaries behind each
                // folder's read-only views. A folder is built over these before its children are
                // read, and its children are added to them afterwards.
                var syncPathsById = new Dictionary<long, SyncPath>();
                var cachedFoldersById = new Dictionary<long, Dictionary<string, CachedFolder>>();
                var cachedFilesById = new Dictionary<long, Dictionary<string, CachedFile>>();
                Dictionary<string, CachedFolder> rootSubfolders = null;
                CachedFolder rootCachedFolder = null;
                foreach (var dir in reader.GetAllSyncDirs())
                {
                    var subfolders = new Dictionary<string, CachedFolder>();
                    var files = new Dictionary<string, CachedFile>();
                    cachedFoldersById[dir.id] = subfolders;
                    cachedFilesById[dir.id] = files;
                    SyncPath syncPath;
                    // Only folders with a parent id take their path from the parent's
                    // already-built SyncPath.
                    if (dir.parentId != null)
                    {
                        try
                        {
                            // Empty entries are dropped, so the trailing separator on stored
                            // directory paths does not produce an empty last name; only the last
                            // segment is used.
                            var names = dir.path.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                            syncPath = new SyncPath(syncPathsById[dir.parentId.Value], names.Last());
                        }
                        catch (KeyNotFoundException)
                        {
                            log.WarnFormat("Got a SyncDir with an invalid parent id: {0}", dir.path);
                            cleanupDirectoryIds.Add(dir.id);
                            // Falls back to the full stored path so the folder can still be built,
                            // even though it is already queued for deletion.
                            syncPath = new SyncPath(dir.path);
                        }
                    }
                    else
                        syncPath = new SyncPath(dir.path);
                    syncPathsById[dir.id] = syncPath;

                    var cachedFolder = new CachedFolder(
                        new ReadOnlyDictionary<string, CachedFolder>(subfolders),
                        new ReadOnlyDictionary<string, CachedFile>(files),
                        dir.id,
                        dir.parentId,
                        syncPath,
                        dir.deleted
                    );
                    // A folder with a parent is linked only into that parent's subfolder
                    // dictionary and skips the root placement below.
                    if (cachedFolder.ParentId != null)
                    {
                        try
                        {
                            // Keys are comparison names, so two names that compare equal collide;
                            // the duplicate and its parent are then both queued for deletion.
                            cachedFoldersById[cachedFolder.ParentId.Value].Add(syncPath.ComparisonName, cachedFolder);
                        }
                        // Should never happen
                        catch (ArgumentException)
                        {
                            log.WarnFormat("Folder {0} has many subfolders with the same name {1}", syncPath.ParentSyncPath, syncPath.ComparisonName);
                            cleanupDirectoryIds.Add(dir.id);
                            cleanupDirectoryIds.Add(cachedFolder.ParentId.Value);
                        }
                        catch (KeyNotFoundException)
                        {
                            log.WarnFormat("Got a SyncDir with an invalid parent id: {0}", dir.path);
                            cleanupDirectoryIds.Add(dir.id);
                        }
                        continue;
                    }
                    // Parentless folders are placed by depth: zero path parts is the root itself,
                    // one part is a top-level folder, and anything deeper stops the load with an
                    // exception.
                    var pathTree = syncPath.ComparisonPathTree.ToArray();
                    if (pathTree.Length == 0)
                        rootCachedFolder = cachedFolder;
                    else if (pathTree.Length == 1)
                    {
                        // With no root read yet, a placeholder root is created to hold the
                        // top-level folders: id long.MinValue, no parent, no path and no files.
                        if (rootCachedFolder == null)
                        {
                            rootSubfolders = new Dictionary<string, CachedFolder>();
                            rootCachedFolder = new CachedFolder(
                                new ReadOnlyDictionary<string, CachedFolder>(rootSubfolders),
                                new ReadOnlyDictionary<string, CachedFile>(new Dictionary<string, CachedFile>()),
                                long.MinValue,
                                null,
                                null,
                                false);
                        }
                        try
                        {
                            rootSubfolders.Add(pathTree[0], cachedFolder);
                        }
                        // Should never happen
                        catch (ArgumentException)
                        {
                            log.WarnFormat("There are many root-level folders with the same name: {0}", syncPath);
                            cleanupDirectoryIds.Add(dir.id);
                        }
                    }
                    else
                        throw new ApplicationException(
                            "Got a SyncDirectory with a null parent ID, but is too deeply-nested to place: " + dir.path);
                }
                // Directories exist but none could become the root, so every directory and every
                // file is queued for deletion and the next pass starts from an empty store.
                if (rootCachedFolder == null && syncPathsById.Count > 0)
                {
                    log.Warn("There are many directories in the database, but no root syncpaths");
                    cleanupDirectoryIds.UnionWith(syncPathsById.Keys);
                    cleanupFileIds.UnionWith(reader.GetAllSyncFiles().Select(cf => cf.id));
                }

                // Gathers, per file id, the sync points whose state row is not synchronized; this
                // relies on the indexer supplying a list for an id not seen before.
                var submittedFilesDict = new AutoDictionary_New<long, List<int>>();
                foreach (var syncFileState in reader.GetAllSyncFileStates())
                {
                    if (!syncFileState.synchronized)
                        submittedFilesDict[syncFileState.syncFileId].Add(syncFileState.syncPointId);
                }
				foreach (var syncFile in reader.GetAllSyncFiles())
				{
					SyncFile syncFileCopy = syncFile;
					// Only the file name is taken from the stored path; the folder part comes from
					// the parent's SyncPath.
					var name = Path.GetFileName(syncFileCopy.path);
					SyncPath syncPath;
					try
					{
						syncPath = new SyncPath(syncPathsById[syncFileCopy.parentId], name);
					}
					catch (KeyNotFoundException)
					{
						syncPath = new SyncPath(syncFileCopy.path);
						log.WarnFormat("Got a SyncFile with an invalid parent id: {0}", syncFileCopy.path);
						cleanupFileIds.Add(syncFileCopy.id);
					}
					List<int> submittedSyncPointIds = null;
					submittedFilesDict.TryGetValue(syncFileCopy.id, out submittedSyncPointIds);

					// A file with any unsynchronized sync point cannot load as Synchronized, so it
					// becomes Updated; any other state is kept.
					if (submittedSyncPointIds != null && syncFileCopy.syncState == SyncState.Synchronized)
						syncFileCopy.syncState = SyncState.Updated;

					var cachedFile = CachedFile.Construct(
						 syncFileCopy.id,
						 syncFileCopy.parentId,
						 syncPath,
						 syncFileCopy.syncState,
						 syncFileCopy.sourceSyncPointId,
						 syncFileCopy.sourceVersionId, 
						 syncFileCopy.hash,
						 syncFileCopy.length,
						 syncFileCopy.lastWriteTimeUtc,
						 syncFileCopy.eTag,
						 submittedSyncPointIds
					 );
					try
					{
						// Files are keyed by comparison name as well: a name clash deletes the
						// file and its folder, while an unknown parent deletes only the file.
						cachedFilesById[cachedFile.ParentId].Add(syncPath.ComparisonName, cachedFile);
					}
					catch (ArgumentException)
					{
						log.WarnFormat("Folder {0} has many files with the same name {1}", syncPath.ParentSyncPath, syncPath.ComparisonName);
						cleanupFileIds.Add(syncFileCopy.id);
						cleanupDirectoryIds.Add(cachedFile.ParentId);
					}
					catch (KeyNotFoundException)
					{
						log.WarnFormat("Got a SyncFile with an invalid parent id: {0}", syncFileCopy.path);
						cleanupFileIds.Add(syncFileCopy.id);
					}
				}
                // The field is assigned only after the whole tree has been linked.
                this.rootCachedFolder = rootCachedFolder;
            }

            // Files are deleted before directories in one committed change, and then the tree is
            // loaded again, because the tree just built still contains the removed rows.
            if (cleanupDirectoryIds.Count + cleanupFileIds.Count > 0)
            {
                log.Warn("Cleaning up database problems");
                using (var modifier = dataStore.GetModifier())
                {
                    foreach (var fileId in cleanupFileIds)
                        modifier.DeleteFile(fileId);
                    foreach (var dirId in cleanupDirectoryIds)
                        modifier.DeleteDirectory(dirId);
                    modifier.Commit();
                }
                StartState();
            }
        }

        /// <summary>
        /// Captures the current root and compresses it on the fiber only if it is still the current
        /// root when the job runs, so a root replaced in the meantime by a later edit or reload is
        /// skipped.
        /// </summary>
        private void Compress()
        {
            var rootCachedFolder = this.rootCachedFolder;
            if (rootCachedFolder != null)
                compressFiber.Enqueue(() =>
                {
                    if (this.rootCachedFolder == rootCachedFolder)
                        rootCachedFolder.Compress();
                });
        }

        /// <summary>
        /// Finds the parent folder first and then the file by comparison name; a missing folder and
        /// a missing file both return false with null.
        /// </summary>
        public bool TryGetFile(SyncPath syncPath, out CachedFile cachedFile)
        {
            CachedFolder cachedFolder;
            if (TryGetDirectory(syncPath.ParentSyncPath, out cachedFolder))
                return cachedFolder.Files.TryGetValue(syncPath.ComparisonName, out cachedFile);
            cachedFile = null;
            return false;
        }

        public CachedFile GetFile(SyncPath syncPath)
        {
            CachedFile result;
            if (TryGetFile(syncPath, out result))
                return result;
            // Reports the caller's original path, not the comparison form.
            throw new DataStore.PathNotFoundException(syncPath.OriginalPath);
        }

        public bool IsUnchanged(CachedFile cachedFile)
        {
            IEnumerable<string> reasons;
            return IsUnchanged(cachedFile, out reasons);
        }

        /// <summary>
        /// Checks the caller's copy against the file now in the tree on hash, length, last write
        /// time and sync state only. Each reason reads from the caller's value to the tree's value;
        /// for example, a caller length of 10 against a tree length of 12 gives Length changed from
        /// 10 to 12. A file that is no longer in the tree counts as changed, with a single reason.
        /// </summary>
        public bool IsUnchanged(CachedFile cachedFile, out IEnumerable<string> reasons)
        {
            CachedFile dbCachedFile;
            if (TryGetFile(cachedFile.SyncPath, out dbCachedFile))
            {
                var isUnchanged =
                    dbCachedFile.Hash == cachedFile.Hash &&
                    dbCachedFile.Length == cachedFile.Length &&
                    dbCachedFile.LastWriteTimeUtc == cachedFile.LastWriteTimeUtc &&
                    dbCachedFile.SyncState == cachedFile.SyncState;
                if (!isUnchanged)
                {
                    var reasonList = new List<string>();
                    reasons = reasonList;
                    if (dbCachedFile.Hash != cachedFile.Hash)
                        reasonList.Add(String.Format("Hash changed from {0} to {1}", cachedFile.Hash, dbCachedFile.Hash));
                    if (dbCachedFile.Length != cachedFile.Length)
                        reasonList.Add(String.Format("Length changed from {0} to {1}", cachedFile.Length, dbCachedFile.Length));
                    if (dbCachedFile.LastWriteTimeUtc != cachedFile.LastWriteTimeUtc)
                        reasonList.Add(String.Format("LastWriteTimeUtc changed from {0} to {1}",
                            cachedFile.LastWriteTimeUtc, dbCachedFile.LastWriteTimeUtc));
                    if (dbCachedFile.SyncState != cachedFile.SyncState)
                        reasonList.Add(String.Format("SyncState changed from {0} to {1}",
                            cachedFile.SyncState, dbCachedFile.SyncState));
                }
                else
                    reasons = noReasons;
                return isUnchanged;
            }
            reasons = new[] { "No longer exists" };
            return false;
        }

        public CachedFolder GetDirectory(SyncPath syncPath)
        {
            CachedFolder result;
            if (TryGetDirectory(syncPath, out result))
                return result;
            throw new DataStore.PathNotFoundException(syncPath.OriginalPath);
        }

        /// <summary>
        /// Starts at the root and takes one comparison-name part at a time, so an empty path tree
        /// returns the root itself. A missing root or any missing part returns false with null.
        /// </summary>
        public bool TryGetDirectory(SyncPath syncPath, out CachedFolder cachedFolder)
        {
            cachedFolder = this.rootCachedFolder;
            if (cachedFolder == null)
                return false;
            foreach (var pathPart in syncPath.ComparisonPathTree)
            {
                if (!cachedFolder.SubDirectories.TryGetValue(pathPart, out cachedFolder))
                {
                    cachedFolder = null;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tries the path as a folder first and then as a file, so a folder wins when a file has
        /// the same comparison name.
        /// </summary>
        public bool IsSynchronized(SyncPath syncPath)
        {
            CachedFolder cachedFolder;
            if (TryGetDirectory(syncPath, out cachedFolder))
                return cachedFolder.Synchronized;
            CachedFile cachedFile;
            return TryGetFile(syncPath, out cachedFile) && cachedFile.Synchronized;
        }

        public void ModifySyncData(Action<ISyncDataModifier> callback)
        {
            // When an IO thread has been set, only that thread may modify, and the check runs
            // before any work starts.
            if (serviceLocator.IO.Thread != null && serviceLocator.IO.Thread != Thread.CurrentThread)
                throw new DataStore.WrongThreadException();
            // The callback edits the cached tree as it goes, but the store changes stay
            // uncommitted until the callback returns. On any exception the tree is therefore
            // rebuilt from the store with StartState before the exception is rethrown.
            try
            {
                using (var dataStoreModifier = dataStore.GetModifier())
                {
                    callback(new Modifier(this, dataStoreModifier));
                    dataStoreModifier.Commit();
                }
                Compress();
            }
            catch
            {
                log.Warn("Rolled back transaction");
                StartState();
                throw;
            }
        }

        /// <summary>
        /// Applies each edit both to the store modifier and to the cached tree. It belongs to the
        /// ModifySyncData call that created it and shares that call's transaction.
        /// </summary>
        private class Modifier : ISyncDataModifier
        {
            private readonly SyncDataCache syncDataCache;
            private readonly IDataStoreModifier dataStoreModifier;

            public Modifier(SyncDataCache syncDataCache, IDataStoreModifier dataStoreModifier)
            {
                this.syncDataCache = syncDataCache;
                this.dataStoreModifier = dataStoreModifier;
            }

            /// <summary>
            /// Recurses up to the folder's parent, looks the folder up there, applies callback and
            /// returns a new parent with the result set in; at a null path the callback's result
            /// becomes the new root. For example, editing a/b builds a new b, then a new a holding
            /// it, then a new root holding a. A missing folder on the way throws
            /// PathNotFoundException, and at the root level the callback receives rootCachedFolder
            /// even if it is null.
            /// </summary>
            private void EditCachedFolder(SyncPath syncPath, Func<CachedFolder, CachedFolder> callback)
            {
                if (syncPath != null)
                    EditCachedFolder(syncPath.ParentSyncPath, parentCachedFolder =>
                    {
                        CachedFolder cachedFolder;
                        try
                        {
                            cachedFolder = parentCachedFolder.SubDirectories[syncPath.ComparisonName];
                        }
                        catch (KeyNotFoundException)
                        {
                            throw new DataStore.PathNotFoundException(syncPath.OriginalPath);
                        }
                        cachedFolder = callback(cachedFolder);
                        // The result is keyed by the returned folder's own comparison name.
                        return new CachedFolder(
                            parentCachedFolder.SubDirectories.Set(cachedFolder.SyncPath.ComparisonName, cachedFolder),
                            parentCachedFolder.Files,
                            parentCachedFolder.Id,
                            parentCachedFolder.ParentId,
                            parentCachedFolder.SyncPath,
                            parentCachedFolder.Deleted);
                    });
                else
                    syncDataCache.rootCachedFolder = callback(syncDataCache.rootCachedFolder);
            }

            /// <summary>
            /// Returns the new folder, which is captured from inside the edit callback.
            /// </summary>
            public CachedFolder CreateDirectory(SyncPath syncPath)
            {
                CachedFolder subFolder = null;
                EditCachedFolder(syncPath.ParentSyncPath, parentCachedFolder =>
                {
                    // Reached when the folder that should hold the new one is null. If the path
                    // has a parent, that parent is stored as parentless, and a new parent folder
                    // holding only the new folder is returned, with id long.MinValue when there is
                    // no stored parent.
                    if (parentCachedFolder == null)
                    {
                        // Really shouldn't happen, but let's add them just in case
                        long? parentDirId =
                            (null == syncPath.ParentSyncPath
                                ? null
                                : (long?) dataStoreModifier.CreateDirectory(null,
                                     syncPath.ParentSyncPath.OriginalPath + Path.DirectorySeparatorChar));
                        var directoryId = dataStoreModifier.CreateDirectory(parentDirId,
                            syncPath.OriginalPath + Path.DirectorySeparatorChar);
                        subFolder = new CachedFolder(
                            new CachedFolder[0],
                            new CachedFile[0],
                            directoryId,
                            parentDirId,
                            syncPath,
                            false);

                        return new CachedFolder(
                            new[] { subFolder },
                            new CachedFile[0],
                            parentDirId ?? long.MinValue,
                            null,
                            syncPath.ParentSyncPath,
                            false);
                    }
                    // The path is rebuilt from the cached parent's SyncPath and the requested
                    // name, so it hangs off the stored parent path rather than the caller's.
                    syncPath = new SyncPath(parentCachedFolder.SyncPath, syncPath.OriginalName);
                    if (parentCachedFolder.SubDirectories.ContainsKey(syncPath.ComparisonName))
                        throw new ApplicationException("Duplicate path: " + syncPath.OriginalPath);
                    // long.MinValue marks the placeholder root, which has no store row, so its
                    // children are stored as parentless, just as StartState reads parentless
                    // top-level folders.
                    var parentId = (long?) parentCachedFolder.Id;
                    if (parentId == long.MinValue && parentId != null)
                        parentId = null;

                    // Directory paths are stored with a trailing separator, which StartState
                    // strips when it splits them.
                    var dirId = dataStoreModifier.CreateDirectory(parentId, syncPath.OriginalPath + Path.DirectorySeparatorChar);
                    subFolder = new CachedFolder(
                          new CachedFolder[0],
                          new CachedFile[0],
                          dirId,
                          parentId,
                          syncPath,
                          false);

                    return new CachedFolder(
                          parentCachedFolder.SubDirectories.Set(subFolder.SyncPath.ComparisonName, subFolder),
                          parentCachedFolder.Files,
                          parentCachedFolder.Id,
                          parentCachedFolder.ParentId,
                          parentCachedFolder.SyncPath,
                          parentCachedFolder.Deleted);
                });
                return subFolder;
            }

            /// <summary>
            /// Replaces the folder with a copy that differs only in its deleted flag and writes
            /// that flag to the store; its children are kept.
            /// </summary>
            public CachedFolder UpdateDirectory(SyncPath syncPath, bool deleted)
            {
                CachedFolder subFolder = null;
                EditCachedFolder(syncPath, cf =>
                {
                    subFolder = new CachedFolder(cf.SubDirectories, cf.Files, cf.Id, cf.ParentId, cf.SyncPath, deleted);
                    dataStoreModifier.UpdateDirectory(subFolder.Id, deleted);
                    return subFolder;
                });
                return subFolder;
            }

            /// <summary>
            /// Goes depth-first: each subfolder's contents, then this folder's files, then the
            /// folder itself, so no child row is left behind when its directory is deleted.
            /// </summary>
            private void DeleteFromDataStore(CachedFolder cachedFolder)
            {
                foreach (var file in cachedFolder.SubDirectories.Values)
                    DeleteFromDataStore(file);
                foreach (var file in cachedFolder.Files.Values)
                    dataStoreModifier.DeleteFile(file.Id);
                dataStoreModifier.DeleteDirectory(cachedFolder.Id);
            }

            /// <summary>
            /// Deletes the whole subtree from the store and drops it from the parent's subfolders;
            /// a missing folder throws PathNotFoundException.
            /// </summary>
            public void DeleteDirectory(SyncPath syncPath)
            {
                EditCachedFolder(syncPath.ParentSyncPath, parentCachedFolder =>
                {
                    CachedFolder cachedFolder;
                    try
                    {
                        cachedFolder = parentCachedFolder.SubDirectories[syncPath.ComparisonName];
                    }
                    catch (KeyNotFoundException)
                    {
                        throw new DataStore.PathNotFoundException(syncPath.OriginalPath);
                    }
                    DeleteFromDataStore(cachedFolder);
                    return new CachedFolder(
                        parentCachedFolder.SubDirectories.Remove(cachedFolder.SyncPath.ComparisonName),
                        parentCachedFolder.Files,
                        parentCachedFolder.Id,
                        parentCachedFolder.ParentId,
                        parentCachedFolder.SyncPath,
                        parentCachedFolder.Deleted);
                });
            }

            /// <summary>
            /// Deletes from the store the files and then the subfolders of every folder that
            /// Flatten yields from this one. It returns a childless copy that keeps the same id,
            /// parent, path and deleted flag, so the folder itself stays.
            /// </summary>
            public CachedFolder RecursiveDeleteDirectoryContents(SyncPath syncPath)
            {
                CachedFolder result = null;
                EditCachedFolder(syncPath, cachedFolderArg =>
                {
                    result = cachedFolderArg;
                    foreach (var file in result.Flatten(cf => cf.SubDirectories.Values).SelectMany(cf => cf.Files.Values))
                        dataStoreModifier.DeleteFile(file.Id);
                    foreach (var directory in
                        result.Flatten(cf => cf.SubDirectories.Values).SelectMany(cf => cf.SubDirectories.Values))
                        dataStoreModifier.DeleteDirectory(directory.Id);
                    result = new CachedFolder(
                        new CachedFolder[0],
                        new CachedFile[0],
                        result.Id,
                        result.ParentId,
                        result.SyncPath,
                        result.Deleted);
                    return result;
                });
                return result;
            }

            /// <summary>
            /// Throws ApplicationException when the parent already has a file with that comparison
            /// name. The file is built through Construct with no eTag and no unsubmitted ids, so it
            /// is the plain type whenever the state is Synchronized and no source ids are given.
            /// </summary>
            public CachedFile CreateFile(
                SyncPath syncPath, 
                SyncState syncState,
                int? sourceSyncPointId,
                int? sourceVersionId,
                string hash,
                long length,
                DateTime lastWriteTimeUtc
            )
            {
                CachedFile newCachedFile = null;
                EditCachedFolder(syncPath.ParentSyncPath, parentCachedFolder =>
                {
                    syncPath = new SyncPath(parentCachedFolder.SyncPath, syncPath.OriginalName);
                    if (parentCachedFolder.Files.ContainsKey(syncPath.ComparisonName))
                        throw new ApplicationException("Duplicate path: " + syncPath.OriginalPath);
                    var parentDirId = parentCachedFolder.Id;
                    var fileId = dataStoreModifier.CreateFile(parentDirId, syncPath.OriginalPath, syncState, sourceSyncPointId, sourceVersionId, hash, length, lastWriteTimeUtc);
                    newCachedFile = CachedFile.Construct(fileId, parentDirId, syncPath, syncState, sourceSyncPointId, sourceVersionId, hash, length, lastWriteTimeUtc, null, null);
                    return new CachedFolder(
                        parentCachedFolder.SubDirectories,
                        parentCachedFolder.Files.Set(syncPath.ComparisonName, newCachedFile),
                        parentCachedFolder.Id,
                        parentCachedFolder.ParentId,
                        parentCachedFolder.SyncPath,
                        parentCachedFolder.Deleted);
                });
                return newCachedFile;
            }

            /// <summary>
            /// Keeps the file's id, parent, path and unsubmitted sync point ids and replaces every
            /// other value, so pending submissions survive an update.
            /// </summary>
            public CachedFile UpdateFile(
                SyncPath syncPath,
                SyncState syncState,
                int? sourceSyncPointId,
                int? sourceVersionId,
                string hash,
                long length,
                DateTime lastWriteTimeUtc,
                string eTag
            )
            {
                CachedFile result = null;
                EditCachedFolder(syncPath.ParentSyncPath, parentCachedFolder =>
                {
                    if (!parentCachedFolder.Files.TryGetValue(syncPath.ComparisonName, out result))
                        throw new DataStore.PathNotFoundException(syncPath.OriginalPath);
                    dataStoreModifier.UpdateFile(result.Id, syncState, sourceSyncPointId, sourceVersionId, hash, length, lastWriteTimeUtc, eTag);
                    // From here on the file's stored SyncPath is used rather than the caller's,
                    // both for the new file and for its key.
                    syncPath = result.SyncPath;
                    result = CachedFile.Construct(result.Id, result.ParentId, syncPath, syncState, sourceSyncPointId, sourceVersionId, hash, length, lastWriteTimeUtc, eTag, result.UnsubmittedSyncPointIds);
                    return new CachedFolder(
                        parentCachedFolder.SubDirectories,
                        parentCachedFolder.Files.Set(syncPath.ComparisonName, result),
                        parentCachedFolder.Id,
                        parentCachedFolder.ParentId,
                        parentCachedFolder.SyncPath,
                        parentCachedFolder.Deleted);
                });
                return result;
            }

            /// <summary>
            /// Removes the file row and its entry in the parent; a missing file throws
            /// PathNotFoundException.
            /// </summary>
            public void DeleteFile(SyncPath syncPath)
            {
                EditCachedFolder(syncPath.ParentSyncPath, parentCachedFolder =>
                {
                    CachedFile cachedFile;
                    if (!parentCachedFolder.Files.TryGetValue(syncPath.ComparisonName, out cachedFile))
                        throw new DataStore.PathNotFoundException(syncPath.OriginalPath);
                    dataStoreModifier.DeleteFile(cachedFile.Id);
                    return new CachedFolder(
                        parentCachedFolder.SubDirectories,
                        parentCachedFolder.Files.Remove(cachedFile.SyncPath.ComparisonName),
                        parentCachedFolder.Id,
                        parentCachedFolder.ParentId,
                        parentCachedFolder.SyncPath,
                        parentCachedFolder.Deleted);
                });
            }

            /// <summary>
            /// Synchronized removes the sync point id from the file's unsubmitted set, and false
            /// adds it, with the set ignoring duplicates. For example, unsubmitted {3} followed by
            /// synchronized for 3 leaves an empty set, which Construct treats as none. SyncState is
            /// not changed here; only StartState turns Synchronized into Updated for files with
            /// unsubmitted points.
            /// </summary>
            public CachedFile SetFileSynchronized(SyncPath syncPath, int syncPointId, bool synchronized)
            {
                CachedFile result = null;
                EditCachedFolder(syncPath.ParentSyncPath, parentCachedFolder =>
                {
                    if (!parentCachedFolder.Files.TryGetValue(syncPath.ComparisonName, out result))
                        throw new DataStore.PathNotFoundException(syncPath.OriginalPath);
                    dataStoreModifier.SetFileSynchronized(result.Id, syncPointId, synchronized);
                    var syncPointIds = new HashSet<int>(result.UnsubmittedSyncPointIds);
                    if (synchronized)
                        syncPointIds.Remove(syncPointId);
                    else
                        syncPointIds.Add(syncPointId);
                    syncPath = result.SyncPath;
                    result = CachedFile.Construct(
                        result.Id,
                        result.ParentId,
                        syncPath,
                        result.SyncState,
                        result.SourceSyncPointId,
                        result.SourceVersionId,
                        result.Hash,
                        result.Length,
                        result.LastWriteTimeUtc,
                        result.ETag,
                        syncPointIds);
                    return new CachedFolder(
                        parentCachedFolder.SubDirectories,
                        parentCachedFolder.Files.Set(syncPath.ComparisonName, result),
                        parentCachedFolder.Id,
                        parentCachedFolder.ParentId,
                        parentCachedFolder.SyncPath,
                        parentCachedFolder.Deleted);
                });
                return result;
            }

            /// <summary>
            /// Replaces the cached tree with a fresh load from the store, dropping the tree this
            /// callback has built so far.
            /// </summary>
            public void Refresh()
            {
                syncDataCache.StartState();
            }
        }

        /// <summary>
        /// Yields a folder's own files first and then recurses into each subfolder, depth-first.
        /// </summary>
        private IEnumerable<CachedFile> GetAllCachedFiles(CachedFolder cachedFolder)
        {
            foreach (var cachedFile in cachedFolder.Files.Values)
                yield return cachedFile;
            foreach (var subFolder in cachedFolder.SubDirectories.Values)
                foreach (var cachedFile in GetAllCachedFiles(subFolder))
                    yield return cachedFile;
        }

        /// <summary>
        /// Empty when nothing is loaded; otherwise it enumerates lazily from the root read when the
        /// property is called.
        /// </summary>
        public IEnumerable<CachedFile> AllCachedFiles
        {
            get
            {
                if (rootCachedFolder == null)
                    return new CachedFile[0];
				return GetAllCachedFiles(rootCachedFolder);
            }
        }

        /// <summary>
        /// Folders with a null SyncPath, such as the placeholder root, are left out.
        /// </summary>
        public IEnumerable<CachedFolder> AllCachedFolders
        {
            get
            {
                if (rootCachedFolder == null)
                    return new CachedFolder[0];
				return rootCachedFolder.Flatten(cf => cf.SubDirectories.Values).Where(cf => null != cf.SyncPath);
            }
        }
    }
}
