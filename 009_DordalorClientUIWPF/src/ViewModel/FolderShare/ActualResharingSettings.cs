using System.Collections.Generic;
using Dordalor.Client.Rest;
using Participant = Dordalor.Client.Sync.Participant;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    /// <summary>
    /// The server-side resharing values computed from the client's choice
    /// (SyncPointResharingPermissionConverter.ComputeActualResharingSettings).
    /// </summary>
    public class ActualResharingSettings
    {
        public ActualResharingSettings(SyncPointResharingPermission resharingPermission, bool? notifyOnReshare, List<Participant> updatedParticipants)
        {
            this.ResharingPermission = resharingPermission;
            this.NotifyOnReshare = notifyOnReshare;
            this.UpdatedParticipants = updatedParticipants;
        }

        public SyncPointResharingPermission ResharingPermission { get; }

        public bool? NotifyOnReshare { get; }

        /// <summary>
        /// Participants whose own resharing flag had to change to fit the new settings.
        /// </summary>
        public List<Participant> UpdatedParticipants { get; }
    }

    /// <summary>
    /// The client's resharing choice read back from a sync point's server values
    /// (SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings).
    /// </summary>
    public class EffectiveResharingSetting
    {
        public EffectiveResharingSetting(SyncPointClientResharingPermission resharingPermission, bool? notifyOnReshare)
        {
            this.ResharingPermission = resharingPermission;
            this.NotifyOnReshare = notifyOnReshare;
        }

        public SyncPointClientResharingPermission ResharingPermission { get; }

        public bool? NotifyOnReshare { get; }
    }
}
