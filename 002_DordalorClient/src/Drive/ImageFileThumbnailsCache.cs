/*
 * Binds the shared thumbnail cache logic to image cache items, adding no behaviour of its own.
 */
namespace Dordalor.Client.Drive
{
    using Dordalor.Client;
    using Dordalor.Client.Cache;

    public class ImageFileThumbnailsCache : ThumbnailsCacheBase<ThumbnailImageCacheItem>
    {
        public ImageFileThumbnailsCache(ServiceLocator serviceLocator)
            : base(serviceLocator)
        {
        }
    }
}
