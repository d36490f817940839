/*
 * Binds the shared thumbnail cache logic to Office cache items, adding no behaviour of its own.
 */
namespace Dordalor.Client.Drive
{
    using Dordalor.Client;
    using Dordalor.Client.Cache;

    public class OfficeFileThumbnailsCache : ThumbnailsCacheBase<ThumbnailOfficeCacheItem>
    {
        public OfficeFileThumbnailsCache(ServiceLocator serviceLocator)
            : base(serviceLocator)
        {
        }
    }
}
