using System;
using System.Threading.Tasks;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The file system the drive shows: looks items up, opens and creates them for the driver's
    /// requests, and describes the volume.
    /// </summary>
    public interface IFileSystem : IDisposable
    {
        event FileSystemWatcherEventHandler FileSystemWatcherEventOccurred;

        /// <summary>
        /// Looks an item up by its id and checks desiredAccess against it. The result holds an
        /// OpenFileResult status alongside the item.
        /// </summary>
        Task<Result<OpenFileResult, IReadableFileSystemItem>> CheckAccessAndGetFileSystemItem(
            IFileSystemRequestInfo fileSystemRequestInfo, long id, ACCESS_MASK desiredAccess,
            CreateDisposition disposition, CreateOptions options);

        /// <summary>
        /// The same check keyed by a path. This overload is the one a create can start from, since
        /// an item that does not exist yet has no id.
        /// </summary>
        Task<Result<OpenFileResult, IReadableFileSystemItem>> CheckAccessAndGetFileSystemItem(
            IFileSystemRequestInfo fileSystemRequestInfo, string requestedPath, ACCESS_MASK desiredAccess,
            CreateDisposition disposition, CreateOptions options);

        /// <summary>
        /// Opening takes an item already returned by CheckAccessAndGetFileSystemItem, while
        /// creating takes only the requested path.
        /// </summary>
        Task<Result<OpenFileResult, IOpenDirectory>> OpenDirectory(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            IReadableFileSystemItem readableFileSystemItem);

        Task<Result<OpenFileResult, IOpenDirectory>> CreateDirectory(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            string requestedPath);

        Task<Result<OpenFileResult, IOpenFile>> OpenFile(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            IReadableFileSystemItem readableFileSystemItem);

        Task<Result<OpenFileResult, IOpenFile>> CreateFile(
            IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            IFileSystemRequestInfo fileSystemRequestInfo,
            string requestedPath);

        /// <summary>
        /// The Volume* members and SupportsObjects match the fields of
        /// NtDll.FILE_FS_VOLUME_INFORMATION in name and type.
        /// </summary>
        DateTime VolumeCreationTime { get; }

        uint VolumeSerialNumber { get; }

        bool SupportsObjects { get; }

        string VolumeLabel { get; }

        string DriveName { get; }

        NtDll.DEVICE_TYPE DeviceType { get; }

        NtDll.FILE_TYPE Characteristics { get; }

        /// <summary>
        /// Kept as int to match maximumComponentNameLength in NtDll.FILE_FS_ATTRIBUTE_INFORMATION.
        /// </summary>
        int MaximumComponentNameLength { get; }

        string FileSystemName { get; }

        ulong TotalSpace { get; }

        ulong TotalFreeSpace { get; }

        ulong AvailableFreeSpace { get; }
    }
}
