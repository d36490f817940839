using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// A DriveStream over any other stream (a shared-folder shortcut's bytes): reads, writes and
    /// lengths go to the inner stream, so a read-only inner stream refuses writes.
    /// </summary>
    public class DriveStreamProxy : DriveStream
    {
        private readonly Stream stream;

        public DriveStreamProxy(Stream stream)
        {
            this.stream = stream;
        }

        public override bool CanRead => stream.CanRead;

        public override bool CanSeek => stream.CanSeek;

        public override bool CanWrite => stream.CanWrite;

        public override long Length => stream.Length;

        public override long Position
        {
            get { return stream.Position; }
            set { stream.Position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count, int? processId)
        {
            return stream.Read(buffer, offset, count);
        }

        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, int? processId)
        {
            return stream.ReadAsync(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
            // The change is reported only after the inner write returns, so a write that throws
            // reports nothing. Reads never report a change.
            OnChangesMade();
        }

        public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            await stream.WriteAsync(buffer, offset, count, cancellationToken);
            OnChangesMade();
        }

        public override void Flush()
        {
            stream.Flush();
        }

        public override void SetLength(long value)
        {
            stream.SetLength(value);
            // Shortening or growing the inner stream counts as a change, the same as a write.
            OnChangesMade();
        }

        /// <summary>
        /// There is nothing to reload, because every property reads the inner stream directly.
        /// </summary>
        public override void Refresh()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The proxy owns the inner stream, so disposing the proxy disposes it too.
                stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
