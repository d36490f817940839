using Dordalor.Client.UI.WPF.UserSettings;
using Dordalor.Client.UserSettings;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The user settings store the program starts with (App sets Settings.UserSettings to it):
    /// plain values and the windows' JSON settings survive a save and reload.
    /// </summary>
    public class UserSettingsStoreTests
    {
        [Fact]
        public void ValuesAndWindowSettingsAreSavedAndReadBack()
        {
            var settings = new UserXmlSettings();
            try
            {
                settings.TutorialShown = true;
                settings.ApplicationVersion = "5.2.1.7";
                settings.ManageFoldersSettings = new ManageFoldersSettings { WindowSizeX = 640, WindowSizeY = 480 };

                // No Save call is made. The values set above are expected to survive Reload.
                settings.Reload();

                Assert.True(settings.TutorialShown);
                // The version is stored as text and read back parsed into a Version.
                Assert.True(settings.TryGetApplicationVersion(out var version));
                Assert.Equal(new System.Version(5, 2, 1, 7), version);
                Assert.Equal(640, settings.ManageFoldersSettings.WindowSizeX);
                Assert.Equal(480, settings.ManageFoldersSettings.WindowSizeY);
            }
            finally
            {
                settings.Reset();
            }
        }

        [Fact]
        public void UnsetWindowSettingsReadAsEmptyAndNullIsNotStored()
        {
            var settings = new UserXmlSettings();
            try
            {
                settings.Reset();
                // Unset window settings come back as an empty object, not null.
                Assert.NotNull(settings.SyncStatusSettings);
                Assert.Null(settings.SyncStatusSettings.WindowSizeX);
                Assert.False(settings.TryGetApplicationVersion(out _));

                settings.ManageFoldersSettings = new ManageFoldersSettings { WindowSizeX = 800 };
                // Assigning null leaves the stored value in place, so 800 is still read.
                settings.ManageFoldersSettings = null;
                Assert.Equal(800, settings.ManageFoldersSettings.WindowSizeX);
            }
            finally
            {
                settings.Reset();
            }
        }
    }
}
