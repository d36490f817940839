/*
 * Declares cache operations for a drive: removing entries by path, tracked file or tracked folder,
 * resolving cache and thumbnail paths for items, reading a cached file's length, and taking open
 * and close notices for files.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    public interface IDriveCacheManager
    {
        void RemoveFromCache(SyncPath syncPath);
        void RemoveFromCache(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile, bool updateTrackedFile = true);
        void RemoveFromCache(ISyncDataCacheModifier syncDataCacheModifier, TrackedFolder trackedFolder);
        SyncPath GetPathInCache(TrackedItem item);
        SyncPath GetThumbnailPathInCache(TrackedFile trackedItem);
        bool TryGetLengthInCache(TrackedFile trackedFile, out long lengthInCache);

        void FileOpened(TrackedFile trackedFile);
        void FileClosed(TrackedFile trackedFile);
    }
}
