/*
 * Takes, releases, renews and reads locks on synced files by checking the cached file record,
 * calling the cloud session and then writing the result back into the sync data cache. Lock,
 * unlock and update follow the same order: a local eligibility check through CanChangeFileLock, a
 * REST call wrapped by HandleFileLockWebErrors, which turns web failures into FileLockException
 * carrying a CanChangeFileLock reason, then a cache write on the IO fiber that re-reads the
 * record, rechecks its state, stores the new lock fields and publishes an event after commit. Each
 * of the three then logs and publishes an alert. Initialize must run before any other member,
 * because every path reads the stored serviceLocator.
 */
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using System;
using System.Net;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Lock rules live in the CanChangeFileLock helpers, server error mapping lives in
    /// HandleFileLockWebErrors, and the public operations combine the two with cache updates.
    /// </summary>
    public class FileLockStrategy : IFileLockStrategy, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileLockStrategy));
        /// <summary>
        /// Message attached to the Cant*Exception thrown when the record has vanished from the
        /// cache by the time the fiber runs.
        /// </summary>
        private const string ErrorFileNotFoundInCache = "The file is not in the cache";
        /// <summary>
        /// Format for DebugFormat calls, where {0} is the sync path and {1} the CanChangeFileLock
        /// reason.
        /// </summary>
        private const string FileLockFileLockInfoNotFoundErrorMessage = "Can not get the lock of {0}: {1}";
        /// <summary>
        /// Set only by Initialize; it gives access to sync points, session, cache, IO fiber,
        /// exclusions, settings and events.
        /// </summary>
        private ServiceLocator serviceLocator;

        #region public construct methods

        /// <summary>
        /// Stores the locator as given; nothing else is prepared here.
        /// </summary>
        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Succeeds only when the file is in a sync point with locking enabled, tracked in the
        /// cache, present in the cloud, not excluded, on a writable sync point and carrying no
        /// lock; otherwise CantLockFileException reports the reason. Returns the lock as stored in
        /// the updated cache record.
        /// </summary>
        public FileLock LockFile(SyncPath syncPath, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            if (syncPath == null)
                throw new ArgumentNullException(nameof(syncPath));

            CanChangeFileLock canChangeFileLock = CanChangeFileLock(syncPath, out TrackedFile trackedFile);
            // NotLocked is the only state that allows a new lock, since the private
            // CanChangeFileLock never returns True.
            if (canChangeFileLock != Sync.CanChangeFileLock.NotLocked)
            {
                throw new CantLockFileException(syncPath, canChangeFileLock);
            }

            // The upload-and-submit sync point supplies the Id for the REST call, and the same
            // lookup decides writability in CanChangeFileLock.
            var effectiveSyncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath);
            // The server lock is requested before any cache change, so a web failure surfaces as
            // FileLockException and leaves the cache untouched.
            var restFileLock = HandleFileLockWebErrors(syncPath, FileLockOperation.LockFile,
                () => serviceLocator.Sync.Session.PostFileLock(effectiveSyncPoint.Id, trackedFile.CloudFileId.Value, trackedFile.CloudVersionId.Value, lockDuration, triggeringAction));

            // Captured by the lambda below; TryRefresh replaces it with the current cache record,
            // so after the fiber call it holds the record returned by UpdateRecord.
            var updatedTrackedFile = trackedFile;
            // Running on the IO fiber serializes this write with other cache writers; the string
            // only labels the work.
            serviceLocator.IO.Fiber.LockAndRun($"{nameof(FileLockStrategy)}.{nameof(LockFile)}", () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    //make sure that the file is still in the cache
                    //if the file was removed already file will be removed anyway as that action triggers a new Sync and this will be removed
                    //or
                    //last FileLockAgent will restore the file on the lock
                    if (syncDataCacheModifier.TryRefresh(ref updatedTrackedFile))
                    {
                        // The state is checked again because the record may have changed while the
                        // REST call ran; any state other than NotLocked throws.
                        CanChangeFileLock recheckedCanChangeFileLock = CanChangeFileLock(updatedTrackedFile);
                        if (recheckedCanChangeFileLock == Sync.CanChangeFileLock.NotLocked)
                        {
                            // The REST lock is wrapped in the cache FileLock type before being
                            // stored on the record.
                            var fileLock = new FileLock(restFileLock);
                            // UpdateRecord returns the stored record, which is kept so the log and
                            // return value below show the lock just written.
                            updatedTrackedFile = syncDataCacheModifier.UpdateRecord(updatedTrackedFile.SetLock(fileLock)); ;
                            // FileLocked is published only after the modification commits, so
                            // subscribers see the committed record.
                            syncDataCacheModifier.PublishAfterCommit(serviceLocator.Sync.FileLocked, updatedTrackedFile);
                        }
                        else
                        {
                            throw new CantLockFileException(syncPath, recheckedCanChangeFileLock);
                        }
                    }
                    else
                    {
                        throw new CantLockFileException(syncPath, Sync.CanChangeFileLock.FileNotFound, ErrorFileNotFoundInCache);
                    }
                });
            });

            // Lock is set here because every other path inside the fiber threw.
            log.Info($"Locked file {syncPath}: {updatedTrackedFile.Lock.ToLogString(serviceLocator)}");
            ShowFileLockAlertMessage(syncPath, AlertType.FileSuccessfullyLocked);

            return updatedTrackedFile.Lock;
        }

        /// <summary>
        /// Needs CanUnlockFile_Int to return True, that is, a lock held by this device on a synced
        /// file, or a lock originating from this user on this device on a read-only sync point.
        /// </summary>
        public void UnlockFile(SyncPath syncPath, FileLockTriggeringAction triggeringAction)
        {
            if (syncPath == null)
                throw new ArgumentNullException(nameof(syncPath));

            CanChangeFileLock canChangeFileLock = CanUnlockFile_Int(syncPath, out TrackedFile trackedFile);
            if (canChangeFileLock != Sync.CanChangeFileLock.True)
            {
                throw new CantUnlockFileException(syncPath, canChangeFileLock);
            }

            var effectiveSyncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath);
            // The server lock is deleted before the cache changes; the response carries nothing
            // that is used.
            HandleFileLockWebErrors(syncPath, FileLockOperation.UnlockFile,
                () => serviceLocator.Sync.Session.DeleteFileLock(effectiveSyncPoint.Id, trackedFile.CloudFileId.Value, triggeringAction));

            var updatedTrackedFile = trackedFile;
            serviceLocator.IO.Fiber.LockAndRun($"{nameof(FileLockStrategy)}.{nameof(UnlockFile)}", () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    //make sure that the file is still in the cache
                    if (syncDataCacheModifier.TryRefresh(ref updatedTrackedFile))
                    {
                        // another operation locked file, do not touch it.
                        CanChangeFileLock recheckedCanChangeFileLock = CanChangeFileLock(updatedTrackedFile);
                        // This device holds the lock, so the lock fields are cleared and the old
                        // lock travels in FileUnlockedMessage so subscribers know which lock was
                        // released.
                        if (recheckedCanChangeFileLock == Sync.CanChangeFileLock.LockedByCurrentDevice)
                        {
                            var oldFileLock = updatedTrackedFile.Lock;
                            var unlockedTrackedFile = syncDataCacheModifier.UpdateRecord(updatedTrackedFile.Set_LockFields_ToNull());
                            syncDataCacheModifier.PublishAfterCommit(serviceLocator.Sync.FileUnlocked, new FileUnlockedMessage(unlockedTrackedFile, oldFileLock));
                        }
                        else if (recheckedCanChangeFileLock == Sync.CanChangeFileLock.SyncPointReadonly)
                        {
                            // CanChangeFileLock reports SyncPointReadonly before it looks at the
                            // lock, so the lock origin is checked here, the same rule
                            // CanUnlockFile_Int applies.
                            if (updatedTrackedFile.Lock.GetOrigin(serviceLocator) == FileLockOrigin.MeOnThisDevice)
                            {
                                var oldFileLock = updatedTrackedFile.Lock;
                                var unlockedTrackedFile = syncDataCacheModifier.UpdateRecord(updatedTrackedFile.Set_LockFields_ToNull());
                                syncDataCacheModifier.PublishAfterCommit(serviceLocator.Sync.FileUnlocked, new FileUnlockedMessage(unlockedTrackedFile, oldFileLock));
                            }
                            else
                            {
                                throw new CantUnlockFileException(syncPath, recheckedCanChangeFileLock);
                            }
                        }
                        else if (recheckedCanChangeFileLock == Sync.CanChangeFileLock.NotLocked)
                        {
                            // Another operation already cleared the lock; no event is published,
                            // but the unlock is still treated as success and the alert below still
                            // fires.
                            log.Info($"File is already unlocked in the cache: {updatedTrackedFile}");
                        }
                        else
                        {
                            // Any other state, such as a lock now held by another device, leaves
                            // the record unchanged and throws.
                            throw new CantUnlockFileException(syncPath, recheckedCanChangeFileLock);
                        }
                    }
                    else
                    {
                        throw new CantUnlockFileException(syncPath, Sync.CanChangeFileLock.FileNotFound, ErrorFileNotFoundInCache);
                    }
                });
            });

            log.Info($"Unlocked {syncPath}");
            // Builds the same alert as ShowFileLockAlertMessage, with the unlocked alert type.
            AlertMessage alertMessage = new AlertMessage(AlertType.FileSuccessfullyUnlocked, syncPath, new[] { syncPath.OriginalName });
            serviceLocator.Events.AlertMessage.Publish(alertMessage);
        }

        /// <summary>
        /// Renews a lock that this device already holds with a new duration and returns the lock
        /// stored in the refreshed cache record.
        /// </summary>
        public FileLock UpdateFileLock(SyncPath syncPath, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            if (syncPath == null)
                throw new ArgumentNullException(nameof(syncPath));

            CanChangeFileLock canChangeFileLock = CanChangeFileLock(syncPath, out TrackedFile trackedFile);
            if (canChangeFileLock != Sync.CanChangeFileLock.LockedByCurrentDevice)
            {
                throw new CantUpdateFileLockException(syncPath, canChangeFileLock);
            }

            // CanChangeFileLock ignores IsActive, so an inactive record reaches this point; the
            // file is put back in the cloud first so that the patch has a file to act on.
            if (trackedFile.IsActive == false)
            {
                log.Warn("File is deactivated which should not happen because of the agent. Someone removed file from the cloud between SubmitFileLock handling of the request and this point. " +
                    "Restoring file: " + trackedFile.ToVerboseString() + ".");
                RestoreFileInTheCloud(trackedFile);
            }

            Rest.FileLock restFileLock;
            //we are optimists and we update version id and cloud file id on the lock instead than cache and then submitting new lock because most probable scenario is
            //that no one is messing with the file lock.
            try
            {
                // A reason of FileRemoved comes from a 403 "File Removed" answer mapped in
                // HandleFileLockWebErrors; the file is restored and the patch is retried exactly
                // once, and a second failure propagates.
                restFileLock = PatchFileLock(trackedFile, lockDuration, triggeringAction);
            }
            catch (FileLockException exc) when (exc.Reason == Sync.CanChangeFileLock.FileRemoved)
            {
                //locking out of sync. Someone touched file we destroy the file again and try again to lock it.
                log.Warn($"Our file lock is out of sync, got File Removed from the cloud, bouncing the file and retry, path {syncPath}");
                RestoreFileInTheCloud(trackedFile);
                restFileLock = PatchFileLock(trackedFile, lockDuration, triggeringAction);
                log.Debug($"Update file lock with {syncPath} succeeded after restoring file");
            }

            var updatedTrackedFile = trackedFile;
            serviceLocator.IO.Fiber.LockAndRun($"{nameof(FileLockStrategy)}.{nameof(UpdateFileLock)}", () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    //make sure that the file is still in the cache
                    //if the file was removed already file will be removed anyway as that action triggers a new Sync and this will be removed
                    //or
                    //last FileLockAgent will restore the file on the lock
                    if (syncDataCacheModifier.TryRefresh(ref updatedTrackedFile))
                    {
                        //another operation unlocked file, do not touch it.
                        CanChangeFileLock recheckedCanChangeFileLock = CanChangeFileLock(updatedTrackedFile);
                        // The lock must still belong to this device after the REST call; if it was
                        // released or taken meanwhile, the new server lock is not written and the
                        // method throws.
                        if (recheckedCanChangeFileLock == Sync.CanChangeFileLock.LockedByCurrentDevice)
                        {
                            var fileLock = new FileLock(restFileLock);
                            updatedTrackedFile = syncDataCacheModifier.UpdateRecord(updatedTrackedFile.SetLock(fileLock));
                            syncDataCacheModifier.PublishAfterCommit(serviceLocator.Sync.FileLockUpdated, updatedTrackedFile);
                        }
                        else
                        {
                            throw new CantUpdateFileLockException(syncPath, recheckedCanChangeFileLock);
                        }
                    }
                    else
                    {
                        throw new CantUpdateFileLockException(syncPath, Sync.CanChangeFileLock.FileNotFound, ErrorFileNotFoundInCache);
                    }
                });
            });
            // Uses the same log wording as LockFile, followed by the refreshed lock.
            log.Info($"Locked file {syncPath}: {updatedTrackedFile.Lock.ToLogString(serviceLocator)}");
            ShowFileLockAlertMessage(syncPath, AlertType.FileLockSuccessfullyUpdated);

            return updatedTrackedFile.Lock;
        }

        /// <summary>
        /// Maps NotLocked to True so callers get a single success value; a null path throws
        /// ArgumentNullException from the private check.
        /// </summary>
        public CanChangeFileLock CanLockFile(SyncPath syncPath)
        {
            CanChangeFileLock reason = CanChangeFileLock(syncPath, out TrackedFile _);
            if (reason == Sync.CanChangeFileLock.NotLocked)
            {
                return Sync.CanChangeFileLock.True;
            }
            log.Debug($"Can not lock file {syncPath}, reason: {reason}");
            return reason;
        }

        /// <summary>
        /// Public form of the unlock check that discards the record.
        /// </summary>
        public CanChangeFileLock CanUnlockFile(SyncPath syncPath)
        {
            return CanUnlockFile_Int(syncPath, out TrackedFile _);
        }

        /// <summary>
        /// trackedFile is null when the reason is decided before the cache lookup, such as
        /// NotPartOfASyncPoint or FileLockingDisabledForSyncPoint.
        /// </summary>
        public CanChangeFileLock CanUpdateFileLock(SyncPath syncPath, out TrackedFile trackedFile)
        {
            if (syncPath == null)
                throw new ArgumentNullException(nameof(syncPath));

            var reason = CanChangeFileLock(syncPath, out trackedFile);

            if (reason == Sync.CanChangeFileLock.LockedByCurrentDevice)
            {
                return Sync.CanChangeFileLock.True;
            }

            log.Debug($"Can not update file lock {syncPath}, reason: {reason}");
            return reason;
        }
      
        /// <summary>
        /// Unlike the Can* checks, this does not test whether locking is enabled, and it always
        /// asks the cloud; web failures arrive as FileLockException through the shared mapping.
        /// </summary>
        public FileLock GetFileLock(SyncPath syncPath)
        {
            // Uses the plain sync point for the path, not the upload-and-submit one used by the
            // changing operations.
            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                log.DebugFormat(FileLockFileLockInfoNotFoundErrorMessage, syncPath, Sync.CanChangeFileLock.NotPartOfASyncPoint);
                throw FileLockException.ConstructException(FileLockOperation.GetFileLockInfo, syncPath, Sync.CanChangeFileLock.NotPartOfASyncPoint);
            }

            if (!serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out TrackedFile trackedFile))
            {
                log.DebugFormat(FileLockFileLockInfoNotFoundErrorMessage, syncPath, Sync.CanChangeFileLock.FileNotFound);
                throw FileLockException.ConstructException(FileLockOperation.GetFileLockInfo, syncPath, Sync.CanChangeFileLock.FileNotFound);
            }

            //final answer is from the cloud as we do not store it in cache
            var restFileLock = HandleFileLockWebErrors(syncPath, FileLockOperation.GetFileLockInfo,
                () => serviceLocator.Sync.Session.GetFileLock(syncPoint.Id, syncPath, trackedFile.CloudFileId.Value, true));

            return new FileLock(restFileLock);
        }

        /// <summary>
        /// Reads only the cache, with no network call; returns false when the path has no sync
        /// point, the file is not cached, or the record has no lock.
        /// </summary>
        public bool TryGetCachedFileLock(SyncPath syncPath, out FileLock fileLock)
        {
            if (syncPath == null)
                throw new ArgumentNullException(nameof(syncPath));

            fileLock = null;

            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                log.DebugFormat(FileLockFileLockInfoNotFoundErrorMessage, syncPath, Sync.CanChangeFileLock.NotPartOfASyncPoint);
                return false;
            }

            if (!serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out TrackedFile trackedFile))
            {
                log.DebugFormat(FileLockFileLockInfoNotFoundErrorMessage, syncPath, Sync.CanChangeFileLock.FileNotFound);
                return false;
            }

            // The null-conditional also covers a null record after a successful TryGetFile.
            fileLock = trackedFile?.Lock;
            return fileLock != null;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Checks run in order and the first failing one decides the reason; a path in a sync point
        /// with locking disabled yields FileLockingDisabledForSyncPoint even when the file is not
        /// cached.
        /// </summary>
        private CanChangeFileLock CanChangeFileLock(SyncPath syncPath, out TrackedFile trackedFile)
        {
            if (syncPath == null)
                throw new ArgumentNullException(nameof(syncPath));

            trackedFile = null;

            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                return Sync.CanChangeFileLock.NotPartOfASyncPoint;
            }

            if (!syncPoint.Capabilities.FileLockingEnabled)
            {
                return Sync.CanChangeFileLock.FileLockingDisabledForSyncPoint;
            }

            if (!serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out trackedFile))
            {
                return Sync.CanChangeFileLock.FileNotFound;
            }

            return CanChangeFileLock(trackedFile);
        }

        /// <summary>
        /// Order is local-only, excluded, read-only, then lock ownership; a file locked by this
        /// device on a read-only sync point therefore yields SyncPointReadonly, which is why both
        /// unlock paths check the lock origin separately.
        /// </summary>
        private CanChangeFileLock CanChangeFileLock(TrackedFile trackedFile)
        {
            if (trackedFile.IsLocalOnly)
            {
                return Sync.CanChangeFileLock.FileNotInCloud;
            }

            if (serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
            {
                return Sync.CanChangeFileLock.FileExcluded;
            }

            if (!serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath).CanWrite)
            {
                return Sync.CanChangeFileLock.SyncPointReadonly;
            }

            //intentionally ignoring IsActive flag. It mostly means that file was removed out of the cloud and client might be unaware of it. And we are not able to lock
            //but for unlock and lock refresh it is critical to first restore the file in the cloud (as opposed to treating that case as file not in cloud).

            if (trackedFile.Lock != null)
            {
                var fileLock = trackedFile.Lock;
                // An owning application takes precedence over any device id.
                if (fileLock.OwnerAppId != null)
                {
                    // Locks held by Office Online get their own reason; any other application id
                    // yields LockedByOtherApplication.
                    if (fileLock.OwnerAppId == FileLock.OFFICE_ONLINE_APPLICATION_ID)
                    {
                        return Sync.CanChangeFileLock.LockedByOfficeOnline;
                    }
                    return Sync.CanChangeFileLock.LockedByOtherApplication;
                }
                else
                {
                    // A lock with neither an application nor a device owner is reported as
                    // LockedElsewhere.
                    if (fileLock.OwnerDeviceId == null)
                    {
                        return Sync.CanChangeFileLock.LockedElsewhere;
                    }

                    // The device is identified by the machine id kept in registry settings.
                    if (trackedFile.Lock.OwnerDeviceId == serviceLocator.Settings.RegistrySettings.MachineId)
                    {
                        return Sync.CanChangeFileLock.LockedByCurrentDevice;
                    }
                }

                // Reached only when a device id is present and differs from this machine's.
                return Sync.CanChangeFileLock.LockedByOtherDevice;
            }

            return Sync.CanChangeFileLock.NotLocked;
        }

        /// <summary>
        /// The result is captured through the closure; the action either assigns it or throws, so
        /// the default value is never returned.
        /// </summary>
        private T HandleFileLockWebErrors<T>(SyncPath syncPath, FileLockOperation fileLockOperation, Func<T> func)
        {
            T result = default(T);

            HandleFileLockWebErrors(syncPath, fileLockOperation,
                () => { result = func.Invoke(); });

            return result;
        }

        /// <summary>
        /// 403 and 404 answers whose StatusDescription matches a FileLockErrorStatusMessage become
        /// FileLockException with the mapped reason; unmatched descriptions are rethrown unchanged
        /// with their stack. For example, a 403 "Locked elsewhere" becomes LockedElsewhere, and a
        /// 404 "File is not locked" becomes NotLocked.
        /// </summary>
        private void HandleFileLockWebErrors(SyncPath syncPath, FileLockOperation fileLockOperation, Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (WebErrorException exception) when (exception.StatusCode == HttpStatusCode.Forbidden)
            {
                LogWebError(exception, fileLockOperation, syncPath);

                switch (exception.StatusDescription)
                {
                    case FileLockErrorStatusMessage.LOCKED_ELSEWHERE:
                        throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.LockedElsewhere, exception.StatusDescription, exception);
                    case FileLockErrorStatusMessage.FILE_VERSION_NOT_LATEST:
                        throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.FileVersionOutdated, exception.StatusDescription, exception);
                    case FileLockErrorStatusMessage.FEATURE_NOT_ENABLED:
                        throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.FileLockingDisabledForSyncPoint, exception.StatusDescription, exception);
                    case FileLockErrorStatusMessage.SYNCPOINT_SHARED_WITH_READER_PERMISSION:
                        throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.SyncPointReadonly, exception.StatusDescription, exception);
                    case FileLockErrorStatusMessage.FILE_REMOVED:
                        throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.FileRemoved, exception.StatusDescription, exception);
                    default:
                        throw;
                }
            }
            catch (WebErrorException exception) when (exception.StatusCode == HttpStatusCode.NotFound)
            {
                LogWebError(exception, fileLockOperation, syncPath);

                switch (exception.StatusDescription)
                {
                    case FileLockErrorStatusMessage.FILE_NOT_EXIST_OR_ACCESS_DENIED:
                        throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.FileNotFound, exception.StatusDescription, exception);
                    case FileLockErrorStatusMessage.FILE_NOT_LOCKED:
                        throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.NotLocked, exception.StatusDescription, exception);
                    default:
                        throw;
                }
            }
            catch (WebErrorException exception) when (exception.StatusCode == (HttpStatusCode)0)
            {
                // A WebErrorException carrying status code 0 is reported as NetworkError with its
                // description.
                LogWebError(exception, fileLockOperation, syncPath);

                throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.NetworkError, exception.StatusDescription, exception);
            }
            catch (WebException exception) when (exception.Status != WebExceptionStatus.ProtocolError)
            {
                // Only non-protocol WebException statuses are mapped to NetworkError; a
                // ProtocolError WebException propagates unchanged, as do all other exception
                // types.
                LogWebError(exception, fileLockOperation, syncPath);

                throw FileLockException.ConstructException(fileLockOperation, syncPath, Sync.CanChangeFileLock.NetworkError, exception.Status.ToString(), exception);
            }
        }

        private void LogWebError(Exception exception, FileLockOperation fileLockOperation, SyncPath syncPath)
        {
            // The description is null for a plain WebException.
            string statusDescription = (exception as WebErrorException)?.StatusDescription ?? null;
            log.Warn($"Failed to {fileLockOperation} on {syncPath.CalculateOriginalPath()}. Status description: {statusDescription} ", exception);
        }

        /// <summary>
        /// The values must equal the server's StatusDescription exactly, because the switch
        /// compares strings ordinally and case-sensitively; the first five go with 403, the last
        /// two with 404.
        /// </summary>
        public static class FileLockErrorStatusMessage
        {
            public const string LOCKED_ELSEWHERE = "Locked elsewhere";
            public const string FILE_VERSION_NOT_LATEST = "Client file version is not the latest";
            public const string FEATURE_NOT_ENABLED = "Feature Not Enabled";
            public const string SYNCPOINT_SHARED_WITH_READER_PERMISSION = "Syncpoint Shared With Reader Permission";
            public const string FILE_REMOVED = "File Removed";

            public const string FILE_NOT_EXIST_OR_ACCESS_DENIED = "File does not exist or access is denied";
            public const string FILE_NOT_LOCKED = "File is not locked";
        }

        /// <summary>
        /// Publishes an alert naming the file by its original name.
        /// </summary>
        private void ShowFileLockAlertMessage(SyncPath syncPath, AlertType alertType)
        {
            AlertMessage alertMessage = new AlertMessage(alertType, syncPath, new[] { syncPath.OriginalName });
            serviceLocator.Events.AlertMessage.Publish(alertMessage);
        }

        /// <summary>
        /// Returns True in two cases: a read-only sync point where the cached lock originates from
        /// this user on this device, or a lock held by this device on a file in an accepted sync
        /// state. Every other reason is returned as computed.
        /// </summary>
        private CanChangeFileLock CanUnlockFile_Int(SyncPath syncPath, out TrackedFile trackedFile)
        {
            if (syncPath == null)
                throw new ArgumentNullException(nameof(syncPath));

            var reason = CanChangeFileLock(syncPath, out trackedFile);

            // Without a lock, a read-only reason falls through and SyncPointReadonly is returned.
            if (reason == Sync.CanChangeFileLock.SyncPointReadonly && trackedFile.Lock != null)
            {
                if (trackedFile.Lock.GetOrigin(serviceLocator) == FileLockOrigin.MeOnThisDevice)
                {
                    return Sync.CanChangeFileLock.True;
                }
            }
            else if (reason == Sync.CanChangeFileLock.LockedByCurrentDevice)
            {
                // Accepted states are Synchronized, VisibleInSyncDrive, or CanNotDownload with
                // reason Branched; for example, CanNotDownload without a CantChangeReason gives
                // FileNotSynced.
                if (!trackedFile.SyncState.IsAny(Cache.SyncState.Synchronized, Cache.SyncState.VisibleInSyncDrive)
                    && !(trackedFile.SyncState == Cache.SyncState.CanNotDownload
                    && trackedFile.CantChangeReason.HasValue && trackedFile.CantChangeReason.Value == Cache.CantChangeReason.Branched))
                {
                    return Sync.CanChangeFileLock.FileNotSynced;
                }
                return Sync.CanChangeFileLock.True;
            }

            return reason;
        }

        /// <summary>
        /// Uploads the cached record again through PutFile under its parent folder so the cloud has
        /// the file back; it is used only by UpdateFileLock, whose operation name appears in every
        /// error raised here.
        /// </summary>
        private void RestoreFileInTheCloud(TrackedFile trackedFile)
        {
            TrackedFolder parent;
            // The parent folder must be in the cache because ToRest needs it to build the upload.
            if (!serviceLocator.Cache.SyncDataCache.TryGetById(trackedFile.ParentId, out parent))
            {
                throw FileLockException.ConstructException(FileLockOperation.UpdateFileLock, trackedFile.SyncPath, Sync.CanChangeFileLock.NotPartOfASyncPoint);
            }

            var syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath)
                ?? throw FileLockException.ConstructException(FileLockOperation.UpdateFileLock, trackedFile.SyncPath, Sync.CanChangeFileLock.NotPartOfASyncPoint);

            try
            {
                serviceLocator.Sync.Session.PutFile(syncPoint.Id, trackedFile.ToRest(syncPoint, parent, true), true);
            }
            catch (Exception exception) when (exception is WebException || exception is WebErrorException)
            {
                log.Error($"Failed to restore file {trackedFile.SyncPath} in the cloud", exception);
                // Any web failure, whatever its status, is reported as NetworkError; other
                // exception types propagate unchanged.
                throw FileLockException.ConstructException(FileLockOperation.UpdateFileLock, trackedFile.SyncPath, Sync.CanChangeFileLock.NetworkError);
            }

            log.Info($"Restored file in the cloud {trackedFile.SyncPath} (event though file has been removed)");
        }

        /// <summary>
        /// Renews the server lock for the duration using only the cloud file id, and returns the
        /// server's lock for UpdateFileLock to store.
        /// </summary>
        private Rest.FileLock PatchFileLock(TrackedFile trackedFile, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            var effectiveSyncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPathForUploadAndSubmit(trackedFile.SyncPath)
                ?? throw FileLockException.ConstructException(FileLockOperation.UpdateFileLock, trackedFile.SyncPath, Sync.CanChangeFileLock.NotPartOfASyncPoint);

            return HandleFileLockWebErrors(trackedFile.SyncPath, FileLockOperation.UpdateFileLock,
                () => serviceLocator.Sync.Session.PatchFileLock(effectiveSyncPoint.Id, trackedFile.CloudFileId.Value, lockDuration, triggeringAction));

        }

        #endregion
    }
}
