/*
 * Shared link dialog view model contract. It holds the link's security options, such as login and
 * password requirements, each with its own Readonly companion flag. It generates the link, then
 * copies or emails it through its commands. It looks up contacts across selectable address books
 * and presents them through filtered collection views. Outcomes and problems surface as events,
 * such as ReportError, ReportMessage and SharedLinkEmailed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ISharedLinkVM
    {
        /// <summary>
        /// Each requirement flag has a separate Readonly flag next to it, and all of them are
        /// settable.
        /// </summary>
        Boolean LoginRequired { get; set; }
        Boolean LoginRequiredReadonly { get; set; }

        Boolean PasswordRequired { get; set; }
        Boolean PasswordRequiredReadonly { get; set; }

        Boolean IsBusinessUser { get; }

        Boolean CanDisplayContacts { get; set; }

        String TextFilter { get; set; }

        Boolean IsBusy { get; set; }

        Int32 MaxLookupContacts { get; set; }

        String AutocompleteTextFilter { get; set; }

        Boolean SecurityOn { get; set; }

        Boolean RequiresStorageAuthentication { get; set; }

        Boolean CanEmailWithDefaultMailClient { get; }

        Boolean SendEmailToExternalUser { get; }

        string ExternalUsers { get; }

        Int32 LinkExpires { get; }

        ShareLinkPolicy ShareLinkPolicy { get; }
        IrmRolePermissions[] IrmRolePermissionsList { get; }

        SharedLink SharedLink { get; set; }

        UILocator UiLocator { get; }

        Boolean AllowSecurityOff { get; }

        String AddressBook { get; set; }
        List<String> AddressBooks { get; }

        RelayCommand<Object> GenerateAndCopyLinkCommand { get; }

        RelayCommand<Object> GenerateAndEmailLinkCommand { get; }

        RelayCommand<Object> SendToEmailClientCommand { get; }

        RelayCommand<Object> AddEmailsCommand { get; }

        RelayCommand<Object> UpdateFilterCommand { get; }

        RelayCommand<Object> SendEmailCommand { get; }

        RelayCommand<Object> CopyToClipboard { get; }

        event Action CopyFileLink;
        event Action EmailFileLink;
        event Action SharedLinkEmailed;
        event Action<ErrorEventArgs> ReportError;
        event Action LocationChanged;
        event Action ContactListChanged;
        event Action<Contact> NewContact;
        event Action<Boolean> SecondLayerAuthenticationNextStep;

        /// <summary>
        /// GenerateSharedLink takes the Action to perform as a callback. CanGenerateSharedLink
        /// returns a ShareFileUrlStatus value rather than a bool.
        /// </summary>
        void GenerateSharedLink(Action actionToPerform);
        ShareFileUrlStatus CanGenerateSharedLink();

        event Action<MessageEventArgs> ReportMessage;
        
        /// <summary>
        /// These are exposed as ICollectionView so WPF bindings can display the filtered lists.
        /// TextFilter and AutocompleteTextFilter are the filter inputs.
        /// </summary>
        ICollectionView FilteredDordalorContactList { get; }
        ICollectionView FilteredCorporateContactList { get; }
        ICollectionView CurrentFilteredEmailList { get; }
        ICollectionView FilteredAutocompleteContactList { get; }

        List<Contact> DordalorContactList { get; }

        /// <summary>
        /// This is returned as a plain List, unlike the collection views above.
        /// </summary>
        List<Contact> FilteredAutocompleteContactListWithLimit { get; }

        /// <summary>
        /// When the argument is omitted, refresh defaults to true.
        /// </summary>
        void LoadCurrentAddressBook(bool refresh = true);
        void RaiseLocationChanged();
        PasswordRequirementsModel PasswordRequirements { get; }
        Boolean HasExternalRecipients { get; set; }

        void UpdateRoleText(IrmRoleType role);

        event Action BeforeSendEmail;
        event Action BeforeEmailLinkSend;
    }
}
