using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// The local disk as the engine reads it by path: files, folders, their attributes and times,
    /// and watchers. Times count as equal within Precision (two seconds by default, the coarsest
    /// a local file system keeps). Folder permissions are set by the file system adapter.
    /// </summary>
    public class FileSystem : IFileSystem, IInitializable
    {
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// With two seconds, 10:00:00 and 10:00:02 count as equal, but 10:00:00 and 10:00:03 do
        /// not.
        /// </summary>
        public TimeSpan Precision { get; set; } = TimeSpan.FromSeconds(2);

        public FileAttributes GetAttributes(string path) => File.GetAttributes(path);

        public bool IsDirectory(string path) => Directory.Exists(path);

        public bool IsFile(string path) => File.Exists(path);

        public IDirectory GetDirectory(string path) => new LocalDirectory(path);

        public IDirectory GetDirectory(SyncPath syncPath) => new LocalDirectory(syncPath.CalculateOriginalPath());

        public IFile GetFile(string path) => new LocalFile(path);

        public IFileSystemWatcher GetWatcher(string path) => new FileSystemWatcher(path);

        /// <summary>
        /// The bound is inclusive and the order of arguments does not matter. Values of unspecified
        /// kind are taken as local time before conversion.
        /// </summary>
        public bool AreEqual(DateTime dt1, DateTime dt2) => (dt1.ToUniversalTime() - dt2.ToUniversalTime()).Duration() <= this.Precision;

        public void RestrictDirectoryPermissions(SyncPath syncPath) =>
            this.serviceLocator.IO.FileSystemAdapter.RestrictDirectoryPermissions(syncPath);

        public bool FixSyncpointFolderPermissions(SyncPath syncPath) =>
            this.serviceLocator.IO.FileSystemAdapter.FixSyncpointFolderPermissions(syncPath);

        private abstract class LocalItem : IFileSystemItem
        {
            protected LocalItem(string path)
            {
                this.Path = path;
            }

            public string Path { get; protected set; }

            public abstract bool Exists { get; }

            /// <summary>
            /// For a missing path this returns 1601-01-01 UTC rather than throwing.
            /// </summary>
            public DateTime CreationTimeUtc => File.GetCreationTimeUtc(this.Path);

            public DateTime LastWriteTimeUtc => File.GetLastWriteTimeUtc(this.Path);

            public FileAttributes FileAttributes => File.GetAttributes(this.Path);

            /// <summary>
            /// Exists is checked first because GetAttributes throws for a missing path.
            /// </summary>
            public bool IsSymlink => this.Exists && (this.FileAttributes & FileAttributes.ReparsePoint) != 0;

            public abstract void Create();

            public abstract void Delete();

            /// <summary>To the recycle bin where it can, else deleted.</summary>
            public void SoftDelete()
            {
                if (!global::Dordalor.Client.Integration.Integration.MoveToRecycleBin(this.Path))
                {
                    this.Delete();
                }
            }
        }

        private sealed class LocalDirectory : LocalItem, IDirectory
        {
            public LocalDirectory(string path) : base(path)
            {
            }

            public override bool Exists => Directory.Exists(this.Path);

            public override void Create() => Directory.CreateDirectory(this.Path);

            /// <summary>
            /// Recursive: the folder's contents are deleted with it.
            /// </summary>
            public override void Delete() => Directory.Delete(this.Path, true);

            public IList<string> GetDirectories() => Directory.GetDirectories(this.Path).ToList();

            public IList<string> GetFiles() => Directory.GetFiles(this.Path).ToList();
        }

        private sealed class LocalFile : LocalItem, IFile
        {
            /// <summary>
            /// FileInfo caches what it reads, so Exists and Length stay as first read until
            /// Refresh. Create, Delete and Move refresh it.
            /// </summary>
            private FileInfo info;

            public LocalFile(string path) : base(path)
            {
                this.info = new FileInfo(path);
            }

            public override bool Exists => this.info.Exists;

            public long Length => this.info.Length;

            public int BufferSize => 8192;

            public override void Create()
            {
                // The empty block closes the new handle at once; File.Create also truncates an
                // existing file.
                using (File.Create(this.Path))
                {
                }
                this.Refresh();
            }

            public override void Delete()
            {
                File.Delete(this.Path);
                this.Refresh();
            }

            public Stream GetStream(FileMode mode, FileAccess access, FileShare share) =>
                new FileStream(this.Path, mode, access, share, this.BufferSize);

            public void SetAttributes(FileAttributes attributes) => File.SetAttributes(this.Path, attributes);

            /// <summary>
            /// Read, modify and write, so the other attributes are kept.
            /// </summary>
            public void SetReadOnly() => File.SetAttributes(this.Path, File.GetAttributes(this.Path) | FileAttributes.ReadOnly);

            public void SetWritable() => File.SetAttributes(this.Path, File.GetAttributes(this.Path) & ~FileAttributes.ReadOnly);

            public void SetTimes(DateTime creationTimeUtc, DateTime lastWriteTimeUtc)
            {
                File.SetCreationTimeUtc(this.Path, creationTimeUtc);
                File.SetLastWriteTimeUtc(this.Path, lastWriteTimeUtc);
            }

            public void Move(string dest)
            {
                File.Move(this.Path, dest);
                // Path and info change only after the move succeeds; File.Move fails if dest
                // already exists.
                this.Path = dest;
                this.info = new FileInfo(dest);
            }

            public void Refresh() => this.info.Refresh();
        }
    }
}
