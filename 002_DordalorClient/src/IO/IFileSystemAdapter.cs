
namespace Dordalor.Client.IO
{
    /// <summary>
    /// Hands out file and folder adapters for sync paths: drive adapters for paths on the drive,
    /// disk adapters for the rest.
    /// </summary>
    public interface IFileSystemAdapter
    {
        IFileAdapter GetFile(Cache.SyncPath syncPath);

        IDirectoryAdapter GetDirectory(Cache.SyncPath syncPath);

        /// <summary>
        /// Gives the file or folder at syncPath, or false when there is none.
        /// </summary>
        bool TryGetFileSystemItemAdapter(Cache.SyncPath syncPath, out IFileSystemItemAdapter fileSystemItemAdapter);

        void RestrictDirectoryPermissions(Cache.SyncPath syncPath);

        bool FixSyncpointFolderPermissions(Cache.SyncPath syncPath);
    }
}
