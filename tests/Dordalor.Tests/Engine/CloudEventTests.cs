using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.CloudEvents;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Serializers;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Tests.Rest;
using Retlang.Channels;
using Retlang.Fibers;
using Xunit;
using Serialized = Dordalor.Client.Sync.Serialized;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The service's news feed events taken into the engine's own cache and data store (SQLite in
    /// memory) for a locally mapped sync point, by the cloud event processor, and once through the
    /// tracker over the session answered on this machine's loopback. The test thread stands for
    /// the IO thread.
    /// </summary>
    [Collection("Registry")]
    public class CloudEventTests : EngineRig
    {
        private readonly CloudEventProcessor processor = new CloudEventProcessor();
        private readonly List<string> announced = new List<string>();

        public CloudEventTests() : base("events")
        {
            var sl = this.serviceLocator;
            FibersOnOwnThreads();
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

        /// <summary>
        /// Runs the tracker runs times over the session, the service's calls answered on this
        /// machine's loopback by answer (the machine's sign-in aside); returns the news feed
        /// queries it made.
        /// </summary>
        private List<string> Track(Func<System.Net.HttpListenerRequest, LoopbackService.Reply> answer, int runs = 1)
        {
            var feedQueries = new List<string>();
            var previousMachineToken = this.serviceLocator.Settings.RegistrySettings.MachineToken;
            this.serviceLocator.Settings.RegistrySettings.MachineToken = "machine-secret".ConvertStringToSecureString();
            using (var service = new LoopbackService(request =>
            {
                if (request.Url.AbsolutePath.StartsWith("/tokens/machine/"))
                {
                    return new LoopbackService.Reply { Body = LoopbackService.Xml(new[] { new Dordalor.Client.Rest.Token { Id = "t1", Duration = 60 } }, "ArrayOfToken") };
                }
                if (request.Url.AbsolutePath.EndsWith("/newsfeed"))
                {
                    feedQueries.Add(request.Url.Query);
                }
                return answer(request) ?? new LoopbackService.Reply { Body = LoopbackService.Xml(new Dordalor.Client.Rest.Policy()) };
            }))
            {
                try
                {
                    var sl = this.serviceLocator;
                    sl.Application = new Dordalor.Client.Application();
                    ((Dordalor.Client.Application)sl.Application).Initialize(sl);
                    var serverUrls = new ServerUrls();
                    serverUrls.InitializeUrls(sl);
                    sl.ServerUrls = serverUrls;
                    Directory.CreateDirectory(Path.GetDirectoryName(sl.Paths.RegionalOrchestrationLayersPath));
                    using (var stream = System.IO.File.Create(sl.Paths.RegionalOrchestrationLayersPath))
                    {
                        new XmlSerializer<Serialized.RegionalOrchestrationLayer[]>().Serialize(stream, new[]
                        {
                            new Serialized.RegionalOrchestrationLayer { Id = HomeLayer, Name = "home", ServiceBaseUrl = service.BaseUrl, IsHome = true },
                        });
                    }
                    var client = new Dordalor.Client.WebServicesClient(new Dordalor.Client.Sync.WebServicesClient());
                    sl.Sync.WebServicesClient = client;
                    sl.Sync.RegionalOrchestrationLayerSet = new RegionalOrchestrationLayerSet();
                    var session = new Session();
                    sl.Sync.Session = session;
                    client.Initialize(sl);
                    ((RegionalOrchestrationLayerSet)sl.Sync.RegionalOrchestrationLayerSet).Initialize(sl);
                    session.Initialize(sl);
                    sl.Sync.RegionalOrchestrationLayerSet.StartState();
                    session.ReLogin();
                    var tracker = new CloudEventTracker();
                    tracker.Initialize(sl);
                    for (var i = 0; i < runs; i++)
                    {
                        this.announced.Clear();
                        tracker.GetEventsForSyncPoint(this.syncPoint, new Dictionary<SyncPath, TrackedFile>(), new Dictionary<SyncPath, TrackedFolder>());
                    }
                }
                finally
                {
                    this.serviceLocator.Settings.RegistrySettings.MachineToken = previousMachineToken;
                }
            }
            return feedQueries;
        }

        private static LoopbackService.Reply Events(params Event[] events)
        {
            return new LoopbackService.Reply { Body = LoopbackService.Xml(events, "ArrayOfEvent") };
        }

        private long NewestEventId()
        {
            long newestEventId;
            Assert.True(this.serviceLocator.Cache.SyncDataCache.TryGetNewestEventId(this.syncPoint.Id, out newestEventId));
            return newestEventId;
        }

        [Fact]
        public void The_news_feed_brings_new_changed_and_deleted_cloud_items_their_hashes_and_its_newest_event_id_into_the_cache()
        {
            SeedFile("kept.txt", SyncState.Synchronized, 501);
            SeedFile("gone.txt", SyncState.VisibleInSyncDrive, 502);
            var hash = new string('A', 64);
            var events = new[]
            {
                FolderEvent(EventType.DirCreated, 130, @"\docs\"),
                FileEvent(EventType.FileCreated, 503, @"\docs\", "a.txt"),
                FileEvent(EventType.FileUpdated, 501, @"\", "kept.txt", 2),
                FileEvent(EventType.FileDeleted, 502, @"\", "gone.txt"),
            };
            for (var i = 0; i < events.Length; i++)
            {
                events[i].Id = i + 1;
            }

            // As the service does, the feed's files carry their hash only when it is asked for.
            Track(request =>
            {
                if (request.Url.AbsolutePath != "/syncpoints/12/newsfeed" || request.QueryString["since"] != "0")
                {
                    return null;
                }
                events[1].File.Hash = request.QueryString["include"].Contains("hash") ? hash : null;
                return Events(events);
            });

            Assert.Equal(SyncDirState.AddedInCloud, TrackedFolder("docs").SyncDirState);
            Assert.Equal(130L, TrackedFolder("docs").CloudFolderId);
            Assert.Equal(SyncState.AddedInCloud, TrackedFile("docs/a.txt").SyncState);
            Assert.True(TrackedFile("docs/a.txt").ShouldDownload);
            // The downloader checks what it fetched against this hash.
            Assert.Equal(hash, TrackedFile("docs/a.txt").CloudHash.ToString());
            // The cloud's new version of a synchronized file is fetched over it.
            Assert.Equal(2L, TrackedFile("kept.txt").CloudVersionId);
            Assert.True(TrackedFile("kept.txt").ShouldDownload);
            // Only in the cloud: nothing is left of it here.
            Assert.Null(TrackedFile("gone.txt"));
            Assert.Equal(4L, NewestEventId());
            Assert.Equal(new[] { "download docs,a.txt,kept.txt" }, this.announced.ToArray());
        }

        [Fact]
        public void Events_the_service_no_longer_keeps_have_the_sync_points_metadata_recovered_and_the_feed_go_on_from_its_newest_event()
        {
            this.serviceLocator.MetaData.MetaDataFiber = new PoolFiber();
            var controller = new Dordalor.Client.MetaData.MetaDataVerifierController();
            controller.Initialize(this.serviceLocator);
            this.serviceLocator.MetaData.MetaDataVerifierController = controller;
            var later = FileEvent(EventType.FileCreated, 503, @"\", "later.txt");
            later.Id = 41;

            var feedQueries = Track(request =>
            {
                if (request.Url.AbsolutePath == "/syncpoints/12/newsfeed")
                {
                    return request.QueryString["since"] == "40" ? Events(later) : new LoopbackService.Reply { Status = 416 };
                }
                return request.Url.AbsolutePath == "/syncpoints/12"
                    ? new LoopbackService.Reply { Body = LoopbackService.Xml(new Dordalor.Client.Rest.SyncPoint { Id = 12, Name = "Team", NewestEventId = 40 }) }
                    : null;
            }, 2);

            Assert.Equal(new[] { "since=0", "since=40" }, feedQueries.Select(q => q.Substring(q.IndexOf("since="))).ToArray());
            Assert.Equal(Dordalor.Client.Cache.MetaDataRecoveryReason.CatchUpMetadata, TrackedFolder("").MetaDataRecoveryReason);
            Assert.Equal(SyncState.AddedInCloud, TrackedFile("later.txt").SyncState);
            Assert.Equal(41L, NewestEventId());
        }

        [Fact]
        public void A_lock_taken_in_the_cloud_is_set_on_the_file_and_cleared_when_it_is_removed()
        {
            SeedFile("kept.txt", SyncState.Synchronized, 501);
            var owner = Guid.NewGuid();
            var locked = FileEvent(EventType.FileLockAdded, 501, @"\", "kept.txt");
            locked.Id = 1;
            locked.File.Lock = new Dordalor.Client.Rest.FileLock
            {
                StartDateUtc = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), ExpiresAtUtc = new DateTime(2026, 1, 2, 4, 4, 5, DateTimeKind.Utc),
                OwnerUser = new Dordalor.Client.Rest.User { Id = owner }, OwnerDevice = new Dordalor.Client.Rest.Machine { Id = Guid.NewGuid() },
            };
            this.serviceLocator.Sync.FileLocked.SubscribeOnProducerThreads(f => this.announced.Add("locked " + f.Lock.OwnerUserId));
            this.serviceLocator.Sync.FileUnlocked.SubscribeOnProducerThreads(m => this.announced.Add("unlocked " + m.RemovedFileLock.OwnerUserId));

            Track(request => request.Url.AbsolutePath == "/syncpoints/12/newsfeed" ? Events(locked) : null);

            Assert.Equal(owner, TrackedFile("kept.txt").Lock.OwnerUserId);
            Assert.Equal(locked.File.Lock.ExpiresAtUtc, TrackedFile("kept.txt").Lock.ExpiresAtUtc);
            Assert.Equal(new[] { "locked " + owner }, this.announced.ToArray());

            Process(FileEvent(EventType.FileLockRemoved, 501, @"\", "kept.txt"));

            Assert.Null(TrackedFile("kept.txt").Lock);
            Assert.Equal(new[] { "unlocked " + owner }, this.announced.ToArray());
        }

        [Fact]
        public void Events_under_untracked_folders_and_the_clients_own_changes_coming_back_change_nothing()
        {
            SeedFile("kept.txt", SyncState.Synchronized, 501);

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

            Process(FileEvent(EventType.FileMovedAndRenamed, 501, @"\docs\", "k2.txt"),
                FileEvent(EventType.FileRenamed, 502, @"\", "c2.txt"),
                FolderEvent(EventType.DirMoved, 131, @"\docs\new\"),
                FolderEvent(EventType.DirRenamed, 130, @"\papers\"),
                FileEvent(EventType.FileMoved, 504, @"\docs\", "from-elsewhere.txt"));

            // On disk: where the cloud put it is kept for the move follower; the path stays.
            Assert.Equal(TrackedFolder("docs").Id, TrackedFile("kept.txt").CloudMovedParentId);
            Assert.Equal("k2.txt", TrackedFile("kept.txt").CloudMovedName);
            Assert.Equal("papers", TrackedFolder("docs").CloudMovedName);
            Assert.Null(TrackedFile("cloud.txt"));
            Assert.Equal(502L, TrackedFile("c2.txt").CloudFileId);
            Assert.Equal(131L, TrackedFolder("docs/new").CloudFolderId);
            Assert.Equal(SyncState.AddedInCloud, TrackedFile("docs/from-elsewhere.txt").SyncState);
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

            Process(FolderEvent(EventType.DirDeleted, 130, @"\docs\"), FolderEvent(EventType.DirDeleted, 120, @"\"));

            Assert.Equal(ActiveState.False, TrackedFile("docs/a.txt").Active);
            Assert.Equal(SyncState.CheckIfUpdated, TrackedFile("docs/a.txt").SyncState);
            Assert.Null(TrackedFile("docs/b.txt"));
            Assert.Null(TrackedFolder("docs/new"));
            Assert.Null(TrackedFile("docs/new/c.txt"));
            // A local change on its way up is left to it.
            Assert.Equal(SyncState.Updated, TrackedFile("docs/edited.txt").SyncState);
            Assert.True(TrackedFile("docs/edited.txt").IsActive);
            Assert.Equal(ActiveState.False, TrackedFolder("docs").Active);
            // The sync point's own root is not deleted by an event.
            Assert.True(TrackedFolder("").IsActive);
            Assert.Equal(new[] { "check a.txt", "delete docs" }, this.announced.ToArray());
        }
    }
}
