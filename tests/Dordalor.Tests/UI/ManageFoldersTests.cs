using Dordalor.Client.UI.WPF.Data;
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
        private readonly SetupRig rig = new SetupRig();

        [Fact]
        public void OnlyFoldersWhoseNameHoldsTheSearchTextAndThatPassTheFiltersAreShown()
        {
            var options = ManageFoldersOptions.Default;
            var plans = new SyncPointViewModel(rig.UILocator, SetupRig.Folder(5, "Team Plans"));
            var home = new SyncPointViewModel(rig.UILocator, SetupRig.Folder(6, "Home"));

            Assert.True(ManageFoldersViewModel.IsShown(options, null, home));
            Assert.True(ManageFoldersViewModel.IsShown(options, "plan", plans));
            Assert.False(ManageFoldersViewModel.IsShown(options, "plan", home));

            options.SelectedComputerOption = ComputerOptionFilterType.Local;
            Assert.False(ManageFoldersViewModel.IsShown(options, "plan", plans));
        }
    }
}
