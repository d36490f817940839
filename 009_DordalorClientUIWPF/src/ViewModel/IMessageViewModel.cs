/*
 * The text for a message view: a title, a user-facing message, and an optional help link with a
 * flag for its button.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IMessageViewModel
    {
        string Title { get; }
        string UserFriendlyMessage { get; }
        string HelpUrl { get; }
        bool ShowHelpButton { get; }
    }
}
