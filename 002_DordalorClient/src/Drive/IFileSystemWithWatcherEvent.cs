using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// A file system that is also told of changes made outside the driver's requests and passes
    /// them on to FileSystemWatcherEventOccurred.
    /// </summary>
    public interface IFileSystemWithWatcherEvent : IFileSystem
    {
        void OnFileSystemWatcherEventOccurred(string filePath, FILE_ACTION action, FILE_NOTIFY_CHANGE filterMatch);
    }
}
