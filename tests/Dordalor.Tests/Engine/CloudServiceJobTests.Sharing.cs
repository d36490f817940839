using System;
using System.IO;
using System.Linq;
using System.Threading;
using Dordalor.Client.Cache;
using AccountStatus = Dordalor.Client.Rest.AccountStatus;
using SharingPermission = Dordalor.Client.Rest.SharingPermission;
using SyncPointParticipantResharingPolicy = Dordalor.Client.Rest.SyncPointParticipantResharingPolicy;
using SyncPointResharingPermission = Dordalor.Client.Rest.SyncPointResharingPermission;
using Dordalor.Client.Sync;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// Sharing, as the share window asks it: a sync point and a folder inside one shared with
    /// another user, against the cloud service's stand-in.
    /// </summary>
    public partial class CloudServiceJobTests
    {
        /// <summary>A user the share window names by e-mail, given read and write.</summary>
        private static Participant ShareWith(string email) =>
            new Participant(default, new ParticipantUser(Guid.Empty, email, null, null, AccountStatus.Enabled, null), null, null,
                SharingPermission.ReadWrite, false, null, false, null, SyncPointParticipantResharingPolicy.None, null, true);

        [Fact]
        public void ASyncPointSharedWithAnotherUserIsSharedOnTheServiceAndListsThem()
        {
            Register();
            WaitFor(() => syncService.GetSyncPoints().Any(sp => sp.Name == "Team"), "the sync point list");
            var team = syncService.GetSyncPoints().Single(sp => sp.Name == "Team");

            // Returns the sync point as updated by the share.
            var shared = syncService.ShareSyncPoint(team.Id, new[] { ShareWith("bob@example.com") });

            Assert.True(shared.Shared);
            Assert.Equal("bob@example.com", service.Store.SyncPoint(team.Id.Id).Participants.Single().Email);
            Assert.Equal(CanViewParticipantsResult.True, syncService.TryGetSyncPointParticipants(team.Id, out var participants));
            // The participant list includes the owner, who is left out here.
            Assert.Equal(new[] { "bob@example.com" }, participants.Where(p => !p.IsOwner).Select(p => p.User.EmailAddress));
        }

        [Fact]
        public void AFolderInsideASyncPointSharedWithAnotherUserBecomesASharedSyncPointWhoseResharingStaysAfterTheNextList()
        {
            var local = MapTeam();
            Directory.CreateDirectory(Cloud("Reports"));
            File.WriteAllText(Cloud("Reports", "q1.txt"), "first quarter");
            var team = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");
            TrackedFile file = null;
            // The file must be synchronized, so the service holds it when the folder is shared;
            // its move into the new sync point is asserted below.
            WaitFor(() => serviceLocator.Cache.SyncDataCache.TryGetFile(team, team.SyncPath.Append("Reports").Append("q1.txt"), out file)
                          && file.SyncState == SyncState.Synchronized, "the download");
            var lists = 0;
            // Subscribed before sharing, so any list after the share counts.
            serviceLocator.Sync.SyncPointsRecieved.SubscribeOnProducerThreads(_ => Interlocked.Increment(ref lists));

            // As the share window does: the share, then the owner's resharing settings.
            var reports = syncService.ShareFolder(Path.Combine(local, "Reports"), new[] { ShareWith("bob@example.com") });
            syncService.UpdateSyncPointResharingSettings(reports.Id, SyncPointResharingPermission.AllowAll, true);

            var onService = service.Store.SyncPoint(reports.Id.Id);
            Assert.Equal(team.Id.Id, onService.ParentId);
            Assert.Equal("bob@example.com", onService.Participants.Single().Email);
            // Sharing the folder moves its file on the service into the new sync point.
            Assert.Equal(reports.Id.Id, service.Store.State.Items.Single(i => i.Active && i.Name == "q1.txt").SyncPointId);
            // The resharing settings must still hold after a sync point list that follows the
            // share.
            WaitFor(() => Volatile.Read(ref lists) > 0 && serviceLocator.Sync.SyncPointSet.GetById(reports.Id).Shared, "the next sync point list");
            var listed = serviceLocator.Sync.SyncPointSet.GetById(reports.Id);
            Assert.Equal(SyncPointState.ImplicitlyMappedLocally, listed.State);
            Assert.Equal(SyncPointResharingPermission.AllowAll, listed.ResharingPermission);
            Assert.True(listed.NotifyAboutResharing);
        }
    }
}
