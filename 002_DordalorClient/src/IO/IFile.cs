/*
 * A file item that adds length, buffer size, stream opening, attribute and timestamp changes,
 * read-only toggling, moving and refreshing to IFileSystemItem.
 */
using System;
using System.IO;

namespace Dordalor.Client.IO
{
    public interface IFile : IFileSystemItem
    {
        long Length { get; }
        int BufferSize { get; }

        Stream GetStream(FileMode mode, FileAccess access, FileShare share);
        void SetAttributes(FileAttributes attributes);
        void SetReadOnly();
        void SetWritable();
        void SetTimes(DateTime creationTimeUtc, DateTime lastWriteTimeUtc);
        void Move(string dest);
        void Refresh();
    }
}
