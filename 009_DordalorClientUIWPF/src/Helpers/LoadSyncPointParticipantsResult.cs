/*
 * Holds a CanViewParticipantsResult and a ParticipantViewModel sequence together, both set once in
 * the constructor and read-only afterwards, so one call can return both.
 */
using System.Collections.Generic;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;

namespace Dordalor.Client.UI.WPF.Helpers
{
    public class LoadSyncPointParticipantsResult
    {
        public LoadSyncPointParticipantsResult(CanViewParticipantsResult result, IEnumerable<ParticipantViewModel> participants)
        {
            this.CanViewParticipants = result;
            this.Participants = participants;
        }

        public CanViewParticipantsResult CanViewParticipants { get; }

        public IEnumerable<ParticipantViewModel> Participants { get; }
    }
}
