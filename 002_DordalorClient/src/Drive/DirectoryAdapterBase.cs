/*
 * Presents a synced folder as a directory, answering from the sync data cache and drive handler
 * rather than from the local disk. An instance is built either from a path, which looks up the
 * tracked folder once at construction, or from a tracked folder already in hand. Listings keep
 * only children that the drive handler reports as cached, and subclasses supply the concrete child
 * adapters and the reparse-point check. Each delete variant removes the folder from the drive
 * cache, and Create always throws. Most accessors call AssertExists first, so an adapter whose
 * lookup failed throws DirectoryNotFoundException instead of returning data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;

namespace Dordalor.Client.Drive
{
    public abstract class DirectoryAdapterBase : IDirectoryAdapter
    {
        /// <summary>
        /// Factory used by GetFileSystemItems, so a subclass decides the concrete adapter type of
        /// each child.
        /// </summary>
        protected abstract DirectoryAdapterBase ConstructDirectoryAdapter(TrackedFolder trackedFolder);

        protected abstract FileAdapterBase ConstructFileAdapter(TrackedFile trackedFile);

        /// <summary>
        /// The services must be assigned before Refresh runs, because Refresh reads the sync data
        /// cache and the drive cache manager through serviceLocator.
        /// </summary>
        public DirectoryAdapterBase(SyncPath syncPath, ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.driveCacheManager = serviceLocator.Drive.DriveCacheManager;
            this.driveHandler = serviceLocator.Drive.DriveHandler;

            this.SyncPath = syncPath;
            this.Refresh();
        }

        /// <summary>
        /// No lookup is done here, so trackedFolder must be non-null: its SyncPath and cache path
        /// are read at once.
        /// </summary>
        public DirectoryAdapterBase(TrackedFolder trackedFolder, ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.driveCacheManager = serviceLocator.Drive.DriveCacheManager;
            this.driveHandler = serviceLocator.Drive.DriveHandler;

            this.trackedFolder = trackedFolder;
            this.SyncPath = this.trackedFolder.SyncPath;
            this.pathInCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(this.trackedFolder);
        }

        public IList<string> GetDirectories()
        {
            this.AssertExists();

            // A subfolder recorded in sync data but not reported as in cache is left out, and the
            // names returned are original names.
            return this.serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(this.trackedFolder.Id)
                       .Where(tf => this.driveHandler.IsFolderInCache(tf))
                       .Select(tf => tf.SyncPath.OriginalName)
                       .ToList();
        }

        public IList<string> GetFiles()
        {
            this.AssertExists();

            return this.serviceLocator.Cache.SyncDataCache.GetFilesInFolder(this.trackedFolder.Id)
                       .Where(tf =>
                              {
                                  // IsFileInCache's length output is discarded; only its boolean
                                  // result filters the list.
                                  long length;
                                  return this.driveHandler.IsFileInCache(tf, out length);
                              })
                       .Select(tf => tf.SyncPath.OriginalName)
                       .ToList();
        }

        public IEnumerable<IFileSystemItemAdapter> GetFileSystemItems()
        {
            // Both sequences are lazy: the cache queries and adapter construction run only when
            // the result is enumerated, and they run again on each enumeration.
            IEnumerable<IFileSystemItemAdapter> dirs = this.serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(this.trackedFolder.Id)
                                                           .Where(tf => this.driveHandler.IsFolderInCache(tf))
                                                           .Select(tf => this.ConstructDirectoryAdapter(tf));

            IEnumerable<IFileSystemItemAdapter> files =
                this.serviceLocator.Cache.SyncDataCache.GetFilesInFolder(this.trackedFolder.Id)
                    .Where(tf =>
                           {
                               long length;
                               return this.driveHandler.IsFileInCache(tf, out length);
                           })
                    .Select(tf => this.ConstructFileAdapter(tf));

            // Directories are listed before files.
            return dirs.Concat(files);
        }

        public void Move(SyncPath destSyncPath)
        {
            log.DebugFormat("Moving directory '{0}' to new path: {1}", this.SyncPath, destSyncPath);
        }

        /// <summary>
        /// Needs both a resolved tracked folder and the drive handler reporting it as visible;
        /// ExistsInCache adds the requirement that the folder is cached.
        /// </summary>
        public bool Exists => this.trackedFolder != null && this.serviceLocator.Drive.DriveHandler.IsItemVisibleToFileSystem(this.trackedFolder);

        public bool ExistsInCache => this.Exists && this.driveHandler.IsFolderInCache(this.trackedFolder);

        public SyncPath SyncPath { get; }

        public void Delete()
        {
            // RecursiveDelete and SoftDelete both call this, so all three delete variants remove
            // the same cache entry by SyncPath.
            this.driveCacheManager.RemoveFromCache(this.SyncPath);
        }

        public void RecursiveDelete()
        {
            this.Delete();
        }

        public void Create()
        {
            throw new InvalidOperationException("Directory creation is not supported.");
        }

        public void SoftDelete()
        {
            this.Delete();
        }

        public FileAttributes FileAttributes
        {
            get
            {
                this.AssertExists();

                // The Directory flag is always OR-ed in, so callers see a directory whatever
                // attributes are stored.
                return this.trackedFolder.Attributes.AsFileAttributes() | FileAttributes.Directory;
            }
        }

        public DateTime CreationTimeUtc
        {
            get
            {
                this.AssertExists();

                return this.trackedFolder.CreationTimeUtc;
            }
        }

        public DateTime LastWriteTimeUtc
        {
            get
            {
                this.AssertExists();

                // Falls back to the creation time when no write time was recorded.
                return this.trackedFolder.LastWriteTimeUtc ?? this.trackedFolder.CreationTimeUtc;
            }
        }

        public DateTime LastAccessTimeUtc
        {
            get
            {
                this.AssertExists();

                // Access time is read from the local cached copy at pathInCache. If that copy is
                // missing, the result falls back to LastWriteTimeUtc, which may itself be the
                // creation time.
                IDirectoryAdapter localDirectoryAdapter = this.serviceLocator.IO.FileSystemAdapter.GetDirectory(this.pathInCache);
                if (!localDirectoryAdapter.Exists)
                    return this.LastWriteTimeUtc;
                return localDirectoryAdapter.LastAccessTimeUtc;
            }
        }

        public bool IsReparsePoint
        {
            get
            {
                this.AssertExists();
                return this.IsReparsePoint_Int();
            }
        }

        protected abstract bool IsReparsePoint_Int();

        /// <summary>
        /// Only checks that a tracked folder was resolved; a folder the drive handler hides still
        /// passes, unlike Exists.
        /// </summary>
        private void AssertExists()
        {
            if (this.trackedFolder == null)
                throw new DirectoryNotFoundException($"The directory '{this.SyncPath}' does not exist in the synced cache (deleted or not yet fully synced)");
        }

        /// <summary>
        /// Example: for a path with no entry in the sync data cache, both trackedFolder and
        /// pathInCache become null, and later accessors then throw DirectoryNotFoundException.
        /// </summary>
        private void Refresh()
        {
            TrackedFolder folder;
            if (this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(this.SyncPath, out folder))
            {
                this.trackedFolder = folder;
                this.pathInCache = this.serviceLocator.Drive.DriveCacheManager.GetPathInCache(this.trackedFolder);
            }
            else
            {
                this.trackedFolder = null;
                this.pathInCache = null;
            }
        }

        protected readonly ServiceLocator serviceLocator;
        protected readonly IDriveCacheManager driveCacheManager;
        protected readonly IDriveHandler driveHandler;

        /// <summary>
        /// Null when the path lookup found nothing; pathInCache is the location of the folder's
        /// local cached copy.
        /// </summary>
        protected TrackedFolder trackedFolder;
        protected SyncPath pathInCache;
        /// <summary>
        /// Static, so every subclass instance writes to the one logger named after
        /// DirectoryAdapter.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(typeof(DirectoryAdapter));
    }
}
