using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    /// <summary>
    /// View model of the participants window of one sync point, for
    /// ManageSyncPointParticipantsWindowsManager and ManageSyncPointParticipantsWindow, its callers:
    /// the manager asks CanManageParticipants before it shows the window, which lists Participants.
    /// </summary>
    public class ManageSyncPointParticipantsViewModel : ActiveBindableObject
    {
        private ParticipantViewModel[] participants = new ParticipantViewModel[0];

        public ManageSyncPointParticipantsViewModel(UILocator uiLocator, SyncPoint syncPoint)
        {
            UILocator = uiLocator;
            SyncPoint = syncPoint;
        }

        public UILocator UILocator { get; }
        public SyncPoint SyncPoint { get; }

        public event Action CloseRequested;
        public event Action<ResharingSettingsViewModel> EditResharingSettingsRequired;

        public ParticipantViewModel[] Participants
        {
            get { return participants; }
            private set { SetValue(ref participants, value, nameof(Participants)); }
        }

        /// <summary>
        /// Loads the participants; CanViewParticipants is the service's answer and CanManage tells
        /// whether the current user may change them.
        /// </summary>
        public async Task<(CanViewParticipantsResult CanViewParticipants, bool CanManage)> CanManageParticipants()
        {
            IEnumerable<ParticipantViewModel> loaded = Enumerable.Empty<ParticipantViewModel>();
            var result = await Task.Run(() => ParticipantsViewModelHelper.TryGetSyncPointParticipantsViewModels(SyncPoint, UILocator, out loaded));
            if (result == CanViewParticipantsResult.True)
            {
                Participants = loaded.ToArray();
            }
            var canManage = UILocator.SyncService.CheckCanManageSyncPointParticipants(SyncPoint.Id) == CanShareSyncPathStatus.True;
            return (result, canManage);
        }
    }
}
