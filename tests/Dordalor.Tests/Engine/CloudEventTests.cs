using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.CloudEvents;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Retlang.Channels;
using Xunit;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The service's news feed events taken into the engine's own cache and data store (SQLite in
    /// memory) for a locally mapped sync point, by the cloud event processor. The test thread
    /// stands for the IO thread.
    /// </summary>
    [Collection("Registry")]
    public class CloudEventTests : EngineRig
    {
        private readonly CloudEventProcessor processor = new CloudEventProcessor();
        /// <summary>
        /// A plain list is used because it is read right after Process returns, with no waiting.
        /// Each Process call clears it first.
        /// </summary>
        private readonly List<string> announced = new List<string>();

        public CloudEventTests() : base("events")
        {
            var sl = this.serviceLocator;
            FibersOnOwnThreads();
            // IO calls run inline on the test thread, so everything below happens synchronously.
            IoOnTestThread();
            sl.Drive.DriveHandler = new Dordalor.Client.Drive.DisabledDriveHandler();
            sl.Sync.SyncPointSet = new SyncPointSet();
            sl.CloudEvents.CloudEventProcessor = this.processor;

            ((SyncDataCache)sl.Cache.SyncDataCache).Initialize(sl);
            ((SyncPointSet)sl.Sync.SyncPointSet).Initialize(sl);
            this.processor.Initialize(sl);
            sl.Cache.SyncDataCache.StartState();
            ((SyncPointSet)sl.Sync.SyncPointSet).StartState();

            this.syncPoint = TeamSyncPoint();
            ((SyncPointSet)sl.Sync.SyncPointSet).UpdateSyncPoint(this.syncPoint);

            sl.Download.DownloadsAvailable.SubscribeOnProducerThreads(m => this.announced.Add("download " + string.Join(",",
                m.TrackedFolders.Select(f => f.SyncPath.OriginalName).Concat(m.TrackedFiles.Select(f => f.SyncPath.OriginalName)))));
            sl.MoveRename.MovesAvailable.SubscribeOnProducerThreads(m => this.announced.Add("move " + string.Join(",",
                m.TrackedFolders.Select(f => f.SyncPath.OriginalName).Concat(m.TrackedFiles.Select(f => f.SyncPath.OriginalName)))));
            sl.Delete.DeletesAvailable.SubscribeOnProducerThreads(m => this.announced.Add("delete " + string.Join(",",
                m.TrackedFolders.Select(f => f.SyncPath.OriginalName).Concat(m.TrackedFiles.Select(f => f.SyncPath.OriginalName)))));
            sl.IO.FileCreatedOrModified.SubscribeOnProducerThreads(f => this.announced.Add("check " + f.SyncPath.OriginalName));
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

        /// <summary>A file the cache already tracks, in the cloud as cloudId at version 1.</summary>
        private void SeedFile(string relative, SyncState syncState, long cloudId)
        {
            // Seeded files are at version 1 with length 5. An event at the same version therefore
            // reads as the client's own change coming back.
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m => m.CreateFileRecord(this.syncPoint, At(relative), syncState, 1, null, 5,
                ActiveState.True, DateTime.UtcNow, DateTime.UtcNow, null, cloudId, 1, 5, null, null, null, null));
        }

        private void SeedFolder(string relative, SyncDirState syncDirState, long cloudId)
        {
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m => m.CreateFolderRecord(this.syncPoint, At(relative), cloudId, ActiveState.True,
                syncDirState, null, null, DateTime.UtcNow));
        }

        private static Event FileEvent(EventType type, long cloudId, string folder, string name, long version = 1)
        {
            // Events default to version 1, which matches the seeded records.
            return new Event { Type = type.ToString(), File = new Dordalor.Client.Rest.File { FileId = cloudId, VirtualPath = folder, Filename = name, LatestVersionId = version, Length = 7 } };
        }

        private static Event FolderEvent(EventType type, long cloudId, string virtualPath)
        {
            return new Event { Type = type.ToString(), Folder = new Folder { FolderId = cloudId, VirtualPath = virtualPath } };
        }

        private void Process(params Event[] events)
        {
            this.announced.Clear();
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
                this.processor.ProcessEvents(m, this.syncPoint, events, new Dictionary<SyncPath, TrackedFile>(), new Dictionary<SyncPath, TrackedFolder>()));
        }

        [Fact]
        public void A_lock_taken_in_the_cloud_is_set_on_the_file_and_cleared_when_it_is_removed()
        {
            SeedFile("kept.txt", SyncState.Synchronized, 501);
            var owner = Guid.NewGuid();
            var locked = FileEvent(EventType.FileLockAdded, 501, @"\", "kept.txt");
            // Only the locking event is given an id.
            locked.Id = 1;
            locked.File.Lock = new Dordalor.Client.Rest.FileLock
            {
                StartDateUtc = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), ExpiresAtUtc = new DateTime(2026, 1, 2, 4, 4, 5, DateTimeKind.Utc),
                OwnerUser = new Dordalor.Client.Rest.User { Id = owner }, OwnerDevice = new Dordalor.Client.Rest.Machine { Id = Guid.NewGuid() },
            };
            // Subscribed after seeding, so only the lock changes from Process are recorded.
            this.serviceLocator.Sync.FileLocked.SubscribeOnProducerThreads(f => this.announced.Add("locked " + f.Lock.OwnerUserId));
            this.serviceLocator.Sync.FileUnlocked.SubscribeOnProducerThreads(m => this.announced.Add("unlocked " + m.RemovedFileLock.OwnerUserId));

            Process(locked);

            Assert.Equal(owner, TrackedFile("kept.txt").Lock.OwnerUserId);
            Assert.Equal(locked.File.Lock.ExpiresAtUtc, TrackedFile("kept.txt").Lock.ExpiresAtUtc);
            Assert.Equal(new[] { "locked " + owner }, this.announced.ToArray());

            // This event carries no lock. The owner reported as unlocked comes from the lock that
            // was stored.
            Process(FileEvent(EventType.FileLockRemoved, 501, @"\", "kept.txt"));

            Assert.Null(TrackedFile("kept.txt").Lock);
            Assert.Equal(new[] { "unlocked " + owner }, this.announced.ToArray());
        }

        [Fact]
        public void Events_under_untracked_folders_and_the_clients_own_changes_coming_back_change_nothing()
        {
            SeedFile("kept.txt", SyncState.Synchronized, 501);

            // In order: a file and a folder under an untracked folder, an update at the tracked
            // version, a move to the file's own place, and an unknown event type.
            Process(FileEvent(EventType.FileCreated, 503, @"\nope\", "a.txt"),
                FolderEvent(EventType.DirCreated, 131, @"\nope\deep\"),
                FileEvent(EventType.FileUpdated, 501, @"\", "kept.txt"),
                FileEvent(EventType.FileMoved, 501, @"\", "kept.txt"),
                new Event { Type = "SomethingNew", File = new Dordalor.Client.Rest.File { FileId = 501 } });

            Assert.Null(TrackedFolder("nope"));
            Assert.Equal(SyncState.Synchronized, TrackedFile("kept.txt").SyncState);
            Assert.False(TrackedFile("kept.txt").ShouldDownload);
            Assert.False(TrackedFile("kept.txt").IsMovedInCloud);
            Assert.Empty(this.announced);
        }

        [Fact]
        public void Cloud_moves_are_recorded_for_items_on_disk_and_applied_to_items_only_in_the_cloud()
        {
            SeedFolder("docs", SyncDirState.Synchronized, 130);
            SeedFolder("new", SyncDirState.AddedInCloud, 131);
            SeedFile("kept.txt", SyncState.Synchronized, 501);
            SeedFile("cloud.txt", SyncState.VisibleInSyncDrive, 502);

            // Renaming a cloud-only file and moving a cloud-only folder change their paths right
            // away. The last move brings an untracked file into a tracked folder.
            Process(FileEvent(EventType.FileMovedAndRenamed, 501, @"\docs\", "k2.txt"),
                FileEvent(EventType.FileRenamed, 502, @"\", "c2.txt"),
                FolderEvent(EventType.DirMoved, 131, @"\docs\new\"),
                FolderEvent(EventType.DirRenamed, 130, @"\papers\"),
                FileEvent(EventType.FileMoved, 504, @"\docs\", "from-elsewhere.txt"));

            // On disk: where the cloud put it is kept for the move follower; the path stays.
            Assert.Equal(TrackedFolder("docs").Id, TrackedFile("kept.txt").CloudMovedParentId);
            Assert.Equal("k2.txt", TrackedFile("kept.txt").CloudMovedName);
            Assert.Equal("papers", TrackedFolder("docs").CloudMovedName);
            // The cloud-only file's record moved to the new name with the same cloud id.
            Assert.Null(TrackedFile("cloud.txt"));
            Assert.Equal(502L, TrackedFile("c2.txt").CloudFileId);
            Assert.Equal(131L, TrackedFolder("docs/new").CloudFolderId);
            // A file moved in from an untracked place becomes a new download.
            Assert.Equal(SyncState.AddedInCloud, TrackedFile("docs/from-elsewhere.txt").SyncState);
            // Items on disk are handed on together in one move batch, after the download.
            Assert.Equal(new[] { "download from-elsewhere.txt", "move docs,kept.txt" }, this.announced.ToArray());
        }

        [Fact]
        public void Cloud_deletes_drop_what_is_only_in_the_cloud_and_hand_copies_on_disk_to_the_hasher()
        {
            SeedFolder("docs", SyncDirState.Synchronized, 130);
            SeedFolder("docs/new", SyncDirState.AddedInCloud, 131);
            SeedFile("docs/a.txt", SyncState.Synchronized, 601);
            SeedFile("docs/b.txt", SyncState.VisibleInSyncDrive, 602);
            SeedFile("docs/new/c.txt", SyncState.AddedInCloud, 603);
            SeedFile("docs/edited.txt", SyncState.Updated, 604);

            // The second event names the path "\", the sync point's own root.
            Process(FolderEvent(EventType.DirDeleted, 130, @"\docs\"), FolderEvent(EventType.DirDeleted, 120, @"\"));

            // The copy on disk is only marked inactive and is sent for a check, so the
            // announcement is "check a.txt".
            Assert.Equal(ActiveState.False, TrackedFile("docs/a.txt").Active);
            Assert.Equal(SyncState.CheckIfUpdated, TrackedFile("docs/a.txt").SyncState);
            // Files and folders that exist only in the cloud are dropped from the cache at once.
            Assert.Null(TrackedFile("docs/b.txt"));
            Assert.Null(TrackedFolder("docs/new"));
            Assert.Null(TrackedFile("docs/new/c.txt"));
            // A local change on its way up is left to it.
            Assert.Equal(SyncState.Updated, TrackedFile("docs/edited.txt").SyncState);
            Assert.True(TrackedFile("docs/edited.txt").IsActive);
            Assert.Equal(ActiveState.False, TrackedFolder("docs").Active);
            // The sync point's own root is not deleted by an event.
            Assert.True(TrackedFolder("").IsActive);
            // Only the folder goes to the deleter. Its file waits for the hasher.
            Assert.Equal(new[] { "check a.txt", "delete docs" }, this.announced.ToArray());
        }
    }
}
