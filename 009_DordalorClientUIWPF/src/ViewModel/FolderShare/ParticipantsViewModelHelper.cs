/*
 * Turns a folder's participant list from the sync service into view models for the sharing UI, and
 * builds a separate owner entry. The main method first works out what the current user may edit.
 * It then walks the folder's ancestors to map each shared parent to a backslash path prefix, so
 * that permissions a participant inherited from a parent can be matched back to that parent sync
 * point. Explicit participants get one view model on the selected folder, and each resolvable
 * inherited permission adds another on its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using Participant = Dordalor.Client.Sync.Participant;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    public static class ParticipantsViewModelHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ParticipantsViewModelHelper));

        /// <summary>
        /// Returns the service's verdict on viewing participants. The out list is empty unless that
        /// verdict is True.
        /// </summary>
        public static CanViewParticipantsResult TryGetSyncPointParticipantsViewModels(SyncPoint syncPoint, UILocator uiLocator, out IEnumerable<ParticipantViewModel> participants)
        {
            var permission = uiLocator.SyncService.CheckCanManageSyncPointParticipants(syncPoint.Id);
            var canManageAnyParticipant = permission == CanShareSyncPathStatus.True;
            var isCurrentUserReadonly = syncPoint.EffectivePermission == SharingPermission.ReadOnly;
            // The selector returns null for a folder without ParentId and otherwise looks up the
            // parent through the service. Only shared ancestors are kept, and the selected folder
            // itself is excluded.
            var sharedParentsAndTheirParentPaths = syncPoint
                .Flatten(sp =>
                {
                    if (sp.ParentId == null)
                    {
                        return null;
                    }
                    return uiLocator.SyncService.GetSyncPoint(sp.ParentId.Value);
                })
                .Where(sp => sp.Shared && sp.Id != syncPoint.Id)
                .ToArray();
            var userId = uiLocator.UISettings.UserId;
            var syncPointPaths = new Dictionary<string, SyncPoint>();
            var syncPointPath = string.Empty;
            // Walking the reversed ancestors with shared parents A then B gives the keys "" for A
            // and "\A\" for B, leaving the path "\A\B\". Each key is the path above that parent,
            // not including it.
            foreach (var currSp in sharedParentsAndTheirParentPaths.AsEnumerable().Reverse())
            {
                syncPointPaths[syncPointPath] = currSp;
                if (syncPointPath == string.Empty)
                {
                    syncPointPath += @"\";
                }
                syncPointPath += currSp.Name + @"\";
            }
            // Continuing the example, a selected folder Sel gets "\A\B\Sel\". With no shared
            // ancestors it is just "Sel\", with no leading backslash.
            var selectedSpThisPath = syncPointPath + syncPoint.Name + @"\";
            var canViewParticipants = uiLocator.SyncService.TryGetSyncPointParticipants(syncPoint.Id, out var participantsFromService);
            // The earlier permission and path work is discarded here when the service refuses or
            // fails.
            if (canViewParticipants != CanViewParticipantsResult.True)
            {
                participants = Enumerable.Empty<ParticipantViewModel>();
                return canViewParticipants;
            }
            // Computed once for the folder. Only explicit participants use it, and inherited rows
            // pass null instead.
            var resharingPolicy = SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(
                    actualResharingPermission: syncPoint.ResharingPermission,
                    actualNotifyOnReshare: syncPoint.NotifyAboutResharing,
                    participants: participantsFromService,
                    defaultClientPermission: SyncPointClientResharingPermission.AllowAll);
            var viewModels = new List<ParticipantViewModel>();
            foreach (var participant in participantsFromService)
            {
                // True both for the current user's own row and for anyone the current user
                // invited.
                var isInvitedByCurrentUser = participant.User?.Id == userId || participant.Inviter?.Id == userId;
                var hasPermissionToEditParticipant = 
                    canManageAnyParticipant 
                    || isInvitedByCurrentUser // data flow seems to require that inviter can change its participants even if is part of limited sync point
                    || (!isInvitedByCurrentUser && syncPoint.IsCurrentUserOwner);
                if (participant.IsExplicit)
                {
                    var vm = new ParticipantViewModel(participant, syncPoint, !hasPermissionToEditParticipant, isCurrentUserReadonly, resharingPolicy.ResharingPermission);
                    viewModels.Add(vm);
                }
                if (participant.OriginalPermissions != null)
                {
                    foreach (var originalPermission in participant.OriginalPermissions)
                    {
                        SyncPoint parentSp = null;
                        // A ParentFolderPath of "\B\Sel\" leaves "\A", which becomes "\A\" and
                        // resolves to B. "\A\B\Sel\" leaves "", which resolves to A.
                        if (selectedSpThisPath.EndsWith(originalPermission.ParentFolderPath))
                        {
                            var syncPointRelativePath = selectedSpThisPath.Remove(selectedSpThisPath.Length - originalPermission.ParentFolderPath.Length, originalPermission.ParentFolderPath.Length);
                            // An empty remainder stays empty so that it matches the "" key of the
                            // outermost shared parent.
                            if (syncPointRelativePath.Length > 0)
                            {
                                syncPointRelativePath += @"\";
                            }
                            if (syncPointPaths.TryGetValue(syncPointRelativePath, out parentSp))
                            {
                                var vm = new ParticipantViewModel(participant,
                                    parentSp,
                                    !hasPermissionToEditParticipant,
                                    isCurrentUserReadonly,
                                    null,
                                    originalPermission);
                                viewModels.Add(vm);
                            }
                        }
                        // Reached both when the suffix does not match and when the remaining
                        // prefix has no dictionary entry. That permission is logged and gets no
                        // view model.
                        if (parentSp == null)
                        {
                            log.Warn(string.Format("Cannot resolve parent syncpoint having path ({0}) from the syncpoint to {1}", originalPermission.ParentFolderPath, syncPoint));
                        }
                    }
                    
                }
            }
            
            // A participant that is neither explicit nor has resolvable original permissions
            // contributes no row.
            participants = viewModels.AsEnumerable();

            return CanViewParticipantsResult.True;
        }

        /// <summary>
        /// Builds a synthetic explicit participant marked as owner from the folder's owner
        /// fields. It is not taken from the service list.
        /// </summary>
        public static ParticipantViewModel CreateOwnerViewModel(SyncPoint syncPoint)
        {
            if (syncPoint == null)
            {
                throw new ArgumentNullException("syncPoint");
            }
            var syncPointId = syncPoint.Id;
            // The account status is always set to Enabled here, whatever the real owner's state.
            var owner = new ParticipantUser(
                                syncPoint.OwnerId,
                                syncPoint.OwnerEmailAddress,
                                syncPoint.OwnerFirstName,
                                syncPoint.OwnerLastName,
                                AccountStatus.Enabled
,
                                originalRolId: null);
            // The owner is given read-write access and resharing with no invite note, inviter or
            // group.
            var effectivePermission = SharingPermission.ReadWrite;
            string inviteNote = string.Empty;
            var canResharePermission = true;
            var participant = new Participant(syncPointId, owner, group: null, inviter: null, effectivePermission,
                mapped: syncPoint.State.IsMapped(), sharingInviteNote: inviteNote, isOwner: true,
                resharingAllowed: canResharePermission, participantResharingPolicy: SyncPointParticipantResharingPolicy.Allow,
                originalPermissions: null,
                isExplicit: true);

            // Both read-only flags are forced, so the UI cannot edit the owner row even though the
            // underlying participant has full rights.
            return new ParticipantViewModel(participant, syncPoint, forceReadOnly: true, isPermissionReadOnly: true);
        }
    }
}
