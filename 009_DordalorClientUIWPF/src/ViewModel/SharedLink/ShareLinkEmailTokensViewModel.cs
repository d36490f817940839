/*
 * Holds the email recipients for sharing a file as a link and decides whether the email option may
 * be turned on. CheckCanAcceptShare asks the sync service whether each recipient may get a link to
 * filePath. CanEnableEmailOption then combines several checks: the count of verifications still
 * running, the cached result for each token, the policy test in HasInvalidContact, and a non-empty
 * contact list. The policy used is the one passed in; when none was passed, it is the company
 * policy, which the event subscription keeps refreshing until Dispose releases it. The formatting
 * properties name the first three contacts and summarise the rest.
 */
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using System.Linq;
using System.Collections.Generic;

namespace Dordalor.Client.UI.WPF.ViewModel.SharedLink
{
    public class ShareLinkEmailTokensViewModel : EmailTokensViewModelBase, System.IDisposable
    {
        /// <summary>
        /// Stays null when uiLocator.Events is null, so both the constructor and Dispose use
        /// null-conditional access.
        /// </summary>
        private readonly System.IDisposable companyPolicySubscription;

        /// <summary>
        /// Number of contacts named in the confirmation text; any beyond it go to OtherEmailList
        /// and FormattedEmailListSuffix.
        /// </summary>
        private const int MAX_EMAILS_NUM = 3;
        private const string CONTACTS_SEPARATOR = ", ";

        /// <summary>
        /// Raised on every set of HasExternalRecipients, after the base class has stored the new
        /// value.
        /// </summary>
        public event System.Action HasExternalRecipientsUpdated;

        private readonly string filePath;

        /// <summary>
        /// Optional override; when null, ShareLinkPolicy falls back to
        /// CompanyPolicy.ShareLinkPolicy.
        /// </summary>
        private readonly ShareLinkPolicy? shareLinkPolicy;

        /// <summary>
        /// Made by SharedLinkViewModel: recipients are checked against
        /// the file at filePath, and the company policy is read again whenever the service updates it.
        /// </summary>
        public ShareLinkEmailTokensViewModel(UILocator uiLocator, ServiceLocator serviceLocator, string filePath,
            bool allowExternalUsers, ShareLinkPolicy? shareLinkPolicy = null)
            : base(uiLocator, serviceLocator, allowExternalUsers)
        {
            this.filePath = filePath;
            this.shareLinkPolicy = shareLinkPolicy;
            // uiLocator.Fiber is passed to Subscribe together with the handler, and the returned
            // handle is kept so Dispose can end the subscription.
            companyPolicySubscription = uiLocator.Events?.CompanyPolicyUpdated.Subscribe(uiLocator.Fiber, this.OnCompanyPolicyUpdated);
        }

        public void Dispose()
        {
            companyPolicySubscription?.Dispose();
        }

        public ShareLinkPolicy ShareLinkPolicy
        {
            get
            {
                // The fallback is read on every get, so a company policy update changes the result
                // only when no explicit policy was given.
                return shareLinkPolicy
                       ?? CompanyPolicy.ShareLinkPolicy;
            }
        }

        public override bool HasExternalRecipients
        {
            get
            {
                return base.HasExternalRecipients;
            }
            set
            {
                base.HasExternalRecipients = value;
                // The event fires after the base setter, so listeners that read the property see
                // the new value.
                HasExternalRecipientsUpdated?.Invoke();
            }
        }

        public string OtherEmailList
        {
            get
            {
                // With five contacts, contacts four and five are joined with ", "; with three or
                // fewer the result is empty.
                if (Contacts.Count <= MAX_EMAILS_NUM)
                {
                    return string.Empty;
                }

                return string.Join(CONTACTS_SEPARATOR, Contacts.GetRange(MAX_EMAILS_NUM, Contacts.Count - MAX_EMAILS_NUM));
            }
        }

        public string FormattedEmailListSuffix
        {
            get
            {
                if (Contacts.Count <= MAX_EMAILS_NUM)
                {
                    return string.Empty;
                }

                var extraItemsNum = Contacts.Count - MAX_EMAILS_NUM;

                // Four contacts give extraItemsNum 1 and the singular message; six contacts give
                // 3, which is placed into the plural format.
                if (extraItemsNum == 1)
                {
                    return Resources.Messages.SharedLink_EmailConfirmation_OneOtherContact;
                }

                return string.Format(Resources.Messages.SharedLink_EmailConfirmation_ManyOtherContacts, extraItemsNum);
            }
        }

        public string FormattedEmailList
        {
            get
            {
                // The indexes 0 to 2 are used only when there are more than three contacts, so
                // they always exist in that branch.
                return Contacts.Count > MAX_EMAILS_NUM
                         ? string.Format(Resources.Messages.SharedLink_EmailConfirmation_ToManyContactsFormat, Contacts[0], Contacts[1], Contacts[2])
                         : string.Join(CONTACTS_SEPARATOR, Contacts.ToArray());
            }
        }

        public bool CanEnableEmailOption()
        {
            // Any verification still running blocks the option until it finishes.
            if (contactsVerificationInProgress > 0)
            {
                return false;
            }

            foreach (var contactToken in ContactTokens)
            {

                // A token with no cached result yet counts as unverified, not as valid.
                if (!canAcceptShareCache.TryGetValue(contactToken.ContactId, out var value))
                {
                    return false;
                }

                if (!value.IsValid)
                {
                    return false;
                }
            }

            // Uses the ShareLinkPolicy property, so an explicit override takes precedence over the
            // company policy.
            if (HasInvalidContact(DordalorGroupLookup, ContactsByName, ShareLinkPolicy))
            {
                return false;
            }

            // Checked last because the loop above passes trivially when there are no tokens.
            if (Contacts.Count == 0)
            {
                return false;
            }

            return true;
        }

        private void OnCompanyPolicyUpdated(object _)
        {
            this.UpdateCompanyPolicy();
        }

        private void UpdateCompanyPolicy()
        {
            // Replaces CompanyPolicy with the session's current policy, which ShareLinkPolicy
            // falls back to.
            this.CompanyPolicy = serviceLocator.Sync.Session.CompanyPolicy;
        }

        /// <summary>
        /// Returns true at the first failing token and false when every token passes or there are
        /// none. Known contacts and groups are looked up by Name, while the email format check uses
        /// ContactId.
        /// </summary>
        internal bool HasInvalidContact(
            IDictionary<string, ContactViewModel> groups,
            IDictionary<string, ContactViewModel> dordalorContacts,
            ShareLinkPolicy shareLinkPolicy
        )
        {
            foreach (var contact in ContactTokens)
            {
                // Under the InternalOnly policy, only names found among known contacts are allowed;
                // otherwise a known group name or a well-formed email address passes.
                if (shareLinkPolicy == ShareLinkPolicy.InternalOnly)
                {
                    if (!dordalorContacts.ContainsKey(contact.Name))
                    {
                        return true;
                    }
                }
                else if (!groups.ContainsKey(contact.Name) &&
                         !Helpers.EmailHelper.IsValidEmail(contact.ContactId))
                {
                    return true;
                }
            }

            return false;
        }

        protected override ContactValidationResult CheckCanAcceptShare(
            string recipientId,
            string recipientName
        )
        {
            // A refusal becomes an invalid result whose message names the recipient; otherwise the
            // result is valid with no message.
            if (!UiLocator.SyncService.CanAcceptLinkShare(this.filePath, recipientId))
            {
                return new ContactValidationResult(
                    false,
                    string.Format(
                        Resources.Messages.ShareLink_ShareWithContactRestricted,
                        recipientName
                    )
                );
            }

            return new ContactValidationResult(true, null);
        }
    }
}
