using System;
using System.IO;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// Closes a file open in an Office application, or replaces it by its latest cloud version,
    /// keeping the local changes in a copy when asked. Without an Office application to drive
    /// (this base), nothing can be closed or opened.
    /// </summary>
    public class FileVersionController : IInitializable
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(FileVersionController));

        protected ServiceLocator serviceLocator;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// The file open on this machine at syncPath, or null.
        /// </summary>
        public FileInUse GetFileToSwitchVersion(SyncPath syncPath)
        {
            return serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(syncPath);
        }

        public bool CloseFile(FileInUse fileInUse, bool closeAppIfNoOpenFiles)
        {
            var closed = CloseOfficeDocument(fileInUse, closeAppIfNoOpenFiles);
            if (!closed)
            {
                log.Warn($"Could not close {fileInUse}");
            }

            return closed;
        }

        /// <summary>
        /// Closes the open file (saving its changes to a copy beside it when shouldSaveLocalChanges)
        /// and opens the downloaded latest version in its place.
        /// </summary>
        public bool SwitchToLatestVersion(FileInUse fileInUse, bool shouldSaveLocalChanges)
        {
            if (fileInUse == null)
            {
                throw new ArgumentNullException(nameof(fileInUse));
            }

            var closed = shouldSaveLocalChanges
                ? SaveFileAndClose(fileInUse, GetLocalChangesPath(fileInUse.SyncPath))
                : CloseOfficeDocument(fileInUse);
            if (!closed)
            {
                log.Warn($"Could not close {fileInUse} to switch it to its latest version");
                return false;
            }

            if (!OpenDownloadedFile(fileInUse.SyncPath, fileInUse.AppType))
            {
                return false;
            }

            serviceLocator.InUseNotifications.LocalMachineSwitchedFileVersion.Publish(fileInUse);
            return true;
        }

        /// <summary>
        /// "name (local changes).ext" beside the file.
        /// </summary>
        protected static SyncPath GetLocalChangesPath(SyncPath syncPath)
        {
            var originalPath = syncPath.CalculateOriginalPath();
            var name = Path.GetFileNameWithoutExtension(originalPath) + " (local changes)" + Path.GetExtension(originalPath);
            return new SyncPath(Path.Combine(Path.GetDirectoryName(originalPath) ?? string.Empty, name));
        }

        protected virtual bool CloseOfficeDocument(FileInUse file, bool closeAppIfNoOpenFiles = false)
        {
            return false;
        }

        protected virtual bool SaveFileAndClose(FileInUse file, SyncPath newFilename)
        {
            return false;
        }

        protected virtual bool OpenDownloadedFile(SyncPath syncPath, OfficeAppType appType)
        {
            return false;
        }
    }
}
