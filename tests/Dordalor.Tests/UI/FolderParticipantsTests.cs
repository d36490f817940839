using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;
using Xunit;
using Participant = Dordalor.Client.Sync.Participant;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The participants of a shared folder as its sharing window lists them: who may be edited,
    /// who may reshare under the folder's resharing choice, and the order they are shown in.
    /// </summary>
    public class FolderParticipantsTests
    {
        private static readonly SyncPoint Folder = new SyncPoint(new Dordalor.Client.Rest.SyncPoint
        {
            Id = 7, RegionalOrchestrationLayerId = 1, Name = "Team", Type = SyncPointType.Custom,
            StorageEndpointId = Guid.NewGuid(), OwnerId = Guid.NewGuid(), RootFolderId = 70,
        });

        /// <summary>
        /// Every person's last name is Lee, so Name is "&lt;first&gt; Lee". Entries are explicit,
        /// ReadWrite, with policy Allow; resharingAllowed left null reads as not allowed.
        /// </summary>
        private static Participant Person(string first, bool isOwner = false, bool? resharingAllowed = null) =>
            new Participant(Folder.Id, new ParticipantUser(Guid.NewGuid(), first.ToLower() + "@example.com", first, "Lee", AccountStatus.Enabled, null),
                null, null, SharingPermission.ReadWrite, true, null, isOwner, resharingAllowed, SyncPointParticipantResharingPolicy.Allow, null, true);

        [Fact]
        public void AnEditableParticipantsChangesAreKeptAndMarked()
        {
            // AllowIntended leaves each participant's own resharing flag editable.
            var ann = new ParticipantViewModel(Person("Ann"), Folder, false, false, SyncPointClientResharingPermission.AllowIntended);
            Assert.Equal("Ann Lee", ann.Name);
            Assert.True(ann.CanChangePermission);
            Assert.True(ann.CanChangeAllowShare);
            Assert.False(ann.AllowShare);

            ann.Permission = SharingPermission.ReadOnly;
            ann.AllowShare = true;

            Assert.True(ann.HasChanges);
            Assert.Equal(SharingPermission.ReadOnly, ann.ExtractParticipant().Permission);
            // The edits must reach the participant that is extracted, not only the view.
            Assert.True(ann.ExtractParticipant().ResharingAllowed);
        }

        [Fact]
        public void OwnersAndInheritedEntriesCannotBeEditedAndShowTheParentsPermission()
        {
            var owner = new ParticipantViewModel(Person("Olga", isOwner: true), Folder, false, false);
            // Setting the owner's permission has no effect: it stays ReadWrite and nothing counts
            // as changed.
            owner.Permission = SharingPermission.ReadOnly;
            Assert.False(owner.HasChanges);
            Assert.Equal(SharingPermission.ReadWrite, owner.Permission);

            var inherited = new ParticipantViewModel(Person("Ivan"), Folder, false, false, null,
                new OriginalPermission { Permission = SharingPermission.Contributor, ParentFolderPath = "\\Team\\Plans" });
            Assert.True(inherited.IsReadOnly);
            Assert.Equal(SharingPermission.Contributor, inherited.Permission);
            // The tooltip elides the middle of the parent path: "\Team\Plans" shows as
            // "\Team\...\Plans".
            Assert.Equal("\\Team\\...\\Plans", inherited.ParentSyncPointTooltip);

            // With the first flag set, even an ordinary participant's permission cannot be
            // changed.
            var locked = new ParticipantViewModel(Person("Lars"), Folder, true, false);
            Assert.False(locked.CanChangePermission);
        }

        [Fact]
        public void TheOwnerMayEditTheFoldersParticipantsAndAMemberWhoMayNotManageThemMayNot()
        {
            var rig = new SetupRig();
            var me = Guid.NewGuid();
            rig.UISettings.On("get_UserId", a => me);
            // The second argument is the out list of participants, set here to Ann alone.
            rig.SyncService.On("TryGetSyncPointParticipants", a => { a[1] = new[] { Person("Ann") }.AsEnumerable(); return CanViewParticipantsResult.True; });
            // The current user owns this folder, unlike Folder, whose owner is a fresh id.
            var owned = new SyncPoint(new Dordalor.Client.Rest.SyncPoint { Id = 8, RegionalOrchestrationLayerId = 1, Name = "Mine", OwnerId = me }, me);

            rig.SyncService.On("CheckCanManageSyncPointParticipants", a => CanShareSyncPathStatus.True);
            ParticipantsViewModelHelper.TryGetSyncPointParticipantsViewModels(owned, rig.UILocator, out var asOwner);
            // The handler is replaced between the two reads, so each read gets the answer set just
            // before it.
            rig.SyncService.On("CheckCanManageSyncPointParticipants", a => CanShareSyncPathStatus.NotOwner);
            ParticipantsViewModelHelper.TryGetSyncPointParticipantsViewModels(Folder, rig.UILocator, out var asMember);

            Assert.False(Assert.Single(asOwner).IsReadOnly);
            Assert.True(Assert.Single(asMember).IsReadOnly);
        }

        [Fact]
        public void TheFoldersResharingChoiceOverridesEachParticipantsOwnFlag()
        {
            // AllowAll forces sharing on and locks it, even where the participant's own flag is
            // false. Under OwnerOnly the owner still shows as allowed.
            var ann = new ParticipantViewModel(Person("Ann", resharingAllowed: false), Folder, false, false, SyncPointClientResharingPermission.AllowAll);
            var owner = new ParticipantViewModel(Person("Olga", isOwner: true), Folder, false, false, SyncPointClientResharingPermission.OwnerOnly);
            Assert.True(ann.AllowShare);
            Assert.False(ann.CanChangeAllowShare);
            Assert.True(owner.AllowShare);

            var changed = new List<string>();
            ann.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Changing the folder's choice must raise PropertyChanged for AllowShare so the box is
            // redrawn.
            ann.SyncPointClientResharingPermission = SyncPointClientResharingPermission.OwnerOnly;
            Assert.False(ann.AllowShare);
            Assert.Contains(nameof(ParticipantViewModel.AllowShare), changed);
        }

        [Fact]
        public void TheOwnerComesFirstThenExplicitParticipantsByName()
        {
            var inherited = new ParticipantViewModel(Person("Abe"), Folder, false, false, null, new OriginalPermission { ParentFolderPath = "\\Team\\" });
            var list = new[]
            {
                new ParticipantViewModel(Person("Zoe"), Folder, false, false),
                inherited,
                new ParticipantViewModel(Person("Olga", isOwner: true), Folder, false, false),
                new ParticipantViewModel(Person("Ann"), Folder, false, false),
            };
            // Sorting uses the view model's own comparison: the owner first, explicit participants
            // by name, and inherited entries last. That is why Abe follows Zoe.
            Assert.Equal(new[] { "Olga Lee", "Ann Lee", "Zoe Lee", "Abe Lee" }, list.OrderBy(p => p).Select(p => p.Name));
        }
    }
}
