using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// A file or folder on the drive changed: what changed (filterMatch) and how (action).
    /// </summary>
    public delegate void FileSystemWatcherEventHandler(object sender, string filePath, FILE_NOTIFY_CHANGE filterMatch, FILE_ACTION action);
}
