namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// What a message window shows: the message, its title, an optional header above it, the text
    /// of its button and a help link.
    /// </summary>
    public class MessageWindowOptions
    {
        public MessageWindowOptions(string userFriendlyMessage, string title = null, string header = null, string okButtonText = null, string helpUrl = null, System.Windows.Window owner = null)
        {
            UserFriendlyMessage = userFriendlyMessage;
            Title = title;
            Header = header;
            OkButtonText = okButtonText;
            HelpUrl = helpUrl;
            Owner = owner;
        }

        public string UserFriendlyMessage { get; }

        public string Title { get; }

        public string Header { get; }

        public string OkButtonText { get; }

        public string HelpUrl { get; }

        /// <summary>
        /// The window the message belongs to, if any; the message window is shown over it.
        /// </summary>
        public System.Windows.Window Owner { get; }
    }
}
