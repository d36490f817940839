using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The content of a file open on the drive, read and written through the file's reader/writer
    /// at the stream's position. The first change raises ChangesMade and sets HasChanges. Callers
    /// hold Semaphore around a position change and the read or write that follows.
    /// </summary>
    public class DriveStream : Stream
    {
        private readonly IFileReadWriter fileReadWriter;
        private long position;

        public DriveStream(IFileReadWriter fileReadWriter)
        {
            this.fileReadWriter = fileReadWriter;
        }

        /// <summary>
        /// Leaves fileReadWriter null. A subclass using this constructor must override every member
        /// that touches it.
        /// </summary>
        protected DriveStream()
        {
        }

        /// <summary>
        /// Position is shared state with no other locking, so only one holder may seek and then
        /// read or write at a time.
        /// </summary>
        public SemaphoreSlim Semaphore { get; } = new SemaphoreSlim(1, 1);

        public event EventHandler ChangesMade;

        public bool HasChanges { get; private set; }

        public override bool CanRead => true;

        public override bool CanSeek => true;

        public override bool CanWrite => true;

        public override long Length => fileReadWriter.Length;

        public override long Position
        {
            get { return position; }
            set { position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return Read(buffer, offset, count, null);
        }

        public virtual int Read(byte[] buffer, int offset, int count, int? processId)
        {
            // ReadOrBlock may block until the bytes at Position are available. Position advances
            // only by the count actually read, so a read at the end returns 0 and leaves Position
            // unchanged.
            int read = fileReadWriter.ReadOrBlock(buffer, Position, offset, count, processId);
            Position += read;
            return read;
        }

        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            // Stream callers carry no process id.
            return ReadAsync(buffer, offset, count, null);
        }

        public virtual async Task<int> ReadAsync(byte[] buffer, int offset, int count, int? processId)
        {
            int read = await fileReadWriter.ReadOrBlockAsync(buffer, Position, offset, count, processId);
            Position += read;
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Position advances and ChangesMade fires only after the write returns. A throwing
            // write changes neither.
            fileReadWriter.Write(buffer, Position, offset, count);
            Position += count;
            OnChangesMade();
        }

        public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            await fileReadWriter.WriteAsync(buffer, Position, offset, count);
            Position += count;
            OnChangesMade();
        }

        public override void Flush()
        {
            fileReadWriter.Flush();
        }

        public override void SetLength(long value)
        {
            // Sets both the length and the full length, and counts as a change.
            fileReadWriter.SetLengthAndFullLength(value);
            OnChangesMade();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Current:
                    Position += offset;
                    break;
                case SeekOrigin.End:
                    // Relative to the current length. With Length 100 and offset -10, Position
                    // becomes 90.
                    Position = Length + offset;
                    break;
                default:
                    Position = offset;
                    break;
            }
            return Position;
        }

        /// <summary>
        /// Lets the reader/writer reopen its file, which the caller is about to move.
        /// </summary>
        public virtual void Refresh()
        {
            // Passes the current full length, so reopening keeps the file's size.
            fileReadWriter.Refresh(fileReadWriter.FullLength);
        }

        protected void OnChangesMade()
        {
            // ChangesMade fires at most once per stream, because HasChanges is never reset.
            if (HasChanges)
            {
                return;
            }
            HasChanges = true;
            ChangesMade?.Invoke(this, EventArgs.Empty);
        }
    }
}
