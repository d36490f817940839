using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// A user or a group a sync point is shared with, with the permission given and how they may
    /// share it on. Instances never change; the Set methods return changed copies.
    /// </summary>
    public class Participant
    {
        /// <summary>
        /// The arrays and objects are kept as given, not copied.
        /// </summary>
        public Participant(SyncPointId syncPointId, ParticipantUser user, Group group, ParticipantUser inviter,
            SharingPermission permission, bool mapped, string sharingInviteNote, bool isOwner, bool? resharingAllowed,
            SyncPointParticipantResharingPolicy participantResharingPolicy, OriginalPermission[] originalPermissions,
            bool isExplicit)
        {
            SyncPointId = syncPointId;
            User = user;
            Group = group;
            Inviter = inviter;
            Permission = permission;
            Mapped = mapped;
            SharingInviteNote = sharingInviteNote;
            IsOwner = isOwner;
            ResharingAllowed = resharingAllowed;
            ParticipantResharingPolicy = participantResharingPolicy;
            OriginalPermissions = originalPermissions;
            IsExplicit = isExplicit;
        }

        /// <summary>
        /// From the server's form; the sync point id is completed with the layer the list came
        /// from.
        /// </summary>
        public Participant(Rest.Participant participant, int regionalOrchestrationLayerId)
            : this(new SyncPointId(participant.SyncPointId, regionalOrchestrationLayerId),
                participant.User == null ? null : new ParticipantUser(participant.User),
                participant.Group == null ? null : new Group(participant.Group),
                participant.Inviter == null ? null : new ParticipantUser(participant.Inviter),
                participant.Permission, participant.Mapped, participant.SharingInviteNote, participant.IsOwner,
                participant.ResharingAllowed, participant.ParticipantResharingPolicy, participant.OriginalPermissions,
                participant.IsExplicit)
        {
        }

        /// <summary>
        /// Joins the server's id, which is unique only within a layer, with the id of the layer the
        /// list came from.
        /// </summary>
        public SyncPointId SyncPointId { get; }
        /// <summary>
        /// User, Permission, ResharingAllowed and ParticipantResharingPolicy have private setters
        /// only so the copy methods can set them on a fresh clone; once a copy is returned, nothing
        /// changes them.
        /// </summary>
        public ParticipantUser User { get; private set; }
        public Group Group { get; }
        public ParticipantUser Inviter { get; }
        public SharingPermission Permission { get; private set; }
        public bool Mapped { get; }
        public string SharingInviteNote { get; }
        public bool IsOwner { get; }
        public bool? ResharingAllowed { get; private set; }
        public SyncPointParticipantResharingPolicy ParticipantResharingPolicy { get; private set; }
        public OriginalPermission[] OriginalPermissions { get; }
        public bool IsExplicit { get; }

        /// <summary>
        /// A user rather than a group.
        /// </summary>
        public bool IsUser
        {
            // False whenever User is null, including a participant that has no Group either.
            get { return User != null; }
        }

        public Participant UpdateUser(ParticipantUser user)
        {
            // MemberwiseClone is shallow: the copy shares Group, Inviter and the
            // OriginalPermissions array with the original. Changing an element of that array shows
            // in every copy.
            var copy = (Participant)MemberwiseClone();
            copy.User = user;
            return copy;
        }

        public Participant SetPermission(SharingPermission permission)
        {
            var copy = (Participant)MemberwiseClone();
            copy.Permission = permission;
            return copy;
        }

        /// <summary>
        /// Policy and flag are set together so a copy never pairs the new policy with the old flag.
        /// </summary>
        public Participant SetResharingPolicy(SyncPointParticipantResharingPolicy participantResharingPolicy, bool? resharingAllowed)
        {
            var copy = (Participant)MemberwiseClone();
            copy.ParticipantResharingPolicy = participantResharingPolicy;
            copy.ResharingAllowed = resharingAllowed;
            return copy;
        }

        /// <summary>
        /// Only the id within the layer goes back; the layer id isn't part of the result, so the
        /// caller has to send it to the right layer.
        /// </summary>
        public Rest.Participant ToRest()
        {
            return new Rest.Participant
            {
                SyncPointId = SyncPointId.Id,
                User = User == null ? null : User.ToRest(),
                Group = Group == null ? null : Group.ToRest(),
                Inviter = Inviter == null ? null : Inviter.ToRest(),
                Permission = Permission,
                Mapped = Mapped,
                SharingInviteNote = SharingInviteNote,
                IsOwner = IsOwner,
                ResharingAllowed = ResharingAllowed,
                ParticipantResharingPolicy = ParticipantResharingPolicy,
                OriginalPermissions = OriginalPermissions,
                IsExplicit = IsExplicit
            };
        }
    }
}

namespace Dordalor.Client.Rest
{
    public partial class Participant
    {
        /// <summary>
        /// The sync point the participant takes part in (its id within its layer); Sync.Participant
        /// joins it with the layer id.
        /// </summary>
        public long SyncPointId;
    }
}
