using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;
using Xunit;
using Participant = Dordalor.Client.Sync.Participant;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Sharing a folder: the owner's resharing choice becomes the sync point's server values, and
    /// the server values read back as the owner's choice.
    /// </summary>
    public class FolderResharingTests
    {
        private static Participant Member(bool isOwner, bool isExplicit, bool? resharingAllowed) =>
            new Participant(default(Dordalor.Client.Sync.SyncPointId), null, null, null, SharingPermission.ReadWrite, true, null,
                isOwner, resharingAllowed, SyncPointParticipantResharingPolicy.Allow, null, isExplicit);

        [Fact]
        public void AnOwnerOnlyChoiceRoundTripsAndWithdrawsTheParticipantsOwnResharing()
        {
            // Owner, explicit and allowed, inherited and allowed, explicit and not allowed. Only
            // the second should change.
            var participants = new[] { Member(true, true, true), Member(false, true, true), Member(false, false, true), Member(false, true, false) };

            var actual = SyncPointResharingPermissionConverter.ComputeActualResharingSettings(
                SyncPointClientResharingPermission.OwnerOnly, true, participants);

            // Owner only is stored as AllowIntended with no one else allowed, and it never
            // notifies, even though true was passed.
            Assert.Equal(SyncPointResharingPermission.AllowIntended, actual.ResharingPermission);
            Assert.False(actual.NotifyOnReshare);
            var withdrawn = Assert.Single(actual.UpdatedParticipants);
            Assert.False(withdrawn.IsOwner);
            Assert.False(withdrawn.ResharingAllowed);
            Assert.Equal(SyncPointParticipantResharingPolicy.Disallow, withdrawn.ParticipantResharingPolicy);

            // The withdrawn participant replaces the second. With no explicit non-owner allowed,
            // the server values read back as owner only.
            var back = SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(
                actual.ResharingPermission, true, new[] { participants[0], withdrawn, participants[2], participants[3] });
            Assert.Equal(SyncPointClientResharingPermission.OwnerOnly, back.ResharingPermission);
            Assert.False(back.NotifyOnReshare);
        }

        [Fact]
        public void TheSettingsWindowsSaveHandsTheChoiceToTheShareWindowAndOwnerOnlyNotifiesNoOne()
        {
            var panel = new ResharingSettingsPanelViewModel(null, "Team", false, SyncPointClientResharingPermission.AllowAll, true);
            ResharingSettingsViewModel window = null;
            var saved = new System.Collections.Generic.List<(SyncPointClientResharingPermission, bool)>();
            panel.EditSettings += settings => window = settings;
            // The window arrives through EditSettings, and each save reports through
            // SettingsChanged.
            panel.SettingsChanged += (permission, notify) => saved.Add((permission, notify));

            panel.EditSettingsCommand.Execute(null);
            window.ResharingPermission = SyncPointClientResharingPermission.OwnerOnly;
            window.SaveCommand.Execute(null);
            window.ResharingPermission = SyncPointClientResharingPermission.AllowIntended;
            window.SaveCommand.Execute(null);

            // Owner only is saved with notify false although the panel started with true;
            // AllowIntended keeps true.
            Assert.Equal(new[] { (SyncPointClientResharingPermission.OwnerOnly, false), (SyncPointClientResharingPermission.AllowIntended, true) }, saved);
        }

        [Fact]
        public void IntendedParticipantsReadBackOnlyWhileOneOfThemMayReshare()
        {
            var mayReshare = new[] { Member(true, true, true), Member(false, true, true) };
            // Here the only other participant allowed to reshare is inherited, and inherited
            // entries do not count.
            var noOne = new[] { Member(true, true, true), Member(false, false, true) };

            var intended = SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(SyncPointResharingPermission.AllowIntended, true, mayReshare);
            Assert.Equal(SyncPointClientResharingPermission.AllowIntended, intended.ResharingPermission);
            Assert.True(intended.NotifyOnReshare);

            Assert.Equal(SyncPointClientResharingPermission.OwnerOnly,
                SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(SyncPointResharingPermission.AllowIntended, true, noOne).ResharingPermission);
            // With no notify value and no participants, AllowIntended also reads back as owner
            // only.
            Assert.Equal(SyncPointClientResharingPermission.OwnerOnly,
                SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(SyncPointResharingPermission.AllowIntended, null, null).ResharingPermission);
        }

        [Fact]
        public void EveryoneAndUnsetMapBothWaysAndKeepTheNotifyChoice()
        {
            var all = SyncPointResharingPermissionConverter.ComputeActualResharingSettings(SyncPointClientResharingPermission.AllowAll, true, null);
            Assert.Equal(SyncPointResharingPermission.AllowAll, all.ResharingPermission);
            Assert.True(all.NotifyOnReshare);
            // AllowAll touches no participants, and the list comes back null, not empty.
            Assert.Null(all.UpdatedParticipants);

            var none = SyncPointResharingPermissionConverter.ComputeActualResharingSettings(SyncPointClientResharingPermission.None, null);
            Assert.Equal(SyncPointResharingPermission.None, none.ResharingPermission);
            // An unset notify choice stays unset.
            Assert.Null(none.NotifyOnReshare);

            Assert.Equal(SyncPointClientResharingPermission.AllowAll,
                SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(SyncPointResharingPermission.AllowAll, false, null).ResharingPermission);
            // Server None reads back as None even when AllowAll is passed as the last argument.
            Assert.Equal(SyncPointClientResharingPermission.None,
                SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(SyncPointResharingPermission.None, false, null, SyncPointClientResharingPermission.AllowAll).ResharingPermission);
        }
    }
}
