using System.Threading.Tasks;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Gets a byte range of a drive file's content from the cloud.
    /// </summary>
    public interface IFileChunkService
    {
        /// <summary>
        /// The bytes of trackedFile from position from up to (not including) to; FileChunk.Empty
        /// when they cannot be had.
        /// </summary>
        Task<FileChunk> GetAsync(TrackedFile trackedFile, long from, long to);
    }
}
