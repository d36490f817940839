/*
 * Presents a tracked sync item as a file whose metadata comes from its TrackedFile record in the
 * sync data cache and whose content is read from its copy in the drive cache. The path constructor
 * finds the record through Refresh, while the TrackedFile constructor uses the record it is given.
 * Refresh can be called again later to reload both the record and its cache path. Metadata getters
 * throw FileNotFoundException when no record is held. In this base, create, read-only, writable,
 * attribute and time calls throw, moves are only logged, and Delete or SoftDelete remove the item
 * from the drive cache.
 */
using System;
using System.IO;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;

namespace Dordalor.Client.Drive
{
    public abstract class FileAdapterBase : IFileAdapter
    {
        protected ServiceLocator serviceLocator;

        protected TrackedFile trackedFile;
        protected SyncPath pathInCache;

        protected static ILog log = LogManager.GetLogger(typeof(FileAdapter));

        public abstract bool IsReparsePoint { get; }

        /// <summary>
        /// SyncPath must be assigned before Refresh, which uses it as the lookup key. If no record
        /// is found, the adapter is still built, with null trackedFile and pathInCache.
        /// </summary>
        protected FileAdapterBase( SyncPath syncPath, ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            SyncPath = syncPath;
            Refresh();
        }

        /// <summary>
        /// The record is read right away for its path and cache location, so it must not be null.
        /// </summary>
        protected FileAdapterBase(TrackedFile trackedFile, ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.trackedFile = trackedFile;
            SyncPath = trackedFile.SyncPath;
            pathInCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(this.trackedFile);
        }

        public bool Exists
        {
            get
            {
                // A record alone is not enough: the drive handler must also report the item as
                // visible.
                return trackedFile != null &&
                       serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(trackedFile);
            }
        }

        public bool ExistsInCache
        {
            get
            {
                // The size output of IsFileInCache is discarded; only whether the content is
                // present matters here.
                long _;
                return Exists && serviceLocator.Drive.DriveHandler.IsFileInCache(trackedFile, out _);
            }
        }

        public void Delete()
        {
            serviceLocator.Drive.DriveCacheManager.RemoveFromCache(SyncPath);
        }

        public FileAttributes FileAttributes
        {
            get
            {
                AssertExists();
                var attributes = trackedFile.Attributes.AsFileAttributes();
                // An item with no attribute bits reports Normal instead of zero, which is the
                // value file APIs use for a plain file.
                return attributes == (FileAttributes)0
                    ? FileAttributes.Normal
                    : attributes;
            }
        }

        public long Length
        {
            get
            {
                AssertExists();
                // Uses the local length first, then the cloud length, then 0 when neither is
                // known.
                return trackedFile.Length ?? trackedFile.CloudLength ?? 0;
            }
        }

        public int BufferSize => 8192;
        public SyncPath SyncPath { get; protected set; }

        public DateTime CreationTimeUtc
        {
            get
            {
                AssertExists();
                return trackedFile.CreationTimeUtc;
            }
        }

        public DateTime LastWriteTimeUtc
        {
            get
            {
                AssertExists();
                // Falls back to the creation time when no write time is recorded.
                return trackedFile.LastWriteTimeUtc ?? trackedFile.CreationTimeUtc;
            }
        }

        public DateTime LastAccessTimeUtc
        {
            get
            {
                AssertExists();
                // Falls back from the access time to the write time and then to the creation time.
                return trackedFile.LastAccessTimeUtc ?? trackedFile.LastWriteTimeUtc ?? trackedFile.CreationTimeUtc;
            }
        }

        public Stream GetStream(FileMode mode, FileAccess access, FileShare share)
        {
            AssertExists();
            // A record can exist without content, so reading needs the cached copy and fails with
            // InvalidOperationException otherwise.
            if (!ExistsInCache)
            {
                throw new InvalidOperationException("File does not exist in cache");
            }

            // Opens the drive-cache copy, not the item's own path, using an 8192-byte buffer and a
            // sequential-read hint.
            return new FileStream(pathInCache.CalculateOriginalPath(), mode, access, share, BufferSize,
                FileOptions.SequentialScan);
        }

        public void SetReadOnly()
        {
            throw new InvalidOperationException($"Cannot set {trackedFile.SyncPath} to readonly");
        }

        public void SetWritable()
        {
            throw new InvalidOperationException($"Cannot set {trackedFile.SyncPath} to writable");
        }

        public virtual void SetAttributes(FileAttributes attributes)
        {
            throw new InvalidOperationException("Cannot set attributes");
        }

        public virtual void SetTimes(DateTime creationTimeUtc, DateTime lastWriteTimeUtc)
        {
            throw new InvalidOperationException("Cannot set times");
        }

        public void Refresh()
        {
            // On a miss, both fields are reset so that no cache path from an earlier lookup
            // remains.
            if (serviceLocator.Cache.SyncDataCache.TryGetFile(SyncPath, out trackedFile))
            {
                pathInCache = serviceLocator.Drive.DriveCacheManager.GetPathInCache(trackedFile);
            }
            else
            {
                trackedFile = null;
                pathInCache = null;
            }
        }

        public void Create()
        {
            throw new InvalidOperationException("File cannot be created externally");
        }

        public void SoftDelete()
        {
            Delete();
        }

        public void Move(SyncPath destSyncPath)
        {
            // No move takes place: the request is only logged as blocked and the call returns
            // normally.
            log.InfoFormat("Sending blocked    Move {0} -> {1}", SyncPath, destSyncPath);
        }

        public void MoveWithReplace(SyncPath destSyncPath)
        {
            log.InfoFormat("Sending blocked    Overwrite {0} -> {1}", SyncPath, destSyncPath);
        }

        private void AssertExists()
        {
            if (trackedFile == null)
            {
                throw new FileNotFoundException(string.Format("File '{0}' not found", SyncPath));
            }
        }

        public string GetFullPath()
        {
            // Resolves the item's own path, not the location of its cached copy.
            return Path.GetFullPath(SyncPath.CalculateOriginalPath());
        }
    }
}
