using System;
using System.IO;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// A file or folder as the drive shows it to the file system: its name, path, id, times,
    /// attributes and length.
    /// </summary>
    public interface IReadableFileSystemItem
    {
        string Name { get; }

        string FullPath { get; }

        long FileId { get; }

        DateTime CreationTimeUtc { get; }

        DateTime LastAccessTimeUtc { get; }

        DateTime LastWriteTimeUtc { get; }

        DateTime ChangeTimeUtc { get; }

        FileAttributes FileAttributes { get; }

        long Length { get; }
    }
}
