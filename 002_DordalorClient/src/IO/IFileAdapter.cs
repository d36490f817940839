using System;
using System.IO;

namespace Dordalor.Client.IO
{
    public interface IFileAdapter : IFileSystemItemAdapter
    {
        long Length { get; }

        int BufferSize { get; }

        Stream GetStream(FileMode mode, FileAccess access, FileShare share);

        void SetAttributes(FileAttributes attributes);

        void SetReadOnly();

        void SetWritable();

        /// <summary>
        /// Only these two times are set; the last access time is left as the file system keeps it.
        /// </summary>
        void SetTimes(DateTime creationTimeUtc, DateTime lastWriteTimeUtc);

        /// <summary>
        /// Reloads the attributes, times and length from the file system.
        /// </summary>
        void Refresh();

        void MoveWithReplace(Cache.SyncPath destSyncPath);

        string GetFullPath();
    }
}
