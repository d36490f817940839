using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using static Dordalor.Client.IO.DataStore;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.MoveRename
{
    /// <summary>
    /// Registered through IInitializable. Initialize must run before any other member, because
    /// every method reaches the store, the exclusion set, the notification channels and the clock
    /// through serviceLocator.
    /// </summary>
    public class MoveRenamer : IMoveRenamer, IInitializable
    {
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }


        #region Data Members
        protected static readonly ILog log = LogManager.GetLogger(typeof(MoveRenamer));
                
        #endregion
        #region Public Methods
        #region IMoveRenamer Members

        /// <summary>
        /// One step in a folder move. ApplyToNewFolder picks which record the step works on: true
        /// means the destination record, false means the source record. State is needed by
        /// SetFolderStateOperation and ignored by the other steps.
        /// </summary>
        protected sealed class FolderOperationInfo
        {
            private readonly FolderOperationDelegate operation;
            private readonly SyncDirState? state;
            private readonly bool applyToNewFolder;

            public FolderOperationDelegate Operation { get { return operation; } }
            public SyncDirState? State { get { return state; } }
            public bool ApplyToNewFolder { get { return applyToNewFolder; } }

            public FolderOperationInfo(FolderOperationDelegate operation, SyncDirState? state = null, bool applyToNew = false)
            {
                this.operation = operation;
                this.state = state;
                this.applyToNewFolder = applyToNew;
            }

            public override string ToString()
            {
                return String.Format("op:{0}, state:{1}, applyToNew:{2}", Operation.Method.Name, State, ApplyToNewFolder);
            }
        }

        /// <summary>
        /// Every folder step has this shape so a table can drive the steps. Through the ref flag a
        /// step can redirect its result into the destination slot, as creation and rename do.
        /// </summary>
        protected delegate TrackedFolder FolderOperationDelegate(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint,TrackedFolder trackedFolder, SyncPath newSyncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder);

        /// <summary>
        /// Lists the steps for moving a folder when the source or the destination is excluded from
        /// syncing. Steps run in the order they are yielded, and that order matters. Content is
        /// moved before its folder is deleted. In replace rows, the destination's old children are
        /// cleared before the source's children arrive. The final state is set on the destination
        /// last. Non-replace rows ignore destinationIsInCloud, because the caller always passes
        /// false when there is nothing to replace.
        /// </summary>
        protected IEnumerable<FolderOperationInfo> GetFolderOperations(bool replace, bool sourceIsInCloud, bool sourceIsExcluded, bool destinationIsInCloud, bool destinationIsExluded)
        {
            if( ! replace && sourceIsExcluded && sourceIsInCloud && destinationIsExluded)
            {
                yield return new FolderOperationInfo(CreateFolderOperation, SyncDirState.ExcludedOnCloud, true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                 
            }
            else if (!replace && sourceIsExcluded && sourceIsInCloud && !destinationIsExluded)
            {
                yield return new FolderOperationInfo(CreateFolderOperation, SyncDirState.AddedInCloud, true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
            }
            else if (!replace && sourceIsExcluded && !sourceIsInCloud && destinationIsExluded)
            {
                yield return new FolderOperationInfo(RenameToNewFolderOperation);
                // The source is not in the cloud, so its record is renamed instead of copied.
                // SetFolderStateOperation then acts on the renamed record, because
                // RenameToNewFolderOperation switches its result into the destination slot.
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else if (!replace && sourceIsExcluded && !sourceIsInCloud && !destinationIsExluded)
            {
                yield return new FolderOperationInfo(RenameToNewFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.AddedInCloud, true);
                yield return new FolderOperationInfo(AddFolderContentsOperation,applyToNew:true);
            }
            else if (!replace && !sourceIsExcluded && sourceIsInCloud && destinationIsExluded)
            {
                yield return new FolderOperationInfo(CreateFolderOperation, SyncDirState.ExcludedOnCloud, true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
            }
            else if (!replace && !sourceIsExcluded && !sourceIsInCloud && destinationIsExluded)
            {
                yield return new FolderOperationInfo(RenameToNewFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else if(replace && sourceIsExcluded && sourceIsInCloud && destinationIsExluded && destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else if(replace && sourceIsExcluded && sourceIsInCloud && destinationIsExluded && ! destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else if(replace && sourceIsExcluded && sourceIsInCloud && ! destinationIsExluded && destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.Synchronized, true);
                yield return new FolderOperationInfo(ResumeSubmissionOperation, applyToNew: true);
            }
            else if(replace && sourceIsExcluded && sourceIsInCloud && ! destinationIsExluded && ! destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.AddedInCloud, true);
                yield return new FolderOperationInfo(ResumeSubmissionOperation, applyToNew: true);
            }
            else if(replace && sourceIsExcluded && ! sourceIsInCloud && destinationIsExluded && destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true); 
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else if(replace && sourceIsExcluded && ! sourceIsInCloud && destinationIsExluded && ! destinationIsInCloud)
            {
                // Here neither folder is in the cloud. Deleting the destination's contents and
                // then the destination itself removes its record, which frees the path so the
                // source record can simply be renamed into it.
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(DeleteFolderOperation, applyToNew: true);
                yield return new FolderOperationInfo(RenameToNewFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else if(replace && sourceIsExcluded && ! sourceIsInCloud && ! destinationIsExluded && destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.Synchronized, true);
                yield return new FolderOperationInfo(ResumeSubmissionOperation, applyToNew: true);
            }
            else if(replace && sourceIsExcluded && ! sourceIsInCloud && ! destinationIsExluded && ! destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.AddedInCloud, true);
                yield return new FolderOperationInfo(ResumeSubmissionOperation, applyToNew: true);
            }
            else if(replace && ! sourceIsExcluded && sourceIsInCloud && destinationIsExluded && destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else if(replace && ! sourceIsExcluded && sourceIsInCloud && destinationIsExluded && ! destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
            }
            else if(replace && ! sourceIsExcluded && ! sourceIsInCloud && destinationIsExluded && destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(MoveFolderContentsOperation);
                yield return new FolderOperationInfo(DeleteFolderOperation);
            }
            else if(replace && ! sourceIsExcluded && ! sourceIsInCloud && destinationIsExluded && ! destinationIsInCloud)
            {
                yield return new FolderOperationInfo(DeleteFolderContentsOperation, applyToNew: true);
                yield return new FolderOperationInfo(DeleteFolderOperation, applyToNew: true);
                yield return new FolderOperationInfo(RenameToNewFolderOperation);
                yield return new FolderOperationInfo(SetFolderStateOperation, SyncDirState.ExcludedOnCloud, true);
            }
            else
            {
                // GetFolderOperations is an iterator, so this throw only happens on the first
                // MoveNext in the caller's foreach, before any operation has run. Every
                // combination where neither side is excluded is unlisted and ends here.
                string msg = string.Format("cannot move or replace replace:{0},sourceIsInCloud:{1},sourceIsExcluded:{2},destinationIsInCloud:{3},destinationIsExluded:{4}", replace, sourceIsInCloud, sourceIsExcluded, destinationIsInCloud, destinationIsExluded);
                log.Error(msg);
                throw new ArgumentException(msg);
            }
        }

        private TrackedFolder SetFolderStateOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath syncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            // state.Value throws if State is null. Every SetFolderStateOperation entry in
            // GetFolderOperations supplies a state.
            log.DebugFormat("{0}, state:{1}, cantChangeDirReason:{2}",trackedFolder,state.Value, cantChangeDirReason.HasValue ? cantChangeDirReason.ToString() : string.Empty);
            return SetFolderState(syncDataCacheModifier, syncPoint, trackedFolder, state.Value, cantChangeDirReason);
        }
        private TrackedFolder ResumeSubmissionOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath newSyncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            log.DebugFormat("{0}", trackedFolder);
            return ResumeSubmissionAfterCommit(syncDataCacheModifier,trackedFolder);

        }

        private TrackedFolder AddFolderContentsOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath syncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            log.DebugFormat("{0}", trackedFolder);
            return AddFolderContents(syncDataCacheModifier, syncPoint, trackedFolder);
        }

        private TrackedFolder MoveFolderContentsOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath syncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            log.DebugFormat("folder:{0}, syncPath:{1}", trackedFolder, syncPath);
            return MoveFolderContents(syncDataCacheModifier,trackedFolder,syncPath);
        }

        private TrackedFolder RenameToNewFolderOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath syncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            // The renamed source record is now the destination folder, so later steps marked
            // ApplyToNewFolder act on it.
            applyToNewFolder = true;
            log.DebugFormat("{0}, syncPath:{1}", trackedFolder, syncPath);
            return RenameFolder(syncDataCacheModifier, syncPoint, trackedFolder, syncPath);
        }

        private TrackedFolder CreateFolderOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath syncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            // The trackedFolder passed in is ignored. The folder is created or revived at syncPath
            // and becomes the destination record.
            applyToNewFolder = true;
            log.DebugFormat("syncPath:{0}, cantChangeDirReason:{1}", syncPath, cantChangeDirReason.HasValue ? cantChangeDirReason.ToString() : string.Empty);
            trackedFolder = CreateFolder(syncDataCacheModifier, syncPoint, syncPath, cantChangeDirReason);
            return trackedFolder;
        }

        private TrackedFolder DeleteFolderOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath syncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            log.DebugFormat("{0}, cantChangeDirReason:{1}", trackedFolder, cantChangeDirReason.HasValue ? cantChangeDirReason.ToString() : string.Empty);
            DeleteFolder(syncDataCacheModifier, syncPoint, trackedFolder, cantChangeDirReason);
            // Returns null so MoveFolderWithExclusions keeps its previous source and destination
            // references rather than taking over a deleted record.
            return null;
        }

        private TrackedFolder DeleteFolderContentsOperation(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath syncPath, SyncDirState? state, CantChangeDirReason? cantChangeDirReason, ref bool applyToNewFolder)
        {
            log.DebugFormat("{0}, cantChangeDirReason:{1}", trackedFolder, cantChangeDirReason.HasValue ? cantChangeDirReason.ToString() : string.Empty);
            return DeleteFolderContents(syncDataCacheModifier, syncPoint, trackedFolder, cantChangeDirReason);
        }

        /// <summary>
        /// Asking for CantSyncWithCloud without a reason makes it work one out from the exclusion
        /// set. That can still give null, and then no error time is set. Whenever the reason is
        /// null, the last error time is cleared.
        /// </summary>
        private TrackedFolder SetFolderState(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncDirState state, CantChangeDirReason? cantChangeDirReason)
        {
            if (state == SyncDirState.CantSyncWithCloud && !cantChangeDirReason.HasValue)
            {
                cantChangeDirReason = ProposedCantChangeDirReason(syncDataCacheModifier, syncPoint, trackedFolder);
            }
            trackedFolder = trackedFolder.Set(
                cantChangeDirReason: cantChangeDirReason,
                syncDirState: state,
                lastSyncErrorTimeUtc: cantChangeDirReason == null ? null : (DateTime?)serviceLocator.GetUtcNow());
            trackedFolder = syncDataCacheModifier.UpdateRecord(trackedFolder);
            if (state == SyncDirState.Added)
            {
                // Only a folder that ends up Added is announced as created. Other states update
                // the record silently.
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, trackedFolder);
            }
            return trackedFolder;
        }

        /// <summary>
        /// The exclusion check is done at most once. The result is stored in excluded so the caller
        /// can reuse it, and a value the caller already set is trusted as it is.
        /// </summary>
        protected CantChangeReason? ProposedCantChangeReason(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile, ref bool? excluded)
        {
            if (!excluded.HasValue)
            {
                excluded = serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false);
            }
            return excluded.Value ? CantChangeReason.Excluded : (CantChangeReason?)null;
        }

        protected CantChangeDirReason? ProposedCantChangeDirReason(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
        {
            return serviceLocator.Exclude.ExclusionSet.Excludes(trackedFolder.SyncPath, true) ? CantChangeDirReason.Excluded : (CantChangeDirReason?)null;
        }

        /// <summary>
        /// Deletes the file record, or marks the file as removed if it is in the cloud
        /// </summary>
        /// <param name="syncDataCacheModifier"></param>
        /// <param name="syncPoint"></param>
        /// <param name="trackedFile"></param>
        protected virtual void DeleteFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile, bool? excluded = null)
        {
            if( trackedFile.CloudFileId.HasValue)
            {
                // An existing CantChangeReason on the file takes priority. In that case excluded
                // keeps whatever the caller passed, which may be null.
                var cantChangeReason = trackedFile.CantChangeReason ?? ProposedCantChangeReason(syncDataCacheModifier,syncPoint,trackedFile,ref excluded);

                // A cloud file whose reason is anything other than Excluded keeps its record with
                // its local content fields cleared. It becomes CanNotDownload when excluded is
                // true, and VisibleInSyncDrive otherwise. No reason, or Excluded, falls to the
                // else branch and is marked Removed.
                if (cantChangeReason.HasValue && ! cantChangeReason.IsAny((CantChangeReason?)CantChangeReason.Excluded))
                {
                    trackedFile = trackedFile.Set(
                        versionId: null,
                        length: null,
                        hash: null,
                        lastWriteTimeUtc: null,
                        lastSyncErrorTimeUtc: excluded == true ? (Opt<DateTime?>)(DateTime?)serviceLocator.GetUtcNow() : default(Opt<DateTime?>),
                        hashTimeUtc: null,
                        cantChangeReason: cantChangeReason,
                        syncState: excluded == true ? SyncState.CanNotDownload : SyncState.VisibleInSyncDrive);
                    syncDataCacheModifier.UpdateRecord(trackedFile);
                    log.DebugFormat("File {0} changed state to {1}, cantChangeReason:{2}", trackedFile.SyncPath,trackedFile.SyncState,trackedFile.CantChangeReason);
                }
                else
                {
                    trackedFile = syncDataCacheModifier.UpdateRecord(
                        trackedFile.Set(cantChangeReason: null, syncState: SyncState.Removed));

                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileDeleted, trackedFile);
                    log.DebugFormat("File {0} changed state to Removed", trackedFile.SyncPath);
                }
            }
            else 
            {
                // A file never uploaded has nothing to delete on the server, so the record goes
                // directly and nothing is published.
                syncDataCacheModifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
                log.DebugFormat("File {0} is deleted locally", trackedFile.SyncPath);
            }
        }

        /// <summary>
        /// Used when the moving file takes the place of a tracked file at the destination. The
        /// destination record survives and takes over the moving file's length, write time and
        /// attributes. The moving file's own record then goes through DeleteFile.
        /// </summary>
        protected virtual TrackedFile ReplaceByUpdatingNewFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile oldTrackedFile, TrackedFile newTrackedFile, CanMoveResult canMoveResult)
        {
             bool isNew = newTrackedFile.CloudFileId == null;
             var sourceIsExcluded = CanMoveResultExtensions.IsSourceExcluded(canMoveResult);
            // The content must be hashed again when it comes from an excluded source, when the
            // moving file was still waiting for a hash, or when it has no hash at all.
            bool computeHash = sourceIsExcluded || oldTrackedFile.SyncState == SyncState.Added_NeedsHash;
            if (! computeHash && oldTrackedFile.Hash == null)
            {
                log.WarnFormat("{0} does not have a hash when conficting with new one", oldTrackedFile);
                computeHash = true;
            }
            CantChangeReason? cantChangeReason = null;
            SyncState newState;
            // Destination states in priority order. First, excluded means CantUpload. Next, no
            // cloud id means Added. Next, a pending move (OldName and OldParentId set) means
            // Moved_Updated. Otherwise the state is Updated. Each non-excluded state has a
            // NeedsHash or Rehash variant when computeHash is set.
            if( canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded))
            {
                newState = SyncState.CantUpload;
                cantChangeReason = CantChangeReason.Excluded;
            }
            else if (isNew)
            {
                newState = computeHash ? SyncState.Added_NeedsHash : SyncState.Added;
            }
            else if( ! string.IsNullOrEmpty(newTrackedFile.OldName) && newTrackedFile.OldParentId != null)
            {
                newState = computeHash ? SyncState.Moved_Updated_NeedsHash : SyncState.Moved_Updated;
            }
            else
            {
                newState = computeHash ? SyncState.Updated_Rehash : SyncState.Updated;
            }

            // Read before the Set below copies the moving file's Length over it. A destination
            // record that had no length gets its CloudVersionId as VersionId.
            bool isNotNew = newTrackedFile.Length != null;
            newTrackedFile = newTrackedFile.Set(
                    length: oldTrackedFile.Length,
                    hash: computeHash ? newTrackedFile.Hash : oldTrackedFile.Hash,
                    lastWriteTimeUtc: oldTrackedFile.LastWriteTimeUtc, //Moved File will take the old last write time
                    lastSyncErrorTimeUtc: newState == SyncState.CantUpload ? (DateTime?)serviceLocator.GetUtcNow() : oldTrackedFile.LastSyncErrorTimeUtc,
                    cantChangeReason: cantChangeReason,
                    syncState: newState,
                    attributes: oldTrackedFile.Attributes);

            if( ! isNotNew)
            {
                newTrackedFile = newTrackedFile.Set(
                    versionId: newTrackedFile.CloudVersionId);
            }

            newTrackedFile = syncDataCacheModifier.UpdateRecord(newTrackedFile);


            if (! canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded))
            {
                // Content that still needs a hash goes to FileCreatedOrModified. Content with a
                // usable hash goes directly to FileReadyForUpload. Nothing is published when the
                // destination is excluded.
                var channel = (computeHash ? serviceLocator.IO.FileCreatedOrModified : serviceLocator.IO.FileReadyForUpload);
                syncDataCacheModifier.PublishAfterCommit(channel, newTrackedFile);
            }

            
            // sourceIsExcluded is handed on as the exclusion hint, so DeleteFile does not query
            // the exclusion set again.
            DeleteFile(syncDataCacheModifier, syncPoint, oldTrackedFile, sourceIsExcluded);
            return newTrackedFile;
        }

        /// <summary>
        /// Builds a "&lt;guid&gt;.syncp" name under the parent folder. Only the file system is
        /// checked for a clash. The first name and up to four more are checked; when all five
        /// exist, the result is null and the caller must handle it.
        /// </summary>
        protected SyncPath GenerateTempSyncPathInParentPath(SyncPath parentSyncPath)
        {

            Func<string> retUniqueName = () => string.Format("{0}.{1}",serviceLocator.GetNewGuid(),TEMP_SYNCFILE_EXTENSION);
            SyncPath ret = parentSyncPath.Append(retUniqueName());
            var oldSyncPathFile = serviceLocator.IO.FileSystemAdapter.GetFile(ret);
            int retry = 5;
            while ( oldSyncPathFile.Exists)
            {
                ret = parentSyncPath.Append(retUniqueName());
                oldSyncPathFile = serviceLocator.IO.FileSystemAdapter.GetFile(ret);
                if( -- retry <=0)
                {
                    return null;
                }
            }
            return ret;
        }

        /// <summary>
        /// The displaced cloud file is parked under a temporary sibling name, inactive and
        /// ReplacedByMove, with its content fields cleared. OldName keeps its real name, and
        /// RestoreReplacedFile later uses it to put the file back in the same parent.
        /// </summary>
        protected virtual TrackedFile PrepareReplacedFileForRestore(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile replacedFile)
        {
            //Note: when restoring a file that was replaced by a move, it cannot keep the original name, the name must be mangled, and the move file will have to get is name
            var tempFileSyncPath = GenerateTempSyncPathInParentPath(replacedFile.SyncPath.ParentSyncPath);
            if( tempFileSyncPath == null)
            {
                string message = string.Format("Cannot find a unique temp name for {0}",replacedFile.SyncPath);
                serviceLocator.Upload.ErrorLog.WarnFormat(message);
                // Without a free temporary name the replace cannot go ahead, so the whole move is
                // refused.
                throw new UnsupportedMoveException(message);
            }
            replacedFile = replacedFile.Set(
                syncPath: tempFileSyncPath,
                versionId: null,
                length: null,
                hash: null,
                lastWriteTimeUtc: null,
                hashTimeUtc: null,
                active: ActiveState.False,
                syncState: SyncState.ReplacedByMove,
                oldName: replacedFile.SyncPath.OriginalName, oldParentId: null);
            replacedFile = syncDataCacheModifier.UpdateRecord(replacedFile);

            return replacedFile;

        }

        /// <summary>
        /// A null record is ignored, so callers can pass a possibly absent replaced file unchecked.
        /// </summary>
        protected virtual void DeleteFileRecord(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile)
        {
            if (trackedFile != null)
            {
                log.DebugFormat("Deleting record for preexisting and now removed {0}",trackedFile.SyncPath);
                syncDataCacheModifier.DeleteFileRecord(syncPoint, trackedFile.SyncPath);
            }
        }

        /// <summary>
        /// For files not yet in the cloud, a move is only a new path and parent on the same record.
        /// A file with no hash is re-added as Added_NeedsHash. Moving into an excluded place gives
        /// CantUpload with reason Excluded and an error time. Any earlier reason and error time are
        /// cleared otherwise.
        /// </summary>
        protected internal virtual TrackedFile UpdateLocalFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile oldTrackedFile, SyncPath newSyncPath, TrackedFolder newParentTrackedFolder, bool newExcluded)
        {
            var isNew = oldTrackedFile.Hash == null;
            var newState = isNew ? SyncState.Added_NeedsHash : SyncState.Added;

            CantChangeReason? cantChangeReason = null;
            DateTime? lastSyncErrorTimeUtc = null;

            if (newExcluded)
            {
                newState = SyncState.CantUpload;
                cantChangeReason = CantChangeReason.Excluded;
                lastSyncErrorTimeUtc = serviceLocator.GetUtcNow();
            }
            oldTrackedFile = oldTrackedFile.Set(
                syncPath: newSyncPath,
                parentId: newParentTrackedFolder.Id,
                active: ActiveState.True,
                syncState: newState,
                cantChangeReason: cantChangeReason,
                lastSyncErrorTimeUtc: lastSyncErrorTimeUtc);

            oldTrackedFile = syncDataCacheModifier.UpdateRecord(oldTrackedFile);

            if (!newExcluded)
            {
                var channel = (isNew ? serviceLocator.IO.FileCreatedOrModified : serviceLocator.IO.FileReadyForUpload);
                syncDataCacheModifier.PublishAfterCommit(channel, oldTrackedFile);
            }



            return oldTrackedFile;
        }

        

        /// <summary>
        /// A cloud file crossing into or out of an excluded area is not moved on the server. A
        /// fresh record is created at the destination, and the source record goes through
        /// DeleteFile. An excluded destination gives CantUpload with no upload notice.
        /// </summary>
        protected virtual TrackedFile RecreateFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile, SyncPath newSyncPath, TrackedFolder newParentTrackedFolder, CanMoveResult canMoveResult)
        {
            CantChangeReason? cantChangeReason=null;
            SyncState newState;
            long? localFileId = null;
            DateTime? lastSyncErrorTimeUtc = null;
            TrackedFile newTrackedFile;
            if (canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded))
            {
                newState = SyncState.CantUpload;
                cantChangeReason = CantChangeReason.Excluded;
                lastSyncErrorTimeUtc = serviceLocator.GetUtcNow();
            }
            else
            {
                newState = trackedFile.Hash != null ? SyncState.Added : SyncState.Added_NeedsHash;
                localFileId = trackedFile.VersionId;
            }

            newTrackedFile = syncDataCacheModifier.CreateFileRecord(syncPoint, newSyncPath, newState, localFileId, 
                trackedFile.Hash, trackedFile.Length, ActiveState.True, trackedFile.CreationTimeUtc, 
                trackedFile.LastWriteTimeUtc, trackedFile.LastAccessTimeUtc, 
                null, null, null, null,
                null, null, null, null,
                cantChangeReason, null, null, null,
                null, null, trackedFile.Favorite, trackedFile.Attributes, lastSyncErrorTimeUtc,
                null, null, null, null,
                null, null, null);
            if( newState != SyncState.CantUpload)
            {
                // A record that already has a hash skips hashing and is queued for upload
                // directly.
                var channel = ( trackedFile.Hash != null ) ? serviceLocator.IO.FileReadyForUpload :   serviceLocator.IO.FileCreatedOrModified;
                syncDataCacheModifier.PublishAfterCommit(channel, newTrackedFile);
            }

            DeleteFile(syncDataCacheModifier, syncPoint, trackedFile, canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded));
            return newTrackedFile;
        }
        /// <summary>
        /// 1. If conflicting item is removed, mark if and it children as replaced and it affected files. 
        /// 2. Update the moved file with its new parent and destination name.
        /// 
        /// Moving a file is a little complicated:
        /// There are two basic cases:
        /// #1 The destination is free, then simply update the file with the new sync path and give these notifications.
        /// #2 There is a conflicting item, represented as TrackedFile and/or TrackedFolder.
        ///     #2.1 In the case there is a TrackedFile it is simply updated like case #1 if it was not uploaded yet, might need rehash in case it was moved out
        ///        conflicting tracked file will be removed in one of the following ways:
        ///         #2.1.1 It is not in the cloud it will be simply removed from the data store and nothing else is needeed.
        ///         #2.1.2 It is in the cloud, so a file removal request will have to be sent. The other model on the MoveManager needs to handle this anyway and it is considered faster  than removing the file and reuploading it to the cloud.
        ///             #2.1.2.1 If the file removal succeeds that the TrackedFile is deleted
        ///             #2.1.2.2 if the file removal failed then the server has the new file with the correct content which will be downloaded later on.
        ///     #2.2 In the case there is a TrackedFolder
        ///         #2.2.1. If it is  a real folder then it is not the responsability of the file to remove it. So nothing is done here expcet reporting an error.
        ///         #2.2.2. If it is a fake folder (SyncDirState.AddedInCloud) then it can be safely deleted as part of the move. new TrackedFile children can be marked AddedInCloud too. 
        ///         
        ///         In either case the TrackedFolder is considered a deleted duplicate of a new divergent file.
        /// </summary>
        /// <param name="trackedFile"></param>
        /// <param name="newSyncPath"></param>
        /// <returns></returns>
        public virtual TrackedFile MoveFile(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile, SyncPath newSyncPath)
        {
            // CheckCanMove throws for any move that is refused, so everything below may assume the
            // move is allowed and the destination parent exists.
            var canMoveResult = CheckCanMove(trackedFile, newSyncPath);
            var  syncPoint = canMoveResult.SyncPoint;

            var toReplace = canMoveResult.ItemToReplace as TrackedFile;
            var newParentTrackedFolder = canMoveResult.NewParentTrackedFolder;

            #region comment
            /*    General Notes:

            syncDataCacheModifier.UpdateRecord() must be always called to demarcate the new record state of the tracked file

            The version Vx of a file changes only when an actual content change is performed
          */
            #endregion

            SyncPath oldSyncPath = trackedFile.SyncPath;
            TrackedFile replacedFile = null;
            if (toReplace != null)
            {
                log.InfoFormat("Conflicting trackedFile {0} with moving file with {1} ",  trackedFile, toReplace);
                // A local-only moving file, or any move that touches an excluded area, keeps the
                // destination's record and returns at once. The steps below never see a
                // replacement in that case.
                if( ! trackedFile.CloudFileId.HasValue || canMoveResult.IsExcluded())
                {
                    return ReplaceByUpdatingNewFile(syncDataCacheModifier,syncPoint, trackedFile, toReplace, canMoveResult);
                }
                // A destination file that was never uploaded is simply dropped. One in the cloud
                // is parked so it can be brought back if the move is undone.
                if( toReplace.CloudFileId == null)
                {
                    DeleteFileRecord(syncDataCacheModifier,syncPoint,toReplace);
                }
                else
                {
                    replacedFile = PrepareReplacedFileForRestore(syncDataCacheModifier, toReplace);
                }
            }

            //Simple rename, or rename then move
            if (trackedFile.CloudFileId == null)
            {
                // A file not in the cloud reaches here only without a replacement, because that
                // case returned earlier.
                log.InfoFormat("Rename local file {0}, to {1}",oldSyncPath,newSyncPath);
                return UpdateLocalFile(syncDataCacheModifier, syncPoint, trackedFile, newSyncPath, newParentTrackedFolder, canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded));

            }
            else if (canMoveResult.Flags.HasFlag(CanMoveFlags.SourceExcluded) || canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded))
            {
                if (canMoveResult.Flags.HasFlag(CanMoveFlags.DestinationExcluded))
                {
                    log.InfoFormat("Move to selective sync {0}, to {1}",trackedFile.SyncPath,newSyncPath);
                }
                else
                {
                    log.InfoFormat("Move out of selective sync {0}, to {1}",trackedFile.SyncPath,newSyncPath);
                }

                TrackedFile movedFile = RecreateFile(syncDataCacheModifier, syncPoint, trackedFile, newSyncPath, newParentTrackedFolder, canMoveResult);
                // replacedFile is null when nothing was parked, which DeleteFileRecord allows.
                DeleteFileRecord(syncDataCacheModifier, syncPoint, replacedFile);
                return movedFile;
            }
            else
            {
                log.InfoFormat("Move and rename remote file {0}, to {1}",trackedFile.SyncPath,newSyncPath);
            }

            //Otherwise doing the cloud move.
            SyncState newSyncState;
            // A cloud file keeps its record. The pending move is recorded as the old name and
            // parent, and the server move is done later from that.
            string oldName;
            long? oldParentId;
            long? replacedFileId;
            if (SyncStateEx.IsMoved(trackedFile.SyncState))
            {
                // Moving a file back where its pending move started cancels that move. For
                // example, A/x.txt moved to B/x.txt and then back to A/x.txt clears the old
                // location and leaves the moved state.
                if (newParentTrackedFolder.Id == trackedFile.OldParentId && newSyncPath.OriginalName == trackedFile.OldName)
                {
                    //restored the name 
                    newSyncState = SyncStateEx.DetermineSyncStateAfterMove(trackedFile.SyncState);
                    oldName = null; oldParentId = replacedFileId = null;
                }
                else
                {
                    //Moving or renaming while it was still moving/ renaming
                    newSyncState = trackedFile.SyncState;
                    // While a move is still pending, the first recorded origin and displaced file
                    // are kept, so a chain of moves is sent as one move from the original place.
                    oldName = trackedFile.OldName;
                    oldParentId = trackedFile.OldParentId;
                    replacedFileId = trackedFile.ReplacedFileId;
                }
            }
            else
            {
                // A file that could not upload gets Moved_Updated, so both the move and its
                // content are sent.
                newSyncState = (trackedFile.SyncState == SyncState.CantUpload) ? SyncState.Moved_Updated : SyncStateEx.DetermineMovedSyncState(trackedFile.SyncState);
                oldName = trackedFile.SyncPath.OriginalName;
                oldParentId = trackedFile.ParentId;
                replacedFileId = replacedFile == null ? (long?)null : replacedFile.Id;
            }

            TrackedFile movedTrackedFile = trackedFile.Set(
                    syncPath: newSyncPath,
                    parentId: newParentTrackedFolder.Id,
                    cantChangeReason: null,
                    syncState: newSyncState,
                    oldName: oldName,
                    oldParentId: oldParentId,
                    replacedFileId: replacedFileId);

            movedTrackedFile = ProcessFavoritingOnMove(syncDataCacheModifier, movedTrackedFile, newParentTrackedFolder);

            syncDataCacheModifier.UpdateRecord(movedTrackedFile);

            // Whenever the record carried a ReplacedFileId before this move, the file it displaced
            // is brought back under its OldName.
            if( trackedFile.ReplacedFileId != null)
            {
                RestoreReplacedFile(syncDataCacheModifier, trackedFile.ReplacedFileId.Value);
            }
            // Only a record still in a moved state announces a move.
            if (SyncStateEx.IsMoved(movedTrackedFile.SyncState))
            {
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileMoved, movedTrackedFile);
            }
            return movedTrackedFile;
        }

        

        /// <summary>
        /// Folders touching an excluded area go through the operation table. A replaced destination
        /// goes through ReplaceFolder. A local-only folder is moved and re-added as new. A cloud
        /// folder is recorded as Moved.
        /// </summary>
        public virtual TrackedFolder MoveFolder(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder, SyncPath newSyncPath)
        {
            CanMoveResult canMoveResult = CheckCanMove(trackedFolder, newSyncPath);
            SyncPoint  syncPoint = canMoveResult.SyncPoint;

            TrackedFolder toReplace = canMoveResult.ItemToReplace as TrackedFolder;
            TrackedFolder newParentTrackedFolder = canMoveResult.NewParentTrackedFolder;

            SyncPath oldSyncPath = trackedFolder.SyncPath;
            //If either the source or destination contain an item that is excluded  we need to do file per file iteration and rename/move the files that are not excluded if any.
            if (canMoveResult.IsExcluded())
            {
                var message = new StringBuilder("Moving ");
                if (canMoveResult.IsSourceExcluded())
                {
                    message.Append("selectively ");
                }
                message.Append(string.Format(  "{0} to ",trackedFolder));
                message.Append(trackedFolder);
                if (canMoveResult.IsDestinationExcluded())
                {
                    message.Append("selectively ");
                }
                message.Append(string.Format("{0}", newSyncPath));
                log.Info(message.ToString());
                return MoveFolderWithExclusions(syncDataCacheModifier, syncPoint, trackedFolder, newSyncPath, toReplace, canMoveResult);
            }

            if (toReplace != null)
            {
                log.InfoFormat("Conflicting trackedFolder {0} with moving folder with {1} ", toReplace, trackedFolder);
                return ReplaceFolder(syncDataCacheModifier, syncPoint, trackedFolder, newSyncPath, toReplace);
            }
            else if (trackedFolder.CloudFolderId == null)
            {
                // A folder never uploaded has nothing to move in the cloud. It is marked
                // AddedInCloud, re-added with all its contents, and announced as deleted at the
                // old place and created at the new one.
                var newTrackedFolder = trackedFolder.SetSyncDirState(SyncDirState.AddedInCloud);
                newTrackedFolder = syncDataCacheModifier.MoveTrackedFolder(newTrackedFolder, newParentTrackedFolder, newSyncPath.OriginalName);
                AddFolderContents(syncDataCacheModifier, syncPoint, newTrackedFolder);
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderDeleted, trackedFolder);
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, newTrackedFolder);

                TrackedFile ftf;
                if (serviceLocator.Cache.SyncDataCache.TryGetFile(oldSyncPath, out ftf))
                {
                    // A file at the old path that was held back because a folder occupied that
                    // path can now download. Its content fields are cleared and it is marked
                    // Moved_Updated, then offered to the downloader.
                    if( ftf.SyncState == SyncState.CanNotDownload && ftf.CantChangeReason == CantChangeReason.ConflictingFolder)
                    {
                        ftf = ftf.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.Moved_Updated, null, null, null, null, null, null);
                        ftf = syncDataCacheModifier.UpdateRecord(ftf);
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, new DownloadsAvailableMessage(null,null, new TrackedFile[] { ftf}));
                    }
                }

                return newTrackedFolder;
            }
            else
            {

                log.InfoFormat("Moving cloudfolder {0}, to {1}", oldSyncPath, newSyncPath);
            }

            //Otherwise doing the cloud move.
            SyncDirState newSyncState = SyncDirState.Moved;
            string oldName;
            long? oldParentId;
            if (trackedFolder.SyncDirState == SyncDirState.Moved)
            {
                // As with files, returning to the original parent and name cancels the pending
                // move. Otherwise the first recorded origin is kept.
                if (newParentTrackedFolder.Id == trackedFolder.OldParentId && newSyncPath.OriginalName == trackedFolder.OldName)
                {
                    //restored the name 
                    newSyncState = SyncDirState.Synchronized;
                    oldName = null;oldParentId = null;
                }
                else
                {
                    //Moving or renaming while it was still moving / renaming
                    oldName = trackedFolder.OldName;
                    oldParentId = trackedFolder.OldParentId;
                }
            }
            else
            {
                oldName = trackedFolder.SyncPath.OriginalName;
                oldParentId = trackedFolder.ParentId;
            }
            var newtrackedFolder = syncDataCacheModifier.MoveTrackedFolder(trackedFolder.SetSyncDirState(newSyncState).SetOldLocation(oldName, oldParentId), newParentTrackedFolder, newSyncPath.OriginalName);

            if( newtrackedFolder.SyncDirState == SyncDirState.Moved)
            {
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderMoved, newtrackedFolder);

                // After a cloud move, descendants held back only for PathTooLong get another try
                // at the new path. Folders become AddedInCloud. Their files with that reason
                // become Updated when they are in the cloud and Added when they are not, and are
                // queued for upload.
                foreach (var tfolder in newtrackedFolder.Flatten(tf => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id)).Where(stf => stf.SyncDirState == SyncDirState.CantSyncWithCloud && stf.CantChangeDirReason == CantChangeDirReason.PathTooLong))
                {
                    var changedTracedFolder = syncDataCacheModifier.UpdateRecord(tfolder.SetSyncDirState( SyncDirState.AddedInCloud));
                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, changedTracedFolder);
                    foreach( var tfile in syncDataCacheModifier.GetFilesInFolder(changedTracedFolder.Id).Where(tf => tf.SyncState == SyncState.CantUpload && tf.CantChangeReason == CantChangeReason.PathTooLong))
                    {
                        var tfileu = tfile.SetSyncState(tfile.CloudFileId != null ? SyncState.Updated : SyncState.Added);
                        tfileu = syncDataCacheModifier.UpdateRecord(tfileu);
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileReadyForUpload,tfileu);
                    }
                }


            }
            return newtrackedFolder;
        }

        private TrackedFolder MoveFolderWithExclusions(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath newSyncPath, TrackedFolder toReplace, CanMoveResult canMoveResult)
        {
            // needsCreation is true exactly when there is a folder to replace, and it is passed on
            // as the replace flag.
            var needsCreation = toReplace != null;

            // A deleted destination is revived as active and Synchronized first, so the replace
            // steps run against a live record.
            if (needsCreation && SyncDirStateExtensions.IsDeleted(toReplace.SyncDirState))
            {
                toReplace = toReplace.Set(active: ActiveState.True, syncDirState: SyncDirState.Synchronized);
                toReplace = syncDataCacheModifier.UpdateRecord(toReplace);
            }

            var folderOperations = GetFolderOperations(needsCreation, trackedFolder.CloudFolderId != null, canMoveResult.IsSourceExcluded(), needsCreation && toReplace.CloudFolderId != null, canMoveResult.IsDestinationExcluded());
            // Holds null when nothing is replaced, until a creation or rename step fills it. That
            // step skips TryRefresh because of the null check.
            var returnTrackedFolder = toReplace;

            foreach (var folderOperation in folderOperations)
            {
                bool applyToNewFolder = folderOperation.ApplyToNewFolder;
                var oldtrackedFolder = applyToNewFolder ? returnTrackedFolder : trackedFolder;
                var state = folderOperation.State;
                // A step acting on the destination is tagged Excluded only when the destination is
                // excluded. A step acting on the source is tagged Excluded only when the source is
                // excluded. Otherwise the reason stays null and the called helpers may work one
                // out themselves.
                CantChangeDirReason? cantChangeDirReason = null;
                if( canMoveResult.IsExcluded())
                {
                    if (applyToNewFolder)
                    {
                        if (canMoveResult.IsDestinationExcluded())
                        {
                            cantChangeDirReason = CantChangeDirReason.Excluded;
                        }
                    }
                    else
                    {
                        if (canMoveResult.IsSourceExcluded())
                        {
                            cantChangeDirReason = CantChangeDirReason.Excluded;
                        }
                    }
                }
                // Earlier steps, such as moving contents, rewrite records in the store. Records
                // are replaced rather than mutated, so the held copy is reloaded before each step.
                if (null != oldtrackedFolder) syncDataCacheModifier.TryRefresh(ref oldtrackedFolder);
                oldtrackedFolder = folderOperation.Operation(syncDataCacheModifier, syncPoint, oldtrackedFolder, newSyncPath, state, cantChangeDirReason, ref applyToNewFolder);
                // A null result, as from a delete, leaves both references unchanged. The ref flag
                // decides which slot a non-null result replaces.
                if (oldtrackedFolder != null)
                {
                    if(applyToNewFolder)
                    {
                        returnTrackedFolder = oldtrackedFolder;
                    }
                    else
                    {
                        trackedFolder = oldtrackedFolder;
                    }
                }
            }
            return returnTrackedFolder;
        }

        /// <summary>
        /// Each child is moved through MoveFile or MoveFolder, so replacement and exclusion rules
        /// apply per child. The lists are copied with ToArray first because those calls change the
        /// store while it is being read. Deleted children are skipped.
        /// </summary>
        protected TrackedFolder MoveFolderContents(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder, SyncPath newSyncPath)
        {
            foreach (var tf in syncDataCacheModifier.GetFilesInFolder(trackedFolder.Id).ToArray())
            {
                if (tf.IsDeleted)
                    continue;
                SyncPath destPath = newSyncPath.Append(tf.SyncPath.OriginalName);
                MoveFile(syncDataCacheModifier,tf, destPath);
            }
            foreach( var tftracked in syncDataCacheModifier.GetSubDirectoriesInFolder(trackedFolder.Id).ToArray())
            {
                if (tftracked.IsDeleted)
                    continue;
                SyncPath destPath = newSyncPath.Append(tftracked.SyncPath.OriginalName);
                MoveFolder(syncDataCacheModifier,tftracked,destPath);  
            }
            return trackedFolder;
        }
        /// <summary>
        /// Depth first: each subfolder is resumed, then its subtree, and the files of this folder
        /// come last.
        /// </summary>
        protected void ResumeFolderSubmission(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            foreach (var tf in syncDataCacheModifier.GetSubDirectoriesInFolder(trackedFolder.Id))
            {
                serviceLocator.Startup.Resumer.Resume(tf);
                ResumeFolderSubmission(syncDataCacheModifier,tf);
            }
            foreach (var tf in syncDataCacheModifier.GetFilesInFolder(trackedFolder.Id))
            {
                serviceLocator.Startup.Resumer.Resume(tf);
            }
        }
        protected TrackedFolder ResumeSubmissionAfterCommit(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            // Deferred until the transaction commits, so the Resumer sees the updated records.
            syncDataCacheModifier.RunAfterCommit(log, () => ResumeFolderSubmission(syncDataCacheModifier, trackedFolder));
            return trackedFolder;
         }


        /// <summary>
        /// Re-adds a whole subtree as new. Each file and folder is checked against the exclusion
        /// set on its own. Excluded items get CantUpload or CantSyncWithCloud with an error time,
        /// and the rest are announced. The method recurses even into excluded folders, so their
        /// children get a state too.
        /// </summary>
        protected TrackedFolder AddFolderContents(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
        {
            foreach (var tf in syncDataCacheModifier.GetFilesInFolder(trackedFolder.Id).ToArray())
            {
                var childFile = tf;
                bool? excluded = null;
                CantChangeReason? cantChangeReason = ProposedCantChangeReason(syncDataCacheModifier, syncPoint, childFile, ref excluded);
                // A file with no hash must be hashed before upload, so it starts as
                // Added_NeedsHash.
                var newState = !cantChangeReason.HasValue ? (childFile.Hash != null ? SyncState.Added : SyncState.Added_NeedsHash) : SyncState.CantUpload;
                DateTime? lastSyncErrorTimeUtc = null;
                if (newState == SyncState.CantUpload)
                {
                    lastSyncErrorTimeUtc = serviceLocator.GetUtcNow();
                }

                log.DebugFormat("Setting {0} to sync state {1}{2}",childFile,newState,cantChangeReason.HasValue ? "CantUploadReason:" + cantChangeReason.Value.ToString() :String.Empty);
                childFile = childFile.Set(
                syncState: newState,
                cantChangeReason: cantChangeReason,
                lastSyncErrorTimeUtc: lastSyncErrorTimeUtc);
                childFile = syncDataCacheModifier.UpdateRecord(childFile);

                if (! cantChangeReason.HasValue)
                {
                    var channel = ( childFile.Hash != null ) ? serviceLocator.IO.FileReadyForUpload :   serviceLocator.IO.FileCreatedOrModified;
                    syncDataCacheModifier.PublishAfterCommit(channel, childFile);
                }                
            }
            foreach( var tftracked in syncDataCacheModifier.GetSubDirectoriesInFolder(trackedFolder.Id).ToArray())
            {
                var childFolder = tftracked;
                CantChangeDirReason? cantChangeReason = ProposedCantChangeDirReason(syncDataCacheModifier, syncPoint, childFolder);
                var newDirState = cantChangeReason.HasValue ? SyncDirState.CantSyncWithCloud : SyncDirState.Added;
                log.DebugFormat("Setting {0} to sync state {1}{2}",childFolder,newDirState,cantChangeReason.HasValue ? "CantChangeDirReason:" + cantChangeReason.Value.ToString() :String.Empty);
                childFolder = childFolder.Set(syncDirState: newDirState, cantChangeDirReason: cantChangeReason, lastSyncErrorTimeUtc: cantChangeReason == null ? null : (DateTime?)serviceLocator.GetUtcNow());
                childFolder = syncDataCacheModifier.UpdateRecord(childFolder);
                if( newDirState == SyncDirState.Added)
                {
                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, childFolder);
                }
                AddFolderContents(syncDataCacheModifier,syncPoint,childFolder);  
            }
            return trackedFolder;
        }

        private TrackedFolder RenameFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath newSyncPath)
        {
            SyncPath parentSyncPath = newSyncPath.ParentSyncPath;
            TrackedFolder parentTrackedFolder;
            // The destination parent must already be tracked. Otherwise PathNotFoundException is
            // thrown and the record is not moved.
            if (!syncDataCacheModifier.TryGetDirectory(syncPoint.Id, parentSyncPath, out parentTrackedFolder))
            {
                throw new PathNotFoundException(parentSyncPath);
            }
            TrackedFolder movedFolder = syncDataCacheModifier.MoveTrackedFolder(trackedFolder, parentTrackedFolder, newSyncPath.OriginalName);
            return movedFolder;
        }

        /// <summary>
        /// Using the syncPath probably contructing from path, create a folder descriptor
        /// </summary>
        /// <param name="syncDataCacheModifier"></param>
        /// <param name="syncPoint"></param>
        /// <param name="syncPath"></param>
        /// <param name="cantChangeDirReason"></param>
        /// <returns></returns>
        protected TrackedFolder CreateFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, SyncPath syncPath, CantChangeDirReason? cantChangeDirReason)
        {

            SyncDirState newState = cantChangeDirReason != null ? SyncDirState.CantSyncWithCloud : SyncDirState.Added;
            TrackedFolder newTrackedFolder;
            // An existing record at the path is reused. It is only rewritten when it is removed,
            // confirmed removed or inactive. A live record is left as it is.
            if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, syncPath, out newTrackedFolder))
            {
                if (newTrackedFolder.SyncDirState.IsAny(SyncDirState.Removed, SyncDirState.ConfirmRemoved) || newTrackedFolder.Active != ActiveState.True)
                {
                    log.Debug(string.Format("Folder:{0} has been re-added to non-cloud because it has been selectively synced-out. o:{1}",syncPath,newTrackedFolder));
                    newTrackedFolder = newTrackedFolder.Set(
                        active: ActiveState.True, 
                        cantChangeDirReason: cantChangeDirReason, 
                        syncDirState: newState,
                        lastSyncErrorTimeUtc: cantChangeDirReason == null ? null : (DateTime?)serviceLocator.GetUtcNow());
                    newTrackedFolder = syncDataCacheModifier.UpdateRecord(newTrackedFolder);
                }
            }
            else
            {
                newTrackedFolder = syncDataCacheModifier.CreateFolderRecord(syncPoint, syncPath, null, ActiveState.True, newState, cantChangeDirReason, 
                    null, serviceLocator.GetUtcNow(), null, null, null, null, null, 0, cantChangeDirReason == null ? null : (DateTime?)serviceLocator.GetUtcNow(), null, null);
            }
            // With no reason, FolderCreated is published even when an existing live record was
            // reused unchanged.
            if (cantChangeDirReason == null)
            {
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, newTrackedFolder);
            }
            return newTrackedFolder;
        }

        /// <summary>
        /// Implemented as a set as Delete and a delete as set
        /// </summary>
        /// <param name="syncDataCacheModifier"></param>
        /// <param name="syncPoint"></param>
        /// <param name="trackedFolder"></param>
        protected virtual void DeleteFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, CantChangeDirReason? cantChangeDirReason = null)
        {
            // A folder never uploaded only needs its record removed. Nothing is published.
            if (trackedFolder.CloudFolderId == null)
            {
                log.DebugFormat("Deleting {0} because it is not in the cloud",trackedFolder);
                syncDataCacheModifier.DeleteFolderRecord(syncPoint, trackedFolder.SyncPath);
                return;
            }
            if( ! cantChangeDirReason.HasValue)
            {
                cantChangeDirReason = ProposedCantChangeDirReason(syncDataCacheModifier,syncPoint,trackedFolder);
            }
            
            // A cloud folder with a reason is not removed in the cloud. Excluded gives CantCreate
            // with an error time. Any other reason gives AddedInCloud. Only a folder with no
            // reason becomes Removed and is announced.
            if (cantChangeDirReason.HasValue)
            {
                var state = SyncDirState.AddedInCloud;
                DateTime? lastSyncErrorTimeUtc = null;

                if( cantChangeDirReason.Value == CantChangeDirReason.Excluded)
                {
                    state = SyncDirState.CantCreate;
                    lastSyncErrorTimeUtc = serviceLocator.GetUtcNow();
                }
                log.DebugFormat("Setting {0} to sync state {1}{2}", trackedFolder,state,cantChangeDirReason.HasValue ? "CantChangeDirReason:" + cantChangeDirReason.Value.ToString() : String.Empty);
                trackedFolder = trackedFolder.SetSyncDirState(state, cantChangeDirReason, lastSyncErrorTimeUtc);
            }
            else
            {
                log.DebugFormat("Setting to {0} {1} because it is in the cloud",trackedFolder, SyncDirState.Removed);
                trackedFolder = trackedFolder.SetSyncDirState(SyncDirState.Removed);
            }
            syncDataCacheModifier.UpdateRecord(trackedFolder);
            if (trackedFolder.SyncDirState == SyncDirState.Removed)
            {
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderDeleted, trackedFolder);
            }
        }

        /// <summary>
        /// Without a given reason, exclusion comes from the exclusion set. An excluded folder not
        /// yet in CantCreate loses every descendant record outright. Otherwise each file goes
        /// through DeleteFile, and each subfolder's contents are handled before that subfolder
        /// itself.
        /// </summary>
        protected TrackedFolder DeleteFolderContents(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, CantChangeDirReason? cantChangeDirReason)
        {
            bool isExcluded = false;
            if( ! cantChangeDirReason.HasValue)
            {
                isExcluded = serviceLocator.Exclude.ExclusionSet.Excludes(trackedFolder.SyncPath, true);
            }
            else
            {
                isExcluded = cantChangeDirReason == CantChangeDirReason.Excluded;
            }
            log.DebugFormat(string.Format("{0}, cantChangeDirReason:{1}", trackedFolder, cantChangeDirReason.HasValue ? cantChangeDirReason.ToString() : string.Empty));
            if (isExcluded && trackedFolder.SyncDirState != SyncDirState.CantCreate)
            {
                DeleteFolderContentRecords(syncDataCacheModifier,syncPoint,trackedFolder);
                return trackedFolder;
            }
            foreach (var tf in syncDataCacheModifier.GetFilesInFolder(trackedFolder.Id).ToArray())
            {
                DeleteFile(syncDataCacheModifier, syncPoint, tf, isExcluded);
            }
            foreach (var tftracked in syncDataCacheModifier.GetSubDirectoriesInFolder(trackedFolder.Id).ToArray())
            {
                DeleteFolderContents(syncDataCacheModifier, syncPoint, tftracked, cantChangeDirReason);
                DeleteFolder(syncDataCacheModifier, syncPoint, tftracked, cantChangeDirReason);
            }
            return trackedFolder;
        }
        
        /// <summary>
        /// Drops the records of the whole subtree, files before folders and deepest first, without
        /// any cloud handling or notification.
        /// </summary>
        protected void DeleteFolderContentRecords(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
        {
            log.DebugFormat("deleteing recrod {0}",trackedFolder);
            foreach (var tf in syncDataCacheModifier.GetFilesInFolder(trackedFolder.Id).ToArray())
            {
                DeleteFileRecord(syncDataCacheModifier, syncPoint, tf);
            }
            foreach (var tftracked in syncDataCacheModifier.GetSubDirectoriesInFolder(trackedFolder.Id).ToArray())
            {
                DeleteFolderContentRecords(syncDataCacheModifier, syncPoint, tftracked);
                DeleteFolderRecord(syncDataCacheModifier, syncPoint, tftracked);
            }
        }

        protected virtual void DeleteFolderRecord(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
        {
            log.DebugFormat("deleteing recrod {0}",trackedFolder);
            syncDataCacheModifier.DeleteFolderRecord(syncPoint, trackedFolder.SyncPath);
        }
        /// <summary>
        /// The destination folder survives and the source's children are moved into it. The source
        /// is then marked Removed when it is in the cloud, or its record is dropped when it is not.
        /// </summary>
        public TrackedFolder ReplaceFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder, SyncPath newSyncPath, TrackedFolder toReplace)
        {
            //we are reverting the folder removed
            if (toReplace.SyncDirState.IsDeleted())
            {
                // A removed destination with a pending move goes back to Moved, so its move is
                // still sent. Without one, it returns to Synchronized and active.
                if (!string.IsNullOrEmpty(toReplace.OldName) && toReplace.OldParentId != null)
                {
                    log.Info(string.Format("Reverted folder removing and moving {0}",toReplace.SyncPath));
                    toReplace = toReplace.SetSyncDirState(SyncDirState.Moved);
                }
                else
                {
                    log.Info(string.Format("Reverted folder removing {0}",toReplace.SyncPath)); 
                    toReplace = toReplace.Set(active: ActiveState.True, syncDirState: SyncDirState.Synchronized);
                }
            }
            else if(toReplace.SyncDirState == SyncDirState.AddedInCloud)
            {
                log.Info(string.Format("Replacing a side created move  {0}",toReplace.SyncPath));
                toReplace = toReplace.Set(active: ActiveState.True, syncDirState: SyncDirState.Synchronized);
            }


            toReplace = syncDataCacheModifier.UpdateRecord(toReplace);
            log.InfoFormat("Setting {0} as replacing {1}",trackedFolder,toReplace);
            MoveFolderContents(syncDataCacheModifier, trackedFolder, newSyncPath);
            if (trackedFolder.CloudFolderId != null)
            {
                trackedFolder = syncDataCacheModifier.UpdateRecord( trackedFolder.SetSyncDirState(SyncDirState.Removed));
                syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderDeleted, trackedFolder);
            }
            else
            {

                syncDataCacheModifier.DeleteFolderRecord(syncPoint, trackedFolder.SyncPath);
            }

            return toReplace;
        }

        /// <summary>
        /// The moved-state check is repeated inside the lock, because the record can change between
        /// the call and the locked run.
        /// </summary>
        public void RollbackFileMove(TrackedFile trackedFile)
        {
            if (trackedFile.SyncState.IsMoved() == false  )
            {
                throw new ArgumentException(string.Format("Rollback only operates on moved (and not yet committed) trackedFile: {0}", trackedFile),  "trackedFile");
            }
            log.InfoFormat("Resuming move operation for {0}", trackedFile);
            serviceLocator.IO.Fiber.LockAndRun(string.Format("Locking in rollback processing for trackedFile {0}",trackedFile),() =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
                {
                    // False means the record is gone from the store, and nothing is rolled back.
                    if (!modifier.TryRefresh(ref trackedFile))
                    {
                        log.Warn("File disappeared in preparation for rollback processing");
                        return;
                    }
                    if (trackedFile.SyncState.IsMoved() == false)
                    {
                        log.WarnFormat("Rollback only operates on moved (and not committed) trackedFile: {0}", trackedFile);
                        return;
                    }
                    long? conflictFolderId = trackedFile.OldParentId;
                    if (conflictFolderId != null)
                    {
                        TrackedFolder conflictFolder;
                        if (modifier.TryGetById(trackedFile.OldParentId.Value,out conflictFolder))
                        {
                            var movedToSyncPath = conflictFolder.SyncPath.Append(trackedFile.OldName);
                            log.InfoFormat("reverting trackedFile move by restoring it form {0} to {1}", trackedFile.SyncPath, movedToSyncPath);
                            // The record returns to OldParentId under OldName, leaves the moved
                            // state and forgets its old location. Favorite state is then worked
                            // out again for the restored parent.
                            var newTrackedFile = trackedFile.SetSyncPath(movedToSyncPath,conflictFolder.Id).SetSyncState(trackedFile.SyncState.DetermineSyncStateAfterMove()).Set_OldName_OldParentId(null, null, null);
                            newTrackedFile = ProcessFavoritingOnMove(modifier, newTrackedFile, conflictFolder);
                            modifier.UpdateRecord(newTrackedFile);
                            if (trackedFile.ReplacedFileId != null)
                            {
                                RestoreReplacedFile(modifier, trackedFile.ReplacedFileId.Value);
                            }
                            // A removed old parent is revived, so the restored file has a live
                            // folder.
                            if (conflictFolder.SyncDirState == SyncDirState.Removed)
                            {
                                RevertFolderRemoving(modifier, conflictFolder);
                            }
                            // trackedFile still holds the moved location, because only
                            // newTrackedFile was re-pointed. The file on disk is therefore found
                            // where the move left it and moved back, if it still exists.
                            var renameFile = serviceLocator.IO.FileSystemAdapter.GetFile(trackedFile.SyncPath);
                            if (renameFile.Exists)
                            {
                                renameFile.Move(movedToSyncPath);
                            }
                            return;
                        }
                    }
                    // Reached when there is no OldParentId or the folder cannot be found. The
                    // record is left as it is.
                    log.ErrorFormat("Could not roll back file change for {0}: no parent folder are replaced file",trackedFile);
                });
            });            

        }

        public void RollbackFolderMove(TrackedFolder trackedFolder)
        {
            if (trackedFolder.SyncDirState != SyncDirState.Moved)
            {
                throw new ArgumentException(string.Format("Rollback only operates on moved (and not committed) trackedFolder: {0}", trackedFolder),"trackedFolder");
            }
            log.InfoFormat("Resuming move operation for {0}",trackedFolder);
            serviceLocator.IO.Fiber.LockAndRun(string.Format("Locking in rollback processing for trackedFile {0}", trackedFolder), () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(modifier =>
                {
                    if (!modifier.TryRefresh(ref trackedFolder))
                    {
                        log.Warn("File disappeared in preparation for rollback processing");
                        return;
                    }

                    if (trackedFolder.SyncDirState != SyncDirState.Moved)
                    {
                        log.WarnFormat("Rollback only operates on moved (and not committed) trackedFolder: {0}", trackedFolder);
                        return;
                    }
                    bool isConflictParentOk = false;
                    TrackedFolder conflictFolder = null;
                    if (trackedFolder.OldParentId != null)
                    {
                        // The old parent must exist, be active and not be ConfirmRemoved. A parent
                        // that is only Removed is still accepted and revived below.
                        if (modifier.TryGetById(trackedFolder.OldParentId.Value, out conflictFolder) && conflictFolder.Active == ActiveState.True && conflictFolder.SyncDirState != SyncDirState.ConfirmRemoved)
                        {
                            isConflictParentOk = true;
                        }
                    }
                    if (isConflictParentOk)
                    {
                        var movedToSyncPath = conflictFolder.SyncPath.Append(trackedFolder.OldName);
                        log.InfoFormat("reverting trackedFolder move by restoring it form {0} to {1}", trackedFolder.SyncPath, movedToSyncPath);
                        modifier.MoveTrackedFolder(trackedFolder.SetSyncDirState(SyncDirState.Synchronized).SetOldLocation(null,null),conflictFolder,trackedFolder.OldName);
                        if (conflictFolder.SyncDirState == SyncDirState.Removed)
                        {
                            RevertFolderRemoving(modifier, conflictFolder);
                        }
                        // trackedFolder still holds the moved location, so the directory on disk
                        // is moved back from there.
                        var directory = serviceLocator.IO.FileSystemAdapter.GetDirectory(trackedFolder.SyncPath);
                        if (directory.Exists)
                        {
                            directory.Move(movedToSyncPath);
                        }
                    }
                    else
                    {
                        RollbackFolderMoveWhenParentFolderIsMissing( modifier, trackedFolder);
                    }

                    return;
                });
            });
        }

        /// <summary>
        /// With no usable old parent the move cannot be undone. The subtree becomes local-only
        /// instead. Files with pending local changes are kept as new uploads, and every other file
        /// and folder record is dropped.
        /// </summary>
        private void RollbackFolderMoveWhenParentFolderIsMissing(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder)
        {
            SyncPoint syncPoint;
            if (!serviceLocator.Sync.SyncPointSet.TryGetById(trackedFolder.SyncPointId, out syncPoint))
            {
                // A folder whose sync point is unknown cannot be rewritten, so the whole rollback
                // fails.
                throw new Cache.SyncDataCache.NotInSyncPointException(trackedFolder.SyncPath);
            }
            var updatedFolderPath = new HashSet<SyncPath>();
            foreach (var tf in trackedFolder.Flatten(tf => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id)).ToArray())
            {
                foreach (var subfile in syncDataCacheModifier.GetFilesInFolder(tf.Id).ToArray())
                {
                    var subfile1 = subfile;
                    if (subfile1.SyncState.IsAny(SyncState.Added, SyncState.Added_NeedsHash, SyncState.CheckIfUpdated, SyncState.Updated, SyncState.Updated_Rehash, SyncState.CantUpload ))
                    {
                        // Cloud ids are cleared so the file uploads as new. Hash-needing states
                        // become Added_NeedsHash. CantUpload stays as it is, and the remaining
                        // kept states become Added.
                        subfile1 = subfile1.SetCloudFileId(null).SetCloudVersionId(null).SetCloudHash(null).SetCloudLastWriteTimeUtc(null).SetActive(ActiveState.True);
                        if( subfile1.SyncState.IsAny(SyncState.Added_NeedsHash, SyncState.CheckIfUpdated, SyncState.Updated_Rehash))
                        {
                            subfile1 = subfile1.SetSyncState(SyncState.Added_NeedsHash);
                        }
                        else if(subfile1.SyncState != SyncState.CantUpload)
                        {
                            subfile1 = subfile1.SetSyncState(SyncState.Added);
                        }
                        subfile1 = syncDataCacheModifier.UpdateRecord(subfile1);
                        // Every path on the ParentSyncPath chain of a kept file is collected. For
                        // example, keeping X/sub/f.txt marks X/sub and X as still needed.
                        updatedFolderPath.UnionWith(subfile1.SyncPath.Flatten(sp => sp.ParentSyncPath));
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified,subfile1);
                    }
                    else
                    {
                        syncDataCacheModifier.DeleteFileRecord(syncPoint, subfile1.SyncPath);

                    }
                }
            }
            // Runs after all files, so the collected paths are complete. Folders on a kept file's
            // path become AddedInCloud without a cloud id. All others are deleted.
            foreach (var subfolder in trackedFolder.Flatten(tf => syncDataCacheModifier.GetSubDirectoriesInFolder(tf.Id)).ToArray())
            {
                var subfolder1 = subfolder;
                if (updatedFolderPath.Contains(subfolder.SyncPath))
                {
                    subfolder1 = subfolder1.SetSyncDirState(SyncDirState.AddedInCloud).SetCloudFolderId(null).SetActive(ActiveState.True);
                    subfolder1 = syncDataCacheModifier.UpdateRecord(subfolder1);
                    syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FolderCreated, subfolder1);
                }
                else
                {
                    syncDataCacheModifier.DeleteFolderRecord(syncPoint, subfolder1.SyncPath);
                }
            }

        }
        #endregion
        #region Helpers
        /// <summary>
        /// Walks upward through the parents and revives each one found Removed as Synchronized.
        /// When the folder lies under the drive's sync path, the listing above the last removed
        /// folder found is refreshed.
        /// </summary>
        private void RevertFolderRemoving(ISyncDataCacheModifier modifier, TrackedFolder trackedFolder)
        {
            var removedParents = trackedFolder
                .Flatten(folder =>
                            {
                                TrackedFolder parentFolder;
                                if (folder.ParentId.HasValue)
                                {
                                    if (modifier.TryGetById(folder.ParentId.Value, out parentFolder))
                                    {
                                        return parentFolder;
                                    }
                                }
                                return null;
                            })
                .Where(f => f.SyncDirState == SyncDirState.Removed)
                .ToArray();
            if (removedParents.Length == 0)
            {
                return;
            }
            foreach (var fold in removedParents)
            {
                var restoring = fold;
                modifier.TryRefresh(ref restoring);
                log.DebugFormat("Restoring removed parent folder {0}",restoring.SyncPath);
                restoring = restoring.SetSyncDirState(SyncDirState.Synchronized);
                modifier.UpdateRecord(restoring);
            }

            if (trackedFolder.SyncPath.IsContainedWithin(serviceLocator.Drive.DriveHandler.SyncPath))
            {
                //Report to driver a folder restored
                var restoredTrackedFolder = removedParents.Last().SyncPath.ParentSyncPath;
                serviceLocator.Drive.DriveHandler.RefreshDirectoryListing(restoredTrackedFolder);

            }
        }
        /// <summary>
        /// The new parent's favorite is combined with the file's own. FileUnfavorited is sent only
        /// when the file goes from favorited or inherited to neither.
        /// </summary>
        private TrackedFile ProcessFavoritingOnMove(ISyncDataCacheModifier modifier, TrackedFile trackedFile, TrackedFolder newParentTrackedFolder)
        {
            var newFav = trackedFile.SetFavorite(FavoriteEx.OrInherited(trackedFile.Favorite, newParentTrackedFolder.Favorite));
            if (newFav.Favorite.IsFavoritedOrInherited() != trackedFile.Favorite.IsFavoritedOrInherited() &&
                ! newFav.Favorite.IsFavoritedOrInherited())
            {
                modifier.PublishAfterCommit(serviceLocator.Drive.FileUnfavorited, newFav);
            }
            return newFav;
        }

        


        /// <summary>
        /// Puts a parked file back under its OldName in the same parent folder, active and
        /// Moved_Updated, with its content fields and old location cleared. A record that no longer
        /// exists is skipped silently.
        /// </summary>
        private void RestoreReplacedFile(ISyncDataCacheModifier modifier, long replacedFileId)
        {
            TrackedFile replacedFile;
            if( modifier.TryGetById(replacedFileId, out replacedFile))
            {
                modifier.UpdateRecord(replacedFile.Set_SyncState_Hash_Length_LastWriteTime_VersionId(SyncState.Moved_Updated, null, null, null, null, null, null).SetSyncPath(replacedFile.SyncPath.ParentSyncPath.Append(replacedFile.OldName), replacedFile.ParentId).SetActive(ActiveState.True).Set_OldName_OldParentId(null, null, null));
            }
        }
        #endregion
        #region Helper sub methods

        /// <summary>
        /// Check if the sourceSyncPath in the syncpoint exists
        /// Check if the destSyncPath in the syncpoint does not exist
        /// Check if the sync point is writeable
        /// if not, throw an exception stating the error
        /// Check if the source is excluded in selective sync, and stated that and return flag accordingly
        /// Check if the destination is excluded in selective sync, and stated that and and set flag accordingly
        /// </summary>
        /// <param name="trackedFile"></param>
        /// <param name="newSyncPath"></param>
        private CanMoveResult CheckCanMove (TrackedItem trackedFile, SyncPath newSyncPath)  
        {
            CanMoveResult canMoveResult = serviceLocator.MoveRename.MoveRenameStrategy.CanMove(trackedFile, newSyncPath);
            // Unsupported, NotInSyncPoint, ConflictAtDestination, ReadOnly and
            // MissingDestinationParentFolder each throw. Any other refusal falls out of the
            // switch, and the result is returned as it is.
            if(canMoveResult.CanMove != CanMove.True)
            {
                string message = string.Format("Cannot move file {0} to destination {1}: {2}", trackedFile, newSyncPath, canMoveResult.CannotMoveReason);
                log.WarnFormat(message);
                switch (canMoveResult.CanMove)
                {
                    case CanMove.Unsupported:
                    case CanMove.NotInSyncPoint:
                    case CanMove.ConflictAtDestination:
                        throw new UnsupportedMoveException(message);
                    case CanMove.ReadOnly:
                        throw new MoveInReadOnlySyncPointException(message);
                    case CanMove.MissingDestinationParentFolder:
                        throw new PathNotFoundException(newSyncPath.ParentSyncPath);
                }

            }
            return canMoveResult;
        }

        #endregion

        /// <summary>
        /// Extension of the temporary names from GenerateTempSyncPathInParentPath, in the form
        /// "&lt;guid&gt;.syncp".
        /// </summary>
        internal const string TEMP_SYNCFILE_EXTENSION = "syncp";
        
        #endregion

       
        
        protected ServiceLocator serviceLocator;
    }
}
