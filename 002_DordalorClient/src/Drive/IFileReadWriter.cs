/*
 * Declares a disposable reader and writer over one file's bytes, with synchronous and Task-based
 * reads and writes at explicit positions, flushing, length control, and a DataRequired event that
 * carries an optional process id.
 */
using System;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    public interface IFileReadWriter : IDisposable
    {
        /// <summary>
        /// Length and FullLength are kept as two values; SetLengthAndFullLength sets both to the
        /// same number.
        /// </summary>
        long Length { get; }
        long FullLength { get; }

        int ReadOrBlock(byte[] buffer, long position, int offset, int count, int? processId);

        Task<int> ReadOrBlockAsync(byte[] buffer, long position, int offset, int count, int? processId);

        void Write(byte[] buffer, long position, int offset, int count);

        Task WriteAsync(byte[] buffer, long position, int offset, int count);

        void Flush();

        void SetLengthAndFullLength(long currentAndFullLength);

        void Refresh(long fullLength);

        void ClearData();

        void PulseBlockedReads();

        event Action<int?> DataRequired;
    }
}
