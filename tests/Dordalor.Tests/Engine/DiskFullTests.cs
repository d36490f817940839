using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Download;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Retlang.Fibers;
using Xunit;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A download whose write fails for lack of space: the downloader over the engine's cache
    /// (SQLite in memory), sync point set and transfer, writing into a stream that flushes to
    /// /dev/full, the device that answers every write with "no space left".
    /// </summary>
    [Collection("Registry")]
    public class DiskFullTests : EngineRig
    {
        /// <summary>
        /// Ten bytes. They are both the reply body and the file record's length.
        /// </summary>
        private static readonly byte[] Content = Encoding.ASCII.GetBytes("0123456789");

        public DiskFullTests() : base("diskfull")
        {
        }

        [Fact]
        public void A_download_to_a_full_disk_pauses_downloads_and_reports_the_full_disk()
        {
            var sl = this.serviceLocator;
            // StubFibers have no thread of their own. With subscriptions on producer threads,
            // everything Download publishes happens before it returns.
            sl.Threading.CreateNewFiber = owner => new StubFiber();
            IoOnTestThread();
            sl.Drive.DriveHandler = new Dordalor.Client.Drive.DisabledDriveHandler();
            sl.Exclude.ExclusionSet = new ExclusionSet();
            sl.Exclude.PolicyExclusionSet = new PolicyExclusionSet();
            sl.Exclude.FoldersToExcludeSet = new FoldersToExcludeSet();
            sl.Sync.SyncPointSet = new SyncPointSet();
            ((SyncPointSet)sl.Sync.SyncPointSet).Initialize(sl);
            ((SyncDataCache)sl.Cache.SyncDataCache).Initialize(sl);
            sl.Cache.SyncDataCache.StartState();
            var storageEndpoint = new StorageEndpoint(Guid.NewGuid(), "se", 1, TransferHttpProtocolVersion.v1_6, new[] { "https://storage.localhost" },
                AuthenticationMethod.None, true, false, null, CertificateAuthenticationStatus.None, null, false);
            // The sync point's StorageEndpointId must resolve to this endpoint.
            sl.Sync.StorageEndpointSet = new KnownEndpoint(storageEndpoint);
            sl.Download.DownloadRequestAdapter = new Replies();
            sl.Download.ErrorLog = log4net.LogManager.GetLogger("DownloadErrors");
            var transfer = new DownloadTransfer();
            transfer.Initialize(sl);
            sl.Download.DownloadTransfer = transfer;
            sl.Download.DownloadController = new DownloadController();
            var downloader = new Downloader();
            downloader.Initialize(sl);

            var folder = Path.Combine(this.root, "Team");
            Directory.CreateDirectory(folder);
            var syncPoint = new SyncPoint(new Dordalor.Client.Rest.SyncPoint { Id = 12, RegionalOrchestrationLayerId = 1, Name = "Team", Type = Dordalor.Client.Rest.SyncPointType.Custom, RootFolderId = 120, StorageEndpointId = storageEndpoint.Id })
                .SetState(SyncPointState.MappedLocally, new SyncPath(folder));
            sl.Sync.SyncPointSet.UpdateSyncPoint(syncPoint);
            TrackedFile trackedFile = null;
            // A file added in the cloud, 10 bytes long (Content.Length), which the downloader
            // fetches into the mapped folder.
            sl.Cache.SyncDataCache.ModifySyncData(m => trackedFile = m.CreateFileRecord(syncPoint, syncPoint.SyncPath.Append("a.txt"), SyncState.AddedInCloud,
                null, null, null, ActiveState.True, DateTime.UtcNow, null, null, 501, 7, Content.Length, null, DateTime.UtcNow, null, null));

            // One list for all four channels keeps the messages in publish order.
            var heard = new List<object>();
            sl.Events.DiskFullMessage.SubscribeOnProducerThreads(heard.Add);
            sl.Download.DiskIsFull.SubscribeOnProducerThreads(heard.Add);
            sl.Events.AlertMessage.SubscribeOnProducerThreads(heard.Add);
            sl.Download.FileDownloadError.SubscribeOnProducerThreads(heard.Add);

            // The write stream keeps the bytes in memory, so the failure comes only when it
            // flushes to /dev/full.
            downloader.Download(trackedFile, () => true, () => new FlushedToFullDevice());

            Assert.True(sl.Download.DownloadController.PausedDueToFullDisk);
            // Expected order: two disk-full messages, then the DiskFull alert, then a file error
            // marked for retry later.
            Assert.Equal(4, heard.Count);
            Assert.True(((DiskFullMessage)heard[0]).IsDiskFull);
            Assert.True(((DiskFullMessage)heard[1]).IsDiskFull);
            Assert.Equal(AlertType.DiskFull, ((AlertMessage)heard[2]).Type);
            Assert.True(((FileDownloadErrorMessage)heard[3]).RetryLater);
        }

        /// <summary>A write stream that keeps its bytes until flushed, then writes them to /dev/full.</summary>
        private sealed class FlushedToFullDevice : MemoryStream
        {
            public override void Flush()
            {
                // On Linux every write to /dev/full fails with "no space left", whatever the
                // length.
                using (var device = new FileStream("/dev/full", FileMode.Open, FileAccess.Write))
                {
                    device.Write(ToArray(), 0, (int)Length);
                }
            }
        }

        private sealed class KnownEndpoint : StorageEndpointSet
        {
            public KnownEndpoint(StorageEndpoint storageEndpoint)
            {
                // The endpoint is stored directly, so it can be found by the id the sync point
                // carries.
                this.storageEndpoints[storageEndpoint.Id] = storageEndpoint;
            }
        }

        private sealed class Replies : IDownloadRequestAdapter
        {
            public TimeSpan Timeout => TimeSpan.FromSeconds(1);

            public Stream GetStream(string url, StorageEndpoint storageEndpoint, string storageEndpointToken, long start, long? end, bool keepAlive,
                out long? contentLength, out HttpStatusCode status, out Sha256Hash? hash, out string storageNodeGuid)
            {
                contentLength = Content.Length;
                status = HttpStatusCode.OK;
                hash = null;
                storageNodeGuid = null;
                // Always the whole content with OK and no hash, whatever range is asked.
                return new MemoryStream(Content);
            }
        }
    }
}
