using System;
using System.Collections.Generic;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.Windows;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The message window: what it says for a folder that cannot be added or unmapped, when its
    /// help button shows and where it leads, and that one message is not shown twice at once.
    /// </summary>
    public class MessageWindowTests
    {
        /// <summary>
        /// Records only the URLs. The other launches do nothing.
        /// </summary>
        private class Launcher : ILauncher
        {
            public readonly List<string> Urls = new List<string>();
            public void LaunchUrl(string url) => Urls.Add(url);
            public void LaunchMail(string email) { }
            public void LaunchFile(string path) { }
            public void LaunchFolder(string path) { }
            public void LaunchFolder(Guid storageProviderClsid, string path) { }
            public bool LaunchShellIconsFixApp() => false;
        }

        [Fact]
        public void AFolderThatCannotBeAddedExplainsWhyAndItsHelpButtonOpensTheHelpPage()
        {
            var launcher = new Launcher();
            var reason = CanMapAtPathStatus.CanNotMapFromExternalDrive;
            // The text and the help link both come from the status carried by the exception.
            var vm = new MessageViewModel(launcher, new CantCreateSyncpointException(new SyncPath(@"E:\Photos"), reason));

            Assert.Equal(reason.GetUserFriendlyMessage(new SyncPath(@"E:\Photos")), vm.UserFriendlyMessage);
            Assert.False(string.IsNullOrEmpty(vm.Title));
            Assert.True(vm.ShowHelpButton);
            Assert.True(vm.HelpCommand.CanExecute(null));
            vm.HelpCommand.Execute(null);
            Assert.Equal(new[] { reason.GetLearnMoreURL() }, launcher.Urls);

            // A folder that cannot be unmapped has no help page, so the button is hidden and the
            // command is off. The title is the same as for a folder that cannot be added.
            var noHelp = new MessageViewModel(launcher, "Cannot remove the backup folder", CanUnmap.CanNotUnmapBackupFolder);
            Assert.False(noHelp.ShowHelpButton);
            Assert.False(noHelp.HelpCommand.CanExecute(null));
            Assert.Equal(vm.Title, noHelp.Title);
        }

        [Fact]
        public void MessagesWithTheSameTextAndTitleAreOneWindow()
        {
            // Keys are equal, and hash alike, when text and title match, a null title included.
            // That is how one message is kept to one window.
            var key = new MessageWindowsManager.MessageWindowKey("Offline", "Network");
            Assert.Equal(key, new MessageWindowsManager.MessageWindowKey("Offline", "Network"));
            Assert.Equal(key.GetHashCode(), new MessageWindowsManager.MessageWindowKey("Offline", "Network").GetHashCode());
            Assert.NotEqual(key, new MessageWindowsManager.MessageWindowKey("Offline", "Sync"));
            Assert.Equal(new MessageWindowsManager.MessageWindowKey("Offline", null), new MessageWindowsManager.MessageWindowKey("Offline", null));
        }
    }
}
