/*
 * Decides whether a cloud file may be queued and downloaded, and moves the finished download into
 * place. CanAddToDownloadQueue runs checks against the cache, the sync point, policy flags and the
 * path. CanDownloadInt runs those same checks first and then adds timing and disk-access checks,
 * giving True, False or RetryLater. The download is written to a sibling file ending in ".part".
 * PlaceFile then stamps that file's times, removes the old destination through the subclass's
 * Delete, moves the file over and marks the cache record Synchronized. A null CantChangeReason
 * means the file passed every check.
 */
using System;
using log4net;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Upload;
using Dordalor.Client.Sync;
using Dordalor.Client.Events;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Hash;
using System.IO;

namespace Dordalor.Client.Download
{
    public abstract class DownloadStrategy 
        : ModifyStrategy
        , IDownloadStrategy
    {
        /// <summary>
        /// Suffix added to the file name for the in-progress download, so "a.txt" is written as
        /// "a.txt.part" until PlaceFile moves it.
        /// </summary>
        public const string PART_FILE_EXTENSION = ".part";

        private static ILog log = LogManager.GetLogger(typeof(DownloadStrategy));
        /// <summary>
        /// Largest allowed gap between the cloud write time and the write time read back from disk
        /// before PlaceFile logs a skewed timestamp.
        /// </summary>
        private static readonly TimeSpan PrecisionWarning = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Removes whatever is at the destination before the part file is moved onto it. PlaceFile
        /// calls this inside its TryModify action, so any exception is handled there like the rest
        /// of the move.
        /// </summary>
        public abstract void Delete(SyncPath syncPath, IFileAdapter dest);

        /// <summary>
        /// Convenience overload for callers that don't need the resolved sync point.
        /// </summary>
        public CantChangeReason? CanAddToDownloadQueue(TrackedFile trackedFile)
        {
            SyncPoint syncPoint;
            return CanAddToDownloadQueue(trackedFile, out syncPoint);
        }

        /// <summary>
        /// Runs the queue checks in a fixed order and returns the first failing reason, or null
        /// when all pass. syncPoint is set only once CanModifySyncPoint is reached, so every
        /// earlier return leaves it null. Checks that need no disk access come first. The checks on
        /// folders, the parent record and the path follow.
        /// </summary>
        public CantChangeReason? CanAddToDownloadQueue(TrackedFile trackedFile, out SyncPoint syncPoint)
        {
            syncPoint = null;

            if (trackedFile == null)
            {
                // Should never get here
                serviceLocator.Download.ErrorLog.Error("can't download a null TrackedFile");
                return CantChangeReason.Unanticipated;
            }

            TrackedFolder existingFolder;

            // A record without a path or original name can't be mapped to a destination, so the
            // user gets an alert and the reason is InvalidPath rather than Unanticipated.
            if (trackedFile.SyncPath == null || string.IsNullOrEmpty(trackedFile.SyncPath.OriginalName))
            {
                serviceLocator.Download.ErrorLog.Error(string.Format("The file {0} has a null path in the cache. A SyncPath is required.", trackedFile.SyncPointId));
                AlertMessage alertMessage = new AlertMessage(AlertType.FilenameNotSupported, trackedFile.SyncPath);
                serviceLocator.Events.AlertMessage.Publish(alertMessage);
                return CantChangeReason.InvalidPath;
            }

			// Version id and cloud length come from the cloud record. Later steps copy the version
			// into the synced record and the length is part of the transfer, so without them the
			// download can't proceed.
			if (trackedFile.CloudVersionId == null)
			{
				serviceLocator.Download.ErrorLog.Error(string.Format("The file {0} has a null VersionId. A VersionId is required for downloads.", trackedFile.SyncPath));
				return CantChangeReason.Unanticipated;
			}

            if (trackedFile.CloudLength == null)
            {
                serviceLocator.Download.ErrorLog.Error(string.Format("The file {0} has a null Length. A Length is required for downloads.", trackedFile.SyncPath));
                return CantChangeReason.Unanticipated;
            }

            // The false argument is passed to the exclusion check for a file path. Excluded names
            // are never downloaded.
            if (serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
            {
                serviceLocator.Download.ErrorLog.WarnFormat("The file {0} was not downloaded due to File Name Exclusions.", trackedFile.SyncPath);
                return CantChangeReason.Excluded;
            }

            // A prohibition already recorded on the file by a scan policy is returned unchanged,
            // so a blocked file is not retried through the queue.
            if (trackedFile.CantChangeReason == CantChangeReason.DLPProhibited)
            {
                serviceLocator.Download.ErrorLog.Warn("File is prohibited by DLP policy " + trackedFile.ToString());
                return CantChangeReason.DLPProhibited;
            }

            if (trackedFile.CantChangeReason == CantChangeReason.AVSProhibited)
            {
                serviceLocator.Download.ErrorLog.Warn("File is prohibited by AVS policy " + trackedFile.ToString());
                return CantChangeReason.AVSProhibited;
            }

            if (trackedFile.CantChangeReason == CantChangeReason.ProhibitedByAVSAndDLP)
            {
                serviceLocator.Download.ErrorLog.Warn("File is prohibited by AVS and DLP policies " + trackedFile.ToString());
                return CantChangeReason.ProhibitedByAVSAndDLP;
            }

            // Resolves the sync point for the file. The predicate rejects sync points with
            // downloads turned off. Any failure here, including that one, is reported as
            // Unanticipated.
            if (!CanModifySyncPoint(
                trackedFile.SyncPointId,
                trackedFile.SyncPath.CalculateOriginalPath(),
                x =>
                {
                    if (!x.DownloadEnabled)
                    {
                        serviceLocator.Download.ErrorLog.Warn("No sync point available to handle the file. " + x.Name);                        
                        return false;
                    }

                    return true;
                },
                out syncPoint))
            {
                return CantChangeReason.Unanticipated;
            }

            // A directory at the file's path normally blocks the download as ConflictingFolder.
            // The exception is when the cached folder record is CantCreate because of this very
            // file, so the file wins the name. Exceptions thrown while probing are logged at Info
            // and the checks carry on.
            try
            {
                if (serviceLocator.IO.FileSystemAdapter.TryGetFileSystemItemAdapter(trackedFile.SyncPath, out IFileSystemItemAdapter existingFileSystemItem) && existingFileSystemItem is IDirectoryAdapter)                    
                {
                    if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(trackedFile.SyncPath, out existingFolder)
                        && existingFolder.SyncDirState == SyncDirState.CantCreate
                        && existingFolder.CantChangeDirReason == CantChangeDirReason.ConflictingFile
                        )
                    {
                        // allow file to be downloaded as the folder cant be created due to conflict with this file
                    }
                    else
                    {
                        serviceLocator.Download.ErrorLog.Error(string.Format("Name conflict detected. A folder exists or is expected to exist in place of the file {0:S} and incoming folder at {1}.", trackedFile.SyncPath, existingFolder?.SyncPath));
                        return CantChangeReason.ConflictingFolder;                        
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info($"An Unhandled exception [{ex.GetType()}] occured while calling CanAddToDownloadQueue with file {trackedFile.SyncPath}");
            }

            // The parent folder must have a cache record in this sync point, and that record must
            // not be in a removed, uncreatable or not-yet-created state. Both failures are
            // reported as DirectoryNameMismatch.
            if (!serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, trackedFile.SyncPath.ParentSyncPath, out existingFolder))
            {
                serviceLocator.Download.ErrorLog.Error(string.Format("Unable to get parent folder record when downloading {0}.", trackedFile.SyncPath));
                return CantChangeReason.DirectoryNameMismatch;
            }

            if (existingFolder.SyncDirState.IsAny(SyncDirState.CantCreate, SyncDirState.Removed, SyncDirState.ConfirmRemoved, SyncDirState.AddedInCloud))
            {
                serviceLocator.Download.ErrorLog.Error(string.Format("Unable to download file {0:S}. Parent folder at is in {1} state.", trackedFile.SyncPath, existingFolder.SyncDirState));
                return CantChangeReason.DirectoryNameMismatch;

            }
            
            var immediateSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedFile.SyncPath);
            // In a read-only sync point, a local edit the user made stays in place while the cloud
            // version differs from the local one. The user is alerted instead of losing the edit.
            if (immediateSyncPoint != null && !immediateSyncPoint.CanWrite && trackedFile.SyncState == SyncState.CantUpload 
                && trackedFile.CantChangeReason == CantChangeReason.UserModifiedInReadOnlySyncPoint 
                && trackedFile.VersionId != trackedFile.CloudVersionId)
            {                
                {
                    serviceLocator.Download.ErrorLog.Warn(string.Format("A local file at {0:S} was modified while this sync point was in a read-only state ({1:S}). It cannot be overwritten with the cloud version because the version number has not increased. This may happen when the sync point permissions are changed back to a state that allows editing.", trackedFile.SyncPath, syncPoint.Name));
                    var alert = new AlertMessage(AlertType.CantOverwriteModifiedFileInReadOnlySyncPoint, trackedFile.SyncPath);
                    serviceLocator.Events.AlertMessage.Publish(alert);

                    return CantChangeReason.UserModifiedInReadOnlySyncPoint;
                }
            }

            // The default sync point location is treated as read-only. If it lies inside this sync
            // point and the file lies inside it, the download is refused.
            var dlpFolder = serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation;

            if (dlpFolder.IsContainedWithin(syncPoint.SyncPath) && trackedFile.SyncPath.IsContainedWithin(dlpFolder))
            {
                //
                // No user intervention should require a download to the RO default SP
                //
                serviceLocator.Download.ErrorLog.Warn($"Unable to download [{trackedFile.SyncPath}] to '{syncPoint.Name}' at [{syncPoint.SyncPath}].  Default Dordalor Folder ({dlpFolder}) cannot contain other syncpoints");

                return CantChangeReason.OperationCompromisesDlpFolder;
            }

            // A case-only difference between the tracked path and the path the OS reports is
            // turned into an ArgumentException. HandleExceptionWhenVerifyFileNameOrExistance then
            // maps it, with any other path exception, to a reason and an alert.
            try
            {
                if (!VerifyNameNotChanged(trackedFile.SyncPath))
                {
                    throw new ArgumentException(g.awv.pdi());
                }
            }
            catch (Exception exception)
            {
                return HandleExceptionWhenVerifyFileNameOrExistance(trackedFile.SyncPath, exception);
            }

            // The innermost sync point that owns the path must be the one recorded on the file.
            // Otherwise the file would land in a nested sync point it doesn't belong to.
            var immediateSyncPointForPath = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedFile.SyncPath);
            if (immediateSyncPointForPath == null)
            {
                serviceLocator.Download.ErrorLog.Warn(string.Format("The {0} file was not downloaded because it was located outside of a synchronized domain.", trackedFile.SyncPath));
                return CantChangeReason.Unanticipated;
            }

            if (immediateSyncPointForPath.Id != trackedFile.SyncPointId)
            {
                serviceLocator.Download.ErrorLog.Warn(string.Format("The {0} file was not downloaded because it was located in the wrong sync point. Detected: {1}, Expected: {2}", trackedFile.SyncPath, serviceLocator.Sync.SyncPointSet.GetNameForLogging(trackedFile.SyncPointId), immediateSyncPointForPath));
                return CantChangeReason.Unanticipated;
            }

            return null;
        }


        /// <summary>
        /// Runs the full checks without creating a part file. The callback passed is a no-op.
        /// </summary>
        public global::Dordalor.Client.Download.CanDownload CanDownload(TrackedFile trackedFile, bool isForegroundOrFavoriteDownload, out CantChangeReason? cantChangeReason)
        {
            return CanDownloadInt(trackedFile, isForegroundOrFavoriteDownload, () => { }, out cantChangeReason);
        }

        /// <summary>
        /// Same checks. When the disk checks pass, the callback also fetches the ".part" file
        /// adapter next to the destination. fileArg stays null if any check fails before the
        /// callback runs.
        /// </summary>
        public global::Dordalor.Client.Download.CanDownload CanDownload(TrackedFile trackedFile, bool isForegroundOrFavoriteDownload, out IFileAdapter fileArg, out CantChangeReason? cantChangeReason)
        {
            IFileAdapter file = null;

            var ret = CanDownloadInt(trackedFile, isForegroundOrFavoriteDownload, () =>
            {
                file = fileSystem.GetFile(trackedFile.SyncPath.AppendToName(PART_FILE_EXTENSION));
            }, out cantChangeReason);

            fileArg = file;
            return ret;
        }

        /// <summary>
        /// Maps path exceptions to a reason. PathTooLongException gives PathTooLong, and
        /// ArgumentException or NotSupportedException gives InvalidPath; both publish an alert.
        /// Anything else returns Unanticipated with no log or alert, and the caller decides what to
        /// do with it.
        /// </summary>
        public CantChangeReason HandleExceptionWhenVerifyFileNameOrExistance(SyncPath syncPath, Exception exception)
        { 
            if (exception is PathTooLongException)
            {
                serviceLocator.Download.ErrorLog.WarnFormat("The {0} file was not downloaded because the path is too long.", syncPath);

                AlertMessage alert = new AlertMessage(AlertType.FilenameTooLong, syncPath);
                serviceLocator.Events.AlertMessage.Publish(alert);

                return CantChangeReason.PathTooLong;
            }
            else if (exception is ArgumentException || exception is NotSupportedException)
            {
                serviceLocator.Download.ErrorLog.WarnFormat("The {0} file was not downloaded because the path is invalid.", syncPath);

                AlertMessage alert = new AlertMessage(AlertType.FilenameNotSupported, syncPath);
                serviceLocator.Events.AlertMessage.Publish(alert);

                return CantChangeReason.InvalidPath;
            }
            else
            {
                return CantChangeReason.Unanticipated;
            }
        }

        /// <summary>
        /// The callback runs only after the queue checks and the disk-access checks pass, so a part
        /// file is never opened for a file that would be rejected. The shared checks are also rerun
        /// here, so they see current state at download time.
        /// </summary>
        protected virtual global::Dordalor.Client.Download.CanDownload CanDownloadInt(TrackedFile trackedFile, bool isForegroundOrFavoriteDownload, Action getFileCallback, out CantChangeReason? cantChangeReason)
        {
            SyncPoint syncPoint;
            cantChangeReason = CanAddToDownloadQueue(trackedFile, out syncPoint);

            if (cantChangeReason != null)
            {
                return global::Dordalor.Client.Download.CanDownload.False;
            }

            var immediateSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedFile.SyncPath);
            // A new file in a read-only sync point may belong to a permission change still in
            // progress, so the attempt is retried later rather than failed.
            if (immediateSyncPoint != null && !immediateSyncPoint.CanWrite && trackedFile.SyncState == SyncState.CheckIfUpdated)
            {
                // check the cloud file since it might be a write enabled change in progress
                serviceLocator.Download.ErrorLog.Warn($"A new file has been detected at {trackedFile.SyncPath} but the immediate Sync Point ({syncPoint.Name}) is in a read-only state. Waiting for server update.");

                return global::Dordalor.Client.Download.CanDownload.RetryLater;
            }

            // Checks the original name against the platform's file-name rules.
            if (!serviceLocator.Platform.FileNameValid(trackedFile.SyncPath.OriginalName))
            {
                serviceLocator.Download.ErrorLog.WarnFormat("Invalid file name detected for {0} (TBD where the check is made)", trackedFile.SyncPath);
                cantChangeReason = CantChangeReason.InvalidPath;
                return global::Dordalor.Client.Download.CanDownload.False;
            }

            // A file whose local change can't be uploaded is held back with RetryLater rather than
            // overwritten by the cloud copy.
            if (trackedFile.SyncState == SyncState.CantUpload)
            {
                serviceLocator.Download.ErrorLog.Warn($"File [{trackedFile.SyncPath}] will not be downloaded. CantChangeReason = [{trackedFile.CantChangeReason}]");
                return global::Dordalor.Client.Download.CanDownload.RetryLater;
            }

            try
            {
                // IO calls
                if (!isForegroundOrFavoriteDownload)
                {
                    //
                    // If the file is already open by the user - allow the new version to be downloaded
                    // User has already been handled by notification
                    //
                    if (!serviceLocator.InUseNotifications.InUseTracker.Any(x => x.SyncPath == trackedFile.SyncPath))
                    {
                        // Background downloads probe the local file first. If it is busy and no
                        // reason is set, it is treated as temporarily locked, and the result is
                        // still False.
                        if (!CanModifyFile(trackedFile.SyncPath, out cantChangeReason, out var _))
                        {
                            if (cantChangeReason.HasValue)
                            {
                                serviceLocator.Download.ErrorLog.WarnFormat("Unable to access file {0:S}. The health of the destination disk may be questionable. Reason: {1}.", trackedFile.SyncPath, cantChangeReason);
                            }
                            else
                            {
                                serviceLocator.Download.ErrorLog.WarnFormat("Unable to access file {0:S}. File temporarily locked. If this happens repeatedly with the same file there may be a problem accessing the destination drive.", trackedFile.SyncPath);
                            }

                            return global::Dordalor.Client.Download.CanDownload.False;
                        }

                    }
                }
                else if (!CanModifyFileOnDrive(trackedFile, out cantChangeReason))
                {

                    return global::Dordalor.Client.Download.CanDownload.False;
                }

                getFileCallback();

            }
            catch (Exception exception)
            {
                // Unrecognised exceptions are rethrown with their original stack. Known path
                // errors become a False result with the mapped reason.
                cantChangeReason = HandleExceptionWhenVerifyFileNameOrExistance(trackedFile.SyncPath, exception);

                if (cantChangeReason == CantChangeReason.Unanticipated)
                {
                    throw;
                }

                return global::Dordalor.Client.Download.CanDownload.False;
            }

            //
            // An invalid parent name leads to repeated failures along with excessive error logging
            //
            if (trackedFile.SyncPath.ParentSyncPath.ParentSyncPath == null || serviceLocator.Platform.DirectoryNameValid(trackedFile.SyncPath.ParentSyncPath.OriginalName))
            {
                // For locally mapped sync points, a parent directory missing on disk means a
                // pending removal, so downloading would recreate it.
                if (syncPoint.State.IsLocal() && !fileSystem.GetDirectory(trackedFile.SyncPath.ParentSyncPath).Exists)
                {
                    serviceLocator.Download.ErrorLog.WarnFormat("The {0} file was not downloaded because the parent directory has been removed since the initial cut but the remove has not yet been applied to the local file system.", trackedFile.SyncPath);

                    cantChangeReason = CantChangeReason.DirectoryNameMismatch;
                    return global::Dordalor.Client.Download.CanDownload.False;
                }
            }
            else
            {
                serviceLocator.Download.ErrorLog.WarnFormat("Unable to access path {0:S}. Reason: Illegal name. (ParentSyncPath)", trackedFile.SyncPath.ParentSyncPath);
                cantChangeReason = CantChangeReason.InvalidPath;
                return global::Dordalor.Client.Download.CanDownload.False;
                
            }
            return global::Dordalor.Client.Download.CanDownload.True;
        }

        /// <summary>
        /// Moves the completed part file onto the destination and updates the cache. Returns null
        /// on success or TryModify's error string. trackedFileArg is always written back: the
        /// refreshed and updated record on success, otherwise the record passed in.
        /// </summary>
        public string PlaceFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, IFileAdapter file, ref TrackedFile trackedFileArg)
        {
            TrackedFile trackedFile = trackedFileArg;
            IFileAdapter dest = fileSystem.GetFile(trackedFile.SyncPath);

            // Refreshes the part file's cached state before the move.
            file.Refresh();

            log.DebugFormat("Moving {0} -> {1}...", file.SyncPath, dest.SyncPath);
            
            var errorString = this.TryModify(dest, true,
                () =>
                {
                    // Times are set on the part file before the move so the destination carries
                    // the cloud write time. The order then matters: the old file is deleted before
                    // the move, and attributes are applied last.
                    file.SetTimes(trackedFile.CreationTimeUtc, trackedFile.CloudLastWriteTimeUtc.Value);

                    Delete(trackedFile.SyncPath, dest);

                    file.Move(dest.SyncPath);

                    var attributes = FileAttributes.Normal;

                    // Falls back to the sync point passed in when no immediate one is found. Files
                    // under a read-only sync point are made ReadOnly on disk.
                    var immediateSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedFile.SyncPath) ?? syncPoint;
                    if (immediateSyncPoint != null && !immediateSyncPoint.CanWrite)
                    {
                        attributes = FileAttributes.ReadOnly;
                    }

                    dest.SetAttributes(attributes);
                }, serviceLocator.Download.ErrorLog);
            if (errorString == null)
            {
                dest.Refresh();
                
                // Only the case where disk time lags cloud time is flagged. With a cloud time 20 s
                // after the disk time the gap is 20 s, which exceeds 15 s, so a warning is logged.
                // A disk time later than the cloud time gives a negative gap and is never flagged.
                if (trackedFile.CloudLastWriteTimeUtc.Value.Subtract(dest.LastWriteTimeUtc) > PrecisionWarning)
                {
                    serviceLocator.Download.ErrorLog.WarnFormat("Skewed timestamp TRACKED={0:D}, ACTUAL={1:D}", trackedFile.CloudLastWriteTimeUtc.Value.Ticks, dest.LastWriteTimeUtc.Ticks);
                }
                // Promotes the cloud values to local ones in one record update. The length and
                // write time are read back from disk after the move.
                if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile))
                {
                    //
                    // SPC-2747
                    // Update the record here so that there is only one update - simplifes the use of the tracked file outside of the 
                    // cache - for the case where the refresh has been ignored
                    //
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile
                                     .SetSyncState(SyncState.Synchronized)                                                                          
                                     .SetVersionId(trackedFile.CloudVersionId)
                                     .SetDateAddedUtc(trackedFile.CloudDateAddedUtc)
                                     .SetHash(trackedFile.CloudHash)
                                     .SetLength(dest.Length)
                                     .SetLastWriteTimeUtc(dest.LastWriteTimeUtc)
                                     .SetETag(null) // Cloud etag - overwrites cloud etag - so is only valid in the refresh scenario. Should be considered fail safe.
                                     .SetDownloadingHash(null)                          
                                     );
                }
            }

            trackedFileArg = trackedFile;

            return errorString;
        }

        #region Private

        /// <summary>
        /// Returns false when the full path the OS resolves for the file differs from the tracked
        /// SyncPath under SyncPath comparison. An example is an existing file whose name differs
        /// only in case.
        /// </summary>
        private bool VerifyNameNotChanged(SyncPath syncPath)
        {
            // This method is intended to handle situations where a file exists with the same name (which could have changed its case on the local file system)

            // Get the path from the OS into a string to manipulate - this is because path manipulations should not be done internally once the path has been resolved.
            var fileAdapter = fileSystem.GetFile(syncPath);
            var osFilePath = fileAdapter.GetFullPath();

            // Use the internal path implicit conversion op to compare the path read from the OS to see if it differs
            var pathFromOS = new SyncPath(osFilePath);
            if (syncPath != pathFromOS)
            {
                return false;
            }

            return true;
        }


        #endregion
    }
}
