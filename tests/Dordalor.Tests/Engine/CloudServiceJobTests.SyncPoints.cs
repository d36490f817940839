using System.IO;
using System.Linq;
using System.Threading;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A sync point renamed here (its folder first) and a file moved through the move-renamer (as
    /// the drive moves it), against the cloud service's stand-in.
    /// </summary>
    public partial class CloudServiceJobTests
    {
        [Fact]
        public void ASyncPointRenamedHereIsRenamedOnTheServiceStaysSoAndSyncsAtItsNewPath()
        {
            var local = MapTeam();
            var team = syncService.GetSyncPoints().Single(sp => sp.Name == "Team");
            var lists = 0;
            serviceLocator.Sync.SyncPointsRecieved.SubscribeOnProducerThreads(_ => Interlocked.Increment(ref lists));
            var renamed = Path.Combine(root, "Renamed");
            // The IO thread first handles what the mapping told it, as it has long before anyone
            // renames the folder (the watcher unmaps a sync point whose folder it does not find).
            serviceLocator.IO.Fiber.LockAndRun("test", () => { });

            Directory.Move(local, renamed);
            syncService.Rename(team.Id, "Renamed");

            // The cloud folder is already renamed when Rename returns.
            Assert.True(Directory.Exists(Path.Combine(root, "cloud", "Renamed")));
            File.WriteAllText(Path.Combine(renamed, "local.txt"), "from here");
            File.WriteAllText(Path.Combine(root, "cloud", "Renamed", "cloud.txt"), "from the cloud");
            WaitFor(() => File.Exists(Path.Combine(root, "cloud", "Renamed", "local.txt")), "the upload to the renamed folder");
            WaitFor(() => File.Exists(Path.Combine(renamed, "cloud.txt")), "the download to the renamed folder");
            // After a list from the service, the sync point keeps its new name.
            WaitFor(() => Volatile.Read(ref lists) > 0, "the next sync point list");
            Assert.Equal("Renamed", serviceLocator.Sync.SyncPointSet.GetById(team.Id).Name);
        }

        [Fact]
        public void AFolderSharedInsideASyncPointMovesWithItsRenameAndSyncsAtItsOwnNewName()
        {
            var local = MapTeam();
            var sub = ShareSub(local);
            var team = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");
            serviceLocator.IO.Fiber.LockAndRun("test", () => { });

            var renamed = Path.Combine(root, "TeamRenamed");
            Directory.Move(local, renamed);
            syncService.Rename(team.Id, "TeamRenamed");
            SyncsBothWays(Path.Combine(renamed, "Sub"), Path.Combine(root, "cloud", "TeamRenamed", "Sub"));

            // As the drive renames it: on disk and then here, under the IO fiber's lock.
            serviceLocator.IO.Fiber.LockAndRun("test", () =>
            {
                Directory.Move(Path.Combine(renamed, "Sub"), Path.Combine(renamed, "SubRenamed"));
                syncService.Rename(sub.Id, "SubRenamed");
            });
            SyncsBothWays(Path.Combine(renamed, "SubRenamed"), Path.Combine(root, "cloud", "TeamRenamed", "SubRenamed"));

            // The old cloud folder is gone, and the share keeps its participant.
            Assert.False(Directory.Exists(Path.Combine(root, "cloud", "TeamRenamed", "Sub")));
            Assert.Equal("bob@example.com", service.Store.SyncPoint(sub.Id.Id).Participants.Single().Email);
        }

        [Fact]
        public void AFolderSharedInsideASyncPointHasItsSyncPointDeletedOnBothSidesAndStaysHere()
        {
            var local = MapTeam();
            var sub = ShareSub(local);

            syncService.Delete(sub.Id, false);

            Assert.DoesNotContain(syncService.GetSyncPoints(), sp => sp.Id == sub.Id);
            Assert.Null(service.Store.SyncPoint(sub.Id.Id));
            // Deleting the sync point leaves its folder here.
            Assert.True(Directory.Exists(Path.Combine(local, "Sub")));
        }

        /// <summary>Team's folder Sub, once synced, shared with another user: a sync point of its own.</summary>
        private SyncPoint ShareSub(string local)
        {
            Directory.CreateDirectory(Cloud("Sub"));
            var team = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");
            // Sharing waits until Sub exists on disk and is tracked in the cache.
            WaitFor(() => Directory.Exists(Path.Combine(local, "Sub")) && serviceLocator.Cache.SyncDataCache.TryGetDirectory(team, team.SyncPath.Append("Sub"), out _), "the shared folder");
            var sub = syncService.ShareFolder(Path.Combine(local, "Sub"), new[] { ShareWith("bob@example.com") });
            // The shared folder's sync point is listed as mapped implicitly, inside Team.
            WaitFor(() => serviceLocator.Sync.SyncPointSet.GetById(sub.Id).State == SyncPointState.ImplicitlyMappedLocally, "the shared folder's sync point");
            return sub;
        }

        /// <summary>A new file here and a new file in the cloud's folder both arrive.</summary>
        private void SyncsBothWays(string local, string cloud)
        {
            // File names start with the folder's name, so two calls in one test do not collide;
            // for example, SubRenamed gives "SubRenamed-local.txt".
            var name = Path.GetFileName(local);
            File.WriteAllText(Path.Combine(local, name + "-local.txt"), "from here");
            File.WriteAllText(Path.Combine(cloud, name + "-cloud.txt"), "from the cloud");
            WaitFor(() => File.Exists(Path.Combine(cloud, name + "-local.txt")), "the upload to " + cloud);
            WaitFor(() => File.Exists(Path.Combine(local, name + "-cloud.txt")), "the download to " + local);
        }

        [Fact]
        public void ASyncPointTheSignedInUserCreatesIsTheirOwnSoTheyMayChangeItsResharing()
        {
            Register();
            var local = Path.Combine(root, "Mine");
            Directory.CreateDirectory(local);

            var mine = syncService.Add(local);

            // Created by the signed-in user, so they are its owner.
            Assert.True(mine.IsCurrentUserOwner);
            var changed = serviceLocator.Sync.ShareStrategy.UpdateSyncPointResharingSettings(mine, Dordalor.Client.Rest.SyncPointResharingPermission.AllowAll, true);
            Assert.Equal(Dordalor.Client.Rest.SyncPointResharingPermission.AllowAll, changed.ResharingPermission);
        }

        [Fact]
        public void TheSignedInUsersCompanyListsItsUsers()
        {
            Register();

            Assert.Contains("ann@example.com", serviceLocator.Sync.CompanyUsersAndGroups.GetCompanyUsersEmail());
        }

        [Fact]
        public void AFileMovedThroughTheMoveRenamerIsMovedOnTheService()
        {
            var local = MapTeam();
            File.WriteAllText(Path.Combine(local, "a.txt"), "moving");
            var syncPoint = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");
            var cache = serviceLocator.Cache.SyncDataCache;
            TrackedFile file = null;
            // Waiting for Synchronized means the file has a cloud id to compare after the move.
            WaitFor(() => cache.TryGetFile(syncPoint, syncPoint.SyncPath.Append("a.txt"), out file) && file.SyncState == SyncState.Synchronized, "the upload");

            var cloudFileId = file.CloudFileId;
            // The drive has moved it on disk and tells the move-renamer, under the IO fiber's lock.
            serviceLocator.IO.Fiber.LockAndRun("test", () =>
            {
                File.Move(Path.Combine(local, "a.txt"), Path.Combine(local, "b.txt"));
                cache.ModifySyncData(m => serviceLocator.MoveRename.MoveRenamer.MoveFile(m, file, syncPoint.SyncPath.Append("b.txt")));
            });

            // Both conditions are needed: the file is at its new name and gone from its old one.
            WaitFor(() => File.Exists(Cloud("b.txt")) && !File.Exists(Cloud("a.txt")), "the move on the service");
            Assert.Equal("moving", File.ReadAllText(Cloud("b.txt")));
            WaitFor(() => cache.TryGetFile(syncPoint, syncPoint.SyncPath.Append("b.txt"), out file) && file.SyncState == SyncState.Synchronized, "the move taken");
            // The same file, moved: not a new one uploaded.
            Assert.Equal(cloudFileId, service.Store.State.Items.Single(i => i.Active && i.Name == "b.txt").Id);
        }
    }
}
