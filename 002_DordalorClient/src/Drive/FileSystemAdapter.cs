/*
 * Picks the adapter for a sync path: drive paths get the Drive adapters, built with the inherited
 * service locator, while local paths get the base Client adapters, built from the path alone. For
 * drive paths, the lookup also reads the sync data cache and wraps only items that the drive
 * handler reports as visible.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.IO;

namespace Dordalor.Client.Drive
{
    public class FileSystemAdapter : Client.FileSystemAdapter
    {
        protected override IDirectoryAdapter GetDirectory_DriveFileSystem(SyncPath syncPath)
        {
            return new DirectoryAdapter(syncPath, serviceLocator);
        }

        protected override IFileAdapter GetFile_DriveFileSystem(SyncPath syncPath)
        {
            return new FileAdapter(syncPath, serviceLocator);
        }

        protected override IDirectoryAdapter GetDirectory_LocalFileSystem(SyncPath syncPath)
        {
            return new Client.DirectoryAdapter(syncPath);
        }

        protected override IFileAdapter GetFile_LocalFileSystem(SyncPath syncPath)
        {
            return new Client.FileAdapter(syncPath);
        }

        protected override bool TryGetFileSystemItemAdapter_DriveFileSystem(SyncPath syncPath, out IFileSystemItemAdapter fileSystemItemAdapter)
        {
            {
                TrackedFile item;
                // Files are checked before folders, so if a path is cached as both, the file
                // adapter wins; a cached but hidden file falls through to the folder check.
                if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out item) && serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(item))
                {
                    fileSystemItemAdapter = new FileAdapter(item, serviceLocator);
                    return true;
                }
            }
            {
                TrackedFolder item;
                if (serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out item) && serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(item))
                {
                    fileSystemItemAdapter = new DirectoryAdapter(item, serviceLocator);
                    return true;
                }
            }
            // The out value must be set on every path, so failure returns null with false.
            fileSystemItemAdapter = null;
            return false;
        }
    }
}
