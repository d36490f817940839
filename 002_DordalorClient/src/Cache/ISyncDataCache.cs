using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using Dordalor.Client.Collections;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Retlang.Channels;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.Cache {
	/// <summary>
	/// Types of the direction of a file or folder in the sync drive tree.
	/// </summary>
	public enum SyncDirState : byte {
		/// <summary>
		/// The first four members are 0 to 3, then AddedInCloud is pinned to 10 and CantCreate
		/// follows as 11. Values 4 to 9 and 12 are unused, and Moved, CantSyncWithCloud and
		/// Unscanned take 14, 15 and 16.
		/// </summary>
		Synchronized,           // this file or folder is considered synchronized
		Removed,                // this file or folder has been removed from disk
		ConfirmRemoved,         // this file or folder has were synced and then was removed from disk
		Added,                  // this file or folder has been added to disk and has not been scanned by the SyncDataBuilder
		AddedInCloud = 10,      // this file or folder has been added to the cloud

		CantCreate,          // the item was in added or AddedInCloud state and can't be added. Usually because a file of the same name is already present
		CantDelete = 13,     // This item was desired to be deleted, but it was Opened or we lack delete privileges
		Moved,               // this file or folder has been moved on disk, and thus needs to be moved in the cloud
		CantSyncWithCloud,   // this folder is synced with the cloud, but it's not sync capable
		Unscanned,           // this folder or file was discovered by a HEAD on disk
		ExcludedOnCloud,     // this folder is excluded locally but kept in the cloud (set by the MoveRenamer's folder operations)
		ParentDeletedInTheCloud, // an inactive folder on the way to an item created locally, its cloud copy having been deleted (set by RecreateFolderIfDeletedInCloud)
	}

	/// <summary>
	/// Type of the synchronized state of a file in the sync drive tree.  Nearly every possible local state and cloud state
	/// combination is represented in a unique state.   
	/// </summary>
	public enum SyncState : byte {
		Synchronized,           // this file or folder is considered synchronized
		Removed,                // this file or folder was removed and it shouldn't have been
		/// <summary>
		/// Declaration order here is not value order. ConfirmRemoved is 7, after Added_NeedsHash at
		/// 6, so anything that lists the values sorted by number puts it last among 0 to 7.
		/// </summary>
		ConfirmRemoved = 7,     // this file or folder has were synced and then was removed from disk

		Added = 2,              // this file or folder has been added to disk, but hasn't been scanned since by SyncDataBuilder
		Added_NeedsHash = 6,    // this file was added and it is known to need a hash, usually after an error

		Updated = 3,            // this file has been changed, but hasn't been scanned since by the SyncDataBuilder  
		CheckIfUpdated = 4,     // this file has not been scanned since the cloud last gave new data for it, but we suspect it may have been changed.
		Updated_Rehash = 5,     // this file has been updated but needs a rehash

		AddedInCloud = 11,      // this file or folder was added in the cloud

		/// <summary>
		/// Implicit from AddedInCloud: CanNotDownload is 12 and Downloaded is 13, leaving 14 unused
		/// before CantDelete at 15 and CantUpload at 16.
		/// </summary>
		CanNotDownload,         // this file or folder was added in the cloud and needs to be downloaded, but there was a previous error that makes it no longer downloadable

		Downloaded,             // this file is going to be downloaded on the next loop

		CantDelete = 15,        // The user has requested to delete this file, but it can't be deleted
		CantUpload,             // this file can't be uploaded but it can still be updated

		// It's important that the enum values from here down all be below the enum values of the 
		// corresponding Active enum values, so they get sorted afore-most in the SyncState enums collection
		Moved = 18,             // this file has been moved on disk, and thus needs to be moved in the cloud
		/// <summary>
		/// These continue from Moved at 18 with 19, 20 and 21, then 22 to 24 for the three members
		/// below; 17 is unused.
		/// </summary>
		Moved_CheckIfChanged,   // this file has been moved, but also needs to be verified to see if it actually changed
		Moved_Updated_NeedsHash, // this file has been moved and updated on disk, and has not been hashed yet.
		Moved_Updated,          // this file has been moved and updated on disk, and thus needs to be moved and uploaded in the cloud.

		// things below here is where we are notified of them on disk and thus can notify the syncdrive, but we don't care.
		Moved_VisibleInSyncDrive,
		ReplacedByMove,
		VisibleInSyncDrive,
	}


	/// <summary>
	/// The modifier is the return value, while its commit step and data store modifier come back
	/// through out parameters. ISyncDataCacheModifier declares no commit member of its own, so the
	/// caller must hold on to commitAction.
	/// </summary>
	public delegate ISyncDataCacheModifier ConstructSyncDataCacheModifierDelegate(ReadSafeIndexedDictionary<TrackedFolder, long> indexedTrackedFolders, ReadSafeIndexedDictionary<TrackedFile, long> indexedTrackedFiles, ImmutableDictionary<SyncPointId, long> newestEventIds, Action<IReadableCache> acceptReadableCopyAction, out Action commitAction, out IDataStoreModifier dataStoreModifier);

	/// <summary>
	/// Read side shared by ISyncDataCacheModifier, so code inside a modification queries through
	/// the same members as readers of the cache.
	/// </summary>
	public interface IReadableCache {

		bool TryGetFile(SyncPointId syncPointId, SyncPath syncPath, out TrackedFile trackedFile);
		bool TryGetDirectory(SyncPointId syncPointId, SyncPath syncPath, out TrackedFolder trackedFolder);

		IReadOnlyCollection<TrackedFile> AllTrackedFiles { get; }
		IReadOnlyCollection<TrackedFolder> AllTrackedFolders { get; }

		IReadableIndexedDictionary<TrackedFolder, long> TrackedFoldersIndex { get; }
		IReadableIndexedDictionary<TrackedFile, long> TrackedFilesIndex { get; }
		IEnumerable<TrackedFolder> RootTrackedFolders { get; }

		/// <summary>
		/// The ref parameter lets the call swap the caller's record for the current instance, so
		/// keep using the variable rather than an earlier copy.
		/// </summary>
		bool TryRefresh(ref TrackedFolder trackedFolder);
		bool TryRefresh(ref TrackedFile trackedFile);

		bool IsAnyFileCantUpload { get; }
		IEnumerable<TrackedFile> AllTrackedFilesInSyncPoint(SyncPointId syncPointId);
		int AllTrackedFilesCountInSyncPoint(SyncPointId syncPointId);
		IEnumerable<TrackedFolder> AllTrackedFoldersInSyncPoint(SyncPointId syncPointId);
		int AllTrackedFoldersCountInSyncPoint(SyncPointId syncPointId);
		bool TryGetById(long id, out TrackedFile trackedFile);
		bool TryGetById(long id, out TrackedFolder trackedFolder);
		bool TryGetByCloudId(SyncPointId syncPointId, long cloudFolderId, out TrackedFolder trackedFolder);
		bool TryGetByCloudId(SyncPointId syncPointId, long cloudFileId, out TrackedFile trackedFolder);
		IEnumerable<TrackedFile> GetFilesInFolder(long parentId);
		IEnumerable<TrackedFile> GetFilesWhereShouldDownload(bool shouldDownload);
		IEnumerable<TrackedFile> GetFilesWithDanglingPartFile(bool hasDanglingPartFile = true);
		IEnumerable<TrackedFolder> GetSubDirectoriesInFolder(long parentId);
		IEnumerable<TrackedFile> GetFilesWhereActive(params ActiveState[] activeStates);
		IEnumerable<TrackedFile> GetFilesBySyncState(params SyncState[] state);
		IEnumerable<TrackedFile> GetFilesByCloudHash(Sha256Hash? hash);
		IEnumerable<TrackedFile> GetMovedInCloudFiles(bool areMovedInCloud);
		IEnumerable<TrackedFolder> GetFoldersBySyncDirState(params SyncDirState[] syncDirState);
		IEnumerable<TrackedFolder> GetFoldersByMetaDataRecoveryReason(MetaDataRecoveryReason? metaDataRecoveryReason);
		IEnumerable<TrackedFolder> GetMovedInCloudFolders(bool areMovedInCloud);
		IEnumerable<TrackedFolder> GetFoldersWhereActive(params ActiveState[] activeStates);
		IEnumerable<TrackedFolder> GetFoldersByFavorite(params Favorite[] favoriteStates);
		IEnumerable<TrackedFile> GetFilesByFavorite(params Favorite[] favoriteStates);
		int GetFoldersCountByFavorite(params Favorite[] favoriteStates);
		int GetFilesCountByFavorite(params Favorite[] favoriteStates);
		IEnumerable<TrackedFile> GetFilesWithLock();
		/// <summary>
		/// An ImmutableDictionary never changes after creation, so a reference read here keeps the
		/// ids it had even after newer ones are set.
		/// </summary>
		ImmutableDictionary<SyncPointId, long> NewestEventIds { get; }
	}

	/// <summary>
	/// Declares no members that change records directly. All writes go through the ModifySyncData
	/// and BatchModifySyncData callbacks, which receive an ISyncDataCacheModifier.
	/// </summary>
	public interface ISyncDataCache
	{

		/// <summary>
		/// This starts the first state of the cache and enables isStarted, to allow queries based off of the cache.
		/// This has to happen on load time when the database is initialized
		/// </summary>
		void StartState();

		bool IsStarted { get; }

		/// <summary>
		///   Gets a file in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		/// <param name="syncPath"></param>
		/// <returns></returns>
		TrackedFile GetFile(SyncPath syncPath);

		/// <summary>
		///   Gets a file in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		/// <param name="syncPath"></param>
		/// <param name="syncPoint"></param>
		/// <returns></returns>
		TrackedFile GetFile(SyncPoint syncPoint, SyncPath syncPath);

		/// <summary>
		///   Gets a file in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		/// <exception cref="ArgumentException">If the given <paramref name="syncPath" /> matches multiple SyncPoints</exception>
		bool TryGetFile(SyncPath syncPath, out TrackedFile trackedFile);

		/// <summary>
		///   Gets a file in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		bool TryGetFile(SyncPoint syncPoint, SyncPath syncPath, out TrackedFile trackedFile);

		/// <summary>
		///   Returns <c>true</c> if the folder is in the state <see cref="SyncDirState.Synchronized" />.
		/// </summary>
		bool IsUnchanged(TrackedFolder trackedFolder);

		/// <summary>
		///   Returns <c>true</c> if the file is in the state <see cref="SyncState.Synchronized" />.
		/// </summary>
		bool IsUnchanged(TrackedFile trackedFile);

		/// <summary>
		///   Returns <c>true</c> if the file is in the state <see cref="SyncState.Synchronized" />.
		///   When returning false, the out paramter <see cref="reasons"/> returns the reasons why
		///   the file state is not synchronized.
		/// </summary>
		bool IsUnchanged(TrackedFile trackedFile, out IEnumerable<string> reasons);

		/// <summary>
		///   Gets a folder in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		TrackedFolder GetDirectory(SyncPath syncPath);

		/// <summary>
		///   Gets a folder in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		TrackedFolder GetDirectory(SyncPoint syncPoint, SyncPath syncPath);

		/// <summary>
		///   Gets a folder in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		/// <exception cref="ArgumentException">If the given <paramref name="syncPath" /> matches multiple SyncPoints</exception>
		bool TryGetDirectory(SyncPath syncPath, out TrackedFolder trackedFolder);

		/// <summary>
		///   Gets a folder in some tracked <see cref="Syncpoint" /> by its path.
		/// </summary>
		/// <exception cref="ArgumentException">If the given <paramref name="syncPath" /> matches multiple SyncPoints</exception>
		bool TryGetDirectory(SyncPoint syncPoint, SyncPath syncPath, out TrackedFolder trackedFolder);

		/// <summary>
		///   Modifies sync data
		/// </summary>
		/// <param name="callback"></param>
		/// <exception cref="ArgumentNullException"></exception>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		void ModifySyncData(Action<ISyncDataCacheModifier> callback);

		/// <summary>
		///   Modifies sync data
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="delay"></param>
		/// <exception cref="ArgumentNullException"></exception>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		void BatchModifySyncData(Action<ISyncDataCacheModifier> callback, TimeSpan? delay = null);

		/// <summary>
		/// MessageId 0 aims the CA1062 suppression at the first parameter, callback, as on the two
		/// methods above.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		void BatchModifySyncData_Async(Action<ISyncDataCacheModifier> callback, TimeSpan? delay = null);

		/// <summary>
		/// These read members repeat IReadableCache, but ISyncDataCache does not inherit it, so a
		/// signature change has to be made in both interfaces.
		/// </summary>
		IReadOnlyCollection<TrackedFile> AllTrackedFiles { get; }
		IReadOnlyCollection<TrackedFolder> AllTrackedFolders { get; }

		/// <summary>
		///   Loads a SyncPoint archive into the SyncData.
		/// </summary>
		void HandleSyncPointMapped(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, long newestEventId, bool isNewSyncPoint);

		// This is used by folder SyncDataTreeNodes in sync drive to check if the TrackedFolder they hold onto is current. If not, a new one will be assigned from the dictionary, to keep the folder context returned from the cache consistent
		bool TryRefresh(ref TrackedFolder trackedFolder);

		// This is used by file SyncDataTreeNodes in sync drive to check if the TrackedFolder they hold onto is current. If not, a new one will be assigned from the dictionary, to keep the folder context returned from the cache consistent
		bool TryRefresh(ref TrackedFile trackedFile);

		bool IsAnyFileCantUpload { get; }
		// the cache should be enumerated over no more than syncPointId.SyncPointGuid number of times after loading
		bool IsCacheInitialized { get; }
		IEnumerable<TrackedFile> AllTrackedFilesInSyncPoint(SyncPointId syncPointId);
		int AllTrackedFilesCountInSyncPoint(SyncPointId syncPointId);
		IEnumerable<TrackedFolder> AllTrackedFoldersInSyncPoint(SyncPointId syncPointId);
		int AllTrackedFoldersCountInSyncPoint(SyncPointId syncPointId);
		bool TryGetById(long id, out TrackedFile trackedFile);
		bool TryGetById(long id, out TrackedFolder trackedFolder);
		bool TryGetByCloudId(SyncPointId syncPointId, long cloudFolderId, out TrackedFolder trackedFolder);
		bool TryGetByCloudId(SyncPointId syncPointId, long cloudFileId, out TrackedFile trackedFolder);
		IEnumerable<TrackedFile> GetFilesInFolder(long parentId);
		IEnumerable<TrackedFile> GetFilesWhereShouldDownload(bool shouldDownload);
		IEnumerable<TrackedFile> GetFilesWhereActive(params ActiveState[] activeStates);
		IEnumerable<TrackedFile> GetFilesWithDanglingPartFile(bool hasDanglingPartFile = true);
		IEnumerable<TrackedFolder> GetSubDirectoriesInFolder(long parentId);
		IEnumerable<TrackedFolder> GetFoldersByMetaDataRecoveryReason(MetaDataRecoveryReason? metaDataRecoveryReason);
		IEnumerable<TrackedFile> GetMovedInCloudFiles(bool areMovedInCloud);
		IEnumerable<TrackedFolder> GetMovedInCloudFolders(bool areMovedInCloud);
		IEnumerable<TrackedFile> GetFilesBySyncState(params SyncState[] state);
		IEnumerable<TrackedFile> GetFilesByCloudHash(Sha256Hash? hash);
		IEnumerable<TrackedFolder> GetFoldersBySyncDirState(params SyncDirState[] syncDirState);
		IEnumerable<TrackedFolder> GetFoldersWhereActive(params ActiveState[] activeStates);
		IEnumerable<TrackedFolder> GetFoldersByFavorite(params Favorite[] favoriteStates);
		IEnumerable<TrackedFile> GetFilesByFavorite(params Favorite[] favoriteStates);
		int GetFoldersCountByFavorite(params Favorite[] favoriteStates);
		int GetFilesCountByFavorite(params Favorite[] favoriteStates);
		bool IsTrackedFolderContainsCloudFiles(TrackedFolder trackedFolder);
		IEnumerable<TrackedFile> GetFilesWithLock();
		SyncPath GetOriginalSyncPath(TrackedItem trackedItem);

		/// <summary>
		/// Per-sync-point form of NewestEventIds on IReadableCache. Use the out value only when
		/// this returns true.
		/// </summary>
		bool TryGetNewestEventId(SyncPointId syncPointId, out long newestEventId);
	}

	/// <summary>
	/// Adds the write members to IReadableCache and is IDisposable, so whoever creates a modifier
	/// is responsible for disposing it.
	/// </summary>
	public interface ISyncDataCacheModifier : IReadableCache, IDisposable
	{
		/// <summary>
		/// Every parameter from lastWriteTimeUtc on is optional. Add new ones at the end with a
		/// default so existing calls keep compiling.
		/// </summary>
		TrackedFolder CreateFolderRecord(
			SyncPoint ancestor,
			SyncPath syncPath,
			long? cloudFolderId,
			ActiveState activeState,
			SyncDirState syncDirState,
			CantChangeDirReason? cantChangeDirReason,
			MetaDataRecoveryReason? metaDataRecoveryReason,
			DateTime creationTimeUtc,
			DateTime? lastWriteTimeUtc = null,
			string oldName = null,
			long? oldParentId = null,
			long? cloudMovedParentId = null,
			string cloudMovedName = null,
			ItemFileAttributes attributes = ItemFileAttributes.None,
			DateTime? lastSyncErrorTimeUtc = null,
			DateTime? lastAccessTimeUtc = null,
			DateTime? changeTimeUtc = null);

		/// <summary>
		/// Continue with the returned record rather than the argument. TryRefresh exists because
		/// held records can fall behind the current instance.
		/// </summary>
		TrackedFolder UpdateRecord(TrackedFolder trackedFolder);

		void DeleteFolderRecord(SyncPoint ancestor, SyncPath syncPath);

		TrackedFolder RecursiveDeleteDirectoryContents(SyncPoint ancestor, SyncPath syncPath);

		/// <summary>
		/// Local and cloud fields come in pairs of the same type (versionId and cloudVersionId,
		/// length and cloudLength, hash and cloudHash), so swapped positional arguments still
		/// compile. Named arguments avoid that.
		/// </summary>
		TrackedFile CreateFileRecord(
			SyncPoint syncPoint,
			SyncPath syncPath,
			SyncState syncState,
			long? versionId,
			Sha256Hash? hash,
			long? length,
			ActiveState active,
			DateTime creationTimeUtc,
			DateTime? lastWriteTimeUtc,
			DateTime? lastAccessTimeUtc,
			long? cloudFileId,
			long? cloudVersionId,
			long? cloudLength,
			Sha256Hash? cloudHash,
			DateTime? cloudLastWriteTimeUtc,
			DateTime? dateAddedUtc,
			DateTime? cloudDateAddedUtc,
			string eTag = null,
			CantChangeReason? cantChangeReason = null,
			string oldName = null,
			long? oldParentId = null,
			long? replacedFileId = null,
			long? cloudMovedParentId = null,
			string cloudMovedName = null,
			Favorite favorite = Favorite.None,
			ItemFileAttributes attributes = ItemFileAttributes.None,
			DateTime? lastSyncErrorTimeUtc = null,
			DateTime? changeTimeUtc = null,
			DateTime? lockStartDateUtc = null,
			DateTime? lockExpiresAtUtc = null,
			Guid? lockOwnerUserId = null,
			Guid? lockOwnerDeviceId = null,
			Guid? lockOwnerAppId = null,
			string lockOwnerAppName = null);

		/// <summary>
		/// As with the folder overload, continue with the returned record.
		/// </summary>
		TrackedFile UpdateRecord(TrackedFile trackedFile);

		void DeleteFileRecord(SyncPoint ancestor, SyncPath syncPath);

		void RecreateFolderIfDeletedInCloud(
			SyncPath syncPath,
			SyncPoint syncPoint);

		void PublishAfterCommit<TMessage>(IChannel<TMessage> channel, TMessage message);
		void RunAfterCommit(ILog log, Action action);

		bool ContainsChanges { get;  }

		TrackedFolder AddRootFolderForSyncPoint(SyncPoint syncPoint);
		void RemoveRootFolderForSyncPoint(SyncPoint syncPoint);

		TrackedFolder SetFavorite(TrackedFolder trackedFolder, bool enabled);
		TrackedFile SetFavorite(TrackedFile trackedFile, bool enabled);

		/// <summary>
		/// Takes the new parent record and the new name together, so a move and a rename are one
		/// call. Use the returned record afterwards.
		/// </summary>
		TrackedFolder MoveTrackedFolder(TrackedFolder trackedFolder, TrackedFolder newParentTrackedFolder, string newName);

		TrackedFolder UpdateRootFolderSyncPath(SyncPoint syncPoint);

        /// <summary>
        /// newestEventId is nullable, so null is an accepted value here, unlike the long passed to
        /// HandleSyncPointMapped.
        /// </summary>
        void SetNewestEventId(SyncPointId syncPointId, long? newestEventId);
	}
}
