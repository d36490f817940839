using System;
using System.IO;
using System.Linq;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;
using Dordalor.Client.Upload;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The upload queue as the upload checker feeds it: content queued for one storage endpoint
    /// takes in other files with the same content, and only for that endpoint.
    /// </summary>
    public class UploadQueueTests
    {
        /// <summary>
        /// Every file built here has this hash and length 10, so all share one content.
        /// </summary>
        private static readonly Sha256Hash Hash = Sha256Hash.FromStringToNullable(new string('a', 64)).Value;

        private static TrackedFile File(long id, string name)
        {
            return TrackedFile.Construct(id, 1, new SyncPointId(1, 1), new SyncPath(Path.Combine(Path.GetTempPath(), name)), null, null, null, 10,
                null, Hash, null, null, DateTime.UtcNow, null, null, null, null, null, null, null, ActiveState.True, null,
                SyncState.Added, null, null, null, Favorite.None, null, null, null, ItemFileAttributes.None, null, null, null, null, null, null);
        }

        [Fact]
        public void Files_with_queued_content_join_it_for_the_same_storage_endpoint_only()
        {
            var serviceLocator = new ServiceLocator();
            // A fiber never started: the queue is looked at without being drained.
            serviceLocator.Threading.CreateNewFiber = owner => new Retlang.Fibers.ThreadFiber(new Dordalor.Client.Threading.Executor(), "Uploader", true, System.Threading.ThreadPriority.Normal);
            var uploader = new Uploader();
            uploader.Initialize(serviceLocator);
            var endpoint = Guid.NewGuid();

            // Nothing is queued yet, so the file is not taken in.
            Assert.False(uploader.AddToUploadQueueIfHashAlreadyInQueue(File(2, "b.txt"), new HashAndLengthAndStorageEndpointId(Hash, 10, endpoint)));
            serviceLocator.Upload.UploadFile.Publish(new FilesForUploadByHash(endpoint, new[] { File(1, "a.txt") }));

            // Same hash and endpoint as the queued content: the file joins it.
            Assert.True(uploader.AddToUploadQueueIfHashAlreadyInQueue(File(2, "b.txt"), new HashAndLengthAndStorageEndpointId(Hash, 10, endpoint)));
            // Same content for another endpoint is not joined.
            Assert.False(uploader.AddToUploadQueueIfHashAlreadyInQueue(File(3, "c.txt"), new HashAndLengthAndStorageEndpointId(Hash, 10, Guid.NewGuid())));

            var queued = uploader.UploadQueue.Single();
            Assert.Equal(new long[] { 1, 2 }, queued.TrackedFiles.Select(f => f.Id).ToArray());
            int filesUploaded, filesToUpload;
            long bytesUploaded, bytesToUpload;
            uploader.GetUploadStatus(out filesUploaded, out filesToUpload, out bytesUploaded, out bytesToUpload);
            // Two files of the same 10 bytes count as two files but 10 bytes, since the content
            // goes up once.
            Assert.Equal(2, filesToUpload);
            Assert.Equal(10, bytesToUpload);
        }
    }
}
