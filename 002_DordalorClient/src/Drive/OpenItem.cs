/*
 * Base for open handles on synced items: it answers queries, renames, delete flags and attribute
 * changes against a TrackedItem that derived classes supply and refresh. Timestamp and attribute
 * changes are not written at once: SetAttributes validates them and stores them in override
 * fields, and Flush later writes them through the abstract SetAttributes inside a sync-data
 * modification. Rename, Flush and DisposeAsync do their work under the IO fiber lock inside
 * ModifySyncData, and DisposeAsync flushes pending overrides before disposing. A null TrackedItem
 * stands for the drive root.
 */
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.MoveRename;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    using Resources = Dordalor.Client.Properties.Resources;

    public abstract class OpenItem : IOpenItem
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (OpenItem));

        protected readonly ServiceLocator serviceLocator;

        protected OpenItem(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Null stands for the drive root; QueryInformation, SetAttributes and DisposeAsync handle
        /// that case before using the item.
        /// </summary>
        protected abstract TrackedItem TrackedItem { get; }

        public abstract long FileId { get; }

        /// <summary>
        /// True when either the pending-delete flag or the delete-on-close request set through
        /// SetDeleteOnClose is on.
        /// </summary>
        protected bool DeleteOnClose => DeletePending || forceDeleteOnClose;

        /// <summary>
        /// A false result makes callers here answer AccessViolation or take the Dispose_Invalid
        /// path; the overload with a modifier is used inside an open sync-data modification.
        /// </summary>
        protected abstract bool TryRefresh();
        protected abstract bool TryRefresh(ISyncDataCacheModifier syncDataCacheModifier);

        /// <summary>
        /// Pending values recorded by SetAttributes and written by Flush; a null field means that
        /// value has no pending change.
        /// </summary>
        protected DateTime? creationTimeUtcOverride;
        protected DateTime? lastAccessTimeUtcOverride;
        protected DateTime? changeTimeUtcOverride;
        protected DateTime? lastWriteTimeUtcOverride;
        protected FileAttributes? fileAttributesOverride;
        protected bool forceDeleteOnClose;

        /// <summary>
        /// Turning the flag on first refreshes the item and asks CanDelete. Any non-success is
        /// returned, cast to OpenFileResult, and the flag stays unchanged. Turning it off needs no
        /// check and always succeeds.
        /// </summary>
        public OpenFileResult SetDeleteOnClose(bool deleteOnClose)
        {
            if (deleteOnClose)
            {
                TryRefresh();
                var canDelete = CanDelete();
                if (canDelete != SetAttributesResult.Success)
                {
                    return (OpenFileResult)canDelete;
                }
            }

            forceDeleteOnClose = deleteOnClose;

            return OpenFileResult.Success;
        }

        protected abstract SetAttributesResult CanDelete();

        public bool DeletePending { get; private set; }

        /// <summary>
        /// Same check as SetDeleteOnClose but for the pending flag, returned as an already
        /// completed task; derived classes can override it.
        /// </summary>
        public virtual Task<SetAttributesResult> SetDeletePending(bool deletePending)
        {
            if (deletePending)
            {
                TryRefresh();
                var canDelete = CanDelete();
                if (canDelete != SetAttributesResult.Success)
                {
                    return Task.FromResult(canDelete);
                }
            }

            DeletePending = deletePending;

            return Task.FromResult(SetAttributesResult.Success);
        }

        protected abstract void Dispose(ISyncDataCacheModifier syncDataCacheModifier);
        protected abstract Task Dispose_Invalid();

        public async Task DisposeAsync()
        {
            // A handle without a TrackedItem skips the fiber lock and goes straight to
            // Dispose_Invalid.
            if (TrackedItem == null)
            {
                await Dispose_Invalid();
                return;
            }

            await serviceLocator.IO.Fiber.LockAndRunAsync(
                string.Format(Resources.OpenItem_DisposeAsync_Dispose_open_handle_for___0_,
                              TrackedItem?.SyncPath ?? serviceLocator.Drive.DriveHandler.SyncPath),
                () =>
                {
                    // Refresh, Flush and Dispose share one modifier, so pending overrides are
                    // written against current data before Dispose runs. If the refresh fails, the
                    // overrides are not flushed and Dispose_Invalid runs, waited on synchronously
                    // inside the callback.
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                    {
                        if (TryRefresh(syncDataCacheModifier))
                        {
                            Flush(syncDataCacheModifier);
                            Dispose(syncDataCacheModifier);
                        }
                        else
                        {
                            Dispose_Invalid().WaitAndThrow();
                        }
                    });
                });
        }

        /// <summary>
        /// The root reports a root directory item built from the drive's original path. When the
        /// refresh or the sync point lookup fails, it returns AccessViolation with null data, which
        /// SetAttributes uses to detect an invalid handle.
        /// </summary>
        public Task<Result<QueryInformationResult, IReadableFileSystemItem>> QueryInformation()
        {
            if (TrackedItem == null)
            {
                return Task.FromResult(new Result<QueryInformationResult, IReadableFileSystemItem>(
                    QueryInformationResult.Success,
                    new RootDirectoryReadableFileSystemItem(serviceLocator.Drive.DriveHandler.SyncPath.CalculateOriginalPath())));
            }

            if (!TryRefresh())
            {
                return Task.FromResult(new Result<QueryInformationResult, IReadableFileSystemItem>(
                    QueryInformationResult.AccessViolation,
                    null));
            }

            // The lookup runs after TryRefresh so it uses the item's current SyncPath.
            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(TrackedItem.SyncPath);
            if (syncPoint == null)
            {
                return Task.FromResult(new Result<QueryInformationResult, IReadableFileSystemItem>(
                    QueryInformationResult.AccessViolation,
                    null));
            }

            return Task.FromResult(new Result<QueryInformationResult, IReadableFileSystemItem>(
                QueryInformationResult.Success, 
                ConstructReadableFileSystemItem(syncPoint)));
        }

        protected abstract ReadableFileSystemItem ConstructReadableFileSystemItem(Sync.SyncPoint uploadSyncPoint);

        /// <summary>
        /// The destination path is built before taking the lock. result stays InvalidParameter
        /// unless the callback assigns it.
        /// </summary>
        public virtual async Task<SetAttributesResult> Rename(string newPathOnDrive, uint flags, bool replaceIfExists)
        {
            var destinationSyncPath = GenerateDestinationSyncPath(newPathOnDrive);

            var result = SetAttributesResult.InvalidParameter;
            await serviceLocator.IO.Fiber.LockAndRunAsync(
                $@"Rename '{TrackedItem.SyncPath}' -> '{destinationSyncPath}'",
                () =>
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                    {
                        result = Rename(syncDataCacheModifier, destinationSyncPath, flags, replaceIfExists);
                    });
                });

            return result;
        }

        protected SyncPath GenerateDestinationSyncPath(string newPathOnDrive)
        {
            // Requires a drive root name of at least two characters, or Substring throws; for a
            // root named "R:\Sync" the base is "R:", and the drive-relative path is appended to
            // it.
            var destinationSyncPath = new SyncPath(serviceLocator.Drive.DriveHandler.SyncPath.Root.OriginalName.Substring(0, 2));
            return destinationSyncPath.AppendPath(newPathOnDrive);
        }

        protected abstract bool Rename_Replace(ISyncDataCacheModifier syncDataCacheModifier, Sync.SyncPoint syncPoint, TrackedItem itemToReplace);
        protected abstract SetAttributesResult Rename_Int(ISyncDataCacheModifier syncDataCacheModifier, SyncPath destinationSyncPath, uint flags, bool replaceIfExists);

        protected virtual SetAttributesResult Rename(
            ISyncDataCacheModifier syncDataCacheModifier,
            SyncPath destinationSyncPath,
            uint flags, 
            bool replaceIfExists)
        {
            // A stale item answers AccessViolation before any move check runs.
            if (!TryRefresh(syncDataCacheModifier))
            {
                return SetAttributesResult.AccessViolation;
            }

            if (serviceLocator.Sync.SyncPointSet.TryGetById(TrackedItem.SyncPointId, out var syncPoint))
            {
                var moveResult = serviceLocator.MoveRename.MoveRenameStrategy.CanMove(TrackedItem, destinationSyncPath);
                // A missing destination parent gives InvalidParameter. Every other refusal is
                // logged and gives AccessDenied.
                if (moveResult.CanMove == CanMove.MissingDestinationParentFolder)
                {
                    return SetAttributesResult.InvalidParameter;
                }
                if (moveResult.CanMove != CanMove.True)
                {
                    log.WarnFormat(string.Format(Resources.OpenTrackedItem_Rename_Cannot_rename_from_tracked_item__0__to__1___reason___2_,
                            TrackedItem.SyncPath,
                            destinationSyncPath,
                            moveResult.CanMove));
                    return SetAttributesResult.AccessDenied;
                }

                var originalParentSyncPath = TrackedItem.SyncPath.ParentSyncPath;
                var destinationParentSyncPath = destinationSyncPath.ParentSyncPath;

                // An item already deleted at the destination does not count as a collision.
                // Otherwise, with replaceIfExists, Rename_Replace must succeed, or the result is
                // CannotDelete; without it the result is ObjectNameCollision.
                if (moveResult.ItemToReplace != null && !moveResult.ItemToReplace.IsDeleted)
                {
                    if (replaceIfExists)
                    {
                        if (!Rename_Replace(syncDataCacheModifier, syncPoint, moveResult.ItemToReplace))
                        {
                            log.WarnFormat(string.Format(Resources.OpenTrackedItem_Rename_Cannot_rename_from_tracked_item__0__to__1___reason___2_,
                                    TrackedItem.SyncPath,
                                    destinationSyncPath,
                                    moveResult.CanMove));
                            return SetAttributesResult.CannotDelete;
                        }
                    }
                    else
                    {
                        log.WarnFormat(string.Format(Resources.OpenTrackedItem_Rename_Cannot_rename_from_tracked_item__0__to__1___reason___2_,
                                TrackedItem.SyncPath,
                                destinationSyncPath,
                                moveResult.CanMove));
                        return SetAttributesResult.ObjectNameCollision;
                    }
                }

                // The source parent's last-write time is always updated. The destination parent is
                // updated only when it differs, so a rename within one folder touches that folder
                // once. Both updates happen before Rename_Int moves the item.
                serviceLocator.Drive.DriveHandler.UpdateLastWriteTimeForParentFolder(syncDataCacheModifier, syncPoint, TrackedItem.SyncPath);
                if (originalParentSyncPath != destinationParentSyncPath)
                {
                    serviceLocator.Drive.DriveHandler.UpdateLastWriteTimeForParentFolder(syncDataCacheModifier, syncPoint, destinationSyncPath);
                }

                return Rename_Int(syncDataCacheModifier, destinationSyncPath, flags, replaceIfExists);
            }

            // An unknown sync point id for the item gives InvalidParameter.
            return SetAttributesResult.InvalidParameter;
        }

        public async Task<SetAttributesResult> SetAttributes(
            DateTime? creationTimeUtc = null,
            DateTime? lastAccessTimeUtc = null,
            DateTime? lastWriteTimeUtc = null,
            DateTime? changeTimeUtc = null,
            FileAttributes? fileAttributes = null)
        {
            if (TrackedItem == null)
            {
                // can't set attributes on root
                log.Warn(Resources.OpenItem_SetAttributes_Cannot_set_attributes_for_root_folder_);
                return SetAttributesResult.AccessDenied;
            }

            // Each reason becomes one line prefixed with a resource text. Any reason rejects the
            // whole call with NotSupported, and no override is recorded.
            var notAllowedReasons = CanSetAttributes(creationTimeUtc, lastAccessTimeUtc, lastWriteTimeUtc, changeTimeUtc, fileAttributes);
            if (notAllowedReasons.Any())
            {
                var message = notAllowedReasons.Select(s => Resources.OpenItem_SetAttributes__with__ + s).Join(Resources.NewLine);
                log.Warn(string.Format(Resources.OpenItem_SetAttributes_Cannot_set_attributes_on__0___reason___1_,
                    TrackedItem.SyncPath,
                    message));
                return SetAttributesResult.NotSupported;
            }

            // QueryInformation also refreshes the item, so originalFileAttributes reflect its
            // current state.
            var queryResult = await QueryInformation();

            // A failed query carries no item data, so the handle is reported as no longer valid.
            if (queryResult.Data == null)
            {
                return SetAttributesResult.AccessViolation;
            }
            var originalFileAttributes = queryResult.Data.FileAttributes;

            LogAttributesChange(originalFileAttributes, creationTimeUtc, lastAccessTimeUtc, lastWriteTimeUtc, changeTimeUtc, fileAttributes);

            // Only a change of the ReadOnly bit is refused. Original ReadOnly|Archive with
            // requested Archive gives AccessDenied; requested ReadOnly|Hidden passes this check.
            if (fileAttributes != null && Interop.FileAttributesEx.Has(fileAttributes.Value, FileAttributes.ReadOnly) != Interop.FileAttributesEx.Has(originalFileAttributes, FileAttributes.ReadOnly))
            {
                log.Warn(string.Format(Resources.OpenItem_SetAttributes_Cannot_change_read_only_flag_for__0__,
                    TrackedItem.SyncPath));
                return SetAttributesResult.AccessDenied;
            }

            // Only supplied values replace overrides; overrides already recorded for other fields
            // stay until Flush writes them.
            if (creationTimeUtc != null)
            {
                creationTimeUtcOverride = creationTimeUtc;
            }
            if (lastAccessTimeUtc != null)
            {
                lastAccessTimeUtcOverride = lastAccessTimeUtc;
            }
            if (lastWriteTimeUtc != null)
            {
                lastWriteTimeUtcOverride = lastWriteTimeUtc;
            }
            if (changeTimeUtc != null)
            {
                changeTimeUtcOverride = changeTimeUtc;
            }
            if (fileAttributes != null)
            {
                // ReadOnly and Offline are removed before storing: a request of
                // ReadOnly|Hidden|Offline is stored as Hidden.
                fileAttributesOverride = fileAttributes.Value & ~(FileAttributes.ReadOnly | FileAttributes.Offline);
            }

            return SetAttributesResult.Success;
        }

        /// <summary>
        /// Lazily yields one message per blocked value; an empty sequence means the change is
        /// allowed. The last access time is never reported, so it passes even when changes are
        /// blocked.
        /// </summary>
        protected virtual IEnumerable<string> CanSetAttributes(
            DateTime? creationTimeUtc = null,
            DateTime? lastAccessTimeUtc = null,
            DateTime? lastWriteTimeUtc = null,
            DateTime? changeTimeUtc = null,
            FileAttributes? fileAttributes = null)
        {
            if (BlockAttributeChanges)
            {
                if (creationTimeUtc != null)
                {
                    yield return string.Format(
                                        Resources.OpenItem_CanSetAttributes_creationTimeUtc__primitive___0__,
                                        creationTimeUtc);
                }

                if (lastWriteTimeUtc != null)
                {
                    yield return string.Format(
                                        Resources.OpenItem_CanSetAttributes_lastWriteTimeUtc__primitive___0__,
                                        lastWriteTimeUtc);
                }

                if (changeTimeUtc != null)
                {
                    yield return string.Format(
                                        Resources.OpenItem_CanSetAttributes_changeTimeUtc__primitive___0__,
                                        changeTimeUtc);
                }

                if (fileAttributes != null)
                {
                    var f = fileAttributes.Value;
                    // Directory, Normal and Offline are ignored in the message. Directory|Normal
                    // leaves 0 and reports the Normal text; Hidden|Directory reports "Hidden".
                    f &= ~(FileAttributes.Directory | FileAttributes.Normal | FileAttributes.Offline);
                    var message = (int)f == 0 ? Resources.OpenItem_CanSetAttributes_FileAttributes_Normal : f.ToString();
                    yield return Resources.OpenItem_CanSetAttributes_FileAttributes_ + message;
                }
            }
        }

        /// <summary>
        /// SetAttributes already rejects a null TrackedItem before consulting CanSetAttributes, so
        /// with this default the block does not come into effect through that path.
        /// </summary>
        protected virtual bool BlockAttributeChanges => TrackedItem == null;

        private void LogAttributesChange(FileAttributes originalFileAttributes,
                                         DateTime? creationTimeUtc,
                                         DateTime? lastAccessTimeUtc,
                                         DateTime? lastWriteTimeUtc,
                                         DateTime? changeTimeUtc,
                                         FileAttributes? fileAttributes)
        {
            // Returns before any string is built when debug logging is off.
            if (!log.IsDebugEnabled)
            {
                return;
            }

            var message = new StringBuilder();

            // Old timestamps are read from TrackedItem; the old attributes come from the value
            // queried by the caller.
            message.Append(string.Format(Resources.OpenTrackedItem_SetAttributes_for__0__,
                TrackedItem.SyncPath));
            if (creationTimeUtc != null)
            {
                message.Append(string.Format(Resources.OpenTrackedItem_SetAttributes__creationTimeUtc_changed_from__0__to__1_,
                    TrackedItem.CreationTimeUtc,
                    creationTimeUtc.Value));
            }
            if (lastAccessTimeUtc != null)
            {
                message.Append(string.Format(Resources.OpenTrackedItem_SetAttributes__lastAccessTimeUtc_changed_from__0__to__1_,
                    TrackedItem.LastAccessTimeUtc,
                    lastAccessTimeUtc.Value));
            }
            if (lastWriteTimeUtc != null)
            {
                message.Append(string.Format(Resources.OpenTrackedItem_SetAttributes__lastWriteTimeUtc_changed_from__0__to__1_,
                    TrackedItem.LastWriteTimeUtc,
                    lastWriteTimeUtc.Value));
            }
            if (changeTimeUtc != null)
            {
                message.Append(string.Format(Resources.OpenTrackedItem_SetAttributes__changeTimeUtc_changed_from__0__to__1_,
                    TrackedItem.ChangeTimeUtc,
                    changeTimeUtc.Value));
            }
            if (fileAttributes != null)
            {
                message.Append(string.Format(Resources.OpenTrackedItem_SetAttributes__fileAttributes_changed_from__0__to__1_,
                    originalFileAttributes,
                    fileAttributes.Value));
            }

            log.Debug(message);
        }

        public async Task Flush()
        {
            // Writes pending overrides under the fiber lock in a sync-data modification of its
            // own.
            await serviceLocator.IO.Fiber.LockAndRunAsync(
                $@"Flush file changes for '{TrackedItem?.SyncPath ?? serviceLocator.Drive.DriveHandler.SyncPath}'",
                () =>
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(Flush);
                });
        }

        protected virtual void Flush(ISyncDataCacheModifier syncDataCacheModifier)
        {
            // The abstract SetAttributes is called only when at least one override is set; the
            // overrides themselves are not reset here.
            if (creationTimeUtcOverride != null || 
                lastAccessTimeUtcOverride != null || 
                lastWriteTimeUtcOverride != null || 
                changeTimeUtcOverride != null || 
                fileAttributesOverride != null)
            {
                SetAttributes(
                    syncDataCacheModifier,
                    creationTimeUtcOverride,
                    lastAccessTimeUtcOverride,
                    lastWriteTimeUtcOverride,
                    changeTimeUtcOverride,
                    fileAttributesOverride);
            }
        }

        /// <summary>
        /// Applies the values inside the given modification; Flush passes null for each value with
        /// no pending override.
        /// </summary>
        protected abstract SetAttributesResult SetAttributes(
            ISyncDataCacheModifier syncDataCacheModifier,
            DateTime? creationTimeUtc,
            DateTime? lastAccessTimeUtc,
            DateTime? lastWriteTimeUtc,
            DateTime? changeTimeUtc,
            FileAttributes? fileAttributes);
    }
}
