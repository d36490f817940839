using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using System;
using System.Collections.Generic;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Specifies the public methods for tokens display
    /// </summary>
    public interface IEmailTokensSource
    {
         /// <summary>
         /// Source of e-mail recipient tokens and autocomplete suggestions for the sharing dialogs.
         /// </summary>
         UILocator UiLocator { get; }

        /// <summary>
        /// Set when any entered recipient is external, so the sharing view can react to it.
        /// </summary>
        bool HasExternalRecipients { get; set; }

        // text changed 
        event Action SuggestionsChanged;

        // refresh contact list after model instantiation
        event Action ContactsChanged;

        // ------------ COMMANDS ------------

        // autocomplete selection
        RelayCommand<object> AddEmailsCommand { get; }

        // enter text
        RelayAsyncCommand<object> UpdateAutocompleteFilterCommand { get; }

        /// <summary>
        /// Text currently typed by the user, used to filter the autocomplete list.
        /// </summary>
        string AutocompleteTextFilter { get; set; }

        /// <summary>
        /// Filtered suggestions, capped at a limit so the dropdown stays short.
        /// </summary>
        List<ContactViewModel> FilteredAutocompleteContactListWithLimit { get;}

        /// <summary>
        /// Determines the contact type of the given value.
        /// This method is called during closing or pasting of the dynamic text elements
        /// </summary>
        /// <param name="contact">The keyValue to be checked.</param>
        /// <param name="invalidErrorMsg">[out]the invalid message to be set</param>
        /// <returns>The type of the contact</returns>
        ContactTypeEnum GetContactType(string contact, out string invalidErrorMsg);

        /// <summary>
        /// Contacts keyed by name, for looking up a typed or pasted value.
        /// </summary>
        IDictionary<string, ContactViewModel> ContactsByName { get; }
    }
}
