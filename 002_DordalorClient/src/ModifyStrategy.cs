using System;
using System.IO;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using SyncState = Dordalor.Client.Cache.SyncState;

namespace Dordalor.Client
{
    /// <summary>
    /// Base of the strategies that change local files for the cloud (the download strategy): the
    /// checks that a file's sync point may be changed, and the guarded change itself, which leaves
    /// a file with unsynchronized local changes alone.
    /// </summary>
    public abstract class ModifyStrategy : IModifyStrategy, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ModifyStrategy));

        protected ServiceLocator serviceLocator;

        protected IFileSystemAdapter fileSystem;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.fileSystem = serviceLocator.IO.FileSystemAdapter;
        }

        /// <summary>
        /// False when the sync point is unknown or not mapped, or when the additional checks say no.
        /// </summary>
        public bool CanModifySyncPoint(SyncPointId syncPointId, string fileSyncPath,
            Func<SyncPoint, bool> additionalSyncPointChecks, out SyncPoint syncPoint)
        {
            if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out syncPoint))
            {
                log.WarnFormat("No sync point {0} for {1}.", syncPointId, fileSyncPath);
                return false;
            }

            if (!syncPoint.State.IsMappedOrImplicitlyMapped())
            {
                log.WarnFormat("Sync point {0} of {1} is not mapped.", syncPoint.Name, fileSyncPath);
                return false;
            }

            return additionalSyncPointChecks == null || additionalSyncPointChecks(syncPoint);
        }

        /// <summary>
        /// True when the file is missing or can be opened for writing now. A file held open
        /// elsewhere gives false with no reason (a passing lock); a lasting access problem gives
        /// the reason.
        /// </summary>
        protected bool CanModifyFile(SyncPath syncPath, out CantChangeReason? cantChangeReason, out Exception exception)
        {
            cantChangeReason = null;
            exception = null;
            var file = this.fileSystem.GetFile(syncPath);
            if (!file.Exists)
            {
                return true;
            }

            try
            {
                using (file.GetStream(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }

                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                exception = ex;
                cantChangeReason = CantChangeReason.CanNotModify;
                return false;
            }
            catch (IOException ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// On the drive a file open there cannot be replaced.
        /// </summary>
        public virtual bool CanModifyFileOnDrive(TrackedFile trackedFile, out CantChangeReason? cantChangeReason)
        {
            cantChangeReason = null;
            if (this.serviceLocator.Drive.DriveHandler.CanModifyFile(trackedFile.SyncPath))
            {
                return true;
            }

            cantChangeReason = CantChangeReason.FileInUse;
            return false;
        }

        public virtual bool CanModifyDirectoryOnDrive(TrackedFolder trackedFolder, out CantChangeDirReason? cantChangeDirReason)
        {
            cantChangeDirReason = null;
            if (this.serviceLocator.Drive.DriveHandler.CanModifyDirectory(trackedFolder.SyncPath))
            {
                return true;
            }

            cantChangeDirReason = CantChangeDirReason.Unanticipated;
            return false;
        }

        /// <summary>
        /// Runs modify and returns null, or returns why it did not: the file has local changes not
        /// yet synchronized (when checkSynchronized), or modify failed on the file system.
        /// </summary>
        public string TryModify(IFileAdapter file, bool checkSynchronized, Action modify, ILog errorLog)
        {
            if (checkSynchronized
                && file.Exists
                && this.serviceLocator.Cache.SyncDataCache.TryGetFile(file.SyncPath, out TrackedFile trackedFile)
                && trackedFile.SyncState != SyncState.Synchronized)
            {
                var message = string.Format("{0} has local changes that are not synchronized ({1}); it is left as it is.", file.SyncPath, trackedFile.SyncState);
                errorLog.Warn(message);
                return message;
            }

            try
            {
                modify();
                return null;
            }
            catch (IOException ex)
            {
                errorLog.Warn(string.Format("Could not change {0}.", file.SyncPath), ex);
                return ex.Message;
            }
            catch (UnauthorizedAccessException ex)
            {
                errorLog.Warn(string.Format("Could not change {0}.", file.SyncPath), ex);
                return ex.Message;
            }
        }
    }
}
