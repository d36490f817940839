using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// The upload queue: the upload checker's UploadFile messages (files sharing one content for
    /// one storage endpoint) wait here in order, files with content already queued join them, and
    /// the status and queue are read by the application state, the sync service and the shutdown
    /// check. The transfer of the content to the storage endpoint is not part of this version: the
    /// first commit names no upload address or form for it (no UploadTransfer or
    /// UploadRequestAdapter exists), so queued content stays queued and is counted as such.
    /// </summary>
    public class Uploader : IUploader, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Uploader));

        private readonly object sync = new object();
        private readonly List<UploadItem> queue = new List<UploadItem>();
        private ServiceLocator serviceLocator;

        public IEnumerable<UploadItem> UploadQueue
        {
            get { lock (sync) { return queue.ToArray(); } }
        }

        public IEnumerable<UploadItem> CurrentUploads => new UploadItem[0];

        public bool Errors => false;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            serviceLocator.Upload.UploadFile.SubscribeOnProducerThreads(Enqueue);
            serviceLocator.Sync.SyncPointsMappingsChanged.SubscribeOnProducerThreads(_ => CleanQueue());
            serviceLocator.IO.FileDeleted.SubscribeOnProducerThreads(_ => CleanQueue());
        }

        private void Enqueue(FilesForUploadByHash filesForUpload)
        {
            var item = new UploadItem(filesForUpload.StorageEndpointId, filesForUpload.TrackedFiles);
            lock (sync)
            {
                queue.Add(item);
            }
            log.InfoFormat("Queued for upload to {0}: {1}", item.StorageEndpointId, item.TrackedFiles.Select(f => f.SyncPath).GetPathsForLogging());
            serviceLocator.Upload.UploadQueueChanged.Publish(this);
        }

        /// <summary>
        /// Files no longer waiting for their content to be uploaded (changed, removed, unmapped)
        /// leave the queue.
        /// </summary>
        private void CleanQueue()
        {
            var changed = false;
            lock (sync)
            {
                for (var i = queue.Count - 1; i >= 0; i--)
                {
                    var files = queue[i].TrackedFiles.Where(f => serviceLocator.Cache.SyncDataCache.IsUnchanged(f)).ToArray();
                    if (files.Length == queue[i].TrackedFiles.Count())
                    {
                        continue;
                    }
                    changed = true;
                    if (files.Length == 0)
                    {
                        queue.RemoveAt(i);
                    }
                    else
                    {
                        queue[i] = new UploadItem(new HashAndLengthAndStorageEndpointId(queue[i].Hash, queue[i].Length, queue[i].StorageEndpointId), files);
                    }
                }
            }
            if (changed)
            {
                serviceLocator.Upload.UploadQueueChanged.Publish(this);
            }
        }

        public void GetUploadStatus(out int numFilesUploaded, out int numFilesToUpload, out long numBytesUploaded, out long numBytesToUpload)
        {
            lock (sync)
            {
                numFilesUploaded = 0;
                numBytesUploaded = 0;
                numFilesToUpload = queue.Sum(i => i.TrackedFiles.Count());
                numBytesToUpload = queue.Sum(i => i.Length);
            }
        }

        public bool AddToUploadQueueIfHashAlreadyInQueue(TrackedFile trackedFile, HashAndLengthAndStorageEndpointId hashAndLengthAndStorageEndpointId)
        {
            lock (sync)
            {
                var index = queue.FindIndex(i => i.Hash == hashAndLengthAndStorageEndpointId.Hash && i.Length == hashAndLengthAndStorageEndpointId.Length
                                                 && i.StorageEndpointId == hashAndLengthAndStorageEndpointId.StorageEndpointId);
                if (index < 0)
                {
                    return false;
                }
                if (queue[index].TrackedFiles.All(f => f.Id != trackedFile.Id))
                {
                    queue[index] = new UploadItem(hashAndLengthAndStorageEndpointId, queue[index].TrackedFiles.Concat(new[] { trackedFile }));
                }
            }
            serviceLocator.Upload.UploadQueueChanged.Publish(this);
            return true;
        }

        /// <summary>
        /// The cloud file id is another tracked file's in the same sync point: that file is the
        /// original.
        /// </summary>
        public void ResolveDuplicateCloudFileId(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile, long cloudFileId,
            out TrackedFile originalTrackedFileWithSameCloudId)
        {
            TrackedFile other;
            originalTrackedFileWithSameCloudId = syncDataCacheModifier.TryGetByCloudId(syncPoint.Id, cloudFileId, out other) && other.Id != trackedFile.Id ? other : null;
        }
    }
}
