using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Hands out the read-writer through which the drive reads and writes a file's content.
    /// </summary>
    public interface IFileReadWriterProvider
    {
        IFileReadWriter Get(TrackedFile trackedFile, int? processId);
    }
}
