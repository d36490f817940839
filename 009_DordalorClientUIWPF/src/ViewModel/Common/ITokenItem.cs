using System.ComponentModel;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    /// <summary>
    /// Common interface for text values of an IToken
    /// </summary>
    public interface ITokenItem : INotifyPropertyChanged
    {
        /// <summary>
        /// False when the token text did not resolve to a valid contact.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Identifier of the matched contact.
        /// </summary>
        string ContactId { get; }

        /// <summary>
        /// Name displayed on the token.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Invalid contact messages for users without tokens
        /// </summary>
        string InvalidContactMessage { get; }

        /// <summary>
        /// Value used to filter out while creating the CSV
        /// </summary>
        ContactTypeEnum ContactType { get; }

        /// <summary>
        /// Used to cleanup a small portion of a bigger text
        /// likewise cleanup the '@userexterna' if the email * wasn't recognized as an invalid contact
        /// </summary>
        string TokenTextToCleanup { get; }
    }
}
