/*
 * Drive item for the root directory, which has no tracked cache item. It reports Directory as its
 * attributes, long.MaxValue as its id, an empty name unless overridden, and the path given at
 * construction. Every timestamp returns the current time, read afresh on each access.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
        public class RootDirectoryReadableFileSystemItem : ReadableFileSystemItem
    {
        private readonly string fullPath;

        public RootDirectoryReadableFileSystemItem(string fullPath, string? nameOverride = null)
            : base(null, null, null, null, null, nameOverride)
        {
            this.fullPath = fullPath;
        }

        public override TrackedItem TrackedItem => null!;

        public override DateTime ChangeTimeUtc => DateTime.UtcNow;

        public override DateTime CreationTimeUtc => DateTime.UtcNow;

        public override DateTime LastAccessTimeUtc => DateTime.UtcNow;

        public override DateTime LastWriteTimeUtc => DateTime.UtcNow;

        protected override FileAttributes AdditionalFileAttributes => FileAttributes.Directory;

        public override long FileId => long.MaxValue;

        public override string Name => nameOverride ?? string.Empty;

        public override string FullPath => fullPath;
    }
}
