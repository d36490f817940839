/*
 * Republishes files the server reports as not stored, so that they get uploaded again. It looks up
 * the matching entry in the local sync data cache and publishes it on the upload channel.
 * Initialize must run first, because it captures the cache, the sync point set and the service
 * locator. Subclasses read the protected syncPointSet to resolve sync points.
 */
using System.IO;
using log4net;

namespace Dordalor.Client.Sync
{
    public abstract class FileNotStoredPoller : Poller
    {
        private static ILog log = LogManager.GetLogger(typeof(FileNotStoredPoller));

        private ServiceLocator serviceLocator;
        private ISyncDataCache syncDataCache;
        protected ISyncPointSet syncPointSet;

        public override void Initialize(ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);
            this.serviceLocator = serviceLocator;

            syncDataCache = serviceLocator.IO.SyncDataCache;
            syncPointSet = serviceLocator.Sync.SyncPointSet;
        }

        protected void PublishFileNotStored(SyncPoint syncPoint, Rest.File file)
        {
            // The relative path is the sync point root combined with the file's virtual path and
            // name; a path missing from the cache is logged and the request is dropped without
            // publishing.
            var relativePath = PathUtil.GetPath(syncPoint.Path, PathUtil.CombineVirtualPath(file.VirtualPath, file.Filename));

            CachedFile cachedFile;
            if (!syncDataCache.TryGetFile(new SyncPath(relativePath), out cachedFile))
            {
                log.WarnFormat("Asked to re-upload \"{0}\", but it's not in the database", relativePath);
                return;
            }

            var fileForUpload = new FilesForUploadByHash(syncPoint.StorageEndpointId, cachedFile);
            serviceLocator.Upload.UploadFile.Publish(fileForUpload);
        }
    }
}
