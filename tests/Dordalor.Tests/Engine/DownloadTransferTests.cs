using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Download;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The download transfer's resume of a part file: what it asks the storage endpoint for and
    /// what the part file holds afterwards. The storage endpoint's replies come from a small
    /// in-memory source that honours (or ignores) the asked start.
    /// </summary>
    public class DownloadTransferTests
    {
        private static readonly byte[] Content = Encoding.ASCII.GetBytes("0123456789abcdefghij");

        private sealed class StorageEndpointReplies : IDownloadRequestAdapter
        {
            /// <summary>
            /// IgnoreRange replies from byte 0, as a server that ignores the asked start. Cut caps
            /// the bytes in one reply. AskedStart is the last start asked for.
            /// </summary>
            public bool IgnoreRange;
            public int Cut = int.MaxValue;
            public long? AskedStart;

            public TimeSpan Timeout => TimeSpan.FromSeconds(1);

            public Stream GetStream(string url, StorageEndpoint storageEndpoint, string storageEndpointToken, long start, long? end, bool keepAlive,
                out long? contentLength, out HttpStatusCode status, out Sha256Hash? hash, out string storageNodeGuid)
            {
                AskedStart = start;
                var from = IgnoreRange ? 0 : (int)start;
                // With start 8, the reply is bytes 8 to 19 (12 bytes). With Cut 6 from start 0, it
                // is "012345".
                var bytes = Content.Skip(from).Take(Math.Min(Content.Length - from, Cut)).ToArray();
                // A reply from a non-zero start that honours the range is 206. A whole reply is
                // 200.
                status = IgnoreRange || start == 0 ? HttpStatusCode.OK : HttpStatusCode.PartialContent;
                // The reply's own length. A cut reply comes up short only against the 20 bytes
                // passed to Transfer.
                contentLength = bytes.Length;
                hash = null;
                storageNodeGuid = null;
                return new MemoryStream(bytes);
            }
        }

        private readonly StorageEndpointReplies replies = new StorageEndpointReplies();
        private readonly DownloadTransfer transfer = new DownloadTransfer();

        public DownloadTransferTests()
        {
            var serviceLocator = new ServiceLocator();
            serviceLocator.Download.DownloadRequestAdapter = this.replies;
            serviceLocator.Download.ErrorLog = log4net.LogManager.GetLogger("DownloadErrors");
            this.transfer.Initialize(serviceLocator);
        }

        private bool Transfer(Stream partFile)
        {
            var storageEndpoint = new StorageEndpoint(Guid.NewGuid(), "se", 1, TransferHttpProtocolVersion.v1_6, new[] { "https://storage.localhost" },
                AuthenticationMethod.None, true, false, null, CertificateAuthenticationStatus.None, null, false);
            var trackedFile = TrackedFile.Construct(1, 1, new SyncPointId(1, 1), new SyncPath(Path.Combine(Path.GetTempPath(), "a.txt")), 5, null, 7, null,
                Content.Length, null, null, null, DateTime.UtcNow, null, null, null, null, null, null, null, ActiveState.True, null,
                SyncState.AddedInCloud, null, null, null, Favorite.None, null, null, null, ItemFileAttributes.None, null, null, null, null, null, null);
            // Content.Length is the whole file's expected length. A part file that ends shorter
            // makes Transfer return false.
            return this.transfer.Transfer(ref trackedFile, "https://storage.localhost/files", storageEndpoint, Content.Length, 4, partFile, null, () => false);
        }

        [Fact]
        public void A_part_file_is_resumed_from_its_length()
        {
            var partFile = new MemoryStream();
            // With 8 bytes already held, the request must start at 8.
            partFile.Write(Content, 0, 8);

            Assert.True(Transfer(partFile));
            Assert.Equal(8, this.replies.AskedStart);
            Assert.Equal(Content, partFile.ToArray());
        }

        [Fact]
        public void A_whole_reply_to_a_resume_starts_the_part_file_over()
        {
            var partFile = new MemoryStream();
            partFile.Write(Content, 0, 8);
            // The 200 reply carries all 20 bytes. They must replace the 8 held, not follow them,
            // which would make 28.
            this.replies.IgnoreRange = true;

            Assert.True(Transfer(partFile));
            Assert.Equal(Content, partFile.ToArray());
        }

        [Fact]
        public void A_cut_reply_leaves_a_part_file_for_the_next_attempt()
        {
            var partFile = new MemoryStream();
            // The first attempt gets 6 of 20 bytes. It reports failure but keeps them.
            this.replies.Cut = 6;

            Assert.False(Transfer(partFile));
            Assert.Equal(6, partFile.Length);

            this.replies.Cut = int.MaxValue;
            Assert.True(Transfer(partFile));
            // The second attempt asks only for what is missing, from byte 6.
            Assert.Equal(6, this.replies.AskedStart);
            Assert.Equal(Content, partFile.ToArray());
        }
    }
}
