/*
 * Members shared by files and directories: path, existence, UTC times, attributes, symlink check,
 * and create or delete operations.
 */
using System;
using System.IO;

namespace Dordalor.Client.IO
{
    public interface IFileSystemItem
    {
        string Path { get; }
        bool Exists { get; }
        DateTime CreationTimeUtc { get; }
        DateTime LastWriteTimeUtc { get; }

        void Create();
        void Delete();
        void SoftDelete();
        FileAttributes FileAttributes { get; }
        bool IsSymlink { get; }
    }
}
