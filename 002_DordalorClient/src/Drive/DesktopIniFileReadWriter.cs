/*
 * Serves the platform's SharedFolderIniFileContent bytes as read-only file content. Reads copy
 * from that array and both lengths report its size. Write, flush, refresh, clear and pulse calls
 * do nothing.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using log4net;

namespace Dordalor.Client.Drive
{
    public class DesktopIniFileReadWriter : IFileReadWriter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DesktopIniFileReadWriter));

        private readonly ServiceLocator serviceLocator;
        private readonly string file;

        public DesktopIniFileReadWriter(ServiceLocator serviceLocator, string file)
        {
            _ = this.DataRequired;
            this.serviceLocator = serviceLocator;
            this.file = file;
        }

        public event Action<int?> DataRequired;

        /// <summary>
        /// Both lengths are read from the shared content on each access, so they follow that
        /// property if it returns a different array.
        /// </summary>
        public long Length => this.serviceLocator.Platform.SharedFolderIniFileContent.Length;
        public long FullLength => this.Length;

        public void ClearData()
        {
        }

        public void Dispose()
        {
        }

        public void Flush()
        {
        }

        public void PulseBlockedReads()
        {
        }

        public int ReadOrBlock(byte[] buffer, long position, int offset, int count, int? processId)
        {
            // Blocks on the asynchronous read through TaskEx.WaitAndThrow.
            return TaskEx.WaitAndThrow<int>(this.ReadOrBlockAsync(buffer, position, offset, count, processId));
        }

        public async Task<int> ReadOrBlockAsync(byte[] buffer, long position, int offset, int count, int? processId)
        {
            // Each read wraps the current content in a new MemoryStream, so no position is kept
            // between calls. A position at or past the end reads 0 bytes, a negative position
            // makes MemoryStream throw, and processId is ignored.
            using (var memoryStream = new MemoryStream(this.serviceLocator.Platform.SharedFolderIniFileContent))
            {
                memoryStream.Position = position;
                return await memoryStream.ReadAsync(buffer, offset, count);
            }
        }

        public void Refresh(long fullLength)
        {
        }

        public void SetLengthAndFullLength(long currentAndFullLength)
        {
        }

        public void Write(byte[] buffer, long position, int offset, int count)
        {
        }

        public Task WriteAsync(byte[] buffer, long position, int offset, int count)
        {
            return Task.CompletedTask;
        }
    }
}
