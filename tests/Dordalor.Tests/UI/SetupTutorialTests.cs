using System;
using Dordalor.Client;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.Windows;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Whether a registered computer's start shows the tutorial: once per newer version, except
    /// between the 6.2+ versions and 6.4.
    /// </summary>
    public class SetupTutorialTests
    {
        private static bool ShowTutorial(string previous, string current, bool shown)
        {
            var rig = new SetupRig();
            var userSettings = Fake<IUserSettings>.New()
                .On("TryGetPreviousApplicationVersion", a =>
                {
                    // The handler writes the out value into a[0], and the proxy hands it back to
                    // the caller.
                    a[0] = previous == null ? null : new Version(previous);
                    return previous != null;
                })
                .On("get_TutorialShown", a => shown);
            rig.UILocator.UserSettings = userSettings.Object;
            rig.UILocator.UIApplication = Fake<IUIApplication>.New().On("get_Version", a => new Version(current)).Object;
            return SetupWindowsManager.ShowTutorial(rig.UILocator);
        }

        [Fact]
        public void TheTutorialShowsOnceForANewerVersion()
        {
            Assert.True(ShowTutorial("5.9", "6.0", false));
            // No recorded previous version counts as older.
            Assert.True(ShowTutorial(null, "6.0", false));
            Assert.False(ShowTutorial("5.9", "6.0", true));
            // The same version is not newer, so no tutorial.
            Assert.False(ShowTutorial("6.0", "6.0", false));
        }

        [Fact]
        public void From62OnTheTutorialOf64IsSkipped()
        {
            // Coming from 6.2 or 6.3 to 6.4 skips it; 6.1 to 6.4 still shows it, and so does 6.3
            // to 6.5.
            Assert.False(ShowTutorial("6.3", "6.4", false));
            Assert.False(ShowTutorial("6.2", "6.4", false));
            Assert.True(ShowTutorial("6.1", "6.4", false));
            Assert.True(ShowTutorial("6.3", "6.5", false));
        }
    }
}
