using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Participant = Dordalor.Client.Sync.Participant;


namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    /// <summary>
    /// Maps between the client's resharing choices and the server's SyncPoint resharing settings,
    /// in both directions; the two methods are meant to round-trip.
    /// </summary>
    public static class SyncPointResharingPermissionConverter
    {
        /// <summary>
        /// Compute actual backend parameters to use for update or create SyncPoint.
        /// </summary>
        /// <param name="effectiveSyncPointResharingPermission">Effective permission override, overriding the environment effective permission</param>
        /// <param name="notifyOnResharing">Whether to notify owner if participant re-shares.</param>
        public static ActualResharingSettings ComputeActualResharingSettings(SyncPointClientResharingPermission effectiveSyncPointResharingPermission, bool? notifyOnResharing, IEnumerable<Participant> participants = null)
        {
            List<Participant> participantsIntentionallyExcluded = null;
            SyncPointResharingPermission resharingPermission = SyncPointResharingPermission.None;
            bool? notifyReshare = notifyOnResharing;

            // AllowIntended and OwnerOnly both map to AllowIntended on the server; only the
            // per-participant flags and the notify value tell them apart.
            switch (effectiveSyncPointResharingPermission)
            {
                case SyncPointClientResharingPermission.AllowAll:
                    resharingPermission = SyncPointResharingPermission.AllowAll;
                    break;
                case SyncPointClientResharingPermission.AllowIntended:
                    resharingPermission = SyncPointResharingPermission.AllowIntended;
                    break;
                case SyncPointClientResharingPermission.OwnerOnly:
                    resharingPermission = SyncPointResharingPermission.AllowIntended;
                    // OwnerOnly forces notification off whatever the caller passed, because no
                    // participant is left who could reshare.
                    notifyReshare = false;
                    // With null participants OwnerOnly still maps to AllowIntended but no
                    // exclusion list is produced, so the excluded list stays null rather than
                    // empty.
                    if (participants != null)
                    {
                        // Select all participants that have their reshare permission explicitly set and opted in.
                        participantsIntentionallyExcluded = participants.Where(p =>
                                p.IsExplicit && !p.IsOwner && p.ResharingAllowed.GetValueOrDefault(false))
                            .Select(p =>
                                // Selected participants are set to exclude future shares.
                                p.SetResharingPolicy(SyncPointParticipantResharingPolicy.Disallow, resharingAllowed: false))
                            .ToList();
                    }
                    break;
                // Any unmapped client value, including None, is sent as None so the server
                // applies its own default.
                default:
                    resharingPermission = SyncPointResharingPermission.None;
                    break;
            }

            return new ActualResharingSettings(resharingPermission, notifyReshare, participantsIntentionallyExcluded);
        }

        /// <summary>
        /// Compute client effective settings from actual backend parameters populate on SyncPoint.
        /// </summary>
        /// <param name="actualResharingPermission">Resharing permission given on SyncPoint to compute for.</param>
        /// <param name="actualNotifyOnReshare">Notify resharing option given on syncpint to compute for</param>
        /// <param name="participants">Sharing participants</param>
        /// <param name="defaultClientPermission">Environment default value of permission to apply by default.</param>
        public static EffectiveResharingSetting ComputeEffectiveResharingSettings(SyncPointResharingPermission actualResharingPermission,
            bool? actualNotifyOnReshare, IEnumerable<Participant> participants,
            SyncPointClientResharingPermission defaultClientPermission = SyncPointClientResharingPermission.AllowAll)
        {
            // The default only survives if no case below assigns it; every branch overwrites it,
            // so the parameter currently has no effect on the result.
            SyncPointClientResharingPermission effectivePermission = defaultClientPermission;
            bool? effectiveNotifyReshare = actualNotifyOnReshare;
            switch (actualResharingPermission)
            {
                case SyncPointResharingPermission.AllowAll:
                    effectivePermission = SyncPointClientResharingPermission.AllowAll;
                    break;
                case SyncPointResharingPermission.AllowIntended:
                    // Uses the same filter as the OwnerOnly exclusion above: an explicit,
                    // non-owner participant with resharing allowed means AllowIntended. If none
                    // qualifies, including a null or empty list, the result is OwnerOnly.
                    if (participants != null && participants.Any(p => p.IsExplicit && !p.IsOwner && p.ResharingAllowed.GetValueOrDefault(false)))
                    {
                        effectivePermission = SyncPointClientResharingPermission.AllowIntended;
                    }
                    else
                    {
                        effectivePermission = SyncPointClientResharingPermission.OwnerOnly;
                        // Mirrors the OwnerOnly branch of ComputeActualResharingSettings, so a
                        // round trip yields notify false whatever the server stored.
                        effectiveNotifyReshare = false;
                    }
                    break;
                default:
                    // None and any unknown server value read back as None, not as the
                    // environment default.
                    effectivePermission = SyncPointClientResharingPermission.None;
                    break;
            }
            return new EffectiveResharingSetting(effectivePermission, effectiveNotifyReshare);
        }
    }
}
