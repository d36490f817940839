using log4net;
using Dordalor.Client.Startup;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// Chooses between the drive's adapters and the local disk's adapters by whether a path lies
    /// on the mounted drive; subclasses build the adapters.
    /// </summary>
    public abstract class FileSystemAdapter : IFileSystemAdapter, IInitializable
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(FileSystemAdapter));

        protected ServiceLocator serviceLocator;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public IFileAdapter GetFile(Cache.SyncPath syncPath)
        {
            return IsOnDrive(syncPath) ? GetFile_DriveFileSystem(syncPath) : GetFile_LocalFileSystem(syncPath);
        }

        public IDirectoryAdapter GetDirectory(Cache.SyncPath syncPath)
        {
            return IsOnDrive(syncPath) ? GetDirectory_DriveFileSystem(syncPath) : GetDirectory_LocalFileSystem(syncPath);
        }

        public bool TryGetFileSystemItemAdapter(Cache.SyncPath syncPath, out IFileSystemItemAdapter fileSystemItemAdapter)
        {
            return IsOnDrive(syncPath)
                ? TryGetFileSystemItemAdapter_DriveFileSystem(syncPath, out fileSystemItemAdapter)
                : TryGetFileSystemItemAdapter_LocalFileSystem(syncPath, out fileSystemItemAdapter);
        }

        public virtual void RestrictDirectoryPermissions(Cache.SyncPath syncPath)
        {
        }

        public virtual bool FixSyncpointFolderPermissions(Cache.SyncPath syncPath)
        {
            return false;
        }

        /// <summary>
        /// A path is on the drive when the drive is enabled and the path lies under its root.
        /// </summary>
        protected bool IsOnDrive(Cache.SyncPath syncPath)
        {
            var driveHandler = serviceLocator?.Drive?.DriveHandler;
            return driveHandler != null && driveHandler.IsEnabled && driveHandler.SyncPath != null
                && syncPath.IsContainedWithin(driveHandler.SyncPath);
        }

        protected abstract IFileAdapter GetFile_LocalFileSystem(Cache.SyncPath syncPath);

        protected abstract IFileAdapter GetFile_DriveFileSystem(Cache.SyncPath syncPath);

        protected abstract IDirectoryAdapter GetDirectory_LocalFileSystem(Cache.SyncPath syncPath);

        protected abstract IDirectoryAdapter GetDirectory_DriveFileSystem(Cache.SyncPath syncPath);

        protected abstract bool TryGetFileSystemItemAdapter_LocalFileSystem(Cache.SyncPath syncPath, out IFileSystemItemAdapter fileSystemItemAdapter);

        /// <summary>
        /// Without a drive-aware subclass, drive paths are looked up on disk like any other.
        /// </summary>
        protected virtual bool TryGetFileSystemItemAdapter_DriveFileSystem(Cache.SyncPath syncPath, out IFileSystemItemAdapter fileSystemItemAdapter)
        {
            return TryGetFileSystemItemAdapter_LocalFileSystem(syncPath, out fileSystemItemAdapter);
        }
    }
}
