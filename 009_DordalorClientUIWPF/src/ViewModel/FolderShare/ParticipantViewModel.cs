/*
 * Wraps one sharing participant of a sync point, either a user or a group, for display and editing
 * in a folder-share list. Name, initials and display text are worked out once in the constructor.
 * Edits to permission or resharing replace the held participant with the one returned by
 * SetPermission or SetResharingPolicy and set HasChanges, so callers can read the edited value
 * back through ExtractParticipant. Sorting puts owners first, then explicit participants, then
 * orders by ordinal name.
 */
using System;
using System.ComponentModel;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Formatters;
using Dordalor.Client.UI.WPF.Framework;
using Participant = Dordalor.Client.Sync.Participant;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    public sealed class ParticipantViewModel : BindableObject, IComparable<ParticipantViewModel>, IComparable
    {
        private Participant participant;
        private readonly SyncPoint syncPoint;
        private readonly bool forceReadOnly;
        /// <summary>
        /// When non-null, the participant is not explicit, so it is read-only, and its Permission
        /// replaces the participant's own in the Permission getter.
        /// </summary>
        private readonly OriginalPermission originalPermission;
        private readonly bool isPermissionReadOnly;
        private bool hasChanges;
        private SyncPointClientResharingPermission? syncPointClientResharingPermission;

        public ParticipantViewModel(Participant participant, SyncPoint syncPoint, bool forceReadOnly, bool isPermissionReadOnly, SyncPointClientResharingPermission? syncPointClientResharingPermission = null, OriginalPermission originalPermission = null)
        {
            this.participant = participant ?? throw new ArgumentNullException(nameof(participant));
            this.syncPoint = syncPoint ?? throw new ArgumentNullException(nameof(syncPoint));
            this.forceReadOnly = forceReadOnly;
            this.originalPermission = originalPermission;
            this.isPermissionReadOnly = isPermissionReadOnly;
            this.syncPointClientResharingPermission = syncPointClientResharingPermission;

            if (participant.User != null)
            {
                Name = UserNameFormatter.GetUserName(participant.User.FirstName, participant.User.LastName);
                // If first and last name give an empty Name, the initials come from the email
                // address instead, and DisplayName below falls back to the email.
                Initials = string.IsNullOrEmpty(Name) ? UserNameFormatter.GetFirstInitial(participant.User.EmailAddress) : UserNameFormatter.GetInitials(participant.User.FirstName, participant.User.LastName);
                Email = participant.User.EmailAddress;
                DisplayName = string.IsNullOrEmpty(Name) ? Email : Name;
            }
            else if (participant.Group != null)
            {
                // Groups get no Email. A participant with neither User nor Group leaves all four
                // name properties null.
                Name = UserNameFormatter.GetUserName(participant.Group.Name, null);
                Initials = UserNameFormatter.GetFirstInitial(participant.Group.Name);
                DisplayName = Name;
            }

            Permissions = new[]
            {
                SharingPermission.ReadOnly, SharingPermission.Contributor
            };
        }

        public Participant ExtractParticipant() => participant;

        public SyncPoint ExtractSyncPoint() => syncPoint;

        public string Name { get; }

        public string Initials { get; }

        public string Email { get; }

        public string DisplayName { get; }

        public bool IsOwner => participant.IsOwner;

        /// <summary>
        /// A participant without a User, such as a group, counts as enabled, because null is not
        /// equal to Disabled.
        /// </summary>
        public bool IsEnabled => !(participant.User?.Status == AccountStatus.Disabled);

        public bool HasChanges
        {
            get => hasChanges;
            private set => SetValue(ref hasChanges, value);
        }

        public int CompareTo(ParticipantViewModel other)
        {
            // Null sorts after any instance.
            if (other == null) return -1;

            int compare;

            // Comparing other against this reverses the bool order, so true sorts first. For
            // example, if this is an owner and other is not, false.CompareTo(true) gives -1.
            if ((compare = other.IsOwner.CompareTo(IsOwner)) != 0)
                return compare; // owner goes first

            if (IsOwner && other.IsOwner)
                return string.CompareOrdinal(Name, other.Name); // both owners

            if ((compare = other.IsExplicit.CompareTo(IsExplicit)) != 0)
                return compare; // explicit goes first

            return string.CompareOrdinal(Name, other.Name);
        }

        public int CompareTo(object obj)
        {
            // An object that is not a ParticipantViewModel becomes null and so compares as -1.
            return CompareTo(obj as ParticipantViewModel);
        }

        public bool IsExplicit => originalPermission == null;

        /// <summary>
        /// Owners, non-explicit participants and views built with forceReadOnly all block edits to
        /// Permission and to the CanChange flags.
        /// </summary>
        public bool IsReadOnly => forceReadOnly || IsOwner || !IsExplicit;

        public string SyncPointName => syncPoint.Name;

        public string ParentSyncPointTooltip
        {
            get
            {
                if (originalPermission != null)
                {
                    // For example, "\A\B\C\" trims to "\A\B\C", whose last backslash is at index
                    // 4. Substring is taken from the untrimmed path, giving "\<sync point
                    // name>\...\C\". An index of 0 or -1 returns null.
                    int index = originalPermission.ParentFolderPath.TrimEnd('\\').LastIndexOf('\\');
                    if (index > 0)
                    {
                        return $"\\{syncPoint.Name}\\..." + originalPermission.ParentFolderPath.Substring(index);
                    }
                }

                return null;
            }
        }

        public SharingPermission[] Permissions { get; }

        public SharingPermission Permission
        {
            // The setter only changes participant, but a non-null originalPermission makes the
            // participant read-only, so the setter never runs in that case.
            get => originalPermission?.Permission ?? participant.Permission;
            set
            {
                // An unchanged value or a read-only participant leaves everything as it is and
                // raises no notification.
                if (value != Permission && !IsReadOnly)
                {
                    participant = participant.SetPermission(value);
                    RaisePropertyChanged();
                    HasChanges = true;
                }
            }
        }

        public bool CanChangePermission => !isPermissionReadOnly && !IsReadOnly;

        public SyncPointClientResharingPermission? SyncPointClientResharingPermission
        {
            get => syncPointClientResharingPermission;
            set
            {
                if (value != syncPointClientResharingPermission)
                {
                    syncPointClientResharingPermission = value;
                    RaisePropertyChanged();
                    // AllowShare and CanChangeAllowShare are derived from this value, so their
                    // bindings must refresh as well.
                    RaisePropertyChanged(nameof(AllowShare));
                    RaisePropertyChanged(nameof(CanChangeAllowShare));
                }
            }
        }

        /// <summary>
        /// Only the AllowIntended policy lets the per-participant flag be edited.
        /// </summary>
        public bool CanChangeAllowShare => !IsReadOnly && SyncPointClientResharingPermission == FolderShare.SyncPointClientResharingPermission.AllowIntended;

        public bool AllowShare
        {
            get
            {
                // AllowAll and OwnerOnly decide from the policy alone. Any other value, null
                // included, falls through to the participant's own flag. Owners always get true.
                switch (SyncPointClientResharingPermission)
                {
                    case FolderShare.SyncPointClientResharingPermission.AllowAll: return true;
                    case FolderShare.SyncPointClientResharingPermission.OwnerOnly: return IsOwner;
                }
                return participant.ResharingAllowed == true || IsOwner;
            }
            set
            {
                // This compares against the stored ResharingAllowed, not against the getter's
                // result, and keeps the participant's current ParticipantResharingPolicy.
                if (participant.ResharingAllowed != value)
                {
                    participant = participant.SetResharingPolicy(participant.ParticipantResharingPolicy, value);
                    RaisePropertyChanged();
                    HasChanges = true;
                }
            }
        }

        public override string ToString() => $"{Name}, {Email}, IsOwner: {IsOwner}, IsExplicit {IsExplicit}";
    }
}
