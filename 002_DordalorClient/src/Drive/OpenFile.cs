using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Represents an open file.
    /// </summary>
    public class OpenFile : OpenItem, IOpenFile
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OpenFile));

        /// <summary>
        /// Wait between closing a modified file and announcing it for hashing, so a quick
        /// reopen-and-write can happen first.
        /// </summary>
        private static readonly TimeSpan PUBLISH_FILECREATEDORMODIFIED_DELAY = TimeSpan.FromSeconds(2);

        /// <summary>
        /// The tracked file.
        /// </summary>
        private TrackedFile trackedFile;

        /// <summary>
        /// The stream.
        /// </summary>
        private readonly DriveStream stream;

        /// <summary>
        /// Cleared at the start of Dispose, so change batches queued earlier do nothing once
        /// closing has begun.
        /// </summary>
        private bool stillOpen = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFile" /> class.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        /// <param name="trackedFile">The tracked file.</param>
        /// <param name="processId">The process id.  It can be null.</param>
        public OpenFile(ServiceLocator serviceLocator, TrackedFile trackedFile, int? processId) : base(serviceLocator)
        {
            IFileReadWriter fileReadWriter = null;
            // Opening runs under the IO fiber lock so that the refresh, the cache manager's open
            // count and the reader/writer lookup happen as one step for this path.
            this.serviceLocator.IO.Fiber.LockAndRun("OpenFile " + trackedFile.SyncPath, () =>
            {
                // Construction fails if the record cannot be refreshed, so an OpenFile never wraps
                // a stale record and no stream is created.
                if (!this.serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
                {
                    throw new ArgumentNullException("trackedFile");
                }
                this.serviceLocator.Drive.DriveCacheManager.FileOpened(trackedFile);
                fileReadWriter = this.serviceLocator.Drive.DriveHandler.GetOrCreateFileReadWriter(trackedFile, processId);
            });
            // The lambda refreshed the parameter by ref, so this stores the refreshed record, not
            // the caller's copy.
            this.trackedFile = trackedFile;
            stream = new DriveStream(fileReadWriter);
            stream.ChangesMade += Stream_ChangesMade;
        }

        /// <summary>
        /// Gets the tracked item.
        /// </summary>
        protected override TrackedItem TrackedItem
        {
            get { return trackedFile; }
        }
        
        /// <summary>
        /// Tries to refresh this instance depending on the requirements of the caller.
        /// </summary>
        protected override bool TryRefresh()
        {
            return serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile);
        }

        /// <summary>
        /// Tries to refresh this instance depending on the requirements of the caller.
        /// </summary>
        /// <param name="syncDataCacheModifier">The sync data cache modifier.</param>
        protected override bool TryRefresh(ISyncDataCacheModifier syncDataCacheModifier)
        {
            return syncDataCacheModifier.TryRefresh(ref trackedFile);
        }

        /// <summary>
        /// Gets the FileSystem file identifier, if exists.
        /// </summary>
        public override long FileId
        {
            get { return trackedFile.FileSystemFileId; }
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        public DriveStream Stream
        {
            get { return stream; }
        }

        /// <summary>
        /// Handles the ChangesMade event of the Stream control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Stream_ChangesMade(object sender, EventArgs e)
        {
            log.Info("Recorded that the file has been changed: \"" + trackedFile.SyncPath + "\"");
            serviceLocator.Cache.SyncDataCache.BatchModifySyncData_Async(syncDataCacheModifier =>
            {
                // This batch runs asynchronously and may run after Dispose has already set the
                // close-time state; it must not overwrite that state.
                if (!stillOpen)
                {
                    return;
                }
                if (!syncDataCacheModifier.TryRefresh(ref trackedFile))
                {
                    return;
                }
                // The file is already waiting for a hash, so there is nothing to change and no
                // extra write.
                if (trackedFile.SyncState.IsHashNeeded())
                {
                    return;
                }
                // Excluded files stay CantUpload; only Dispose re-evaluates exclusion.
                if ((trackedFile.SyncState == SyncState.CantUpload) &&
                    (trackedFile.CantChangeReason == CantChangeReason.Excluded))
                {
                    return;
                }

                SyncState newSyncState;
                if (trackedFile.SyncState.IsMoved())
                {
                    newSyncState = SyncState.Moved_Updated_NeedsHash;
                }
                else if (trackedFile.SyncState.IsAddedLocally())
                {
                    newSyncState = SyncState.Added_NeedsHash;
                }
                else
                {
                    newSyncState = trackedFile.SyncState.DetermineModifiedSyncState();
                }
                // Any earlier CantChangeReason is cleared along with the new state.
                trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.Set(
                    CantChangeReason: (CantChangeReason?)null,
                    SyncState: newSyncState));

            });
        }

        /// <summary>
        /// When implemented in a derived class, closes this open item.
        /// </summary>
        /// <param name="syncDataCacheModifier">The sync data cache modifier.</param>
        protected override void Dispose(ISyncDataCacheModifier syncDataCacheModifier)
        {
            // Must be set before anything else so pending ChangesMade batches see the file as
            // closed.
            stillOpen = false;

            serviceLocator.Drive.DriveHandler.CloseFileReadWriterIfUnused(this.trackedFile, DeleteOnClose);
            if (!DeleteOnClose)
            {
                // Unsubscribe before reading HasChanges so no further change batches are queued
                // for this instance.
                stream.ChangesMade -= Stream_ChangesMade;
                if (stream.HasChanges)
                {
                    SyncState newSyncState;
                    CantChangeReason? newCantChangeReason;

                    bool excluded = serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false, out IEnumerable<Exclude.Exclusion> exclusions);
                    if (excluded)
                    {
                        newSyncState = SyncState.CantUpload;
                        newCantChangeReason = CantChangeReason.Excluded;
                        string reasons = exclusions.Select(e => e.ToString()).Join(", ");
                        log.Warn("The modified file, \"" + trackedFile.SyncPath + "\", has been excluded.  Reason(s): " + reasons);
                    }
                    else
                    {
                        newSyncState = trackedFile.SyncState.DetermineModifiedSyncState();
                        newCantChangeReason = null;
                        log.Info("Changing the SyncState of \"" + trackedFile.SyncPath + "\" from " + trackedFile.SyncState + " to " + newSyncState);

                        // A record with no VersionId but a CloudVersionId gets the cloud one
                        // copied into VersionId before the state update below.
                        if ((trackedFile.VersionId == null) && (trackedFile.CloudVersionId != null))
                        {
                            log.Info("Resetting the CloudVersionId of an un-synchronized item to try to get a successful upload: " + trackedFile.SyncPath);
                            trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.Set(
                                VersionId: trackedFile.CloudVersionId));
                        }
                    }

                    // One timestamp is used for both access and write time, so the two are equal
                    // after a modified close.
                    DateTime now = serviceLocator.GetUtcNow();
                    // stream.Length is read here, before the stream is disposed further down.
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.Set(
                        SyncState: newSyncState,
                        CantChangeReason: newCantChangeReason,
                        ItemSizeInBytes: stream.Length,
                        LastAccessTimeUtc: now,
                        LastWriteTimeUtc: now));

                    if (!excluded)
                    {
                        // The scheduled action refreshes its own copy, since the trackedFile field
                        // is reassigned by later steps.
                        TrackedFile trackedFileCopy = trackedFile;
                        // After the delay, the file is published only if its record still exists,
                        // still needs a hash, and no open handle holds uncommitted changes, so a
                        // file being written again is not hashed mid-edit.
                        serviceLocator.IO.Fiber.WithMessage(
                            "Publish FileCreatedOrModified delayed for " + trackedFile).Schedule(() =>
                        {
                            if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFileCopy))
                            {
                                if (trackedFileCopy.SyncState.IsHashNeeded())
                                {
                                    if (!serviceLocator.Drive.DriveHandler.IsFileOpenWithUncommittedChanges(
                                        trackedFileCopy))
                                    {
                                        serviceLocator.IO.FileCreatedOrModified.Publish(trackedFileCopy);
                                    }
                                }
                            }
                        }, PUBLISH_FILECREATEDORMODIFIED_DELAY);
                    }
                }
                else
                {
                    DateTime thisAccessUtc = serviceLocator.GetUtcNow();
                    // Access time only moves forward; an earlier or equal clock reading is
                    // ignored.
                    if (thisAccessUtc > trackedFile.LastAccessTimeUtc)
                    {
                        // If this batch already writes something, the access time is added to it;
                        // otherwise a separate delayed batch is queued so a read-only close does
                        // not add a write to this batch.
                        if (syncDataCacheModifier.ContainsChanges)
                        {
                            trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.Set(LastAccessTimeUtc: thisAccessUtc));
                        } 
                        else
                        {
                            serviceLocator.Cache.SyncDataCache.BatchModifySyncData_Async(asyncSyncDataCacheModifier =>
                            {
                                if (asyncSyncDataCacheModifier.TryRefresh(ref trackedFile))
                                {
                                    // Checked again after refreshing, because another writer may
                                    // have advanced the access time during the delay.
                                    if (thisAccessUtc > trackedFile.LastAccessTimeUtc)
                                    {
                                        trackedFile = trackedFile.Set(
                                            LastAccessTimeUtc: thisAccessUtc);
                                        asyncSyncDataCacheModifier.UpdateRecord(trackedFile);
                                    }
                                }
                            }, TimeSpan.FromSeconds(1));
                        }
                    }
                }
            }

            stream.Dispose();

            if (DeleteOnClose)
            {
                try
                {
                    // Passed by ref so the record given to FileClosed below reflects the deletion.
                    serviceLocator.Drive.DriveHandler.DeleteFile(ref trackedFile);
                }
                catch (DriveHandler.ReadOnlyException)
                {
                    // A read-only folder is reported to the file system as AccessDenied.
                    throw new FileSystemException(NTSTATUS.AccessDenied, "File " + trackedFile + " is located in a ReadOnly folder.");
                }
            }

            serviceLocator.Drive.DriveCacheManager.FileClosed(trackedFile);

            // Subscribers are notified only after the batch commits, so they see the stored state.
            syncDataCacheModifier.PublishAfterCommit(serviceLocator.Drive.FileClosed, trackedFile);
        }

        protected override async Task Dispose_Invalid()
        {
            // An invalid handle only releases its stream, on the thread pool; no sync data is
            // touched.
            await Task.Run(() =>
            {
                stream.Dispose();
            });
        }

        protected override bool Rename_Replace(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedItem itemToReplace)
        {
            // Only a file target is deleted here; false lets the caller handle any other kind of
            // item.
            if (itemToReplace is TrackedFile trackedFileItemToReplace)
            {
                serviceLocator.Drive.DriveHandler.DeleteFile(ref trackedFileItemToReplace);
                return true;
            }
            return false;
        }

        protected override SetAttributesResult Rename_Int(ISyncDataCacheModifier syncDataCacheModifier, SyncPath destinationSyncPath, uint flags, bool replaceIfExists)
        {
            // A record that cannot be refreshed is reported as AccessViolation and nothing is
            // moved.
            if (!syncDataCacheModifier.TryRefresh(ref trackedFile))
            {
                return SetAttributesResult.AccessViolation;
            }

            log.InfoFormat("Renaming file: \"{0}\" to \"{1}\"", trackedFile.SyncPath, destinationSyncPath);

            // The stream is refreshed before the move.
            stream.Refresh();

            serviceLocator.MoveRename.MoveRenamer.MoveFile(syncDataCacheModifier, trackedFile, destinationSyncPath);

            return SetAttributesResult.Success;
        }

        protected override SetAttributesResult CanDelete()
        {
            if (!serviceLocator.Drive.DriveHandler.CanDeleteFile(trackedFile.SyncPath))
            {
                return SetAttributesResult.AccessDenied;
            }

            return SetAttributesResult.Success;
        }

        protected override SetAttributesResult SetAttributes(
            ISyncDataCacheModifier syncDataCacheModifier,
            DateTime? creationTimeUtc,
            DateTime? lastAccessTimeUtc,
            DateTime? lastWriteTimeUtc,
            DateTime? changeTimeUtc,
            System.IO.FileAttributes? fileAttributes)
        {
            // A null argument keeps the current value of that field.
            trackedFile = trackedFile.Set(
                CreationTimeUtc: creationTimeUtc.GetValueOrDefault(trackedFile.CreationTimeUtc),
                LastAccessTimeUtc: lastAccessTimeUtc ?? trackedFile.LastAccessTimeUtc,
                LastWriteTimeUtc: lastWriteTimeUtc ?? trackedFile.LastWriteTimeUtc,
                ChangeTimeUtc: changeTimeUtc ?? trackedFile.ChangeTimeUtc,
                Attributes: fileAttributes.HasValue ? fileAttributes.Value.AsItemFileAttributes() : trackedFile.Attributes);
            trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile);

            return SetAttributesResult.Success;
        }

        protected override ReadableFileSystemItem ConstructReadableFileSystemItem(
            SyncPoint uploadSyncPoint)
        {
            bool supportsThumbnail = serviceLocator.Drive.ThumbnailsStrategy.SupportsThumbnail(trackedFile);

            return new FileReadableFileSystemItem(uploadSyncPoint, trackedFile, supportsThumbnail, lastWriteTimeUtcOverride, creationTimeUtcOverride, lastAccessTimeUtcOverride, changeTimeUtcOverride, fileAttributesOverride);
        }

        protected override void Flush(ISyncDataCacheModifier syncDataCacheModifier)
        {
            // VisibleInSyncDrive files skip the stream flush; the lock keeps this flush from
            // overlapping other code that locks on the same stream.
            if (trackedFile.SyncState != SyncState.VisibleInSyncDrive)
            {
                DriveStream driveStream = Stream;
                if (driveStream != null)
                {
                    lock (driveStream)
                    {
                        driveStream.Flush();
                    }
                }
            }
            // The base flush runs in every case, including when the stream flush is skipped.
            base.Flush(syncDataCacheModifier);
        }
    }
}
