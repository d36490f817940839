/*
 * Abstract base for drive items that leaves name, path, id, timestamps, attributes and length to
 * subclasses, which read them from a cache item, a sync point link or fixed values.
 */
using System;
using System.IO;
using System.Runtime.Versioning;

namespace Dordalor.Client.Drive
{
        public abstract class ReadableFileSystemItemBase : IReadableFileSystemItem
    {
        public abstract string Name { get; }

        public abstract string FullPath { get; }

        public abstract long FileId { get; }

        public abstract DateTime CreationTimeUtc { get; }

        public abstract DateTime LastAccessTimeUtc { get; }

        public abstract DateTime LastWriteTimeUtc { get; }

        public abstract DateTime ChangeTimeUtc { get; }

        public abstract FileAttributes FileAttributes { get; }

        public abstract long Length { get; }
    }
}
