// Stand-in for the Thrift runtime (namespace Thrift.Transport): written from this program's calls.
// A socket transport over TcpClient and a buffering transport, really reading and writing bytes.
using System;
using System.IO;
using System.Net.Sockets;

namespace Thrift.Transport
{
    [Serializable]
    public class TTransportException : TException
    {
        public enum ExceptionType
        {
            Unknown,
            NotOpen,
            AlreadyOpen,
            TimedOut,
            EndOfFile,
        }

        public ExceptionType Type { get; private set; }

        public TTransportException(ExceptionType type, string message) : base(message) { Type = type; }

        public TTransportException(ExceptionType type, string message, Exception inner) : base(message, inner) { Type = type; }
    }

    /// <summary>A byte channel the protocols read from and write to.</summary>
    public abstract class TTransport : IDisposable
    {
        public abstract bool IsOpen { get; }

        public abstract void Open();

        public abstract void Close();

        /// <summary>Reads up to len bytes; returns 0 only at the end of the stream.</summary>
        public abstract int Read(byte[] buf, int off, int len);

        public abstract void Write(byte[] buf, int off, int len);

        public void Write(byte[] buf)
        {
            Write(buf, 0, buf.Length);
        }

        public virtual void Flush() { }

        /// <summary>Reads exactly len bytes, or throws EndOfFile when the peer has closed.</summary>
        public int ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            while (got < len)
            {
                int ret = Read(buf, off + got, len - got);
                if (ret <= 0)
                    throw new TTransportException(TTransportException.ExceptionType.EndOfFile, "Cannot read, remote side has closed");
                got += ret;
            }
            return got;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Close();
        }
    }

    /// <summary>A transport over a pair of streams (or one stream used both ways).</summary>
    public class TStreamTransport : TTransport
    {
        protected Stream inputStream;
        protected Stream outputStream;

        protected TStreamTransport() { }

        public TStreamTransport(Stream inputStream, Stream outputStream)
        {
            this.inputStream = inputStream;
            this.outputStream = outputStream;
        }

        public override bool IsOpen { get { return inputStream != null || outputStream != null; } }

        public override void Open() { }

        public override void Close()
        {
            if (inputStream != null)
            {
                inputStream.Close();
                inputStream = null;
            }
            if (outputStream != null)
            {
                outputStream.Close();
                outputStream = null;
            }
        }

        public override int Read(byte[] buf, int off, int len)
        {
            if (inputStream == null)
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot read from null inputstream");
            try
            {
                return inputStream.Read(buf, off, len);
            }
            catch (IOException ex)
            {
                throw new TTransportException(TTransportException.ExceptionType.Unknown, ex.Message, ex);
            }
        }

        public override void Write(byte[] buf, int off, int len)
        {
            if (outputStream == null)
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot write to null outputstream");
            try
            {
                outputStream.Write(buf, off, len);
            }
            catch (IOException ex)
            {
                throw new TTransportException(TTransportException.ExceptionType.Unknown, ex.Message, ex);
            }
        }

        public override void Flush()
        {
            if (outputStream == null)
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot flush null outputstream");
            outputStream.Flush();
        }
    }

    /// <summary>A TCP connection: either an accepted TcpClient or one opened to host and port.</summary>
    public class TSocket : TStreamTransport
    {
        private TcpClient client;
        private readonly string host;
        private readonly int port;

        public TSocket(TcpClient client)
        {
            this.client = client;
            if (client.Connected)
                inputStream = outputStream = client.GetStream();
        }

        public TSocket(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public override bool IsOpen { get { return client != null && client.Connected && inputStream != null; } }

        public override void Open()
        {
            if (IsOpen)
                throw new TTransportException(TTransportException.ExceptionType.AlreadyOpen, "Socket already connected");
            if (string.IsNullOrEmpty(host))
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot open null host");
            // This stub hands a zero or negative port straight to TcpClient. The Thrift TSocket
            // refuses such a port with NotOpen before it connects.
            client = new TcpClient(host, port) { NoDelay = true };
            inputStream = outputStream = client.GetStream();
        }

        public override void Close()
        {
            base.Close();
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }
    }

    /// <summary>Gathers small reads and writes into buffers of the given size.</summary>
    public class TBufferedTransport : TTransport
    {
        private readonly TTransport transport;
        private readonly byte[] readBuffer;
        private int readPos;
        private int readEnd;
        private readonly MemoryStream writeBuffer = new MemoryStream();
        private readonly int bufSize;

        public TBufferedTransport(TTransport transport, int bufSize = 1024)
        {
            if (transport == null)
                throw new ArgumentNullException("transport");
            this.transport = transport;
            this.bufSize = bufSize;
            readBuffer = new byte[bufSize];
        }

        public override bool IsOpen { get { return transport.IsOpen; } }

        public override void Open()
        {
            transport.Open();
        }

        public override void Close()
        {
            transport.Close();
        }

        public override int Read(byte[] buf, int off, int len)
        {
            if (readPos == readEnd)
            {
                if (len >= bufSize)
                    return transport.Read(buf, off, len);
                readPos = 0;
                readEnd = transport.Read(readBuffer, 0, bufSize);
                if (readEnd <= 0)
                {
                    readEnd = 0;
                    return 0;
                }
            }
            int n = Math.Min(len, readEnd - readPos);
            Buffer.BlockCopy(readBuffer, readPos, buf, off, n);
            readPos += n;
            return n;
        }

        public override void Write(byte[] buf, int off, int len)
        {
            writeBuffer.Write(buf, off, len);
            if (writeBuffer.Length >= bufSize)
                Flush();
        }

        public override void Flush()
        {
            if (writeBuffer.Length > 0)
            {
                transport.Write(writeBuffer.GetBuffer(), 0, (int)writeBuffer.Length);
                writeBuffer.SetLength(0);
            }
            transport.Flush();
        }
    }
}
