using System;
using System.Collections;
using System.Threading;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// The IO parts: the IO fiber and its thread (the only thread that changes the sync data), the
    /// data store, the file system access, and the channels that tell of changes to tracked files
    /// and folders.
    /// </summary>
    public class IOLocator
    {
        public IChannel<TrackedFile> FileCreatedOrModified { get; set; } = new NamedChannel<TrackedFile>("IO.FileCreatedOrModified");
        public IChannel<TrackedFile> FileReadyForUpload { get; set; } = new NamedChannel<TrackedFile>("IO.FileReadyForUpload");
        public IChannel<TrackedFile> FileDeleted { get; set; } = new NamedChannel<TrackedFile>("IO.FileDeleted");
        public IChannel<TrackedFile> FileMoved { get; set; } = new NamedChannel<TrackedFile>("IO.FileMoved");
        public IChannel<TrackedFile> FileDownloaded { get; set; } = new NamedChannel<TrackedFile>("IO.FileDownloaded");
        public IChannel<TrackedFile> FileUploaded { get; set; } = new NamedChannel<TrackedFile>("IO.FileUploaded");
        public IChannel<TrackedFolder> FolderCreated { get; set; } = new NamedChannel<TrackedFolder>("IO.FolderCreated");
        public IChannel<TrackedFolder> FolderDeleted { get; set; } = new NamedChannel<TrackedFolder>("IO.FolderDeleted");
        public IChannel<TrackedFolder> FolderMoved { get; set; } = new NamedChannel<TrackedFolder>("IO.FolderMoved");
        public IChannel<TrackedFolder> FolderReadyToSubmit { get; set; } = new NamedChannel<TrackedFolder>("IO.FolderReadyToSubmit");
        public IChannel<SyncPoint> SyncPointBeingWatched { get; set; } = new NamedChannel<SyncPoint>("IO.SyncPointBeingWatched");
        public IChannel<object> DataStoreConnectionClosing { get; set; } = new NamedChannel<object>("IO.DataStoreConnectionClosing");

        /// <summary>
        /// The fiber every change of the sync data runs on.
        /// </summary>
        public IStateFiberWrapper Fiber { get; set; }

        /// <summary>
        /// The thread of the IO fiber.
        /// </summary>
        public Thread Thread { get; set; }

        public IDataStore DataStore { get; set; }
        public IDataStoreConnector DataStoreConnector { get; set; }
        public IDataStoreUpgrader DataStoreUpgrader { get; set; }
        public IFileSystemAdapter FileSystemAdapter { get; set; }
        public IFileSystem FileSystem { get; set; }
        public IIoDeleter IoDeleter { get; set; }
        public IIniFileWrapper IniFileWrapper { get; set; }

        /// <summary>
        /// Watches the folders of the locally mapped sync points.
        /// </summary>
        public IWatcher Watcher { get; set; }

        /// <summary>
        /// Runs the action on the IO thread and returns when it has run. On the IO thread itself
        /// it runs at once; an exception it throws is thrown again here.
        /// </summary>
        public void Execute(Action action)
        {
            if (Thread == null || Thread.ManagedThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                action();
                return;
            }

            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Fiber.Enqueue(nameof(Execute), () =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                throw new AggregateException(error);
            }
        }

        public IEnumerable Objects
        {
            get
            {
                yield return DataStore;
                yield return DataStoreConnector;
                yield return DataStoreUpgrader;
                yield return FileSystemAdapter;
                yield return FileSystem;
                yield return IoDeleter;
                yield return IniFileWrapper;
                yield return Watcher;
            }
        }
    }
}
