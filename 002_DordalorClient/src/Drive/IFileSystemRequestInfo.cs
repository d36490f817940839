using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// What every driver request record tells about itself: the file object and the calling
    /// process.
    /// </summary>
    public interface IFileSystemRequestInfo
    {
        FileObj FileObj { get; }

        int ProcessId { get; }
    }
}
