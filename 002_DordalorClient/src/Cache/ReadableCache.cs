/*
 * Keeps two dictionaries in memory, one of tracked folders and one of tracked files, each keyed by
 * the item's long Id, and answers lookups through a fixed set of static secondary indexes. The
 * static factory methods create empty dictionaries that register these same index objects. Each
 * query method passes one of these index objects and a key to the dictionary's property lookup or
 * count method. Sync-point-wide file queries go in two steps: first the folders of the sync point,
 * then the files under each of those folders by parent id. The only state that changes after
 * construction is a nullable flag that is computed the first time it is read.
 */
namespace Dordalor.Client.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Linq;
    using System.Threading;

    using Dordalor.Client.Collections;
    using Dordalor.Client.Hash;
    using Dordalor.Client.Log;
    using Dordalor.Client.Sync;

    public class ReadableCache : IReadableCache
    {
        protected readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Protected and not readonly, so a subclass can assign or replace the folder dictionary;
        /// every folder query reads whatever instance is stored here at call time.
        /// </summary>
        protected IReadableIndexedDictionary<TrackedFolder, long> trackedFoldersIndex;
        /// <summary>
        /// The file counterpart of the folder dictionary; file queries, IsAnyFileCantUpload and the
        /// sync-point file queries all read through this field.
        /// </summary>
        protected IReadableIndexedDictionary<TrackedFile, long> trackedFilesIndex;
        /// <summary>
        /// Null means "not computed yet"; the IsAnyFileCantUpload getter fills it in on first read,
        /// and the five-argument constructor can supply a known value so that scan never runs.
        /// </summary>
        protected bool? isAnyFileCantUpload;

        public IReadableIndexedDictionary<TrackedFolder, long> TrackedFoldersIndex
        {
            get { return this.trackedFoldersIndex; }
        }

        /// <summary>
        /// Builds an empty mutable folder dictionary keyed by Id, with seven many-valued indexes
        /// and two unique ones; its index lists match the read-safe variant below, so both kinds
        /// answer the same folder queries.
        /// </summary>
        public static IndexedDictionary<TrackedFolder, long> ConstructEmptyTrackedFoldersIndex()
        {
            return new IndexedDictionary<TrackedFolder, long>(tf => tf.Id,
                new ManyPropertyIndex<TrackedFolder, long>[]
                {
                    ReadableCache.trackedFoldersByParentIdIndex, ReadableCache.trackedFoldersSyncPointIdIndex,
                    ReadableCache.trackedFoldersByMetaDataRecoveryReasonIndex, ReadableCache.trackedFoldersBySyncDirStateIndex,
                    ReadableCache.trackedFoldersByActiveIndex, ReadableCache.trackedFoldersByCloudmovedNameAndCloudMovedParentIdIndex,
                    ReadableCache.trackedFoldersByFavoriteIndex
                },
                new UniquePropertyIndex<TrackedFolder, long>[]
                {
                    ReadableCache.trackedFolderBySyncPathIndex, ReadableCache.trackedFolderByCloudIdIndex
                });
        }

        /// <summary>
        /// Same key selector and the same static index objects as the mutable factory, wrapped in
        /// the read-safe dictionary type.
        /// </summary>
        public static ReadSafeIndexedDictionary<TrackedFolder, long> ConstructEmptyReadSafeTrackedFoldersIndex()
        {
            return new ReadSafeIndexedDictionary<TrackedFolder, long>(tf => tf.Id,
                new ManyPropertyIndex<TrackedFolder, long>[]
                {
                    ReadableCache.trackedFoldersByParentIdIndex, ReadableCache.trackedFoldersSyncPointIdIndex,
                    ReadableCache.trackedFoldersByMetaDataRecoveryReasonIndex, ReadableCache.trackedFoldersBySyncDirStateIndex,
                    ReadableCache.trackedFoldersByActiveIndex, ReadableCache.trackedFoldersByCloudmovedNameAndCloudMovedParentIdIndex,
                    ReadableCache.trackedFoldersByFavoriteIndex
                },
                new UniquePropertyIndex<TrackedFolder, long>[]
                {
                    ReadableCache.trackedFolderBySyncPathIndex, ReadableCache.trackedFolderByCloudIdIndex
                });
        }

        public IReadableIndexedDictionary<TrackedFile, long> TrackedFilesIndex
        {
            get { return this.trackedFilesIndex; }
        }

        public ImmutableDictionary<SyncPointId, long> NewestEventIds { get; protected set; }

        /// <summary>
        /// Builds an empty mutable file dictionary keyed by Id, with nine many-valued indexes and
        /// two unique ones, matching the read-safe file factory below.
        /// </summary>
        public static IndexedDictionary<TrackedFile, long> ConstructEmptyTrackedFilesIndex()
        {
            return new IndexedDictionary<TrackedFile, long>(tf => tf.Id,
                new ManyPropertyIndex<TrackedFile, long>[]
                {
                    ReadableCache.trackedFilesByParentIdIndex, ReadableCache.trackedFilesByShouldDownloadIndex,
                    ReadableCache.trackedFilesByActiveIndex, ReadableCache.trackedFilesBySyncStateIndex,
                    ReadableCache.trackedFilesWithDanglingPartFileIndex, ReadableCache.trackedFilesByHashIndex,
                    ReadableCache.trackedFilesByCloudmovedNameAndCloudMovedParentIdIndex,
                    ReadableCache.trackedFilesByFavoriteIndex, ReadableCache.trackedFilesByHasLockIndex
                },
                new UniquePropertyIndex<TrackedFile, long>[]
                {
                    ReadableCache.trackedFileBySyncPathIndex, ReadableCache.trackedFileByCloudIdIndex
                });
        }

        /// <summary>
        /// Read-safe file dictionary built from the same static file indexes as the mutable
        /// factory.
        /// </summary>
        public static ReadSafeIndexedDictionary<TrackedFile, long> ConstructEmptyReadSafeTrackedFilesIndex()
        {
            return new ReadSafeIndexedDictionary<TrackedFile, long>(tf => tf.Id,
                new ManyPropertyIndex<TrackedFile, long>[]
                {
                    ReadableCache.trackedFilesByParentIdIndex, ReadableCache.trackedFilesByShouldDownloadIndex,
                    ReadableCache.trackedFilesByActiveIndex, ReadableCache.trackedFilesBySyncStateIndex,
                    ReadableCache.trackedFilesWithDanglingPartFileIndex, ReadableCache.trackedFilesByHashIndex,
                    ReadableCache.trackedFilesByCloudmovedNameAndCloudMovedParentIdIndex,
                    ReadableCache.trackedFilesByFavoriteIndex, ReadableCache.trackedFilesByHasLockIndex
                },
                new UniquePropertyIndex<TrackedFile, long>[]
                {
                    ReadableCache.trackedFileBySyncPathIndex, ReadableCache.trackedFileByCloudIdIndex
                });
        }

        /// <summary>
        /// Leaves both dictionaries null and NewestEventIds unset, so a subclass must assign them
        /// before any query runs; until then every lookup dereferences a null field and throws
        /// NullReferenceException.
        /// </summary>
        protected ReadableCache(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Leaves isAnyFileCantUpload null, so the flag is computed from the file index the first
        /// time it is read.
        /// </summary>
        public ReadableCache(ServiceLocator serviceLocator, IReadableIndexedDictionary<TrackedFolder, long> 
            trackedFoldersIndex, IReadableIndexedDictionary<TrackedFile, long> trackedFilesIndex, 
            ImmutableDictionary<SyncPointId, long> newestEventIds)
        {
            this.serviceLocator = serviceLocator;
            this.trackedFoldersIndex = trackedFoldersIndex;
            this.trackedFilesIndex = trackedFilesIndex;
            NewestEventIds = newestEventIds;
        }

        /// <summary>
        /// A null isAnyFileCantUpload behaves like the four-argument constructor; a non-null value
        /// is returned as is, and the file scan is skipped.
        /// </summary>
        public ReadableCache(ServiceLocator serviceLocator, IReadableIndexedDictionary<TrackedFolder, long>
            trackedFoldersIndex, IReadableIndexedDictionary<TrackedFile, long> trackedFilesIndex, bool? isAnyFileCantUpload, 
            ImmutableDictionary<SyncPointId, long> newestEventIds)
        {
            this.serviceLocator = serviceLocator;
            this.trackedFoldersIndex = trackedFoldersIndex;
            this.trackedFilesIndex = trackedFilesIndex;
            this.isAnyFileCantUpload = isAnyFileCantUpload;
            NewestEventIds = newestEventIds;
        }

        public bool IsAnyFileCantUpload
        {
            get
            {
                // Memoized: the scan runs at most once per object while the field is null, and the
                // stored value is reused afterwards.
                if (!this.isAnyFileCantUpload.HasValue)
                {
                    // Counts only CantUpload files whose reason is not Excluded, and Any stops at
                    // the first match; for example, two CantUpload files that are both Excluded
                    // give false, but adding one with another reason gives true.
                    this.isAnyFileCantUpload = this.GetFilesBySyncState(SyncState.CantUpload)
                        .Any(cf => cf.CantChangeReason != CantChangeReason.Excluded);
                }

                return this.isAnyFileCantUpload.Value;
            }
        }

        /// <summary>
        /// Unique per (sync point, path) pair, so the same SyncPath may appear under different sync
        /// points, but a dictionary built with this index holds at most one folder for each pair.
        /// </summary>
        protected static readonly UniquePropertyIndex<TrackedFolder, long, SyncPointIdAndSyncPath> trackedFolderBySyncPathIndex =
            new UniquePropertyIndex<TrackedFolder, long, SyncPointIdAndSyncPath>(
                tf => new SyncPointIdAndSyncPath(tf.SyncPointId, tf.SyncPath));

        /// <summary>
        /// Composite key for the path indexes; equality requires both parts to match, and the hash
        /// mixes both parts so the dictionary can bucket by the pair.
        /// </summary>
        public struct SyncPointIdAndSyncPath : IEquatable<SyncPointIdAndSyncPath>
        {
            public readonly SyncPointId syncPointId;
            public readonly SyncPath syncPath;
        
            public SyncPointIdAndSyncPath(SyncPointId syncPointId, SyncPath syncPath)
            {
                this.syncPointId = syncPointId;
                this.syncPath = syncPath;
            }

            public override bool Equals(object obj)
            {
                if (obj is SyncPointIdAndSyncPath)
                {
                    var other = (SyncPointIdAndSyncPath)obj; 
                    return Equals(other);
                }

                return false;
            }

            public bool Equals(SyncPointIdAndSyncPath other)
            {
                return this.syncPointId == other.syncPointId && this.syncPath == other.syncPath;
            }

            public override int GetHashCode()
            {
                // A null path would throw if GetHashCode were called on it, so in that case the
                // hash falls back to the sync point alone; pairs with the same sync point and a
                // null path still hash the same.
                if (null == syncPath)
                {
                    return syncPointId.GetHashCode();
                }
                return syncPointId.GetHashCode() ^ this.syncPath.GetHashCode();
            }
        }

        /// <summary>
        /// Keyed on the nullable ParentId, so folders without a parent share the null key;
        /// RootTrackedFolders and GetSubDirectoriesInFolder both read this index.
        /// </summary>
        protected static readonly ManyPropertyIndex<TrackedFolder, long, NullableValue<long>> trackedFoldersByParentIdIndex =
            new ManyPropertyIndex<TrackedFolder, long, NullableValue<long>>(tf => tf.ParentId);

        /// <summary>
        /// The first lambda acts as a filter: only folders with a CloudFolderId enter this index.
        /// Because of this, the key selector can read .Value without failing on folders that do not
        /// yet have a cloud id.
        /// </summary>
        protected static readonly UniquePropertyIndex<TrackedFolder, long, SyncPointIdAndCloudId> trackedFolderByCloudIdIndex =
            new UniquePropertyIndex<TrackedFolder, long, SyncPointIdAndCloudId>(tf => tf.CloudFolderId.HasValue,
                tf => new SyncPointIdAndCloudId(tf.SyncPointId, tf.CloudFolderId.Value));

        protected static readonly ManyPropertyIndex<TrackedFolder, long, SyncPointId> trackedFoldersSyncPointIdIndex =
            new ManyPropertyIndex<TrackedFolder, long, SyncPointId>(tf => tf.SyncPointId);

        protected static readonly ManyPropertyIndex<TrackedFolder, long, NullableValue<MetaDataRecoveryReason>>
            trackedFoldersByMetaDataRecoveryReasonIndex =
                new ManyPropertyIndex<TrackedFolder, long, NullableValue<MetaDataRecoveryReason>>(tf => tf.MetaDataRecoveryReason);

        /// <summary>
        /// True when the folder has a non-empty CloudMovedName or a CloudMovedParentId; an empty
        /// string counts the same as null, so only one of the two is needed to set the key.
        /// </summary>
        protected static readonly ManyPropertyIndex<TrackedFolder, long, bool>
            trackedFoldersByCloudmovedNameAndCloudMovedParentIdIndex =
                new ManyPropertyIndex<TrackedFolder, long, bool>(f => !string.IsNullOrEmpty(f.CloudMovedName) || f.CloudMovedParentId.HasValue);

        protected static readonly ManyPropertyIndex<TrackedFolder, long, SyncDirState> trackedFoldersBySyncDirStateIndex =
            new ManyPropertyIndex<TrackedFolder, long, SyncDirState>(tf => tf.SyncDirState);

        protected static readonly ManyPropertyIndex<TrackedFolder, long, ActiveState> trackedFoldersByActiveIndex =
            new ManyPropertyIndex<TrackedFolder, long, ActiveState>(tf => tf.Active);

        protected static readonly ManyPropertyIndex<TrackedFolder, long, Favorite> trackedFoldersByFavoriteIndex =
            new ManyPropertyIndex<TrackedFolder, long, Favorite>(tf => tf.Favorite);

        /// <summary>
        /// Same per-sync-point path uniqueness as the folder index, but applied to files; since the
        /// two dictionaries are separate, a file and a folder can share the same path key.
        /// </summary>
        protected static readonly UniquePropertyIndex<TrackedFile, long, SyncPointIdAndSyncPath> trackedFileBySyncPathIndex =
            new UniquePropertyIndex<TrackedFile, long, SyncPointIdAndSyncPath>(
                tf => new SyncPointIdAndSyncPath(tf.SyncPointId, tf.SyncPath));

        /// <summary>
        /// File ParentId is a plain long, unlike the nullable folder ParentId, so every file is
        /// filed under a concrete parent folder id.
        /// </summary>
        protected static readonly ManyPropertyIndex<TrackedFile, long, long> trackedFilesByParentIdIndex =
            new ManyPropertyIndex<TrackedFile, long, long>(tf => tf.ParentId);

        /// <summary>
        /// Only files that have a CloudFileId are indexed, which keeps the .Value read in the key
        /// selector from failing.
        /// </summary>
        protected static readonly UniquePropertyIndex<TrackedFile, long, SyncPointIdAndCloudId> trackedFileByCloudIdIndex =
            new UniquePropertyIndex<TrackedFile, long, SyncPointIdAndCloudId>(tf => tf.CloudFileId.HasValue,
                tf => new SyncPointIdAndCloudId(tf.SyncPointId, tf.CloudFileId.Value));

        protected static readonly ManyPropertyIndex<TrackedFile, long, bool> trackedFilesByShouldDownloadIndex =
            new ManyPropertyIndex<TrackedFile, long, bool>(tf => tf.ShouldDownload);

        protected static readonly ManyPropertyIndex<TrackedFile, long, ActiveState> trackedFilesByActiveIndex =
            new ManyPropertyIndex<TrackedFile, long, ActiveState>(tf => tf.Active);

        protected static readonly ManyPropertyIndex<TrackedFile, long, bool>
            trackedFilesByCloudmovedNameAndCloudMovedParentIdIndex =
                new ManyPropertyIndex<TrackedFile, long, bool>(f => !string.IsNullOrEmpty(f.CloudMovedName) || f.CloudMovedParentId.HasValue);

        /// <summary>
        /// Feeds GetFilesBySyncState, which the IsAnyFileCantUpload scan uses to reach CantUpload
        /// files without walking every file.
        /// </summary>
        protected static readonly ManyPropertyIndex<TrackedFile, long, SyncState> trackedFilesBySyncStateIndex =
            new ManyPropertyIndex<TrackedFile, long, SyncState>(tf => tf.SyncState);

        /// <summary>
        /// Keyed on the nullable cloud hash, so files without a CloudHash are grouped under the
        /// null key and can be found by passing null.
        /// </summary>
        protected static readonly ManyPropertyIndex<TrackedFile, long, NullableValue<Sha256Hash>> trackedFilesByHashIndex =
            new ManyPropertyIndex<TrackedFile, long, NullableValue<Sha256Hash>>(tf => tf.CloudHash);

        /// <summary>
        /// True when a DownloadingHash is set but ShouldDownload is false; a file that is still
        /// marked for download is never counted here, even with a DownloadingHash.
        /// </summary>
        protected static readonly ManyPropertyIndex<TrackedFile, long, bool> trackedFilesWithDanglingPartFileIndex =
            new ManyPropertyIndex<TrackedFile, long, bool>(tf => tf.DownloadingHash.HasValue && !tf.ShouldDownload);

        protected static readonly ManyPropertyIndex<TrackedFile, long, Favorite> trackedFilesByFavoriteIndex =
            new ManyPropertyIndex<TrackedFile, long, Favorite>(tf => tf.Favorite);

        /// <summary>
        /// Splits files into those whose Lock is non-null and those whose Lock is null;
        /// GetFilesWithLock reads the true side.
        /// </summary>
        protected static readonly ManyPropertyIndex<TrackedFile, long, bool> trackedFilesByHasLockIndex =
            new ManyPropertyIndex<TrackedFile, long, bool>(tf => tf.Lock != null);

        /// <summary>
        /// Composite key for the cloud-id indexes; the same cloud id under two different sync
        /// points gives two distinct keys.
        /// </summary>
        public struct SyncPointIdAndCloudId : IEquatable<SyncPointIdAndCloudId>
        {
            public readonly SyncPointId syncPointId;
            public readonly long cloudId;

            public SyncPointIdAndCloudId(SyncPointId syncPointId, long cloudId)
            {
                this.syncPointId = syncPointId;
                this.cloudId = cloudId;
            }

            public override bool Equals(object obj)
            {
                if (obj is SyncPointIdAndCloudId)
                {
                    var other = (SyncPointIdAndCloudId)obj; 
                    return Equals(other);
                }

                return false;
            }

            public bool Equals(SyncPointIdAndCloudId other)
            {
                return this.syncPointId == other.syncPointId && this.cloudId.Equals(other.cloudId);
            }

            public override int GetHashCode()
            {
                // XOR of the two part hashes; equal keys always produce equal hashes, which is all
                // the dictionary needs.
                return this.syncPointId.GetHashCode() ^ this.cloudId.GetHashCode();
            }
        }

        /// <summary>
        /// Exact match on sync point plus path through the unique index; returns false when no file
        /// has that pair.
        /// </summary>
        public bool TryGetFile(SyncPointId syncPointId, SyncPath syncPath, out TrackedFile trackedFile)
        {
            return this.trackedFilesIndex.TryGetValueByProperty<SyncPointIdAndSyncPath>(ReadableCache.trackedFileBySyncPathIndex,
                new SyncPointIdAndSyncPath(syncPointId, syncPath), out trackedFile);
        }

        public bool TryGetDirectory(SyncPointId syncPointId, SyncPath syncPath, out TrackedFolder trackedFolder)
        {
            return this.trackedFoldersIndex.TryGetValueByProperty<SyncPointIdAndSyncPath>(
                ReadableCache.trackedFolderBySyncPathIndex, new SyncPointIdAndSyncPath(syncPointId, syncPath),
                out trackedFolder);
        }

        public IReadOnlyCollection<TrackedFile> AllTrackedFiles
        {
            get { return this.trackedFilesIndex.Values; }
        }

        public virtual IReadOnlyCollection<TrackedFolder> AllTrackedFolders
        {
            get { return this.trackedFoldersIndex.Values; }
        }

        /// <summary>
        /// default(long?) is the null key, so this returns the folders whose ParentId is null,
        /// which are the top-level folders.
        /// </summary>
        public IEnumerable<TrackedFolder> RootTrackedFolders
        {
            get
            {
                return
                    this.trackedFoldersIndex.GetValuesByProperty<NullableValue<long>>(
                        ReadableCache.trackedFoldersByParentIdIndex, default(long?));
            }
        }

        public IEnumerable<TrackedFile> AllTrackedFilesInSyncPoint(SyncPointId syncPointId)
        {
            // Files are reached through their parent folders. For example, three folders in the
            // sync point holding 2, 0 and 5 files give 7 files. A file whose parent id matches no
            // folder in this sync point is not returned.
            return this.AllTrackedFoldersInSyncPoint(syncPointId).SelectMany(tf => this.GetFilesInFolder(tf.Id));
        }

        public int AllTrackedFilesCountInSyncPoint(SyncPointId syncPointId)
        {
            // Same two-step path as the enumeration above, but it sums per-folder counts instead
            // of listing the files.
            return this.AllTrackedFoldersInSyncPoint(syncPointId).Sum(tf => this.GetFilesCountInFolder(tf.Id));
        }

        public IEnumerable<TrackedFolder> AllTrackedFoldersInSyncPoint(SyncPointId syncPointId)
        {
            return this.trackedFoldersIndex.GetValuesByProperty<SyncPointId>(ReadableCache.trackedFoldersSyncPointIdIndex, syncPointId);
        }

        public int AllTrackedFoldersCountInSyncPoint(SyncPointId syncPointId)
        {
            return this.trackedFoldersIndex.GetValuesCountByProperty(ReadableCache.trackedFoldersSyncPointIdIndex, syncPointId);
        }

        /// <summary>
        /// Looks the folder up again by its Id and writes the current dictionary entry back through
        /// the ref parameter; a null input returns false and is left unchanged.
        /// </summary>
        public bool TryRefresh(ref TrackedFolder trackedFolder)
        {
            if (null == trackedFolder)
            {
                return false;
            }

            return this.TryGetById(trackedFolder.Id, out trackedFolder);
        }

        /// <summary>
        /// File version of the folder refresh: the lookup is by Id, so it still finds the file if
        /// its path or state has changed since the old reference was taken.
        /// </summary>
        public bool TryRefresh(ref TrackedFile trackedFile)
        {
            if (null == trackedFile)
            {
                return false;
            }

            return this.TryGetById(trackedFile.Id, out trackedFile);
        }

        public bool TryGetById(long id, out TrackedFile trackedFile)
        {
            return this.trackedFilesIndex.TryGetValue(id, out trackedFile);
        }

        public bool TryGetById(long id, out TrackedFolder trackedFolder)
        {
            return this.trackedFoldersIndex.TryGetValue(id, out trackedFolder);
        }

        public bool TryGetByCloudId(SyncPointId syncPointId, long cloudFolderId, out TrackedFolder trackedFolder)
        {
            return this.trackedFoldersIndex.TryGetValueByProperty<SyncPointIdAndCloudId>(
                ReadableCache.trackedFolderByCloudIdIndex, new SyncPointIdAndCloudId(syncPointId, cloudFolderId),
                out trackedFolder);
        }

        public bool TryGetByCloudId(SyncPointId syncPointId, long cloudFileId, out TrackedFile trackedFile)
        {
            return this.trackedFilesIndex.TryGetValueByProperty<SyncPointIdAndCloudId>(
                ReadableCache.trackedFileByCloudIdIndex, new SyncPointIdAndCloudId(syncPointId, cloudFileId),
                out trackedFile);
        }

        /// <summary>
        /// Direct child files of one folder only; files in subfolders need one call per subfolder,
        /// as AllTrackedFilesInSyncPoint does.
        /// </summary>
        public IEnumerable<TrackedFile> GetFilesInFolder(long parentId)
        {
            return this.trackedFilesIndex.GetValuesByProperty<long>(ReadableCache.trackedFilesByParentIdIndex, parentId);
        }

        public int GetFilesCountInFolder(long parentId)
        {
            return this.trackedFilesIndex.GetValuesCountByProperty(ReadableCache.trackedFilesByParentIdIndex, parentId);
        }

        public IEnumerable<TrackedFile> GetFilesWhereShouldDownload(bool shouldDownload)
        {
            return this.trackedFilesIndex.GetValuesByProperty<bool>(ReadableCache.trackedFilesByShouldDownloadIndex, shouldDownload);
        }

        /// <summary>
        /// All requested states go to the dictionary in one multi-key lookup on the active-state
        /// index.
        /// </summary>
        public IEnumerable<TrackedFile> GetFilesWhereActive(params ActiveState[] activeStates)
        {
            return this.trackedFilesIndex.GetValuesByProperties<ActiveState>(ReadableCache.trackedFilesByActiveIndex, activeStates);
        }

        /// <summary>
        /// Defaults to true, which returns files that have a DownloadingHash but are no longer
        /// marked for download.
        /// </summary>
        public IEnumerable<TrackedFile> GetFilesWithDanglingPartFile(bool hasDanglingPartFile = true)
        {
            return this.trackedFilesIndex.GetValuesByProperty<bool>(ReadableCache.trackedFilesWithDanglingPartFileIndex, hasDanglingPartFile);
        }

        public IEnumerable<TrackedFile> GetFilesWithLock()
        {
            return this.trackedFilesIndex.GetValuesByProperty<bool>(ReadableCache.trackedFilesByHasLockIndex, true);
        }

        /// <summary>
        /// The long argument becomes a non-null key, so this call can never return root folders;
        /// use RootTrackedFolders for those.
        /// </summary>
        public IEnumerable<TrackedFolder> GetSubDirectoriesInFolder(long parentId)
        {
            return this.trackedFoldersIndex.GetValuesByProperty<NullableValue<long>>(ReadableCache.trackedFoldersByParentIdIndex, parentId);
        }

        /// <summary>
        /// Passing null returns folders that have no recovery reason.
        /// </summary>
        public IEnumerable<TrackedFolder> GetFoldersByMetaDataRecoveryReason(MetaDataRecoveryReason? metaDataRecoveryReason)
        {
            return this.trackedFoldersIndex.GetValuesByProperty<NullableValue<MetaDataRecoveryReason>>(
                ReadableCache.trackedFoldersByMetaDataRecoveryReasonIndex, metaDataRecoveryReason);
        }

        /// <summary>
        /// Passing false returns folders with neither a cloud-moved name nor a cloud-moved parent
        /// id.
        /// </summary>
        public IEnumerable<TrackedFolder> GetMovedInCloudFolders(bool areMovedInCloud)
        {
            return this.trackedFoldersIndex.GetValuesByProperty<bool>(
                ReadableCache.trackedFoldersByCloudmovedNameAndCloudMovedParentIdIndex, areMovedInCloud);
        }

        /// <summary>
        /// File counterpart of GetMovedInCloudFolders, using the same name-or-parent test.
        /// </summary>
        public IEnumerable<TrackedFile> GetMovedInCloudFiles(bool areMovedInCloud)
        {
            return this.trackedFilesIndex.GetValuesByProperty<bool>(
                ReadableCache.trackedFilesByCloudmovedNameAndCloudMovedParentIdIndex, areMovedInCloud);
        }

        /// <summary>
        /// Used by IsAnyFileCantUpload with the single state CantUpload; callers can pass several
        /// states to one lookup.
        /// </summary>
        public IEnumerable<TrackedFile> GetFilesBySyncState(params SyncState[] state)
        {
            return this.trackedFilesIndex.GetValuesByProperties<SyncState>(ReadableCache.trackedFilesBySyncStateIndex, state);
        }

        /// <summary>
        /// A null hash returns files with no CloudHash; a non-null hash returns every file that has
        /// that hash, in any sync point.
        /// </summary>
        public IEnumerable<TrackedFile> GetFilesByCloudHash(Sha256Hash? hash)
        {
            return this.trackedFilesIndex.GetValuesByProperty<NullableValue<Sha256Hash>>(ReadableCache.trackedFilesByHashIndex, hash);
        }

        /// <summary>
        /// All the given directory states go to the dictionary in a single multi-key lookup on this
        /// index.
        /// </summary>
        public IEnumerable<TrackedFolder> GetFoldersBySyncDirState(params SyncDirState[] syncDirState)
        {
            return this.trackedFoldersIndex.GetValuesByProperties<SyncDirState>(ReadableCache.trackedFoldersBySyncDirStateIndex, syncDirState);
        }

        public IEnumerable<TrackedFolder> GetFoldersWhereActive(params ActiveState[] activeStates)
        {
            return this.trackedFoldersIndex.GetValuesByProperties<ActiveState>(ReadableCache.trackedFoldersByActiveIndex, activeStates);
        }

        public IEnumerable<TrackedFolder> GetFoldersByFavorite(params Favorite[] favoriteStates)
        {
            return this.trackedFoldersIndex.GetValuesByProperties<Favorite>(ReadableCache.trackedFoldersByFavoriteIndex, favoriteStates);
        }

        public IEnumerable<TrackedFile> GetFilesByFavorite(params Favorite[] favoriteStates)
        {
            return this.trackedFilesIndex.GetValuesByProperties<Favorite>(ReadableCache.trackedFilesByFavoriteIndex, favoriteStates);
        }

        /// <summary>
        /// Returns a count from the index without listing the folders; it accepts the same favorite
        /// states as GetFoldersByFavorite.
        /// </summary>
        public int GetFoldersCountByFavorite(params Favorite[] favoriteStates)
        {
            return this.trackedFoldersIndex.GetValuesCountByProperties<Favorite>(ReadableCache.trackedFoldersByFavoriteIndex, favoriteStates);
        }

        /// <summary>
        /// File counterpart of the folder favorite count, read from the file favorite index.
        /// </summary>
        public int GetFilesCountByFavorite(params Favorite[] favoriteStates)
        {
            return this.trackedFilesIndex.GetValuesCountByProperties<Favorite>(ReadableCache.trackedFilesByFavoriteIndex, favoriteStates);
        }
    }
}
