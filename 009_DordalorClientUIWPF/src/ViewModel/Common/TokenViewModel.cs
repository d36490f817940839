namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    using System;

    using Dordalor.Client.UI.WPF.Framework;

    /// <summary>
    /// Defines the <see cref="TokenViewModel" />.
    /// </summary>
    public class TokenViewModel : ContactViewModel, ITokenItem
    {
        /// <summary>
        /// Gets or sets a value indicating whether IsValid.
        /// </summary>
        private bool isValid;

        /// <summary>
        /// Gets or sets the InvalidContactMessage.
        /// </summary>
        private string invalidContactMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenViewModel" /> class.
        /// </summary>
        /// <param name="contact">The contact.</param>
        /// <param name="tokenTextToCleanupToCleanup">The tokenTextToCleanupToCleanup.</param>
        /// <param name="contactType">The contactType.</param>
        /// <param name="invalidContactMessage">The invalidContactMessage.</param>
        public TokenViewModel(ContactViewModel contact, string tokenTextToCleanupToCleanup, ContactTypeEnum contactType, string invalidContactMessage = null)
            : base(contact)
        {
            this.TokenTextToCleanup = tokenTextToCleanupToCleanup;
            this.ContactType = contactType;
            // Validity is derived from the ContactInvalid flag alone, so any type carrying that
            // flag starts invalid even if other flags are set; IsValid can be changed later
            // through its setter.
            this.IsValid = !contactType.HasFlag(ContactTypeEnum.ContactInvalid);
            // A null message is allowed and is the default, so a valid token normally carries no
            // message.
            this.InvalidContactMessage = invalidContactMessage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenViewModel" /> class.
        /// </summary>
        /// <param name="groupId">The groupId.</param>
        /// <param name="groupName">The groupName.</param>
        /// <param name="tokenTextToCleanupToCleanup">The tokenTextToCleanupToCleanup.</param>
        /// <param name="contactType">The contactType.</param>
        /// <param name="invalidContactMessage">The invalidContactMessage.</param>
        public TokenViewModel(Guid groupId, string groupName, string tokenTextToCleanupToCleanup, ContactTypeEnum contactType, string invalidContactMessage = null)
            : base(groupId, groupName)
        {
            // Same initialisation as the contact overload; keep the three constructors in step
            // when adding fields.
            this.TokenTextToCleanup = tokenTextToCleanupToCleanup;
            this.ContactType = contactType;
            // The group is treated as invalid only when the caller passes a type with
            // ContactInvalid set.
            this.IsValid = !contactType.HasFlag(ContactTypeEnum.ContactInvalid);
            this.InvalidContactMessage = invalidContactMessage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenViewModel" /> class.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="tokenTextToCleanupToCleanup">The tokenTextToCleanupToCleanup.</param>
        /// <param name="contactType">The contactType.</param>
        /// <param name="invalidContactMessage">The invalidContactMessage.</param>
        public TokenViewModel(string email, string tokenTextToCleanupToCleanup, ContactTypeEnum contactType, string invalidContactMessage = null)
            : base(email, null, null)
        {
            // The address is passed to the base with both other arguments null, so only the e-mail
            // is known for this token.
            this.TokenTextToCleanup = tokenTextToCleanupToCleanup;
            this.ContactType = contactType;
            this.IsValid = !contactType.HasFlag(ContactTypeEnum.ContactInvalid);
            this.InvalidContactMessage = invalidContactMessage;
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsValid.
        /// </summary>
        public bool IsValid
        {
            get => this.isValid;
            // SetValue is used so bound views are notified when validity changes after
            // construction.
            set => this.SetValue(ref this.isValid, value);
        }

        /// <summary>
        /// Gets or sets the InvalidContactMessage.
        /// </summary>
        public string InvalidContactMessage
        {
            get => this.invalidContactMessage;
            // Routed through SetValue so a message set after a failed check reaches the bound
            // view.
            set => this.SetValue(ref this.invalidContactMessage, value);
        }

        /// <summary>
        /// Gets the ContactType.
        /// </summary>
        public ContactTypeEnum ContactType { get; }

        /// <summary>
        /// Gets the TokenTextToCleanup.
        /// </summary>
        public string TokenTextToCleanup { get; }
    }
}
