using System.Windows.Input;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// What a MessageWindow shows: a message, its title (the program's name when none is given),
    /// an optional header, the text of its button and a help link, opened through the launcher.
    /// MessageWindowsManager and 003's Module build it from
    /// message options or from the reason a folder could not be added, shared or unmapped.
    /// </summary>
    public class MessageViewModel : BindableObject, IMessageViewModel
    {
        private readonly ILauncher launcher;

        public MessageViewModel(ILauncher launcher, MessageWindowOptions options)
            : this(launcher, options.UserFriendlyMessage, options.Title, options.HelpUrl)
        {
            Header = options.Header;
            OkButtonText = options.OkButtonText;
        }

        public MessageViewModel(ILauncher launcher, CantCreateSyncpointException e)
            : this(launcher, e.Reason.GetUserFriendlyMessage(e.SyncPath, e.Exclusion, e.ConflictingSyncPoints),
                e.Reason.GetUserFriendlyTitle(e.SyncPath), e.Reason.GetLearnMoreURL())
        {
        }

        public MessageViewModel(ILauncher launcher, string userFriendlyMessage, CanMapAtPathStatus reason)
            : this(launcher, userFriendlyMessage, reason.GetUserFriendlyTitle(), reason.GetLearnMoreURL())
        {
        }

        public MessageViewModel(ILauncher launcher, string userFriendlyMessage, CanShareSyncPathStatus reason)
            : this(launcher, userFriendlyMessage, reason.GetUserFriendlyTitle(), reason.GetLearnMoreURL())
        {
        }

        public MessageViewModel(ILauncher launcher, string userFriendlyMessage, CanUnmap reason)
            : this(launcher, userFriendlyMessage, null, reason.GetLearnMoreURL())
        {
        }

        private MessageViewModel(ILauncher launcher, string userFriendlyMessage, string title, string helpUrl)
        {
            this.launcher = launcher;
            UserFriendlyMessage = userFriendlyMessage;
            Title = string.IsNullOrEmpty(title) ? Messages.Dordalor : title;
            HelpUrl = helpUrl;
            HelpCommand = new RelayCommand<object>(_ => this.launcher.LaunchUrl(HelpUrl), _ => ShowHelpButton);
        }

        public string Title { get; }
        public string UserFriendlyMessage { get; }
        public string Header { get; }
        /// <summary>Null leaves the view's own button text.</summary>
        public string OkButtonText { get; }
        public string HelpUrl { get; }
        public bool ShowHelpButton => !string.IsNullOrEmpty(HelpUrl);
        public ICommand HelpCommand { get; }
    }
}
