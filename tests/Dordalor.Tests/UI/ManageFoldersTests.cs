using System.Collections.Generic;
using Dordalor.Client;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Dordalor.Client.UI.WPF.ViewModel.ManageFolders;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The manage folders window's list: the toolbar's search text and filters decide which of the
    /// account's folders are shown.
    /// </summary>
    public class ManageFoldersTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so no rig is shared between tests.
        /// </summary>
        private readonly SetupRig rig = new SetupRig();

        [Fact]
        public void AFolderInAVaultThisComputerDoesNotListIsToldWhenTheVaultIsOverQuota()
        {
            var folder = SetupRig.Folder(5, "Team Plans");
            var plans = new SyncPointViewModel(rig.UILocator, folder);
            var raised = new List<string>();
            plans.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            // The vault takes the folder's storage endpoint id, which is what ties the quota event
            // to this folder.
            var vault = new StorageEndpoint(folder.StorageEndpointId, "Shared", 1, default, new string[0], default, false, false, null, default, null, false);

            rig.UILocator.Events.IsOverQuota.Publish(new OverQuotaEventArgs(null, true, vault));

            Assert.Contains(nameof(SyncPointViewModel.IsOverQuota), raised);
        }

        [Fact]
        public void UncheckingSelectAllInTheConversionWindowUnchecksEveryFolder()
        {
            var convert = new ConvertSyncPointsToSyncDriveViewModel(rig.UILocator, rig.ServiceLocator,
                new[] { SetupRig.Folder(5, "Team Plans"), SetupRig.Folder(6, "Home") }, false);

            convert.IsSelectAllChecked = false;

            Assert.False(convert.IsAnySyncPointToConvertSelected);
            Assert.Equal(false, convert.IsSelectAllChecked);
        }

        [Fact]
        public void OnlyFoldersWhoseNameHoldsTheSearchTextAndThatPassTheFiltersAreShown()
        {
            var options = ManageFoldersOptions.Default;
            var plans = new SyncPointViewModel(rig.UILocator, SetupRig.Folder(5, "Team Plans"));
            var home = new SyncPointViewModel(rig.UILocator, SetupRig.Folder(6, "Home"));

            // Under the default options, no search text shows every folder.
            Assert.True(ManageFoldersViewModel.IsShown(options, null, home));
            Assert.True(ManageFoldersViewModel.IsShown(options, "plan", plans));
            Assert.False(ManageFoldersViewModel.IsShown(options, "plan", home));

            // With the Local filter the folder is hidden even though its name matches.
            options.SelectedComputerOption = ComputerOptionFilterType.Local;
            Assert.False(ManageFoldersViewModel.IsShown(options, "plan", plans));
        }
    }
}
