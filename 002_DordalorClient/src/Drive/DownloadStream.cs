/*
 * Stream that buffers written bytes in memory and passes them in chunks to OnFlush subscribers,
 * while reads go to the file read-writer through ReadOrBlock. Position starts at 0 and Length
 * starts at the start offset; each write moves the position forward and raises Length to match.
 * Write triggers a flush when the buffer reaches 8 MiB, when the position reaches the expected
 * length, or when 0.5 seconds have passed since the last flush. The interval is checked only
 * inside Write, since there is no timer. Without an OnFlush handler, Flush keeps the buffered
 * bytes, so the buffer keeps growing.
 */
using System;
using System.IO;

namespace Dordalor.Client.Drive;

public class DownloadStream : Stream
{
    /// <summary>
    /// 1024 * 1024 * 8 = 8,388,608 bytes, used as both the buffer's initial capacity and the flush
    /// threshold.
    /// </summary>
    public const int BUFFER_SIZE = 1024 * 1024 * 8;
    public static readonly TimeSpan MAX_FLUSH_INTERVAL = TimeSpan.FromSeconds(0.5);

    #region Fields

    private IFileReadWriter readWriter;
    private readonly long expectedLength;
	private readonly MemoryStream cacheStream;
    private readonly ServiceLocator serviceLocator;

    protected long position;
    private long length;

    #endregion Fields

    #region Constructors

    public DownloadStream(ServiceLocator serviceLocator, IFileReadWriter readWriter, long startOffset,
        long expectedLength)
    {
        this.readWriter = readWriter;
        this.serviceLocator = serviceLocator;
        this.cacheStream = new MemoryStream(BUFFER_SIZE);
        position = 0;
        // With startOffset 100, Position can be set anywhere from 0 to 100 before anything is
        // written.
        this.length = startOffset;
        this.expectedLength = expectedLength;
        LastFlushTime = this.serviceLocator.GetUtcNow();
    }

    #endregion Constructors

    #region Properties

    public override long Position
    {
        get
        {
            return position;
        }
        set
        {
            if (value > length)
            {
                throw new InvalidOperationException(value + " is bigger then the length of the stream (" + length + ").");
            }
            
            if (value < 0)
            {
                // A fresh MemoryStream throws ArgumentOutOfRangeException for a negative position,
                // so negative values here fail with that same exception type.
                new MemoryStream().Position = value; //Invoke MemoryStream position check code.
            }

            position = value;
        }
    }

    public override bool CanRead
    {
        get
        {
            return true;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return true;
        }
    }

    public override bool CanTimeout
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }

    public DateTime LastFlushTime { get; private set; }

    #endregion Properties

    #region Overridden methods

    public override int Read(byte[] buffer, int offset, int count)
    {
        // The count is cut down to the bytes left: Length 100, position 90 and count 20 give count
        // 10.
        if (position + count > Length)
        {
            count = Convert.ToInt32(Length - position);
        }
        if (count <= 0)
        {
            return 0;
        }

        int result = readWriter.ReadOrBlock(buffer, position, offset, count, 0);
        // Position moves by the clamped count, not by the value ReadOrBlock returns.
        position += count;
        return result;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writes go at the current position: position 100, length 100 and a 50-byte write give
        // both 150.
        position += count;
        length = Math.Max(position, length);
		cacheStream.Write(buffer, offset, count);
        var elapsedTime = serviceLocator.GetUtcNow() - LastFlushTime;

        if (cacheStream.Length >= BUFFER_SIZE || position >= expectedLength || elapsedTime >= MAX_FLUSH_INTERVAL)
        {
            // Flush either if the buffer size is full, or if we reached the expected length, or if the configured flush interval passed
            Flush();
        }
    }

    public event DownloadStreamFlushDelegate OnFlush;

    public override void Flush()
    {
        if (OnFlush != null && cacheStream.Position != 0)
        {
            // GetBuffer exposes the backing array, and only its first Position bytes are valid.
            // SetLength(0) then resets the position and reuses the array, so handlers must use the
            // data before returning.
            OnFlush(cacheStream.GetBuffer(), 0, Convert.ToInt32(cacheStream.Position));
            cacheStream.SetLength(0);
			
            LastFlushTime = serviceLocator.GetUtcNow();
        }
    }

    public override long Length
    {
        get
        {
            return length;
        }
    }

    /// <summary>
    /// Every origin goes through the Position setter, so the same bounds apply; seeking past Length
    /// throws InvalidOperationException.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                Position = offset;
                break;
            case SeekOrigin.End:
                Position = Length + offset;
                break;
            case SeekOrigin.Current:
                Position = Position + offset;
                break;
            default:
                throw new NotSupportedException(origin + " is not supported.");
        }
        return position;
    }

    /// <summary>
    /// Length changes only through Write.
    /// </summary>
    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    #endregion Overridden methods
}
