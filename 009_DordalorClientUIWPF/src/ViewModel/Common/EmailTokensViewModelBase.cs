/*
 * Keeps the recipient tokens of an email or share dialog and fills its suggestion lists with users
 * and groups fetched from the server. Typing in the filter or autocomplete box runs a command that
 * searches the server once per keyword, or reuses an earlier finished search whose keyword is
 * contained in the new one. Results are merged into a shared holder, and the name lookups that the
 * filtered lists read are rebuilt from it. Adding a token first loads suggestions for its id, then
 * classifies it as internal, external or invalid, inserts it unless that id is already present,
 * and validates it through the subclass's CheckCanAcceptShare, with results cached per id.
 * Initialize must run first to supply the message and busy callbacks, and the busy state counts
 * both pending validations and started searches.
 */
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    /// <summary>
    /// Subclasses supply CheckCanAcceptShare, which decides per recipient whether it may receive
    /// the share, and may override the verification, filter and contacts-changed hooks.
    /// </summary>
    public abstract class EmailTokensViewModelBase : BindableObject, IEmailTokensSource
    {
        protected readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Counts verifications currently running; changed with Interlocked and read by
        /// ReportIsBusy, so overlapping checks keep the busy state on until the last one finishes.
        /// </summary>
        protected int contactsVerificationInProgress;
        /// <summary>
        /// Accumulates every user and group loaded across all keywords, together with each
        /// keyword's search state; ContactsByName and DordalorGroupLookup are rebuilt from its
        /// list.
        /// </summary>
        private readonly ContactSuggestionHolder contactSuggestions;

        /// <summary>
        /// Both callbacks are set only by Initialize; before that they are null and every call goes
        /// through ?.Invoke, so messages and busy changes are dropped.
        /// </summary>
        private Action<string> reportMessageDelegate;
        private Action<bool> reportIsBusyDelegate;

        /// <summary>
        /// Used as the result limit asked of the server for each kind of suggestion and as the cap
        /// on the visible autocomplete list; a reply that reaches it marks the keyword as not fully
        /// loaded.
        /// </summary>
        private const int MAX_LOOKUP_CONTACTS_DEFAULT = 25;
        private const int MAX_NUMBER_CONTACTS = 50;

        /// <summary>
        /// Maps a group name to its group contact, case-insensitively, and is replaced whole each
        /// time groups arrive; it turns typed text that exactly names a group into a group token.
        /// </summary>
        public IDictionary<string, ContactViewModel> DordalorGroupLookup { get; private set; }
            = new Dictionary<string, ContactViewModel>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Every loaded user and group keyed by Name; assigning through ContactsByName also drops
        /// the cached non-group list.
        /// </summary>
        private IDictionary<string, ContactViewModel> contactsByName
            = new Dictionary<string, ContactViewModel>(StringComparer.InvariantCultureIgnoreCase);
        public int MaxLookupContacts { get; set; } = MAX_LOOKUP_CONTACTS_DEFAULT;

        /// <summary>
        /// Lazily built list of non-group contacts; null means DordalorSuggestionList rebuilds it
        /// on its next read.
        /// </summary>
        private List<ContactViewModel> dordalorSuggestionList
            = new List<ContactViewModel>();

        private List<ContactViewModel> corporateContactList = new List<ContactViewModel>();

        private ObservableCollection<TokenViewModel> contactTokens
            = new ObservableCollection<TokenViewModel>();

        /// <summary>
        /// ContactId to share-check result; filled by VerifyContactCanAcceptShare and emptied per
        /// id by ContactRemoved, so a recipient is checked again only after its token has been
        /// removed.
        /// </summary>
        protected readonly Dictionary<string, ContactValidationResult> canAcceptShareCache;

        private bool canDisplayContacts;
        private bool hasExternalRecipients;
        private string warning;
        private Policy companyPolicy;

        /// <summary>
        /// uiLocator is checked for null, while serviceLocator is dereferenced at once to read the
        /// company policy, so a null one throws NullReferenceException here.
        /// </summary>
        protected EmailTokensViewModelBase(UILocator uiLocator, ServiceLocator serviceLocator,
            bool allowExternalUsers, bool warnSSOExternalUsers = false)
        {
            UiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));

            this.serviceLocator = serviceLocator;
            AllowExternalUsers = allowExternalUsers;
            WarnSSOExternalUsers = warnSSOExternalUsers;
            companyPolicy = this.serviceLocator.Sync.Session.CompanyPolicy;

            contactSuggestions = new ContactSuggestionHolder();
            canAcceptShareCache = new Dictionary<string, ContactValidationResult>();
            AddEmailsCommand = new RelayCommand<object>(ExecutedAddEmailsCommand, CanExecuteAddEmailsCommand);
            UpdateFilterCommand = new RelayAsyncCommand<object>(ExecutedUpdateFilterCommand);
            UpdateAutocompleteFilterCommand = new RelayAsyncCommand<object>(ExecutedUpdateAutocompleteFilterCommand);

            AddTokenCommand = new RelayAsyncCommand<object>(ExecuteAddTokenCommand, CanExecuteAddTokenCommand);
            RemoveTokenCommand = new RelayCommand<object>(ExecuteRemoveTokenCommand);
            // Passes a message from the view to the callback given to Initialize.
            NotifyCommand = new RelayCommand<string>(message => reportMessageDelegate?.Invoke(message));
        }

        public UILocator UiLocator { get; }

        /// <summary>
        /// Must run before the view uses this object. With its default arguments LoadContactList
        /// empties ContactsByName and the holder's contact list, but the holder's per-keyword
        /// search states and canAcceptShareCache are kept, so a keyword already completed is not
        /// requested again afterwards.
        /// </summary>
        public void Initialize(Action<string> reportMessageDelegate, Action<bool> reportIsBusyDelegate)
        {
            this.reportMessageDelegate = reportMessageDelegate;
            this.reportIsBusyDelegate = reportIsBusyDelegate;
            LoadContactList();

            CanDisplayContacts = true;

            ContactTokens.Clear();
        }

        public event Action CompanyPolicyUpdated;

        public event Action SuggestionsChanged;

        public event Action ContactsChanged;

        public RelayCommand<object> AddEmailsCommand { get; }
        public RelayAsyncCommand<object> UpdateAutocompleteFilterCommand { get; }
        public RelayAsyncCommand<object> UpdateFilterCommand { get; }

        /// <summary>
        /// LoadDordalorUsersAndGroupsSuggestions returns at once for an empty TextFilter, so only
        /// the change notification for CurrentFilteredEmailList happens then.
        /// </summary>
        public async Task ExecutedUpdateFilterCommand(object parameter)
        {
            await LoadDordalorUsersAndGroupsSuggestions(TextFilter);
            RefreshFilter();
        }

        public IDictionary<string, ContactViewModel> ContactsByName
        {
            get { return contactsByName; }
            // Clearing dordalorSuggestionList makes the next read rebuild it from the new
            // dictionary; the notifications then make bound lists re-read their filtered views.
            private set
            {
                SetValue(ref contactsByName, value);
                dordalorSuggestionList = null;
                RaisePropertyChanged(() => FilteredDordalorContactList);
                RaisePropertyChanged(() => CurrentFilteredEmailList);
                RaisePropertyChanged(() => FilteredAutocompleteContactList);
                RaisePropertyChanged(() => FilteredAutocompleteContactListWithLimit);
                SuggestionsChanged?.Invoke();
            }
        }

        public int MaxNumberContacts => MAX_NUMBER_CONTACTS;

        public bool CanDisplayContacts
        {
            get { return canDisplayContacts; }
            set { SetValue(ref canDisplayContacts, value); }
        }

        public virtual bool HasExternalRecipients
        {
            get { return hasExternalRecipients; }
            set { SetValue(ref hasExternalRecipients, value, () => RaisePropertyChanged(() => HasExternalRecipients)); }
        }

        public bool AllowExternalUsers { get; protected set; }

        public bool WarnSSOExternalUsers { get; }

        public string Warning
        {
            get { return warning; }
            set { SetValue(ref warning, value); }
        }

        /// <summary>
        /// The setter does no equality check, so every assignment raises CompanyPolicyUpdated, and
        /// it raises no PropertyChanged.
        /// </summary>
        public Policy CompanyPolicy
        {
            get { return companyPolicy; }
            set
            {
                companyPolicy = value;
                CompanyPolicyUpdated?.Invoke();
            }
        }

        /// <summary>
        /// Skips contacts whose Name is already a token name, then takes MaxLookupContacts; for
        /// example 30 matches, 2 of them already tokens, give 28 candidates and 25 shown.
        /// </summary>
        public List<ContactViewModel> FilteredAutocompleteContactListWithLimit =>
                FilteredAutocompleteContactList.Where(c => !Contacts.Contains(c.Name)).Take(MaxLookupContacts).ToList();

        public ContactViewModel SelectedContactFromSuggestions { get; set; }

        /// <summary>
        /// Public entry point that runs the share check for a token that has just been inserted.
        /// </summary>
        public Task ContactAdded(TokenViewModel recipientContact)
        {
            return ValidateContact(recipientContact);
        }

        /// <summary>
        /// Checks tokens one after another; ids already in canAcceptShareCache return without
        /// another share check.
        /// </summary>
        public async Task ValidateContacts()
        {
            foreach (var recipientContact in contactTokens)
            {
                await ValidateContact(recipientContact);
            }
        }

        /// <summary>
        /// Tokens already flagged invalid keep their IsValid and message and skip the share check;
        /// every call, including those, ends by raising ContactsChanged.
        /// </summary>
        private async Task ValidateContact(TokenViewModel recipientContact)
        {
            if (!recipientContact.ContactType.HasFlag(ContactTypeEnum.ContactInvalid))
            {
                string contactId = recipientContact.ContactId;
                string contactName = recipientContact.Name;
                ContactValidationResult checkResult =
                    await VerifyContactCanAcceptShare(contactId, contactName);

                recipientContact.IsValid = checkResult.IsValid &&
                    !recipientContact.ContactType.HasFlag(ContactTypeEnum.ContactInvalid);
                recipientContact.InvalidContactMessage = checkResult.Reason;
            }
            RaiseContactsChangedEvent();
        }

        /// <summary>
        /// Dropping the cached result means the same recipient is checked again if it is added
        /// later.
        /// </summary>
        public void ContactRemoved(TokenViewModel recipientContact)
        {
            canAcceptShareCache.Remove(recipientContact.ContactId);
            RaiseContactsChangedEvent();
        }

        private string autocompleteTextFilter;
        /// <summary>
        /// The value is trimmed and lower-cased before it is stored, so a null value throws on
        /// Trim.
        /// </summary>
        public string AutocompleteTextFilter
        {
            get { return autocompleteTextFilter; }
            set
            {
                autocompleteTextFilter = value.Trim().ToLowerInvariant();
                RaisePropertyChanged(() => FilteredAutocompleteContactList);
                RaisePropertyChanged(() => FilteredAutocompleteContactListWithLimit);
                RaisePropertyChanged(() => AutocompleteTextFilter);
            }
        }

        protected virtual async Task<ContactValidationResult> VerifyContactCanAcceptShare(
            string recipientId, string recipientName)
        {
            ContactValidationResult result;
            if (canAcceptShareCache.TryGetValue(recipientId, out result))
            {
                return result;
            }
            Interlocked.Increment(ref contactsVerificationInProgress);
            ReportIsBusy();
            try
            {
                return await Task.Run(() =>
                {
                    result = CheckCanAcceptShare(recipientId, recipientName);
                    canAcceptShareCache[recipientId] = result;
                    return result;
                });
            }
            catch (Exception exc)
            {
                string displayName = recipientId;
                if (recipientId != recipientName)
                {
                    displayName = $"{displayName} ({recipientName})";
                }
                log.Warn($"Could not get sharing rights for {displayName}", exc);
                result = new ContactValidationResult(true, null);
                canAcceptShareCache[recipientId] = result;
                return result;
            }
            finally
            {
                Interlocked.Decrement(ref contactsVerificationInProgress);
                ReportIsBusy();
            }
        }

        /// <summary>
        /// Runs inside Task.Run on a thread-pool thread; any exception it throws is caught and
        /// logged by VerifyContactCanAcceptShare.
        /// </summary>
        protected abstract ContactValidationResult CheckCanAcceptShare(string recipientId, string recipientName);

        protected virtual void RaiseContactsChangedEvent()
        {
            ContactsChanged?.Invoke();
        }

        /// <summary>
        /// Non-group contacts passing Filter, evaluated lazily each time the sequence is
        /// enumerated.
        /// </summary>
        protected IEnumerable<ContactViewModel> FilteredDordalorContactList => DordalorSuggestionList.Where(Filter);

        public IEnumerable<ContactViewModel> FilteredAutocompleteContactList
        {
            get
            {
                // Copying into an array first means the returned lazy sequence enumerates a
                // snapshot taken when the getter ran, even if the cached list is rebuilt later.
                var tempList = new ContactViewModel[DordalorSuggestionList.Count];
                DordalorSuggestionList.CopyTo(tempList);
                return tempList.Where(MatchesAutocompleteFilter);
            }
        }

        /// <summary>
        /// Groups are excluded here, so exact group names reach a token through
        /// DordalorGroupLookup.
        /// </summary>
        protected List<ContactViewModel> DordalorSuggestionList => dordalorSuggestionList ??
            (dordalorSuggestionList = ContactsByName.Values.Where(c => !c.IsGroup).ToList());

        protected List<ContactViewModel> CorporateContactList
        {
            get { return corporateContactList; }
            set { SetValue(ref corporateContactList, value); }
        }

        /// <summary>
        /// Busy while any share check is running or any keyword search is in the Started state.
        /// </summary>
        private void ReportIsBusy()
        {
            bool busy = (contactsVerificationInProgress > 0) || (contactSuggestions.RequestInProgress > 0);
            reportIsBusyDelegate?.Invoke(busy);
        }

        public ContactTypeEnum GetContactType(string contact, out string invalidErrorMsg)
        {
            invalidErrorMsg = string.Empty;
            ContactTypeEnum type = ContactTypeEnum.ContactInternal;
            bool isExternalContact = IsContactExternal(contact);
            if (!AllowExternalUsers)
            {
                if (isExternalContact)
                {
                    invalidErrorMsg = Messages.SharedLink_ContactMustBeInternal;
                    type = ContactTypeEnum.ContactInvalid | ContactTypeEnum.ContactExternal;
                }
            }
            else
            {
                bool isValidEmailContact = EmailHelper.IsValidEmail(contact);
                bool isGroupContact = ContactsByName.TryGetValue(contact, out var groupContactFromSuggestions) &&
                    groupContactFromSuggestions.IsGroup;
                if (!isValidEmailContact && !isGroupContact)
                {
                    invalidErrorMsg = Messages.SharedLink_InvalidContact;
                    type = ContactTypeEnum.ContactInvalid;
                }
                else
                {
                    type = isExternalContact ? ContactTypeEnum.ContactExternal : ContactTypeEnum.ContactInternal;
                }
            }

            return type;
        }

        /// <summary>
        /// External means no loaded suggestion matches, with Name compared ordinally and
        /// case-sensitively and ContactId compared ignoring case. While the holder's list is empty,
        /// All returns true and every contact counts as external, which is why AddToken loads
        /// suggestions for the id first.
        /// </summary>
        private bool IsContactExternal(string contactNameOrId)
        {
            return contactSuggestions.ContactList.All(
                c => c.Name != contactNameOrId && !String.Equals(c.ContactId, contactNameOrId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Called from Initialize with its defaults: the dictionary replacement goes through
        /// ContactsByName, so suggestion notifications are raised, and the holder's merged list is
        /// cleared.
        /// </summary>
        private void LoadContactList(
            bool dordalor = true,
            bool corporate = true,
            bool refreshDordalor = true,
            bool refreshCorporate = true)
        {
            if (dordalor)
            {
                if (refreshDordalor || ContactsByName.Count == 0)
                {
                    ContactsByName = new Dictionary<string, ContactViewModel>(StringComparer.InvariantCultureIgnoreCase);
                    contactSuggestions.ContactList.Clear();
                }
            }
        }

        /// <summary>
        /// Empty or null keywords do nothing, and a keyword already marked Complete returns at
        /// once.
        /// </summary>
        private async Task LoadDordalorUsersAndGroupsSuggestions(string keyword)
        {
            if (string.IsNullOrEmpty(keyword))
            {
                return;
            }

            var requestStatus = await contactSuggestions.GetSearchStatus(keyword);
            if (requestStatus == ContactSuggestionHolder.SearchStatus.NotRequested)
            {
                // first time requesting suggestions for this keyword
                contactSuggestions.SetSearchStatus(keyword, ContactSuggestionHolder.SearchStatus.Started);
                try
                {
                    ReportIsBusy();
                    await LoadDordalorUsersAndGroupsSuggestionsFromServer(keyword);
                }
                catch (Exception exc)
                {
                    // Resetting to NotRequested releases waiters with a false result and lets a
                    // later call for this keyword retry the server.
                    contactSuggestions.SetSearchStatus(keyword, ContactSuggestionHolder.SearchStatus.NotRequested);
                    log.Warn("Error Loading Dordalor User and Group suggestions.", exc);
                }
                finally
                {
                    ReportIsBusy();
                }
                return;
            }

            // Waits on the running request's Ready task; it completes either when results arrive
            // or when the request is reset after a failure.
            if (requestStatus == ContactSuggestionHolder.SearchStatus.Started)
            {
                // wait until suggestions are loaded
                await contactSuggestions.WaitSuggestionsLoaded(keyword);
            }
        }

        /// <summary>
        /// Group and user queries run as two parallel tasks, each asking for up to
        /// MaxLookupContacts results. Each catches and logs its own failure and leaves its list
        /// empty, so one side failing still lets the other's results through. Each list is written
        /// only by its own task and read after WhenAll.
        /// </summary>
        private async Task LoadDordalorUsersAndGroupsSuggestionsFromServer(string keyword)
        {
            var groupContactList = new List<ContactViewModel>();
            var loadGroupSuggestions = Task.Factory.StartNew(() =>
            {
                try
                {
                    var groups = UiLocator.SyncService.GetCompanyGroupSuggestions(keyword, MaxLookupContacts);
                    foreach (Group group in groups)
                    {
                        // Groups carrying an empty Guid are skipped; names are trimmed, and null
                        // names stay null.
                        if (Guid.Empty != group.Id)
                        {
                            string name = group.Name?.Trim();
                            var contactViewModel = new ContactViewModel(group.Id, name);
                            groupContactList.Add(contactViewModel);
                        }
                    }
                }
                catch (Exception exc)
                {
                    log.Warn("Error Loading Dordalor Group suggestions from server.", exc);
                }
            });

            var userContactList = new List<ContactViewModel>();
            var loadUserSuggestions = Task.Factory.StartNew(() =>
            {
                try
                {
                    var users = UiLocator.SyncService.GetCompanyUserSuggestions(keyword, MaxLookupContacts);
                    foreach (Rest.UserSuggestResult user in users)
                    {
                        string firstName = user.FirstName?.Trim();
                        string lastName = user.LastName?.Trim();
                        var contactViewModel = new ContactViewModel(user.Email, firstName, lastName);
                        userContactList.Add(contactViewModel);
                    }
                }
                catch (Exception exc)
                {
                    log.Warn("Error Loading Dordalor User suggestions from server.", exc);
                }
            });

            await Task.WhenAll(loadGroupSuggestions, loadUserSuggestions);
            SetDordalorUsersAndGroupsSuggestions(keyword, groupContactList, userContactList);
        }

        /// <summary>
        /// allSuggestionsLoaded stays true only if each non-empty list came back under
        /// MaxLookupContacts, and empty lists leave it true. For example, 25 groups with a limit of
        /// 25 give false, so a longer keyword containing this one still goes to the server.
        /// </summary>
        private void SetDordalorUsersAndGroupsSuggestions(string keyword
            , IEnumerable<ContactViewModel> groupContactList
            , IEnumerable<ContactViewModel> userContactList)
        {
            bool allSuggestionsLoaded = true;

            if (groupContactList.Any())
            {
                allSuggestionsLoaded = groupContactList.Count() < MaxLookupContacts;
                contactSuggestions.AddLoadedContacts(groupContactList);
                try
                {
                    // The lookup is rebuilt from every group in the holder, not only this reply;
                    // ToDictionary throws ArgumentException on duplicate names, which the catch
                    // handles by building it again after removing duplicates with
                    // ContactViewModelComparer.
                    DordalorGroupLookup =
                        contactSuggestions.GroupsContactList.ToDictionary(c => c.Name, StringComparer.InvariantCultureIgnoreCase);
                }
                catch (ArgumentException e)
                {
                    log.Warn("A duplicate group name exists", e);
                    var uniqueGroupContactList = contactSuggestions.GroupsContactList.Distinct(new ContactViewModelComparer());

                    DordalorGroupLookup =
                        uniqueGroupContactList.ToDictionary(c => c.Name, StringComparer.InvariantCultureIgnoreCase);
                }
            }

            if (userContactList.Any())
            {
                allSuggestionsLoaded &= userContactList.Count() < MaxLookupContacts;
                contactSuggestions.AddLoadedContacts(userContactList);
            }

            if (userContactList.Any() || groupContactList.Any())
            {
                // Replacing the map through the property clears the cached non-group list and
                // notifies every filtered list.
                ContactsByName = contactSuggestions.ContactList.ToDictionary(c => c.Name, StringComparer.InvariantCultureIgnoreCase);

                if (!CanDisplayContacts)
                {
                    CanDisplayContacts = true;
                }

                // When the autocomplete text is exactly the name of a loaded group, listeners get
                // ContactsChanged as well.
                if (groupContactList.Any() && IsExactGroupName(AutocompleteTextFilter))
                {
                    RaiseContactsChangedEvent();
                }
            }

            // Runs whether or not anything was found, so waiters on this keyword are always
            // released here.
            contactSuggestions.CompleteSearchRequest(keyword, allSuggestionsLoaded);
        }

        /// <summary>
        /// Case-insensitive equality against groups in the holder; null or empty text gives false.
        /// </summary>
        private bool IsExactGroupName(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                return false;
            }

            return contactSuggestions.GroupsContactList.Any(contact => contact.Name.Equals(groupName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// The check is &lt;=, so the command is still enabled at exactly MaxNumberContacts tokens;
        /// AddContact then shows the too-many message instead of adding.
        /// </summary>
        private bool CanExecuteAddEmailsCommand(object parameter)
        {
            return ContactTokens.Count() <= MaxNumberContacts;
        }

        /// <summary>
        /// With the popup closed, trimmed Text that exactly names a group not yet among the tokens
        /// adds that group; Text is trimmed unchecked, so a null Text throws here. Otherwise the
        /// selected suggestion is added, or a warning is logged if none is selected.
        /// </summary>
        private async void ExecutedAddEmailsCommand(object parameter)
        {
            if (!IsPopupOpen)
            {
                string text = Text.Trim();
                if (DordalorGroupLookup.TryGetValue(text, out ContactViewModel groupContactViewModelFromLookup) &&
                    ContactTokens.All(x => !x.ContactId.Equals(groupContactViewModelFromLookup.ContactId))
                )
                {
                    // remaining text in the text box is an exact group name
                    // and the group has not been added yet
                    await AddContact(groupContactViewModelFromLookup);
                    AddEmailsCommand.RaiseCanExecuteChanged();
                    return;
                }
            }

            if (SelectedContactFromSuggestions == null)
            {
                log.Warn("User tries to add a suggested contact, but it is not found as selected item");
                return;
            }
            await AddContact(SelectedContactFromSuggestions);
            AddEmailsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// At exactly MaxNumberContacts tokens the user gets the limit in a formatted message and
        /// nothing is added; the contact's Name is passed as the token's cleanup text.
        /// </summary>
        private async Task AddContact(ContactViewModel contact)
        {
            if (ContactTokens.Count == MaxNumberContacts)
            {
                reportMessageDelegate?.Invoke(string.Format(Messages.SharedLink_TooManyEmailAddresses, MaxNumberContacts));
                return;
            }
            await AddToken(contact.ContactId, contact.Name);
        }

        /// <summary>
        /// Loads suggestions for the autocomplete text first, so the refreshed list includes
        /// results for that keyword.
        /// </summary>
        private async Task ExecutedUpdateAutocompleteFilterCommand(object parameter)
        {
            await LoadDordalorUsersAndGroupsSuggestions(AutocompleteTextFilter);
            RefreshAutocompleteFilter();
        }

        private void RefreshFilter()
        {
            RaisePropertyChanged(() => CurrentFilteredEmailList);
        }

        private void RefreshAutocompleteFilter()
        {
            RaisePropertyChanged(() => FilteredAutocompleteContactList);
            SuggestionsChanged?.Invoke();
        }

        /// <summary>
        /// A filter of just "(" or ")" matches nothing; an empty filter matches every contact, and
        /// otherwise it must be a substring of ComparisonName.
        /// </summary>
        private bool MatchesAutocompleteFilter(ContactViewModel contactViewModel)
        {
            bool popupIsOpen = autocompleteTextFilter != "(" && autocompleteTextFilter != ")";
            return (
                string.IsNullOrEmpty(AutocompleteTextFilter)
                || contactViewModel.ComparisonName.Contains(AutocompleteTextFilter)
            ) && popupIsOpen;
        }

        /// <summary>
        /// Overridable; an empty TextFilter lets every contact through.
        /// </summary>
        protected virtual bool Filter(ContactViewModel contactViewModel)
        {
            return string.IsNullOrEmpty(TextFilter) || contactViewModel.ComparisonName.Contains(TextFilter);
        }

        public string Text { get; set; } //must be named "Text" to work with the AutoCompleteBox

        public bool IsPopupOpen { get; set; } // to indicate if display mode for email box

        public ObservableCollection<TokenViewModel> ContactTokens
        {
            get => contactTokens;
            set => SetValue(ref contactTokens, value);
        }

        /// <summary>
        /// Builds a new list of token names on each read; used for the limit checks and to hide
        /// suggestions that are already tokens.
        /// </summary>
        public List<string> Contacts => ContactTokens.Select(x => x.Name).ToList();
        private string textFilter;

        public RelayAsyncCommand<object> AddTokenCommand { get; }

        public RelayCommand<object> RemoveTokenCommand { get; }

        public RelayCommand<string> NotifyCommand { get; }

        private bool CanExecuteAddTokenCommand(object a)
        {
            // Same <= rule as CanExecuteAddEmailsCommand, so adding stays enabled at exactly the
            // limit.
            return Contacts.Count() <= MaxNumberContacts;
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(EmailTokensViewModelBase));

        /// <summary>
        /// Only tokens with no attached Item are handled: the key becomes the contact id, and the
        /// token's Index is where the new token is inserted.
        /// </summary>
        private async Task ExecuteAddTokenCommand(object parameter)
        {
            if (parameter is Token token && token.Item == null)
            {
                await AddToken(token.TokenKey, token.TokenTextToCleanup, token.Index);
            }
        }

        /// <summary>
        /// Lookups run in this order: an exact group name in DordalorGroupLookup, then the
        /// non-group list by exact ContactId, then the raw id as a manual entry. Duplicates are
        /// detected by ordinal, case-sensitive ContactId equality and are not added. A group that
        /// is already a token returns early, skipping UpdateWarning.
        /// </summary>
        private async Task AddToken(string contactId, string tokenTextToCleanup, int? index = null)
        {
            TokenViewModel addedToken = null;
            if (index == null)
                index = ContactTokens.Count;

            // Loading suggestions before classifying lets IsContactExternal and the lookups see
            // server results for this id.
            await LoadDordalorUsersAndGroupsSuggestions(contactId);
            ContactTypeEnum type = GetContactType(contactId, out string invalidErrorMsg);
            // handle Group Suggestion
            if (DordalorGroupLookup.TryGetValue(contactId, out var fromGroupSuggestions))
            {
                if (ContactTokens.All(x => !x.ContactId.Equals(fromGroupSuggestions.ContactId)))
                {
                    addedToken = new TokenViewModel(fromGroupSuggestions, tokenTextToCleanup, type, invalidErrorMsg);
                }
                else
                {
                    return;
                }
            }

            if (addedToken == null)
            {
                var fromSuggestions = DordalorSuggestionList.FirstOrDefault(x => x.ContactId == contactId);
                // handle Manual Entry + Suggestion List
                if (fromSuggestions != null)
                {
                    if (fromSuggestions.IsGroup) // Group Suggestion
                    {
                        if (ContactTokens.All(x => !x.ContactId.Equals(fromSuggestions.ContactId)))
                        {
                            addedToken = new TokenViewModel(fromSuggestions, tokenTextToCleanup, type, invalidErrorMsg);
                        }
                    }
                    else // User Suggestion
                    {
                        if (ContactTokens.All(x => !x.ContactId.Equals(fromSuggestions.ContactId)))
                        {
                            addedToken = new TokenViewModel(fromSuggestions, tokenTextToCleanup, type, invalidErrorMsg);
                        }
                    }
                }
                else // handle Manual Entry
                {
                    if (ContactTokens.All(x => !x.ContactId.Equals(contactId)))
                        addedToken = new TokenViewModel(contactId, tokenTextToCleanup, type, invalidErrorMsg);
                }
            }

            if (addedToken != null)
            {
                // Inserted before validation, so the token is visible while its share check is
                // still running.
                ContactTokens.Insert(index.Value, addedToken);
                await ContactAdded(addedToken);
            }

            UpdateWarning();
        }

        /// <summary>
        /// The parameter matches only a string equal to a token's ContactId; a null parameter does
        /// nothing at all, while an unmatched one still recomputes the warning.
        /// </summary>
        private void ExecuteRemoveTokenCommand(object parameter)
        {
            if (parameter != null)
            {
                var token = ContactTokens.FirstOrDefault(x => x.ContactId.Equals(parameter));
                if (token != null)
                {
                    ContactTokens.Remove(token);
                    ContactRemoved(token);
                }

                UpdateWarning();
            }
        }

        /// <summary>
        /// Invalid external tokens also carry the external flag, so they count toward
        /// HasExternalRecipients; the warning text is set only when WarnSSOExternalUsers is on.
        /// </summary>
        private void UpdateWarning()
        {
            HasExternalRecipients = ContactTokens.Any(x => x.ContactType.HasFlag(ContactTypeEnum.ContactExternal));
            if (HasExternalRecipients && WarnSSOExternalUsers)
                Warning = Messages.ShareFolderSSOExternalExplanation;
            else
                Warning = null;
        }

        public string TextFilter
        {
            get { return textFilter; }
            set
            {
                // Stored trimmed and lower-cased; a null value throws on Trim.
                SetValue(ref textFilter, value.Trim().ToLowerInvariant());
            }
        }

        //list of separator chars to insert additional email(s) on the CTRL+V
        public char[] EmailDelimiters { get { return new[] { ';', ',' }; } }

        public IEnumerable<ContactViewModel> CurrentFilteredEmailList => FilteredDordalorContactList;

        /// <summary>
        /// Holds the merged contacts from all searches and one search request per exact keyword.
        /// </summary>
        protected sealed class ContactSuggestionHolder
        {
            public List<ContactViewModel> ContactList { get; private set; }
                = new List<ContactViewModel>();

            public IEnumerable<ContactViewModel> GroupsContactList => ContactList.Where(c => c.IsGroup);

            /// <summary>
            /// Adds only contacts not already present according to ContactViewModelComparer, then
            /// swaps in a new list sorted by ContactId, so a reference taken before this call still
            /// points at the old list.
            /// </summary>
            public void AddLoadedContacts(IEnumerable<ContactViewModel> loadedContacts)
            {
                var comparer = new ContactViewModelComparer();
                var contactsToBeAdded = loadedContacts.Where(c => !ContactList.Contains(c, comparer));
                ContactList.AddRange(contactsToBeAdded);
                ContactList = ContactList.OrderBy(c => c.ContactId).ToList();
            }

            /// <summary>
            /// A known keyword returns its own status. Otherwise each stored keyword that is a
            /// substring of this one is awaited, and if it completed with all suggestions loaded,
            /// this keyword is recorded as complete without a server call. For example, "an"
            /// returning results under the limit makes "ann" Complete.
            /// </summary>
            public async Task<SearchStatus> GetSearchStatus(string keyword)
            {
                SearchStatus status = SearchStatus.NotRequested;
                if (searchedKeywords.TryGetValue(keyword, out var matchingRequest))
                {
                    status = matchingRequest.SearchStatus;
                }
                else
                {
                    foreach (var request in searchedKeywords.Where(sk => keyword.Contains(sk.Key)).ToList())
                    {
                        await request.Value.Ready;
                        if (request.Value.SearchStatus == SearchStatus.Complete && request.Value.AllSuggestionsLoaded)
                        {
                            CompleteSearchRequest(keyword, true);
                            return SearchStatus.Complete;
                        }
                    }
                }
                return status;
            }

            /// <summary>
            /// A new request starts in Started from its constructor before the given status is
            /// applied.
            /// </summary>
            public void SetSearchStatus(string keyword, SearchStatus status)
            {
                if (!searchedKeywords.TryGetValue(keyword, out var matchingRequest))
                {
                    matchingRequest = new SearchRequest();
                    searchedKeywords[keyword] = matchingRequest;
                }

                matchingRequest.UpdateSearchStatus(status);
            }

            public void CompleteSearchRequest(string keyword, bool allSuggestionsLoaded)
            {
                if (!searchedKeywords.TryGetValue(keyword, out var matchingRequest))
                {
                    matchingRequest = new SearchRequest();
                    searchedKeywords[keyword] = matchingRequest;
                }

                matchingRequest.Complete(allSuggestionsLoaded);
            }

            /// <summary>
            /// An unknown keyword returns immediately.
            /// </summary>
            public async Task WaitSuggestionsLoaded(string keyword)
            {
                if (searchedKeywords.ContainsKey(keyword))
                {
                    await searchedKeywords[keyword].Ready;
                }
            }

            /// <summary>
            /// Counts keywords whose search is in the Started state; ReportIsBusy reads it.
            /// </summary>
            public int RequestInProgress => searchedKeywords.Values.Count(sk => sk.SearchStatus == SearchStatus.Started);

            private readonly Dictionary<string, SearchRequest> searchedKeywords = new Dictionary<string, SearchRequest>();

            public enum SearchStatus
            {
                NotRequested = 1,
                Started = 2,
                Complete = 3,
            }

            /// <summary>
            /// Ready completes with true when the search completes and with false when it is reset
            /// to NotRequested.
            /// </summary>
            private class SearchRequest
            {
                private TaskCompletionSource<bool> taskCompletionSource;

                public SearchRequest()
                {
                    Start();
                }

                public bool AllSuggestionsLoaded { get; private set; }
                public SearchStatus SearchStatus { get; private set; }

                public Task Ready => taskCompletionSource.Task;

                public void UpdateSearchStatus(SearchStatus status)
                {
                    switch (status)
                    {
                        case SearchStatus.Started:
                            Start();
                            break;
                        case SearchStatus.Complete:
                            Complete();
                            break;
                        case SearchStatus.NotRequested:
                            Cancel();
                            break;
                        default:
                            break;
                    }
                }

                /// <summary>
                /// A repeated start keeps the same task so existing waiters are not orphaned;
                /// starting after completion or a reset creates a fresh task.
                /// </summary>
                private void Start()
                {
                    if (SearchStatus == SearchStatus.Started)
                    {
                        return;
                    }

                    SearchStatus = SearchStatus.Started;
                    taskCompletionSource = new TaskCompletionSource<bool>();
                }

                /// <summary>
                /// AllSuggestionsLoaded is overwritten even when already complete; TrySetResult
                /// makes a second completion harmless.
                /// </summary>
                public void Complete(bool allSuggestionsLoaded = false)
                {
                    AllSuggestionsLoaded = allSuggestionsLoaded;
                    if (SearchStatus == SearchStatus.Complete)
                    {
                        return;
                    }

                    SearchStatus = SearchStatus.Complete;
                    taskCompletionSource.TrySetResult(true);
                }

                /// <summary>
                /// Leaves the completed task in place until a later Start replaces it.
                /// </summary>
                private void Cancel()
                {
                    SearchStatus = SearchStatus.NotRequested;
                    taskCompletionSource.TrySetResult(false);
                }
            }
        }

    }
}
