using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The window that offers new folders for syncing (and Sync All Folders): which folders it
    /// lists and which of them Sync maps.
    /// </summary>
    public class NewSyncPointTests
    {
        private readonly SetupRig rig = new SetupRig();
        /// <summary>
        /// Ends in a separator, so the default location is a folder path.
        /// </summary>
        private readonly string parent = Path.Combine(Path.GetTempPath(), "dordalor") + Path.DirectorySeparatorChar;
        private readonly List<CanMapAtPathStatus> alerts = new List<CanMapAtPathStatus>();

        public NewSyncPointTests()
        {
            rig.UISettings.On("get_DefaultSyncPointLocation", a => new SyncPath(parent));
            // Puts "folder-" and the id under the given parent. The Map call below is checked
            // against this path.
            rig.SyncService.On("GetSyncPointPath", a => Path.Combine((string)a[1], "folder-" + a[0]));
            // Records the status instead of showing a window.
            rig.UILocator.ShowCanNotMapAtPathAlertWindow = (message, status) => alerts.Add(status);
        }

        [Fact]
        public void AnAnnouncedFolderIsListedOnceAndASingleFolderWindowTakesNoOther()
        {
            var single = new NewSyncPointViewModel(rig.UILocator, SetupRig.Folder(1, "One"), false);
            // A window opened for one folder ignores any other that is announced.
            single.AddSyncPoint(SetupRig.Folder(2, "Two"));
            Assert.Equal(1, single.NumSyncPoints);
            Assert.True(single.CanSync);

            var many = new NewSyncPointViewModel(rig.UILocator, SetupRig.Folder(1, "One"), true);
            many.AddSyncPoint(SetupRig.Folder(2, "Two"));
            // A folder already listed is not added a second time.
            many.AddSyncPoint(SetupRig.Folder(1, "One"));
            Assert.Equal(2, many.NumSyncPoints);
            Assert.True(many.IsSelectAllNeedToShow);

            var all = new NewSyncPointViewModel(rig.UILocator, new[] { SetupRig.Folder(1, "One"), SetupRig.Folder(2, "Two") });
            // A window opened with a list starts with every folder unchecked. Sync needs at least
            // one checked.
            Assert.False(all.CanSync);
            all.SyncPoints[1].IsChecked = true;
            Assert.True(all.CanSync);
        }

        [Fact]
        public async Task SyncMapsTheCheckedFoldersThatMayBeMappedAndSignedIn()
        {
            var viewModel = new NewSyncPointViewModel(rig.UILocator, new[] { SetupRig.Folder(1, "One"), SetupRig.Folder(2, "Two"), SetupRig.Folder(3, "Three"), SetupRig.Folder(4, "Four") });
            foreach (var item in viewModel.SyncPoints.Take(3))
            {
                item.IsChecked = true;
            }
            // Two may not be mapped where it goes; the user does not sign in to Three's vault.
            var two = viewModel.SyncPoints[1].Id;
            rig.SyncService.On("CanMap", a =>
            {
                // The out argument reports no sync points in the way.
                a[2] = new SyncPoint[0];
                return two.Equals(a[0]) ? CanMapAtPathStatus.ContainsSyncPoint : CanMapAtPathStatus.True;
            });
            // Returning false for Three stands for the user not signing in. Three is skipped with
            // no alert.
            rig.UILocator.PromptFor2ndLayerAuthIfNeeded = sp => sp.Name != "Three";
            var closed = false;
            viewModel.Close += () => closed = true;

            await viewModel.CheckAuthAndStartsSyncingSyncpointsAsync();

            // Only One is mapped. Two raises an alert, Three was not signed in, and Four was not
            // checked.
            var mapped = rig.SyncService.CallsTo("Map").Single();
            Assert.Equal(Path.Combine(parent, "folder-" + mapped[0]), mapped[1]);
            Assert.Equal("One", viewModel.SyncPoints.Single(sp => sp.Id.Equals(mapped[0])).Name);
            Assert.Equal(CanMapAtPathStatus.ContainsSyncPoint, alerts.Single());
            Assert.True(closed);
        }
    }
}
