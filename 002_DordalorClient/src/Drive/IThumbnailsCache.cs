using System.Threading.Tasks;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Keeps the thumbnail data of drive files.
    /// </summary>
    public interface IThumbnailsCache<T>
    {
        Task AddAsync(TrackedFile trackedFile, T newCachedItem);

        /// <summary>
        /// The cached item of trackedFile, or null when there is none.
        /// </summary>
        Task<T> GetCachedObjectAsync(TrackedFile trackedFile);
    }
}
