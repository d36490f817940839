using System;
using System.IO;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// A file or folder at a sync path, on the local disk or on the drive.
    /// </summary>
    public interface IFileSystemItemAdapter
    {
        Cache.SyncPath SyncPath { get; }

        bool Exists { get; }

        bool ExistsInCache { get; }

        FileAttributes FileAttributes { get; }

        DateTime CreationTimeUtc { get; }

        DateTime LastWriteTimeUtc { get; }

        DateTime LastAccessTimeUtc { get; }

        bool IsReparsePoint { get; }

        void Create();

        void Delete();

        void SoftDelete();

        void Move(Cache.SyncPath destSyncPath);
    }
}
