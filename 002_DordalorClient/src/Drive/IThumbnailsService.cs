using System.IO;
using System.Threading.Tasks;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Gets a drive file's thumbnail from the cloud.
    /// </summary>
    public interface IThumbnailsService
    {
        Task<Stream> GetAsync(TrackedFile trackedFile);
    }
}
