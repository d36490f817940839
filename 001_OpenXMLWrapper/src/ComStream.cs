using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace OpenXMLWrapper
{
    // A System.IO.Stream over a COM IStream, as InterfaceImplementation hands the caller's stream to
    // the Open XML packages. The caller keeps ownership of the IStream; Close does not release it.
    public class ComStream : Stream
    {
        private IStream stream;

        public ComStream(IStream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            this.stream = stream;
        }

        /// <summary>
        /// These turn false once the stream is disposed, and every other member then throws
        /// ObjectDisposedException through Open.
        /// </summary>
        public override bool CanRead { get { return stream != null; } }

        public override bool CanSeek { get { return stream != null; } }

        public override bool CanWrite { get { return stream != null; } }

        public override long Length
        {
            get
            {
                STATSTG stat;
                Open().Stat(out stat, 1); // STATFLAG_NONAME
                return stat.cbSize;
            }
        }

        public override long Position
        {
            // Seeking zero bytes from the current position reads the position without moving it.
            get { return Seek(0, SeekOrigin.Current); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override unsafe int Read(byte[] buffer, int offset, int count)
        {
            // IStream.Read fills the array from index 0, so with a nonzero offset the bytes are
            // read into a scratch array of count bytes and then copied to buffer at offset. Only
            // the bytes actually read are copied.
            byte[] target = offset == 0 ? buffer : new byte[count];
            int read = 0;
            // read may come back smaller than count, and it is 0 at the end of the stream.
            Open().Read(target, count, (IntPtr)(&read));
            if (offset != 0)
                Array.Copy(target, 0, buffer, offset, read);
            return read;
        }

        public override unsafe void Write(byte[] buffer, int offset, int count)
        {
            byte[] source = buffer;
            if (offset != 0)
            {
                // IStream.Write also reads from index 0, so a nonzero offset needs its count bytes
                // moved to the front of a new array.
                source = new byte[count];
                Array.Copy(buffer, offset, source, 0, count);
            }
            int written = 0;
            Open().Write(source, count, (IntPtr)(&written));
            // Stream.Write cannot report a partial write, so a short write throws.
            if (written != count)
                throw new IOException("The COM stream took " + written + " of " + count + " bytes.");
        }

        public override unsafe long Seek(long offset, SeekOrigin origin)
        {
            // SeekOrigin's values are those of STREAM_SEEK_SET, STREAM_SEEK_CUR and STREAM_SEEK_END.
            long position = 0;
            Open().Seek(offset, (int)origin, (IntPtr)(&position));
            return position;
        }

        public override void SetLength(long value)
        {
            Open().SetSize(value);
        }

        public override void Flush()
        {
            Open().Commit(0); // STGC_DEFAULT
        }

        protected override void Dispose(bool disposing)
        {
            if (stream != null)
            {
                // Pending changes are committed before the reference is dropped. A second Dispose
                // does nothing.
                stream.Commit(0);
                stream = null;
            }
            base.Dispose(disposing);
        }

        private IStream Open()
        {
            if (stream == null)
                throw new ObjectDisposedException("ComStream");
            return stream;
        }
    }
}
