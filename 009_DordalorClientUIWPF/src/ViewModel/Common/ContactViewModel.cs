/*
 * Builds a bindable contact either from a group id and name or from an email with optional first
 * and last names, deriving initials, a display text and a lowercase comparison key. ContactId
 * holds the email, or the group id as a string, and a non-null GroupId is what marks the contact
 * as a group. The protected copy constructor lets subclasses start from an existing contact's
 * values. Mutable properties are written through SetValue.
 */
namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    using System;

    using Dordalor.Client.UI.WPF.Formatters;
    using Dordalor.Client.UI.WPF.Framework;

    public class ContactViewModel : BindableObject
    {
        /// <summary>
        /// Values are copied through the setters, so ComparisonName must be non-null because its
        /// setter lowercases it. Initials is read through its getter, so a null source initials
        /// arrives here as the source's Display.
        /// </summary>
        protected ContactViewModel(ContactViewModel contact)
        {
            this.ContactId = contact.ContactId;
            this.Name = contact.Name;
            this.Initials = contact.Initials;
            this.ComparisonName = contact.ComparisonName;
            this.Display = contact.Display;
            this.GroupId = contact.GroupId;
        }

        public ContactViewModel(Guid groupId, string groupName)
        {
            // Whitespace-only names are rejected too, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(groupName))
            {
                throw new ArgumentNullException(nameof(groupName));
            }

            this.ContactId = groupId.ToString();
            this.Initials = UserNameFormatter.GetFirstInitial(groupName);
            this.Name = groupName;
            this.Display = groupName;
            this.ComparisonName = groupName;
            this.GroupId = groupId;
        }

        public ContactViewModel(string email, string firstName = null, string lastName = null)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                throw new ArgumentNullException(nameof(email));
            }

            var fullName = (firstName + " " + lastName).Trim();
            var comparisonName = (fullName + " (" + email + ")").Trim();

            this.ContactId = email;
            this.Initials = UserNameFormatter.GetInitials(firstName, lastName);
            this.Name = (string.IsNullOrWhiteSpace(fullName) ? email : fullName);
            this.ComparisonName = comparisonName;
            // Display keeps the original casing, while the ComparisonName setter has lowercased
            // the same text.
            this.Display = comparisonName;
        }

        public string ContactId { get; protected set; }

        private string initials;
        public string Initials
        {
            // A null initials value falls back to the display text.
            get { return this.initials ?? this.display; }
            set { SetValue(ref this.initials, value); }
        }

        private string name;
        public string Name
        {
            get { return this.name; }
            set { SetValue(ref this.name, value); }
        }

        private string display;
        public string Display
        {
            get { return this.display; }
            set { SetValue(ref this.display, value); }
        }

        private string comparisonName;
        public string ComparisonName
        {
            get
            {
                return this.comparisonName;
            }

            set
            {
                // Stored in invariant lowercase, so a null value throws here.
                SetValue(ref this.comparisonName, value.ToLowerInvariant());
            }
        }

        public bool IsGroup => GroupId != null;

        private Guid? groupId;
        public Guid? GroupId
        {
            get { return this.groupId; }
            // IsGroup is named to SetValue as well, since it is derived from GroupId.
            set { SetValue(ref this.groupId, value, null, null, nameof(this.IsGroup)); }
        }
    }
}
