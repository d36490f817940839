/*
 * Records one batch of changes to tracked folders and files, writing each change both to a data
 * store modifier and to mutators over the shared in-memory indexed dictionaries. The constructor
 * hands the caller a commit delegate and the data store modifier through out parameters, and
 * points the inherited index fields at the two mutators, so base-class reads through those fields
 * see the same mutators that record the edits. On commit the data store is committed first, then
 * the mutators. After that a fresh ReadableCache snapshot goes to the supplied callback, a
 * SyncDataModified message is published when anything changed, and actions queued with
 * PublishAfterCommit or RunAfterCommit run. Dispose releases the mutators and the store modifier
 * and commits nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Collections;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using static Dordalor.Client.Cache.SyncDataCache;
using static Dordalor.Client.IO.DataStore;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Cache {
    /// <summary>
    /// Uses the ReadableCache query methods for lookups and adds the write operations of
    /// ISyncDataCacheModifier. An instance is meant for a single batch: its fields hold the
    /// mutators, the store modifier and the queue of deferred actions for that batch, and the
    /// commit delegate handed out by the constructor finishes it.
    /// </summary>
    public class SyncDataCacheModifier : ReadableCache, ISyncDataCacheModifier {
        /// <summary>
        /// Raised by Commit when the data store has already been committed but building the
        /// in-memory snapshot or publishing the change message failed. At that point the persisted
        /// and in-memory views can disagree, and the original failure is kept as the inner
        /// exception.
        /// </summary>
        public class AfterDataStoreCommitException : Exception {
            public AfterDataStoreCommitException(Exception innerException)
                : base(Strings.SyncDataCacheModifier_AfterDataStoreCommitException_Cant_apply_in_memory_modifications_because_data_store_was_already_committed_ + Strings.Usually_this_means_that_one_or_more_a_SyncDataModified_channel_subscribers_has_thrown_an_uncaught_exception + Strings.Check_the_log_for_prior_errors_, innerException) {
            }
        }

        /// <summary>
        /// One logger shared by all instances. It is used for commit failures, lock-consistency
        /// errors and validation warnings, and its debug level decides whether validation runs at
        /// all.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(SyncDataCacheModifier));
        /// <summary>
        /// Deferred actions, run in the order they were added, and only after Commit has committed
        /// both the store and the mutators and published the change message.
        /// </summary>
        private readonly List<Action> runAfterCommit = new List<Action>();
        /// <summary>
        /// Receives the snapshot built in Commit. Whatever it does with the snapshot happens before
        /// the change message is published.
        /// </summary>
        private readonly Action<IReadableCache> acceptReadableCopy;
        /// <summary>
        /// Store-side half of every change. The same instance is also returned to the constructor's
        /// caller through the out parameter.
        /// </summary>
        private readonly IDataStoreModifier dataStoreModifier;
        /// <summary>
        /// Underlying dictionaries that the mutators change. Commit builds the new ReadableCache
        /// from these objects, not from the mutators.
        /// </summary>
        private readonly ReadSafeIndexedDictionary<TrackedFolder, long> indexedTrackedFolders;
        private readonly ReadSafeIndexedDictionary<TrackedFile, long> indexedTrackedFiles;
        /// <summary>
        /// Mutators that stage folder and file edits. Every create, update, move and delete in this
        /// class goes through them, and their Commit calls return the change sets that fill the
        /// published message.
        /// </summary>
        private readonly ReadSafeIndexedDictionaryMutator<TrackedFolder, long> trackedFoldersIndexMutator;
        private readonly ReadSafeIndexedDictionaryMutator<TrackedFile, long> trackedFilesIndexMutator;

        /// <summary>
        /// Both out parameters are assigned before the constructor returns, so the caller gets the
        /// commit delegate and the store modifier together. The caller must invoke the delegate to
        /// persist the batch and must dispose this object afterwards.
        /// </summary>
        public SyncDataCacheModifier(ServiceLocator serviceLocator,
                                     ReadSafeIndexedDictionary<TrackedFolder, long> indexedTrackedFolders,
                                     ReadSafeIndexedDictionary<TrackedFile, long> indexedTrackedFiles,
                                     ImmutableDictionary<SyncPointId, long> newestEventIds,
                                     Action<IReadableCache> acceptReadableCopy,
                                     out Action commitAction,
                                     out IDataStoreModifier dataStoreModifier)
            : base(serviceLocator) {
            this.indexedTrackedFolders = indexedTrackedFolders;
            this.indexedTrackedFiles = indexedTrackedFiles;
            NewestEventIds = newestEventIds;
            // The inherited index fields and the mutator fields refer to the same objects, so any
            // lookup through the base fields sees changes already staged in this batch.
            trackedFoldersIndex = trackedFoldersIndexMutator = indexedTrackedFolders.GetMutator();
            trackedFilesIndex = trackedFilesIndexMutator = indexedTrackedFiles.GetMutator();
            this.acceptReadableCopy = acceptReadableCopy;
            // Takes a new modifier from the data store for this batch and exposes the same
            // instance through the out parameter.
            this.dataStoreModifier = dataStoreModifier = serviceLocator.IO.DataStore.GetModifier();
            commitAction = Commit;
        }

        /// <summary>
        /// The order matters: the persistent store is committed first, then the in-memory mutators,
        /// then the snapshot is handed over and subscribers are notified, and only after that do
        /// the deferred actions run. If anything inside the try block throws, the deferred actions
        /// are skipped.
        /// </summary>
        private void Commit() {
            // This call sits outside the try block. A failure here propagates unchanged, and the
            // in-memory mutators are never committed, so memory stays consistent with the store
            // that was not written.
            dataStoreModifier.Commit();
            try {
                // Each mutator commit returns the set of changes it applied. These sets are what
                // subscribers receive in the SyncDataModified message.
                var trackedFolderChanges = trackedFoldersIndexMutator.Commit();
                var trackedFileChanges = trackedFilesIndexMutator.Commit();
                // The snapshot carries the isAnyFileCantUpload flag and NewestEventIds exactly as
                // this modifier left them. This is how values changed by UpdateRecord,
                // RemoveRootFolderForSyncPoint and SetNewestEventId reach readers.
                var newReadableCache =
                    new ReadableCache(serviceLocator,
                                      indexedTrackedFolders,
                                      indexedTrackedFiles,
                                      isAnyFileCantUpload,
                                      NewestEventIds);
                acceptReadableCopy(newReadableCache);
                var message = new SyncDataModifiedMessage(trackedFolderChanges, trackedFileChanges);
                // A batch that touched neither folders nor files, for example one that only set a
                // newest event id, publishes nothing.
                if (!message.IsEmpty) {
                    serviceLocator.Cache.SyncDataModified.Publish(message);
                }
            } catch (Exception ex) {
                log.Error(Strings.SyncDataCacheModifier_Commit_Data_store_was_committed__in_memory_changes_cannot_be_applied_as_the_service_is_about_to_crash, ex);
                // This exception will likely cause the service to crash, because any exception inside a channel subscriber handler leads to a crash.
                throw new AfterDataStoreCommitException(ex);
            }

            // Any exception from an action queued by PublishAfterCommit propagates out of Commit
            // and stops the remaining actions. Actions queued by RunAfterCommit catch and log
            // their own exceptions, so a failure there does not stop later actions.
            foreach (var action in runAfterCommit) {
                action();
            }
        }

        /// <summary>
        /// Releases the folder mutator, then the file mutator, then the store modifier. Calling it
        /// without having called the commit delegate leaves both the store and the indexes
        /// uncommitted.
        /// </summary>
        public void Dispose() {
            trackedFoldersIndexMutator.Dispose();
            trackedFilesIndexMutator.Dispose();
            dataStoreModifier.Dispose();
        }

        /// <summary>
        /// Checks run in this order: the path is not already tracked, it is not the sync point
        /// root, it lies inside the sync point, and its parent folder exists. Example: with
        /// ancestor path /A, a request for /A/B/C fails with PathNotFoundException for /A/B when
        /// /A/B is not tracked. If all checks pass, the row is written to the store and the folder
        /// is added to the index.
        /// </summary>
        public TrackedFolder CreateFolderRecord(SyncPoint ancestor,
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
                                                DateTime? changeTimeUtc = null) {
            TrackedFolder alreadyExisting;
            if (TryGetDirectory(ancestor.Id, syncPath, out alreadyExisting)) {
                throw new DuplicatePathException(syncPath);
            }

            // The root folder of a sync point is created only through AddRootFolderForSyncPoint,
            // so a request for the root path itself is rejected as a duplicate.
            if (ancestor.SyncPath == syncPath) {
                throw new DuplicatePathException(syncPath);
            }

            if (!syncPath.IsContainedWithin(ancestor.SyncPath)) {
                throw new NotInSyncPointException(syncPath);
            }

            TrackedFolder trackedFolder = null;

            TrackedFolder parent;
            if (!TryGetDirectory(ancestor.Id, syncPath.ParentSyncPath, out parent)) {
                throw new PathNotFoundException(syncPath.ParentSyncPath);
            }

            // When the parent found by lookup has a stored path that is not equal to the requested
            // parent path, the new path is rebuilt from the parent's stored path plus the
            // requested name. The child then carries the same path form as its parent.
            if (parent.SyncPath != syncPath.ParentSyncPath) {
                syncPath = new SyncPath(parent.SyncPath, syncPath.OriginalName);
            }

            long parentId = parent.Id;

            // Favorite state is inherited from the parent: a Favorited or Inherited parent makes
            // the new folder Inherited, and any other state gives None. Any favorite value held by
            // the caller is not used here.
            var favorite = parent.Favorite.IsAny(Favorite.Favorited, Favorite.Inherited) ? Favorite.Inherited : Favorite.None;

            // The three optional times default to creationTimeUtc in the stored row. Example: a
            // row created with creationTimeUtc 10:00 and no other times gets 10:00 for last write,
            // last access and change time.
            var newRow = new SyncDir {
                cloudFolderId = cloudFolderId,
                parentId = parent.Id,
                name = syncPath.OriginalName,
                active = activeState,
                syncPointId = ancestor.Id.Id,
                regionalOrchestrationId = ancestor.Id.RegionalOrchestrationLayerId,
                syncDirState = syncDirState,
                cantChangeDirReason = cantChangeDirReason,
                metaDataRecoveryReason = metaDataRecoveryReason,
                oldName = oldName,
                oldParentId = oldParentId,
                favorite = favorite,
                cloudMovedParentId = cloudMovedParentId,
                cloudMovedName = cloudMovedName,
                creationTimeUtc = creationTimeUtc,
                lastWriteTimeUtc = lastWriteTimeUtc ?? creationTimeUtc,
                attributes = attributes,
                lastSyncErrorTimeUtc = lastSyncErrorTimeUtc,
                lastAccessTimeUtc = lastAccessTimeUtc ?? creationTimeUtc,
                changeTimeUtc = changeTimeUtc ?? creationTimeUtc,
            };

            // The store assigns the id through CreateDirectory, and the in-memory folder is built
            // with that id. Because of this, the store write must come before the index update.
            trackedFolder = TrackedFolder.Construct(dataStoreModifier.CreateDirectory(newRow),
                                                    ancestor.Id,
                                                    parentId,
                                                    cloudFolderId,
                                                    syncPath,
                                                    activeState,
                                                    cantChangeDirReason,
                                                    syncDirState,
                                                    metaDataRecoveryReason,
                                                    oldName,
                                                    oldParentId,
                                                    favorite,
                                                    cloudMovedParentId,
                                                    cloudMovedName,
                                                    creationTimeUtc,
                                                    lastWriteTimeUtc,
                                                    attributes,
                                                    lastSyncErrorTimeUtc,
                                                    lastAccessTimeUtc ?? creationTimeUtc,
                                                    changeTimeUtc ?? creationTimeUtc);

            // Validation runs only when debug logging is on, and a failure is only logged as a
            // warning. It never blocks the creation.
            if (log.IsDebugEnabled) {
                var validationResult = serviceLocator.Cache.Validator.Validate(trackedFolder);
                LogIfNotValid(validationResult, trackedFolder);
            }

            trackedFoldersIndexMutator.AddOrUpdate(trackedFolder);
            return trackedFolder;
        }

        /// <summary>
        /// The sync point is looked up by the folder's SyncPointId, and the folder must already be
        /// present in the mutator by id. The stored row is then rebuilt entirely from the passed
        /// folder, so every field it carries overwrites the current record. The values of the
        /// existing entry are not compared with the new ones.
        /// </summary>
        public TrackedFolder UpdateRecord(TrackedFolder folderToBeUpdated) {
            SyncPoint sp;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(folderToBeUpdated.SyncPointId, out sp)) {
                throw new NotInSyncPointException(folderToBeUpdated.SyncPath);
            }

            TrackedFolder existingFolder;
            if (!trackedFoldersIndexMutator.TryGetValue(folderToBeUpdated.Id, out existingFolder)) {
                throw new PathNotFoundException(folderToBeUpdated.SyncPath);
            }

            if (log.IsDebugEnabled) {
                var validationResult = serviceLocator.Cache.Validator.Validate(folderToBeUpdated);
                LogIfNotValid(validationResult, folderToBeUpdated);
            }

            // The sync point and regional orchestration ids are taken from the sync point that was
            // looked up, not copied field by field from the folder.
            var newRow = new SyncDir {
                id = folderToBeUpdated.Id,
                name = folderToBeUpdated.SyncPath.OriginalName,
                cloudFolderId = folderToBeUpdated.CloudFolderId,
                parentId = folderToBeUpdated.ParentId,
                active = folderToBeUpdated.Active,
                syncPointId = sp.Id.Id,
                regionalOrchestrationId = sp.Id.RegionalOrchestrationLayerId,
                syncDirState = folderToBeUpdated.SyncDirState,
                cantChangeDirReason = folderToBeUpdated.CantChangeDirReason,
                metaDataRecoveryReason = folderToBeUpdated.MetaDataRecoveryReason,
                oldName = folderToBeUpdated.OldName,
                oldParentId = folderToBeUpdated.OldParentId,
                favorite = folderToBeUpdated.Favorite,
                cloudMovedParentId = folderToBeUpdated.CloudMovedParentId,
                cloudMovedName = folderToBeUpdated.CloudMovedName,
                creationTimeUtc = folderToBeUpdated.CreationTimeUtc,
                lastWriteTimeUtc = folderToBeUpdated.LastWriteTimeUtc,
                attributes = folderToBeUpdated.Attributes,
                lastSyncErrorTimeUtc = folderToBeUpdated.LastSyncErrorTimeUtc,
                lastAccessTimeUtc = folderToBeUpdated.LastAccessTimeUtc,
                changeTimeUtc = folderToBeUpdated.ChangeTimeUtc,
            };

            if (folderToBeUpdated.ParentId.HasValue) {
                newRow.name = folderToBeUpdated.SyncPath.OriginalName;
            }

            // The store row and the index entry are both replaced by the caller's version. The
            // method returns the same instance it was given.
            dataStoreModifier.UpdateDirectory(newRow);

            trackedFoldersIndexMutator.AddOrUpdate(folderToBeUpdated);
            return folderToBeUpdated;
        }

        /// <summary>
        /// Deletes depth-first: all subfolders recursively, then the files directly in this folder,
        /// then the folder itself. Each child collection is copied to an array first because the
        /// loop removes entries from the same mutator it reads from.
        /// </summary>
        private void DeleteFromDataStore(TrackedFolder trackedFolder) {
            foreach (var subFolder in GetSubDirectoriesInFolder(trackedFolder.Id).ToArray()) {
                DeleteFromDataStore(subFolder);
            }

            // Files are found through the by-parent-id index on the file mutator, so files added
            // earlier in this same batch are included.
            foreach (var file in trackedFilesIndexMutator.GetValuesByProperty(trackedFilesByParentIdIndex, trackedFolder.Id).ToArray()) {
                dataStoreModifier.DeleteFile(file.Id);
                trackedFilesIndexMutator.Remove(file.Id);
            }

            dataStoreModifier.DeleteDirectory(trackedFolder.Id);
            trackedFoldersIndexMutator.Remove(trackedFolder.Id);
        }

        /// <summary>
        /// Checks run in this order: the path is not the sync point root, it lies inside the sync
        /// point, its parent exists, and the folder itself exists. Only then is the whole subtree
        /// removed through DeleteFromDataStore.
        /// </summary>
        public void DeleteFolderRecord(SyncPoint ancestor, SyncPath syncPath) {
            if (ancestor.SyncPath == syncPath) {
                throw new CantDeleteRootFolderInSyncPointException(ancestor);
            }

            if (!syncPath.IsContainedWithin(ancestor.SyncPath)) {
                throw new NotInSyncPointException(syncPath);
            }

            TrackedFolder parentFolder;
            if (!TryGetDirectory(ancestor.Id, syncPath.ParentSyncPath, out parentFolder)) {
                throw new PathNotFoundException(syncPath.ParentSyncPath);
            }

            TrackedFolder trackedFolder;
            if (!TryGetDirectory(ancestor.Id, syncPath, out trackedFolder)) {
                throw new PathNotFoundException(syncPath.ParentSyncPath);
            }

            DeleteFromDataStore(trackedFolder);
        }

        /// <summary>
        ///     Removes all the files and all the folders under sync path.
        /// </summary>
        /// <param name="ancestor">Owner sync point</param>
        /// <param name="syncPath">Tracked folder contents to which will be recursively removed</param>
        /// <returns>TrackedFolder which contents were removed</returns>
        /// <exception cref="PathNotFoundException">Thrown if parent folder or folder itself do not exist</exception>
        public TrackedFolder RecursiveDeleteDirectoryContents(SyncPoint ancestor, SyncPath syncPath) {
            // The folder record itself is kept. Only what lies beneath it is removed from the
            // store and the index.
            TrackedFolder trackedFolder;
            if (!TryGetDirectory(ancestor.Id, syncPath, out trackedFolder)) {
                throw new PathNotFoundException(syncPath.ParentSyncPath);
            }
            // Flatten walks the folder and all of its descendants. Every file in that whole
            // subtree, including files directly in the target folder, is removed before any
            // folder.
            foreach (var file in trackedFolder.Flatten(tf => GetSubDirectoriesInFolder(tf.Id)).SelectMany(tf => GetFilesInFolder(tf.Id)).ToArray()) {
                trackedFilesIndexMutator.Remove(file.Id);
                dataStoreModifier.DeleteFile(file.Id);
            }
            // The target folder is filtered out by id, so only its descendant folders are deleted.
            // The sequence is materialized before the loop because the loop removes the folders
            // that the traversal reads.
            foreach (var directory in trackedFolder.Flatten(tf => GetSubDirectoriesInFolder(tf.Id)).Where(tf => tf.Id != trackedFolder.Id).ToArray()) {
                trackedFoldersIndexMutator.Remove(directory.Id);
                dataStoreModifier.DeleteDirectory(directory.Id);
            }
            return trackedFolder;
        }

        /// <summary>
        /// Rejects a path already tracked as a file, requires a tracked parent folder, and then
        /// writes the store row and the index entry. The new file always starts with no downloading
        /// hash, and its change time defaults to creationTimeUtc.
        /// </summary>
        public TrackedFile CreateFileRecord(SyncPoint ancestor,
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
                                            string lockOwnerAppName = null) {
            TrackedFile alreadyExisting;
            if (TryGetFile(ancestor.Id, syncPath, out alreadyExisting)) {
                throw new DuplicatePathException(syncPath);
            }

            TrackedFolder parent;
            // A missing parent is reported as NotInSyncPointException when the sync point id
            // itself is unknown, and as PathNotFoundException for the parent path otherwise. This
            // lets callers tell a removed sync point apart from a missing folder.
            if (!TryGetDirectory(ancestor.Id, syncPath.ParentSyncPath, out parent)) {
                SyncPoint unused;
                if (!serviceLocator.Sync.SyncPointSet.TryGetById(ancestor.Id, out unused)) {
                    throw new NotInSyncPointException(syncPath);
                }
                throw new PathNotFoundException(syncPath.ParentSyncPath);
            }

            // As with folders, the path is rebuilt from the parent's stored path whenever the
            // requested parent path does not equal it.
            if (syncPath.ParentSyncPath != parent.SyncPath) {
                syncPath = new SyncPath(parent.SyncPath, syncPath.OriginalName);
            }

            // The requested favorite state is combined with the parent's state through
            // OrInherited. Unlike CreateFolderRecord, the caller's value takes part in the result
            // here.
            favorite = favorite.OrInherited(parent.Favorite);

            var newRow = new SyncFile {
                parentId = parent.Id,
                cloudFileId = cloudFileId,
                versionId = versionId,
                cloudVersionId = cloudVersionId,
                name = syncPath.OriginalName,
                hash = hash.ToStringOrNull(),
                cloudHash = cloudHash.ToStringOrNull(),
                downloadingHash = null,
                length = length,
                cloudLength = cloudLength,
                creationTimeUtc = creationTimeUtc,
                lastWriteTimeUtc = lastWriteTimeUtc,
                lastAccessTimeUtc = lastAccessTimeUtc,
                lastSyncErrorTimeUtc = lastSyncErrorTimeUtc,
                cloudLastWriteTimeUtc = cloudLastWriteTimeUtc,
                dateAddedUtc = dateAddedUtc,
                cloudDateAddedUtc = cloudDateAddedUtc,
                active = active,
                eTag = eTag,
                syncState = syncState,
                cantChangeReason = cantChangeReason,
                oldName = oldName,
                oldParentId = oldParentId,
                favorite = favorite,
                replacedFileId = replacedFileId,
                cloudMovedParentId = cloudMovedParentId,
                cloudMovedName = cloudMovedName,
                attributes = attributes,
                changeTimeUtc = changeTimeUtc ?? creationTimeUtc,
                lockStartDateUtc = lockStartDateUtc,
                lockExpiresAtUtc = lockExpiresAtUtc,
                lockOwnerUserId = lockOwnerUserId,
                lockOwnerDeviceId = lockOwnerDeviceId,
                lockOwnerAppId = lockOwnerAppId,
                lockOwnerAppName = lockOwnerAppName
            };

            // Lock fields are checked before the store write. An inconsistency is only logged, and
            // the file is still created.
            LogErrorIfFileLockIsInconsistent(syncPath, newRow);

            // The id for the new file comes from the store. Both the in-memory record and the
            // index entry use it.
            var fileId = dataStoreModifier.CreateFile(newRow);

            var trackedFile = TrackedFile.Construct(fileId,
                                                    parent.Id,
                                                    ancestor.Id,
                                                    syncPath,
                                                    cloudFileId,
                                                    versionId,
                                                    cloudVersionId,
                                                    length,
                                                    cloudLength,
                                                    hash,
                                                    cloudHash,
                                                    null,
                                                    creationTimeUtc,
                                                    lastWriteTimeUtc,
                                                    lastAccessTimeUtc,
                                                    lastSyncErrorTimeUtc,
                                                    cloudLastWriteTimeUtc,
                                                    dateAddedUtc,
                                                    cloudDateAddedUtc,
                                                    changeTimeUtc ?? creationTimeUtc,
                                                    active,
                                                    cantChangeReason,
                                                    syncState,
                                                    eTag,
                                                    oldName,
                                                    oldParentId,
                                                    favorite,
                                                    replacedFileId,
                                                    cloudMovedParentId,
                                                    cloudMovedName,
                                                    attributes,
                                                    lockStartDateUtc,
                                                    lockExpiresAtUtc,
                                                    lockOwnerUserId,
                                                    lockOwnerDeviceId,
                                                    lockOwnerAppId,
                                                    lockOwnerAppName);

            if (log.IsDebugEnabled) {
                var validationResult = serviceLocator.Cache.Validator.Validate(trackedFile);
                LogIfNotValid(validationResult, trackedFile);
            }

            trackedFilesIndexMutator.AddOrUpdate(trackedFile);
            return trackedFile;
        }

        /// <summary>
        /// Does nothing when every lock field is empty. When any one is set, it requires a start
        /// date and an expiry, and exactly one of device id or app id. A device id also requires a
        /// user id, and an app id requires a non-empty app name.
        /// </summary>
        private void LogErrorIfFileLockIsInconsistent(SyncPath syncPath, SyncFile syncFile) {
            if (syncFile.lockStartDateUtc.HasValue ||
                syncFile.lockExpiresAtUtc.HasValue ||
                syncFile.lockOwnerUserId.HasValue ||
                syncFile.lockOwnerDeviceId.HasValue ||
                syncFile.lockOwnerAppId.HasValue ||
                syncFile.lockOwnerAppName != null) {
                var missingFields = new List<string>();
                if (!syncFile.lockStartDateUtc.HasValue) {
                    missingFields.Add(nameof(syncFile.lockStartDateUtc));
                }
                if (!syncFile.lockExpiresAtUtc.HasValue) {
                    missingFields.Add(nameof(syncFile.lockExpiresAtUtc));
                }
                // These owner checks form an else-if chain, so at most one owner problem is
                // reported. Example: with both device id and app id set and no user id, only the
                // both-assigned message is added, and the missing user id is not reported.
                if (!syncFile.lockOwnerDeviceId.HasValue && !syncFile.lockOwnerAppId.HasValue) {
                    missingFields.Add(Strings.LockOwnerDeviceId_lockOwnerAppId__both_are_not_assigned);
                } else if (syncFile.lockOwnerDeviceId.HasValue && syncFile.lockOwnerAppId.HasValue) {
                    missingFields.Add(Strings.LockOwnerDeviceId_lockOwnerAppId__both_are_assigned);
                } else if (!syncFile.lockOwnerUserId.HasValue && syncFile.lockOwnerDeviceId.HasValue) {
                    missingFields.Add(Strings.lockOwnerUserId_is_not_assigned_but_lockOwnerDeviceId_is);
                } else if (string.IsNullOrEmpty(syncFile.lockOwnerAppName) && syncFile.lockOwnerAppId.HasValue) {
                    missingFields.Add(Strings.lockOwnerAppName_is_not_assigned_but_lockOwnerAppId_is);
                }

                // Problems are joined into one error entry together with the path and the current
                // stack trace. Nothing is thrown, so the caller continues with the inconsistent
                // row.
                if (missingFields.Count > 0) {
                    var missingFieldsMessage = missingFields.Join(Strings.___);
                    log.Error(
                        string.Format(Strings.CreateFileRecord_SyncPath___found_new_file_to_create_that_has_inconsistencies_in_the_lock_data___, Strings.SyncPath,
                                      syncPath,
                                      missingFieldsMessage,
                                      Environment.StackTrace));
                }
            }
        }

        /// <summary>
        /// The existing entries for the file and for its parent are both looked up by id. A missing
        /// key in either mutator is turned into PathNotFoundException for the file's path. The
        /// stored row is then fully replaced by the passed file, after its path has been corrected.
        /// </summary>
        public TrackedFile UpdateRecord(TrackedFile trackedFileToBeUpdated) {
            SyncPoint sp;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFileToBeUpdated.SyncPointId, out sp)) {
                throw new NotInSyncPointException(trackedFileToBeUpdated.SyncPath);
            }

            TrackedFile existingFile;
            TrackedFolder existingParent;
            try {
                existingFile = trackedFilesIndexMutator[trackedFileToBeUpdated.Id];
                existingParent = trackedFoldersIndexMutator[trackedFileToBeUpdated.ParentId];
            } catch (KeyNotFoundException) {
                throw new PathNotFoundException(trackedFileToBeUpdated.SyncPath);
            }

            // Path healing: if the file's parent path no longer matches the parent's current
            // stored path, the file is moved under that stored path. Example: a file carrying
            // /A/X/f whose parent now has path /A/Y is stored as /A/Y/f.
            TrackedFolder existingFolder = null;
            // Check if we need to heal sync paths
            if (trackedFileToBeUpdated.SyncPath.ParentSyncPath != existingParent.SyncPath) {
                trackedFileToBeUpdated = trackedFileToBeUpdated.SetSyncPath(existingParent.SyncPath.Append(trackedFileToBeUpdated.SyncPath.OriginalName),
                                                                            trackedFileToBeUpdated.ParentId);
            }
            // When the path changes, or when the stored file is inactive, and the parent directory
            // part of the path differs, the folder at the file's old parent path must still be
            // found. Otherwise the update is refused with InvalidOperationException.
            if ((trackedFileToBeUpdated.SyncPath != existingFile.SyncPath) || (existingFile.Active == ActiveState.False)) {
                if ((trackedFileToBeUpdated.SyncPath.ParentSyncPath != existingFile.SyncPath.ParentSyncPath) &&
                    !TryGetDirectory(existingFile.SyncPointId, existingFile.SyncPath.ParentSyncPath, out existingFolder)) {
                    throw new InvalidOperationException(existingFile.SyncPath.ParentSyncPath + Strings.Folder_cant_move_file_to_unknown_location);
                }
            }

            // This validation checks the healed version of the file, not the original argument.
            if (log.IsDebugEnabled) {
                var validationResult = serviceLocator.Cache.Validator.Validate(trackedFileToBeUpdated);
                LogIfNotValid(validationResult, trackedFileToBeUpdated);
            }

            // The parent id is taken from the parent entry found in the mutator. The lock columns
            // are cleared whenever the file carries no Lock.
            var newRow = new SyncFile {
                id = trackedFileToBeUpdated.Id,
                parentId = existingParent.Id,
                cloudFileId = trackedFileToBeUpdated.CloudFileId,
                versionId = trackedFileToBeUpdated.VersionId,
                cloudVersionId = trackedFileToBeUpdated.CloudVersionId,
                name = trackedFileToBeUpdated.SyncPath.OriginalName,
                hash = trackedFileToBeUpdated.Hash.ToStringOrNull(),
                cloudHash = trackedFileToBeUpdated.CloudHash.ToStringOrNull(),
                downloadingHash = trackedFileToBeUpdated.DownloadingHash.ToStringOrNull(),
                length = trackedFileToBeUpdated.Length,
                cloudLength = trackedFileToBeUpdated.CloudLength,
                creationTimeUtc = trackedFileToBeUpdated.CreationTimeUtc,
                lastWriteTimeUtc = trackedFileToBeUpdated.LastWriteTimeUtc,
                lastAccessTimeUtc = trackedFileToBeUpdated.LastAccessTimeUtc,
                lastSyncErrorTimeUtc = trackedFileToBeUpdated.LastSyncErrorTimeUtc,
                cloudLastWriteTimeUtc = trackedFileToBeUpdated.CloudLastWriteTimeUtc,
                dateAddedUtc = trackedFileToBeUpdated.DateAddedUtc,
                cloudDateAddedUtc = trackedFileToBeUpdated.CloudDateAddedUtc,
                active = trackedFileToBeUpdated.Active,
                eTag = trackedFileToBeUpdated.ETag,
                syncState = trackedFileToBeUpdated.SyncState,
                cantChangeReason = trackedFileToBeUpdated.CantChangeReason,
                oldName = trackedFileToBeUpdated.OldName,
                oldParentId = trackedFileToBeUpdated.OldParentId,
                favorite = trackedFileToBeUpdated.Favorite,
                replacedFileId = trackedFileToBeUpdated.ReplacedFileId,
                cloudMovedParentId = trackedFileToBeUpdated.CloudMovedParentId,
                cloudMovedName = trackedFileToBeUpdated.CloudMovedName,
                attributes = trackedFileToBeUpdated.Attributes,
                changeTimeUtc = trackedFileToBeUpdated.ChangeTimeUtc,
                lockStartDateUtc = trackedFileToBeUpdated.Lock?.StartDateUtc,
                lockExpiresAtUtc = trackedFileToBeUpdated.Lock?.ExpiresAtUtc,
                lockOwnerUserId = trackedFileToBeUpdated.Lock?.OwnerUserId,
                lockOwnerDeviceId = trackedFileToBeUpdated.Lock?.OwnerDeviceId,
                lockOwnerAppId = trackedFileToBeUpdated.Lock?.OwnerAppId,
                lockOwnerAppName = trackedFileToBeUpdated.Lock?.OwnerAppName
            };

            LogErrorIfFileLockIsInconsistent(trackedFileToBeUpdated.SyncPath, newRow);

            dataStoreModifier.UpdateFile(newRow);

            // isAnyFileCantUpload works as a three-state flag. A CantUpload file whose reason is
            // not Excluded sets it to true. Any other update leaves true in place and turns false
            // or null into null, which marks the value as no longer certain.
            if (trackedFileToBeUpdated.SyncState == SyncState.CantUpload && trackedFileToBeUpdated.CantChangeReason != CantChangeReason.Excluded) {
                isAnyFileCantUpload = true;
            } else if (isAnyFileCantUpload != true) {
                isAnyFileCantUpload = null;
            }

            // The healed instance is the one indexed and returned, so callers must use the return
            // value rather than their own argument.
            trackedFilesIndexMutator.AddOrUpdate(trackedFileToBeUpdated);
            return trackedFileToBeUpdated;
        }

        /// <summary>
        /// The file is located by sync point and path. A missing file raises PathNotFoundException,
        /// and otherwise the record is removed from the store and then from the index.
        /// </summary>
        public void DeleteFileRecord(SyncPoint ancestor, SyncPath syncPath) {
            TrackedFile trackedFile;
            if (!TryGetFile(ancestor.Id, syncPath, out trackedFile)) {
                throw new PathNotFoundException(syncPath);
            }

            dataStoreModifier.DeleteFile(trackedFile.Id);
            trackedFilesIndexMutator.Remove(trackedFile.Id);
        }

        /// <summary>
        /// Recursion on the parent path comes first, so folders are processed from the top of the
        /// sync point downward to the given path. It stops at a null path or at the sync point
        /// root, and the root itself is never touched.
        /// </summary>
        public void RecreateFolderIfDeletedInCloud(SyncPath syncPath, SyncPoint syncPoint) {
            if (null == syncPath) {
                return;
            }

            if (syncPoint.SyncPath == syncPath) {
                return;
            }

            RecreateFolderIfDeletedInCloud(syncPath.ParentSyncPath, syncPoint);

            TrackedFolder trackedFolder;

            // Folders that are not tracked are skipped without error. A tracked folder whose
            // Active is not True gets the ParentDeletedInTheCloud dir state, and a FolderCreated
            // notice is queued to be sent after commit. Active itself is left unchanged.
            if (TryGetDirectory(syncPoint.Id, syncPath, out trackedFolder)) {
                if (trackedFolder.Active != ActiveState.True) {
                    trackedFolder = UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.ParentDeletedInTheCloud));
                    PublishAfterCommit(serviceLocator.IO.FolderCreated, trackedFolder);
                }
            }
        }

        /// <summary>
        /// The message is captured now and published only after a successful Commit. An exception
        /// from Publish is not caught and stops the later deferred actions.
        /// </summary>
        public void PublishAfterCommit<TMessage>(IChannel<TMessage> channel, TMessage message) {
            runAfterCommit.Add(() => channel.Publish(message));
        }

        /// <summary>
        /// The action is wrapped so that any exception is logged to the caller's logger and
        /// swallowed. Because of this, one failing action does not prevent later deferred actions
        /// from running.
        /// </summary>
        public void RunAfterCommit(ILog log, Action action) {
            runAfterCommit.Add(() => {
                try {
                    action();
                } catch (Exception ex) {
                    log.Error(Strings.RunAfterCommit, ex);
                }
            });
        }

        /// <summary>
        /// This reports only the store modifier's own state. Edits made solely to the in-memory
        /// indexes, such as those from UpdateRootFolderSyncPath and UpdateSyncPaths, do not count
        /// here.
        /// </summary>
        public bool ContainsChanges => dataStoreModifier.ContainsChanges;

        /// <summary>
        /// The root is taken as the folder in this sync point whose parent id is null. Every
        /// descendant path is rewritten under the sync point's current path, and then the root is
        /// rebuilt with that path. All of this happens in memory only, and nothing is written to
        /// the store. Returns null when the sync point has no root folder.
        /// </summary>
        public TrackedFolder UpdateRootFolderSyncPath(SyncPoint syncPoint) {
            var rootFolder =
                trackedFoldersIndexMutator.GetValuesByProperty(trackedFoldersByParentIdIndex, NullableValue<long>.Null)
                                          .FirstOrDefault(tf => tf.SyncPointId == syncPoint.Id);
            if (rootFolder != null) {
                UpdateSyncPaths(rootFolder.SyncPointId, syncPoint.SyncPath, rootFolder.Id);
                var trackedFolder = TrackedFolder.Construct(rootFolder.Id,
                                                            rootFolder.SyncPointId,
                                                            null,
                                                            rootFolder.CloudFolderId,
                                                            syncPoint.SyncPath,
                                                            rootFolder.Active,
                                                            rootFolder.CantChangeDirReason,
                                                            rootFolder.SyncDirState,
                                                            rootFolder.MetaDataRecoveryReason,
                                                            rootFolder.OldName,
                                                            rootFolder.ParentId,
                                                            rootFolder.Favorite,
                                                            rootFolder.CloudMovedParentId,
                                                            rootFolder.CloudMovedName,
                                                            rootFolder.CreationTimeUtc,
                                                            rootFolder.LastWriteTimeUtc,
                                                            rootFolder.Attributes,
                                                            rootFolder.LastSyncErrorTimeUtc,
                                                            rootFolder.LastAccessTimeUtc,
                                                            rootFolder.ChangeTimeUtc);
                trackedFoldersIndexMutator.AddOrUpdate(trackedFolder);
                return trackedFolder;
            }
            return null;
        }

        /// <summary>
        /// Creates the unnamed, parentless root row for a sync point, with every timestamp set to
        /// the same current time from the service locator. The root starts Unscanned when the sync
        /// point state is local and Synchronized otherwise, and it always starts active and not
        /// favorite.
        /// </summary>
        public TrackedFolder AddRootFolderForSyncPoint(SyncPoint syncPoint) {
            var now = serviceLocator.GetUtcNow();
            var syncDirState = syncPoint.State.IsLocal() ? SyncDirState.Unscanned : SyncDirState.Synchronized;
            var newRow = new SyncDir {
                cloudFolderId = syncPoint.RootFolderId,
                parentId = null,
                name = null,
                active = ActiveState.True,
                syncPointId = syncPoint.Id.Id,
                regionalOrchestrationId = syncPoint.Id.RegionalOrchestrationLayerId,
                syncDirState = syncDirState,
                cantChangeDirReason = null,
                metaDataRecoveryReason = null,
                oldName = null,
                oldParentId = null,
                favorite = Favorite.None,
                cloudMovedParentId = null,
                cloudMovedName = null,
                creationTimeUtc = now,
                lastWriteTimeUtc = now,
                attributes = ItemFileAttributes.None,
                lastAccessTimeUtc = now,
                changeTimeUtc = now
            };

            // The id comes from CreateDirectory, and the folder's path is the sync point's own
            // path rather than a name under a parent.
            var trackedFolder = TrackedFolder.Construct(dataStoreModifier.CreateDirectory(newRow),
                                                        syncPoint.Id,
                                                        null,
                                                        syncPoint.RootFolderId,
                                                        syncPoint.SyncPath,
                                                        ActiveState.True,
                                                        null,
                                                        syncDirState,
                                                        null,
                                                        null,
                                                        null,
                                                        Favorite.None,
                                                        null,
                                                        null,
                                                        now,
                                                        now,
                                                        ItemFileAttributes.None,
                                                        null,
                                                        now,
                                                        now);

            trackedFoldersIndexMutator.AddOrUpdate(trackedFolder);
            return trackedFolder;
        }

        /// <summary>
        /// Removes every folder of the sync point and the files directly in each one, writing to
        /// both store and index. The folder list is copied to an array before the loop because the
        /// loop deletes from it.
        /// </summary>
        public void RemoveRootFolderForSyncPoint(SyncPoint syncPoint) {
            foreach (var trackedFolder in AllTrackedFoldersInSyncPoint(syncPoint.Id).ToArray()) {
                foreach (var file in GetFilesInFolder(trackedFolder.Id).ToArray()) {
                    dataStoreModifier.DeleteFile(file.Id);
                    trackedFilesIndexMutator.Remove(file.Id);
                }
                dataStoreModifier.DeleteDirectory(trackedFolder.Id);
                trackedFoldersIndexMutator.Remove(trackedFolder.Id);
            }

            // The cant-upload flag is reset to unknown, and the sync point's newest event id is
            // removed both in memory and in the store, so the snapshot built at commit carries
            // neither.
            isAnyFileCantUpload = null;
            NewestEventIds = NewestEventIds.Remove(syncPoint.Id);
            dataStoreModifier.DeleteNewestEventId(syncPoint.Id);
        }

        /// <summary>
        /// The target state is None when disabling. When enabling it is Favorited, or Inherited if
        /// the parent is Favorited or Inherited. If the folder already holds the target state,
        /// nothing in its subtree is touched.
        /// </summary>
        public TrackedFolder SetFavorite(TrackedFolder trackedFolder, bool enabled) {
            var favoriteOrInheritedIfRequired = Favorite.None;

            if (enabled) {
                favoriteOrInheritedIfRequired = Favorite.Favorited;
                TrackedFolder parent;
                if (TryGetDirectory(trackedFolder.SyncPointId, trackedFolder.SyncPath.ParentSyncPath, out parent) && parent.Favorite.IsFavoritedOrInherited()) {
                    favoriteOrInheritedIfRequired = Favorite.Inherited;
                }
            }

            if (favoriteOrInheritedIfRequired == trackedFolder.Favorite) {
                return trackedFolder;
            }

            // Walks the folder and all descendants from a snapshot taken before any update. The
            // folder itself gets the target state, every descendant folder and every file in the
            // subtree gets Inherited when enabling and None when disabling. Example: enabling a
            // folder under an unfavorited parent makes it Favorited and everything below
            // Inherited, including descendants that were Favorited themselves.
            foreach (var folder in trackedFolder.Flatten(tf => GetSubDirectoriesInFolder(tf.Id)).ToArray()) {
                if (folder.Id == trackedFolder.Id) {
                    trackedFolder = UpdateRecord(folder.SetFavorite(enabled ? favoriteOrInheritedIfRequired : Favorite.None));
                } else {
                    UpdateRecord(folder.SetFavorite(enabled ? Favorite.Inherited : Favorite.None));
                }

                foreach (var file in GetFilesInFolder(folder.Id)) {
                    UpdateRecord(file.SetFavorite(enabled ? Favorite.Inherited : Favorite.None));
                }
            }

            return trackedFolder;
        }

        /// <summary>
        /// A file whose favorite state is Inherited is returned unchanged whether enabling or
        /// disabling. Otherwise it becomes Favorited or None and is stored through UpdateRecord.
        /// </summary>
        public TrackedFile SetFavorite(TrackedFile trackedFile, bool enabled) {
            if (trackedFile.Favorite == Favorite.Inherited) {
                return trackedFile;
            }

            return UpdateRecord(trackedFile.SetFavorite(enabled ? Favorite.Favorited : Favorite.None));
        }

        /// <summary>
        /// Both the folder's sync point and the new parent's sync point must be known. The old
        /// parent must be found by id, and because ParentId.Value is read, a folder with no parent
        /// id throws InvalidOperationException. Only the moved folder's row is written to the
        /// store. Descendant paths change only in the index.
        /// </summary>
        public TrackedFolder MoveTrackedFolder(TrackedFolder trackedFolder, TrackedFolder newParentTrackedFolder, string newName) {
            SyncPoint sp;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFolder.SyncPointId, out sp)) {
                throw new InvalidOperationException(string.Format(Strings.Could_not_find_sync_point_for_folder__0, trackedFolder));
            }

            TrackedFolder trackedFolderOldParent;
            if (!TryGetById(trackedFolder.ParentId.Value, out trackedFolderOldParent)) {
                throw new PathNotFoundException(trackedFolder.SyncPath.ParentSyncPath);
            }

            SyncPoint newParentFolderSyncPoint;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(newParentTrackedFolder.SyncPointId, out newParentFolderSyncPoint)) {
                throw new InvalidOperationException(string.Format(Strings.Could_not_find_sync_point_for_folder__0, newParentTrackedFolder));
            }

            // The new path is the new parent's path plus the new name. Descendant paths are
            // rewritten under it and move to the new parent's sync point before the folder entry
            // is replaced.
            var newSyncPathForFolder = newParentTrackedFolder.SyncPath.Append(newName);

            UpdateSyncPaths(newParentTrackedFolder.SyncPointId, newSyncPathForFolder, trackedFolder.Id);

            // Both the in-memory folder and its store row take the new parent id, the new parent's
            // sync point, and cleared cloud-moved parent and name. All other fields are copied
            // from the folder as it was before the move.
            var trackedFolderUpdated = TrackedFolder.Construct(trackedFolder.Id,
                                                               newParentTrackedFolder.SyncPointId,
                                                               newParentTrackedFolder.Id,
                                                               trackedFolder.CloudFolderId,
                                                               newSyncPathForFolder,
                                                               trackedFolder.Active,
                                                               trackedFolder.CantChangeDirReason,
                                                               trackedFolder.SyncDirState,
                                                               trackedFolder.MetaDataRecoveryReason,
                                                               trackedFolder.OldName,
                                                               trackedFolder.OldParentId,
                                                               trackedFolder.Favorite,
                                                               null,
                                                               null,
                                                               trackedFolder.CreationTimeUtc,
                                                               trackedFolder.LastWriteTimeUtc,
                                                               trackedFolder.Attributes,
                                                               trackedFolder.LastSyncErrorTimeUtc,
                                                               trackedFolder.LastAccessTimeUtc,
                                                               trackedFolder.ChangeTimeUtc);

            var newRow = new SyncDir {
                id = trackedFolder.Id,
                name = newName,
                cloudFolderId = trackedFolder.CloudFolderId,
                parentId = newParentTrackedFolder.Id,
                active = trackedFolder.Active,
                syncPointId = newParentTrackedFolder.SyncPointId.Id,
                regionalOrchestrationId = newParentTrackedFolder.SyncPointId.RegionalOrchestrationLayerId,
                syncDirState = trackedFolder.SyncDirState,
                cantChangeDirReason = trackedFolder.CantChangeDirReason,
                metaDataRecoveryReason = trackedFolder.MetaDataRecoveryReason,
                oldName = trackedFolder.OldName,
                oldParentId = trackedFolder.OldParentId,
                favorite = trackedFolder.Favorite,
                cloudMovedParentId = null,
                cloudMovedName = null,
                creationTimeUtc = trackedFolder.CreationTimeUtc,
                lastWriteTimeUtc = trackedFolder.LastWriteTimeUtc,
                attributes = trackedFolder.Attributes,
                lastSyncErrorTimeUtc = trackedFolder.LastSyncErrorTimeUtc,
                lastAccessTimeUtc = trackedFolder.LastAccessTimeUtc,
                changeTimeUtc = trackedFolder.ChangeTimeUtc,
            };

            dataStoreModifier.UpdateDirectory(newRow);
            trackedFoldersIndexMutator.AddOrUpdate(trackedFolderUpdated);

            // Favorite state is recomputed against the new parent through OrInherited. When it
            // changes, SetFavorite applies the change to the whole moved subtree, and losing
            // favorite status queues a FolderUnfavorited notice for after commit.
            var newFavorite = trackedFolder.Favorite.OrInherited(newParentTrackedFolder.Favorite);
            if (newFavorite != trackedFolder.Favorite) {
                trackedFolderUpdated = SetFavorite(trackedFolderUpdated, newFavorite.IsFavoritedOrInherited());
                if (!newFavorite.IsFavoritedOrInherited()) {
                    PublishAfterCommit(serviceLocator.Drive.FolderUnfavorited, trackedFolderUpdated);
                }
            }

            return trackedFolderUpdated;
        }

        /// <summary>
        /// Recursively rebuilds every file and folder below parentId with a path formed from
        /// parentSyncPath and the item's own name, and with the given sync point id. Index only.
        /// Example: with parentSyncPath /B/New, a file f becomes /B/New/f, and a subfolder S
        /// becomes /B/New/S with its file g becoming /B/New/S/g.
        /// </summary>
        private void UpdateSyncPaths(SyncPointId syncPointId, SyncPath parentSyncPath, long parentId) {
            foreach (var originalTrackedFile in GetFilesInFolder(parentId)) {
                var trackedFile = originalTrackedFile;
                trackedFile = TrackedFile.Construct(trackedFile.Id,
                                                    trackedFile.ParentId,
                                                    syncPointId,
                                                    parentSyncPath.Append(trackedFile.SyncPath.OriginalName),
                                                    trackedFile.CloudFileId,
                                                    trackedFile.VersionId,
                                                    trackedFile.CloudVersionId,
                                                    trackedFile.Length,
                                                    trackedFile.CloudLength,
                                                    trackedFile.Hash,
                                                    trackedFile.CloudHash,
                                                    trackedFile.DownloadingHash,
                                                    trackedFile.CreationTimeUtc,
                                                    trackedFile.LastWriteTimeUtc,
                                                    trackedFile.LastAccessTimeUtc,
                                                    trackedFile.LastSyncErrorTimeUtc,
                                                    trackedFile.CloudLastWriteTimeUtc,
                                                    trackedFile.DateAddedUtc,
                                                    trackedFile.CloudDateAddedUtc,
                                                    trackedFile.ChangeTimeUtc,
                                                    trackedFile.Active,
                                                    trackedFile.CantChangeReason,
                                                    trackedFile.SyncState,
                                                    trackedFile.ETag,
                                                    trackedFile.OldName,
                                                    trackedFile.OldParentId,
                                                    trackedFile.Favorite,
                                                    trackedFile.ReplacedFileId,
                                                    trackedFile.CloudMovedParentId,
                                                    trackedFile.CloudMovedName,
                                                    trackedFile.Attributes,
                                                    trackedFile.Lock?.StartDateUtc,
                                                    trackedFile.Lock?.ExpiresAtUtc,
                                                    trackedFile.Lock?.OwnerUserId,
                                                    trackedFile.Lock?.OwnerDeviceId,
                                                    trackedFile.Lock?.OwnerAppId,
                                                    trackedFile.Lock?.OwnerAppName);
                trackedFilesIndexMutator.AddOrUpdate(trackedFile);
            }

            // Each subfolder's contents are rewritten before the subfolder's own entry, by
            // recursing with the subfolder's new path.
            foreach (var directory in GetSubDirectoriesInFolder(parentId)) {
                var changedDirectory = directory;
                var changedSyncPath = parentSyncPath.Append(changedDirectory.SyncPath.OriginalName);
                UpdateSyncPaths(syncPointId, changedSyncPath, changedDirectory.Id);

                changedDirectory = TrackedFolder.Construct(changedDirectory.Id,
                                                           syncPointId,
                                                           changedDirectory.ParentId,
                                                           changedDirectory.CloudFolderId,
                                                           changedSyncPath,
                                                           changedDirectory.Active,
                                                           changedDirectory.CantChangeDirReason,
                                                           changedDirectory.SyncDirState,
                                                           changedDirectory.MetaDataRecoveryReason,
                                                           changedDirectory.OldName,
                                                           changedDirectory.OldParentId,
                                                           changedDirectory.Favorite,
                                                           changedDirectory.CloudMovedParentId,
                                                           changedDirectory.CloudMovedName,
                                                           changedDirectory.CreationTimeUtc,
                                                           changedDirectory.LastWriteTimeUtc,
                                                           changedDirectory.Attributes,
                                                           changedDirectory.LastSyncErrorTimeUtc,
                                                           changedDirectory.LastAccessTimeUtc,
                                                           changedDirectory.ChangeTimeUtc);

                trackedFoldersIndexMutator.AddOrUpdate(changedDirectory);
            }
        }

        /// <summary>
        /// Does nothing for a valid result. For an invalid one, it logs a warning with the item
        /// kind, the item, the joined errors and the current stack trace.
        /// </summary>
        public void LogIfNotValid(ValidationResult validationResult, TrackedItem trackedItem) {
            if (!validationResult.IsValid) {
                var name = trackedItem is TrackedFile ? Strings.file : Strings.folder;

                log.Warn(string.Format(Strings.Tracked__0____1_, name, trackedItem, validationResult.Errors.Join(Strings.Space), Environment.StackTrace));
            }
        }

        /// <summary>
        /// A null id removes the sync point's entry both in memory and in the store. Any other
        /// value is set in both places. The fallback of 0 is used only on the non-null branch,
        /// where it never applies.
        /// </summary>
        public void SetNewestEventId(SyncPointId syncPointId, long? newestEventIdNullable) {
            var newestEventId = newestEventIdNullable ?? 0;
            if (newestEventIdNullable != null) {
                NewestEventIds = NewestEventIds.SetItem(syncPointId, newestEventId);
                dataStoreModifier.SetNewestEventId(syncPointId, newestEventId);
            }
            else {
                NewestEventIds = NewestEventIds.Remove(syncPointId);
                dataStoreModifier.DeleteNewestEventId(syncPointId);
            }
        }
    }
}
