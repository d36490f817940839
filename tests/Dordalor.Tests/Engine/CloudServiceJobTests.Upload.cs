using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Upload;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// Sync up: new and changed files' content sent to the stand-in's storage endpoint in the
    /// upload form, their metadata posted after it.
    /// </summary>
    public partial class CloudServiceJobTests
    {
        /// <summary>
        /// The engine's own upload request adapter, watched: its requests for one file are noted,
        /// sync is paused once that file's first part is taken, its next part fails once before
        /// it is sent, as a dropped connection would, and the query that follows is answered with
        /// less held than the service holds, as a service behind its own state would answer.
        /// </summary>
        private sealed class WatchedUploads : IUploadRequestAdapter
        {
            private readonly IUploadRequestAdapter real;
            private readonly string watchedName;
            private readonly Action firstPartTaken;
            private bool failed;

            public WatchedUploads(IUploadRequestAdapter real, string watchedName, Action firstPartTaken)
            {
                this.real = real;
                this.watchedName = watchedName;
                this.firstPartTaken = firstPartTaken;
            }

            public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

            public TimeSpan Timeout => real.Timeout;

            public int ResumeIncompleteStatusCode => real.ResumeIncompleteStatusCode;

            public IUploadResponse Execute(TrackedFile trackedFile, string url, StorageEndpoint storageEndpoint, WebHeaderCollection headers,
                Action<Stream, byte[]> streamAction, bool keepAlive)
            {
                var request = trackedFile.SyncPath.OriginalName + " " + (streamAction == null ? "GET" : "POST");
                Requests.Enqueue(request);
                if (trackedFile.SyncPath.OriginalName == watchedName && streamAction != null && trackedFile.ETag != null && !failed)
                {
                    failed = true;
                    throw new WebException("connection dropped");
                }
                var response = real.Execute(trackedFile, url, storageEndpoint, headers, streamAction, keepAlive);
                if (request == watchedName + " POST" && Requests.Count(r => r == request) == 1)
                {
                    firstPartTaken();
                }
                if (request == watchedName + " GET")
                {
                    return new UploadResponse(response.StatusCode, response.ETag, "bytes=0-999", response.ChunkSize, null, null, response.Body);
                }
                return response;
            }

            public void WriteFormPair(Stream stream, byte[] boundary, string name, string value) => real.WriteFormPair(stream, boundary, name, value);
        }

        [Fact]
        public void NewAndChangedFilesReachTheCloudWholeWithTheirMetadataPostedAfter()
        {
            var local = MapTeam();
            File.WriteAllText(Cloud("plan.txt"), "the plan");
            WaitFor(() => File.Exists(Path.Combine(local, "plan.txt")), "the download");
            WaitFor(() => serviceLocator.Cache.SyncDataCache.GetFilesWhereActive(ActiveState.True).Any(f => f.SyncPath.OriginalName == "plan.txt" && f.SyncState == SyncState.Synchronized), "plan.txt in sync");

            serviceLocator.Settings.RegistrySettings.MaxDelayOnUploadErrorInSeconds = 1;
            var contentInCloudWhenPosted = new ConcurrentDictionary<string, bool>();
            int sentBeforePause = -1, postedBeforePause = -1;
            WatchedUploads uploads = null;
            uploads = new WatchedUploads(serviceLocator.Upload.UploadRequestAdapter, "big.bin", () =>
            {
                sentBeforePause = uploads.Requests.Count;
                postedBeforePause = contentInCloudWhenPosted.Count;
                syncService.Pause();
            });
            serviceLocator.Upload.UploadRequestAdapter = uploads;
            serviceLocator.Sync.FileSubmitted.SubscribeOnProducerThreads(m => contentInCloudWhenPosted[m.TrackedFile.SyncPath.OriginalName] =
                File.Exists(Cloud(m.TrackedFile.SyncPath.OriginalName)) && File.ReadAllBytes(Cloud(m.TrackedFile.SyncPath.OriginalName)).SequenceEqual(File.ReadAllBytes(m.TrackedFile.SyncPath.CalculateOriginalPath())));

            // The change is posted before big.bin goes in, so that only big.bin's can be posted while paused.
            File.WriteAllText(Path.Combine(local, "plan.txt"), "the plan, changed here");
            WaitFor(() => contentInCloudWhenPosted.ContainsKey("plan.txt"), "the change posted");

            // Two parts of the stand-in's chunk size and a bit.
            var big = new byte[CloudService.CloudService.ChunkSize + 12345];
            new Random(7).NextBytes(big);
            // Written beside the mapped folder and moved in whole.
            File.WriteAllBytes(Path.Combine(root, "big.bin"), big);
            File.Move(Path.Combine(root, "big.bin"), Path.Combine(local, "big.bin"));

            // Paused after the first part: nothing more is sent until sync resumes.
            WaitFor(() => serviceLocator.Threading.Pauser.Paused, "the first part");
            System.Threading.Thread.Sleep(3000);
            Assert.Equal(sentBeforePause, uploads.Requests.Count);
            Assert.Equal(postedBeforePause, contentInCloudWhenPosted.Count);
            syncService.Resume();

            WaitFor(() => File.Exists(Cloud("big.bin")) && File.ReadAllBytes(Cloud("big.bin")).SequenceEqual(big), "big.bin in the cloud");
            WaitFor(() => contentInCloudWhenPosted.Count == 2, "the metadata");
            Assert.True(contentInCloudWhenPosted["big.bin"]);
            Assert.True(contentInCloudWhenPosted["plan.txt"]);
            // The failed part is sent again from where the query's Range says the upload stands; the
            // service does not take a part that starts elsewhere, and the client goes on from the
            // Range it answers with.
            Assert.Equal(new[] { "big.bin POST", "big.bin POST", "big.bin GET", "big.bin POST", "big.bin POST" }, uploads.Requests.Where(r => r.StartsWith("big.bin")).ToArray());
        }
    }
}
