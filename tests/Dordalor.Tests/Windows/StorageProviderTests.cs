using System;
using System.IO;
using Dordalor.Client;
using Dordalor.Client.Shell;
using Dordalor.Client.Windows;
using Microsoft.Win32;
using Xunit;

namespace Dordalor.Tests.Windows
{
    /// <summary>
    /// The entry in Explorer's navigation pane that the ShortcutManager registers for the sync
    /// folder, through the provider the Module sets (under the user's own registry keys).
    /// </summary>
    public class StorageProviderTests : IDisposable
    {
        private const string Classes = @"Software\Classes\CLSID";
        private const string NameSpace = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace";
        private const string HiddenOnDesktop = @"Software\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel";
        private readonly DordalorStorageProvider provider = new DordalorStorageProvider();
        private readonly string clsid;

        public StorageProviderTests()
        {
            // The "B" format puts braces around the GUID, as CLSID key names have them.
            this.clsid = this.provider.CLSID.ToString("B");
            // Keys every Windows user has.
            Registry.CurrentUser.CreateSubKey(Classes).Dispose();
            Registry.CurrentUser.CreateSubKey(NameSpace).Dispose();
            Registry.CurrentUser.CreateSubKey(HiddenOnDesktop).Dispose();
        }

        public void Dispose()
        {
            // Only the keys under this CLSID are removed. With false, a key that is missing does
            // not throw.
            Registry.CurrentUser.DeleteSubKeyTree(Classes + "\\" + this.clsid, false);
            Registry.CurrentUser.DeleteSubKeyTree(NameSpace + "\\" + this.clsid, false);
            using (var key = Registry.CurrentUser.OpenSubKey(HiddenOnDesktop, true))
            {
                // With false, a missing value does not throw.
                key.DeleteValue(this.clsid, false);
            }
        }

        [Fact]
        public void TheSyncFolderStaysInExplorersTreeUntilUnregistered()
        {
            var syncFolder = Path.Combine(Path.GetTempPath(), "Dordalor");

            this.provider.Register(syncFolder, (int)SyncPointIcon.Default);

            using (var entry = Registry.CurrentUser.OpenSubKey(Classes + "\\" + this.clsid))
            {
                Assert.Equal("Dordalor", entry.GetValue(null));
                // The icon library beside the installed assembly, not beside a shadow copy of it.
                var installed = new Uri(typeof(ServiceLocator).Assembly.CodeBase).LocalPath;
                var library = Path.Combine(Path.GetDirectoryName(installed), "DordalorShellExt.dll");
                Assert.Equal(library + "," + DordalorStorageProvider.DORDALOR_ICON_INDEX, entry.OpenSubKey("DefaultIcon").GetValue(null));
                // The target folder is stored with a trailing separator.
                Assert.Equal(syncFolder + Path.DirectorySeparatorChar, entry.OpenSubKey(@"Target\InitPropertyBag").GetValue("TargetFolderPath"));
            }
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(NameSpace + "\\" + this.clsid));
            // The value 1 keeps the entry off the desktop while the navigation pane still lists
            // it.
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(HiddenOnDesktop).GetValue(this.clsid));

            this.provider.Unregister();

            Assert.Null(Registry.CurrentUser.OpenSubKey(Classes + "\\" + this.clsid));
            Assert.Null(Registry.CurrentUser.OpenSubKey(NameSpace + "\\" + this.clsid));
            // Unregister removes all three entries.
            Assert.Null(Registry.CurrentUser.OpenSubKey(HiddenOnDesktop).GetValue(this.clsid));
        }
    }
}
