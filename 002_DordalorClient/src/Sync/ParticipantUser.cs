using System;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// A user who takes part in a shared sync point. OriginalRolId is set for a user who lives in
    /// another regional orchestration layer than the sync point.
    /// </summary>
    public class ParticipantUser
    {
        public ParticipantUser(Guid id, string emailAddress, string firstName, string lastName, AccountStatus status, int? originalRolId)
        {
            Id = id;
            EmailAddress = emailAddress;
            FirstName = firstName;
            LastName = lastName;
            Status = status;
            OriginalRolId = originalRolId;
        }

        /// <summary>
        /// The server sends only whether the account is disabled.
        /// </summary>
        public ParticipantUser(User user, int? originalRolId = null)
            : this(user.Id, user.EmailAddress, user.FirstName, user.LastName,
                user.Disabled == true ? AccountStatus.Disabled : AccountStatus.Enabled, originalRolId)
        {
        }

        public Guid Id { get; }
        public string EmailAddress { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public AccountStatus Status { get; }
        public int? OriginalRolId { get; }

        public User ToRest()
        {
            return new User
            {
                Id = Id,
                EmailAddress = EmailAddress,
                FirstName = FirstName,
                LastName = LastName,
                Disabled = Status == AccountStatus.Disabled
            };
        }
    }
}
