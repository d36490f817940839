using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.CloudEvents;
using Dordalor.Client.Delete;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.MoveRename;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Retlang.Channels;
using Retlang.Fibers;
using Xunit;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// Cloud moves and deletes carried out on disk, from the cloud event processor through the
    /// engine's own channels to the remote move renamer and the deleter on their fibers, over a
    /// locally mapped sync point in a temp folder with the engine's cache and data store (SQLite
    /// in memory).
    /// </summary>
    [Collection("Registry")]
    public class CloudChangesOnDiskTests : EngineRig
    {
        private readonly CloudEventProcessor processor = new CloudEventProcessor();
        /// <summary>
        /// Announcements arrive from the fibers' own threads, so they are gathered in a thread-safe
        /// collection and awaited by Next.
        /// </summary>
        private readonly BlockingCollection<string> announced = new BlockingCollection<string>();

        public CloudChangesOnDiskTests() : base("apply")
        {
            var sl = this.serviceLocator;
            FibersOnOwnThreads();
            // Unlike the event tests, IO runs on a real fiber thread here, so moves and deletes
            // happen asynchronously.
            var ioFiber = new ThreadFiber(new Executor(), "IO", true, ThreadPriority.Normal);
            ioFiber.Start();
            sl.IO.Fiber = new StateFiberWrapper(ioFiber, "IO");
            // IO.Thread is set from inside the fiber so that it names the fiber's own thread.
            sl.IO.Fiber.LockAndRun("IO thread", () => sl.IO.Thread = Thread.CurrentThread);
            sl.IO.FileSystem = new Dordalor.Client.IO.FileSystem();
            sl.IO.FileSystemAdapter = new Dordalor.Client.FileSystemAdapter();
            sl.MoveRename.MoveRenameStrategy = new MoveRenameStrategy();
            sl.MoveRename.UnableToMoveTrackedItemHandler = new UnableToMoveTrackedItemHandler();
            sl.MoveRename.RemoteMoveRenamer = new RemoteMoveRenamer();
            sl.Delete.Deleter = new Deleter();

            // Every component is initialized before the processor, and sync points and exclusions
            // are started on the IO fiber, before any sync point is added.
            UseSyncPointsAndExclusions();
            ((MoveRenameStrategy)sl.MoveRename.MoveRenameStrategy).Initialize(sl);
            ((UnableToMoveTrackedItemHandler)sl.MoveRename.UnableToMoveTrackedItemHandler).Initialize(sl);
            ((RemoteMoveRenamer)sl.MoveRename.RemoteMoveRenamer).Initialize(sl);
            ((Deleter)sl.Delete.Deleter).Initialize(sl);
            this.processor.Initialize(sl);
            Io(StartSyncPointsAndExclusions);

            this.syncPoint = TeamSyncPoint();
            Io(() => ((SyncPointSet)sl.Sync.SyncPointSet).UpdateSyncPoint(this.syncPoint));

            // Handlers run on whichever thread publishes, which is why the collection must be
            // thread-safe.
            sl.MoveRename.RemoteFileMoveProcessed.SubscribeOnProducerThreads(m => this.announced.Add("moved " + m.OriginalSyncPath.OriginalName + ">" + m.TrackedItem.SyncPath.OriginalName));
            sl.Delete.RemoteFileDeletedProcessed.SubscribeOnProducerThreads(f => this.announced.Add("deleted " + f.SyncPath.OriginalName));
            sl.Delete.RemoteFolderDeletedProcessed.SubscribeOnProducerThreads(f => this.announced.Add("deleted " + f.SyncPath.OriginalName));
            sl.IO.FileCreatedOrModified.SubscribeOnProducerThreads(f => this.announced.Add("check " + f.SyncPath.OriginalName));
        }

        private void Io(Action action)
        {
            this.serviceLocator.IO.Fiber.LockAndRun("test", action);
        }

        private void Modify(Action<ISyncDataCacheModifier> change)
        {
            Io(() => this.serviceLocator.Cache.SyncDataCache.ModifySyncData(change));
        }

        private string OnDisk(string relative)
        {
            return At(relative).CalculateOriginalPath();
        }

        private TrackedFile TrackedFile(string relative)
        {
            TrackedFile trackedFile;
            return this.serviceLocator.Cache.SyncDataCache.TryGetFile(this.syncPoint, At(relative), out trackedFile) ? trackedFile : null;
        }

        private TrackedFolder TrackedFolder(string relative)
        {
            TrackedFolder trackedFolder;
            return this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(this.syncPoint, At(relative), out trackedFolder) ? trackedFolder : null;
        }

        /// <summary>A synchronized file on disk and in the cloud as cloudId.</summary>
        private void SeedFile(string relative, long cloudId)
        {
            // The record takes its last write time from disk, and its length 5 matches "hello", so
            // the file counts as unchanged.
            System.IO.File.WriteAllText(OnDisk(relative), "hello");
            var lastWrite = System.IO.File.GetLastWriteTimeUtc(OnDisk(relative));
            Modify(m => m.CreateFileRecord(this.syncPoint, At(relative), SyncState.Synchronized, 1, null, 5,
                ActiveState.True, DateTime.UtcNow, lastWrite, null, cloudId, 1, 5, null, lastWrite, null, null));
        }

        private void SeedFolder(string relative, long cloudId)
        {
            Directory.CreateDirectory(OnDisk(relative));
            Modify(m => m.CreateFolderRecord(this.syncPoint, At(relative), cloudId, ActiveState.True,
                SyncDirState.Synchronized, null, null, DateTime.UtcNow));
        }

        private void Process(params Event[] events)
        {
            Modify(m =>
                this.processor.ProcessEvents(m, this.syncPoint, events, new Dictionary<SyncPath, TrackedFile>(), new Dictionary<SyncPath, TrackedFolder>()));
        }

        /// <summary>
        /// On timeout this returns "nothing", so a missing announcement fails an equality assertion
        /// instead of hanging the test. The default wait is 5 seconds.
        /// </summary>
        private string Next(int seconds = 5)
        {
            string message;
            return this.announced.TryTake(out message, TimeSpan.FromSeconds(seconds)) ? message : "nothing";
        }

        private static Event FileMoved(long cloudId, string folder, string name)
        {
            // VirtualPath is the folder relative to the sync point root, in backslash form with
            // separators on both ends.
            return new Event { Type = EventType.FileMovedAndRenamed.ToString(), File = new Dordalor.Client.Rest.File { FileId = cloudId, VirtualPath = folder, Filename = name, LatestVersionId = 1, Length = 5 } };
        }

        [Fact]
        public void A_cloud_move_of_a_file_on_disk_moves_it_here()
        {
            SeedFolder("docs", 130);
            SeedFile("kept.txt", 501);

            // The folder "\docs\" plus the name "k2.txt" puts the file at docs/k2.txt.
            Process(FileMoved(501, @"\docs\", "k2.txt"));

            Assert.Equal("moved kept.txt>k2.txt", Next());
            Assert.False(System.IO.File.Exists(OnDisk("kept.txt")));
            Assert.Equal("hello", System.IO.File.ReadAllText(OnDisk("docs/k2.txt")));
            Assert.Null(TrackedFile("kept.txt"));
            // Once carried out, the record at the new path no longer counts as moved in the cloud,
            // and it keeps cloud id 501.
            Assert.False(TrackedFile("docs/k2.txt").IsMovedInCloud);
            Assert.Equal(501L, TrackedFile("docs/k2.txt").CloudFileId);
        }

        [Fact]
        public void A_file_locked_on_this_device_follows_its_cloud_move_once_unlocked()
        {
            SeedFolder("docs", 130);
            SeedFile("kept.txt", 501);
            var settings = this.serviceLocator.Settings.RegistrySettings;
            // The lock's owner is this user on this machine, taken from settings. This is what
            // holds the move back.
            var fileLock = new Dordalor.Client.Cache.FileLock(DateTime.UtcNow, DateTime.UtcNow.AddHours(1), settings.UserId, settings.MachineId);
            Modify(m => m.UpdateRecord(TrackedFile("kept.txt").SetLock(fileLock)));

            Process(FileMoved(501, @"\docs\", "k2.txt"));

            // Nothing is expected here, so the wait is only one second.
            Assert.Equal("nothing", Next(1));
            Assert.True(System.IO.File.Exists(OnDisk("kept.txt")));
            Assert.True(TrackedFile("kept.txt").IsMovedInCloud);

            Modify(m => m.UpdateRecord(TrackedFile("kept.txt").SetLock(null)));
            // The lock is cleared in the cache before the unlock is published, so the move
            // follower finds the file free.
            this.serviceLocator.Sync.FileUnlocked.Publish(new FileUnlockedMessage(TrackedFile("kept.txt"), fileLock));

            // The move now runs on the fibers, so this waits longer than the default.
            Assert.Equal("moved kept.txt>k2.txt", Next(15));
            Assert.True(System.IO.File.Exists(OnDisk("docs/k2.txt")));
        }

        [Fact]
        public void A_file_whose_cloud_move_lands_on_another_tracked_file_stays_and_syncs_again()
        {
            SeedFolder("docs", 130);
            SeedFile("docs/k2.txt", 502);
            SeedFile("kept.txt", 501);
            // Locked elsewhere, which does not hold the move back.
            var elsewhere = new Dordalor.Client.Cache.FileLock(DateTime.UtcNow, DateTime.UtcNow.AddHours(1), Guid.NewGuid(), Guid.NewGuid());
            Modify(m => m.UpdateRecord(TrackedFile("kept.txt").SetLock(elsewhere)));

            Process(FileMoved(501, @"\docs\", "k2.txt"));

            // The target path is already tracked as cloud file 502. The local file stays put,
            // loses its lock and move, and goes back to the hasher as a new local file.
            Assert.Equal("check kept.txt", Next());
            Assert.True(System.IO.File.Exists(OnDisk("kept.txt")));
            Assert.Equal(502L, TrackedFile("docs/k2.txt").CloudFileId);
            Assert.False(TrackedFile("kept.txt").IsMovedInCloud);
            Assert.Equal(SyncState.Added_NeedsHash, TrackedFile("kept.txt").SyncState);
            Assert.Null(TrackedFile("kept.txt").Lock);
        }

        [Fact]
        public void A_file_whose_cloud_move_lands_on_a_local_folder_comes_down_beside_it_and_the_folder_waits()
        {
            SeedFolder("docs", 130);
            Directory.CreateDirectory(OnDisk("docs/k2.txt"));
            // No cloud id and the Added state: the folder exists only here.
            Modify(m => m.CreateFolderRecord(this.syncPoint, At("docs/k2.txt"), null, ActiveState.True,
                SyncDirState.Added, null, null, DateTime.UtcNow));
            SeedFile("kept.txt", 501);

            Process(FileMoved(501, @"\docs\", "k2.txt"));

            // The local copy is removed. The cloud file is recorded at the folder's path, and the
            // folder is marked as conflicting with it.
            Assert.Equal("deleted kept.txt", Next());
            Assert.False(System.IO.File.Exists(OnDisk("kept.txt")));
            Assert.Null(TrackedFile("kept.txt"));
            Assert.Equal(SyncDirState.CantSyncWithCloud, TrackedFolder("docs/k2.txt").SyncDirState);
            Assert.Equal(CantChangeDirReason.ConflictingFile, TrackedFolder("docs/k2.txt").CantChangeDirReason);
            Assert.Equal(SyncState.AddedInCloud, TrackedFile("docs/k2.txt").SyncState);
            Assert.Equal(501L, TrackedFile("docs/k2.txt").CloudFileId);
        }

        [Fact]
        public void A_cloud_delete_removes_unchanged_files_and_then_their_emptied_folders_here()
        {
            SeedFolder("docs", 130);
            SeedFolder("docs/empty", 131);
            SeedFile("docs/a.txt", 601);

            Process(new Event { Type = EventType.DirDeleted.ToString(), Folder = new Folder { FolderId = 130, VirtualPath = @"\docs\" } });

            // The file goes to the hasher; the empty folder goes at once, its parent waits.
            Assert.Equal(new[] { "check a.txt", "deleted empty" }, new[] { Next(), Next() });
            Assert.False(Directory.Exists(OnDisk("docs/empty")));
            Assert.True(System.IO.File.Exists(OnDisk("docs/a.txt")));
            // The parent folder stays tracked until its content is gone.
            Assert.NotNull(TrackedFolder("docs"));

            // The hasher's verdict, unchanged, as it hands it on.
            TrackedFile unchanged = null;
            // This stands in for the hasher finding the file unchanged and handing it on with its
            // folder.
            Modify(m => unchanged = m.UpdateRecord(TrackedFile("docs/a.txt").SetSyncState(SyncState.Synchronized)));
            this.serviceLocator.Delete.DeletesAvailable.Publish(new TrackedFoldersAndFiles(new[] { TrackedFolder("docs") }, new[] { unchanged }));

            // The file goes first, then the folder it emptied.
            Assert.Equal(new[] { "deleted a.txt", "deleted docs" }, new[] { Next(), Next() });
            Assert.False(Directory.Exists(OnDisk("docs")));
            Assert.Null(TrackedFile("docs/a.txt"));
            Assert.Null(TrackedFolder("docs"));
        }

        [Fact]
        public void A_cloud_deleted_file_changed_here_since_it_was_hashed_is_kept_and_rechecked()
        {
            SeedFile("a.txt", 601);
            TrackedFile inactive = null;
            // Marking the file inactive is what a cloud delete does. The write below changes it
            // after that.
            Modify(m => inactive = m.UpdateRecord(TrackedFile("a.txt").SetActive(ActiveState.False)));
            System.IO.File.WriteAllText(OnDisk("a.txt"), "hello, edited");

            this.serviceLocator.Delete.DeletesAvailable.Publish(new TrackedFoldersAndFiles(inactive));

            // The changed file goes back to the hasher instead of being deleted.
            Assert.Equal("check a.txt", Next());
            Assert.Equal("hello, edited", System.IO.File.ReadAllText(OnDisk("a.txt")));
            Assert.Equal(SyncState.CheckIfUpdated, TrackedFile("a.txt").SyncState);
            // 13 is the length of "hello, edited", picked up from disk.
            Assert.Equal(13L, TrackedFile("a.txt").Length);
        }
    }
}
