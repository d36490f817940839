/*
 * A view model for sharing a file link: it holds the URL, the file path with its derived file
 * name, a password with its validity flag, and a free-text recipient list. Contacts parses that
 * list on every read, and the formatted properties build a short display of the first three
 * recipients plus a count or list of the rest. HasInvalidContact checks every parsed recipient
 * against the share policy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dordalor.Client.ServiceRepository.Domain;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    using System;
    using System.IO;

    using Dordalor.Client.Rest;
    using Dordalor.Client.UI.WPF.Helpers;

    public class SharedLink : 
        BaseViewModel
    {
        /// <summary>
        /// Number of recipients named in full before the rest are summarised.
        /// </summary>
        private const int MAX_EMAILS_NUM = 3;
        private const string CONTACTS_SEPARATOR = ", ";
        /// <summary>
        /// Exposed through MaxNumberContacts; nothing in this class enforces it.
        /// </summary>
        private const int MAX_NUMBER_CONTACTS = 50; 

        private string url;
        private string filePath;
        private string fileName;
        private string password;
        private string emailMessage;
        private bool isPasswordValid = false;
        private string userList = string.Empty;

        public SharedLink()
        {
        }

        public string URL
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
                this.RaisePropertyChanged(() => this.URL);
            }
        }

        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
                // The file name is derived here, so FileName is read-only and both properties
                // raise a change together.
                fileName = Path.GetFileName(filePath);
                this.RaisePropertyChanged(() => this.FilePath);
                this.RaisePropertyChanged(() => this.FileName);
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }

        public bool IsPasswordValid
        {
            get
            {
                return isPasswordValid;
            }
            set
            {
                isPasswordValid = value;
                // Requerying commands lets any command whose CanExecute depends on the password's
                // validity update its enabled state.
                CommandManager.InvalidateRequerySuggested();
                this.RaisePropertyChanged(() => this.IsPasswordValid);
            }
        }

        public string UserList
        {
            get
            {
                return this.userList;
            }
            set
            {
                this.userList = value;
                this.RaisePropertyChanged(() => this.UserList);
                // Same for recipient changes; the derived recipient properties raise no change
                // notice of their own.
                CommandManager.InvalidateRequerySuggested();
            }
		}

        /// <summary>
        /// Returns true at the first recipient that fails the policy and false when all pass,
        /// including when the list is empty. Under the Professional policy a recipient must match a
        /// name in dordalorContacts; under any other policy it must match a group key or pass
        /// EmailHelper.IsValidEmail. Both comparisons ignore case.
        /// </summary>
        internal bool HasInvalidContact(Dictionary<string, Contact>.KeyCollection groups, List<Contact> dordalorContacts, ShareLinkPolicy shareLinkPolicy)
        {
            foreach (var contact in this.Contacts)
            {
                bool isProfessional = shareLinkPolicy == ShareLinkPolicy.Professional;

                if (isProfessional)
                {
                    bool contactFound = dordalorContacts.Any(c => c.Name.Equals(contact, StringComparison.InvariantCultureIgnoreCase));
                    if (!contactFound)
                    {
                        return true;
                    }
                }
                else 
                {
                    bool prefixFound = groups.Any(g => g.Equals(contact, StringComparison.InvariantCultureIgnoreCase));
                    if (!prefixFound && !EmailHelper.IsValidEmail(contact))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public string FormattedEmailList
        {
            get
            {
                if (this.Contacts.Count > MAX_EMAILS_NUM)
                {
                    return string.Format(
                        Resources.Messages.SharedLink_EmailConfirmation_ToManyContactsFormat, this.Contacts[0], this.Contacts[1], this.Contacts[2]);
                }
                else
                {
                    return string.Join(
                        CONTACTS_SEPARATOR, this.Contacts.ToArray());
                }
            }
        }

        public string OtherEmailList
        {
            get
            {
                if (this.Contacts.Count > MAX_EMAILS_NUM)
                {
                    // Five recipients give the fourth and fifth joined with ", "; GetRange starts
                    // at index 3.
                    return string.Join(
                        CONTACTS_SEPARATOR,
                        this.Contacts.GetRange(MAX_EMAILS_NUM, this.Contacts.Count - MAX_EMAILS_NUM));
                }
                return string.Empty;
            }
        }

        public string FormattedEmailListSuffix
        {
            get
            {
                if (this.Contacts.Count > MAX_EMAILS_NUM)
                {
                    // Five recipients leave count 2 and the plural message with 2 filled in; four
                    // leave 1 and the singular message.
                    var count = (this.Contacts.Count - MAX_EMAILS_NUM);
                    if (count > 1)
                    {
                        return string.Format(Resources.Messages.SharedLink_EmailConfirmation_ManyOtherContacts, count);
                    }
                    else
                    {
                        return Resources.Messages.SharedLink_EmailConfirmation_OneOtherContact;
                    }
                }
                return string.Empty;
            }
        }

        public List<string> Contacts
        {
            get
            {
                var emailList = new List<string>();
                if (!string.IsNullOrWhiteSpace(this.UserList))
                {
                    emailList.AddRange(this.UserList.Split(EmailDelimiters, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()).Where(e => e.Length > 0));
                }
                return emailList;
            }
        }

        public char[] EmailDelimiters
        {
            get
            {
                return new[] {';', ','};
            }
        }

        public int MaxNumberContacts
        {
            get
            {
                return MAX_NUMBER_CONTACTS;
            }
        }

        public string EmailMessage
        {
            get
            {
                return emailMessage;
            }

            set
            {
                this.emailMessage = value;
            }
        }
    }
}
