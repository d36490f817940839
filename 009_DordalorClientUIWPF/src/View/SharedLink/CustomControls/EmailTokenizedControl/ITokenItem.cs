/*
 * A contact token that raises property changes and reports its validity, id, name, contact type,
 * an invalid-contact message and the text to clean up.
 */
using Dordalor.Client.UI.WPF.ViewModel.Common;
using System.ComponentModel;

namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls.EmailTokenizedControl
{
    public interface ITokenItem : INotifyPropertyChanged
    {
        bool IsValid { get; }
        object ContactId { get; }
        string ContactName { get; }
        string InvalidContactMessage { get; }
        ContactTypeEnum ContactType { get; }
        string TokenTextToCleanup { get; }
    }
}
