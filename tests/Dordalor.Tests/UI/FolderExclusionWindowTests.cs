using System;
using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The sub-folder exclusion window of a sync point (FolderExclusionsViewModel): a folder shows
    /// checked when an exclusion names it, checking excludes it, unchecking removes its exclusion.
    /// </summary>
    public class FolderExclusionWindowTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "uia-exclusions-" + Guid.NewGuid().ToString("N"));
        private readonly SetupRig rig = new SetupRig();

        public FolderExclusionWindowTests()
        {
            // Photos2 is never created, so it is not listed. Its exclusion shares the Photos
            // prefix and must not be taken for an exclusion of Photos.
            Directory.CreateDirectory(Path.Combine(root, "Photos"));
            Directory.CreateDirectory(Path.Combine(root, "Work"));
        }

        public void Dispose() => Directory.Delete(root, true);

        [Fact]
        public void CheckingExcludesAFolderAndUncheckingRemovesOnlyItsOwnExclusion()
        {
            // Mapped locally to root, so the window lists the folders on disk under it.
            var folder = SetupRig.Folder(7, "Team").SetState(SyncPointState.MappedLocally, new SyncPath(root));
            var photos = new DirectoryExclusion(null, 1, false, Path.Combine(root, "Photos"));
            var other = new DirectoryExclusion(null, 2, false, Path.Combine(root, "Photos2"));
            rig.SyncService.On("GetSyncPoint", a => folder).On("GetExclusions", a => new Exclusion[] { photos, other });

            var viewModel = new FolderExclusionsViewModel(folder.Id, rig.UILocator);
            var shown = viewModel.SubFolders.ToDictionary(f => f.Name);
            Assert.Equal(new[] { "Photos", "Work" }, shown.Keys.OrderBy(n => n));
            Assert.True(shown["Photos"].Excluded);
            Assert.False(shown["Work"].Excluded);

            shown["Work"].Excluded = true;
            var exclude = Assert.Single(rig.SyncService.CallsTo("ExcludeWithErrorNotification"));
            Assert.Equal(ExclusionType.IndividualFolder, exclude[0]);
            // Compared as SyncPath, so differences in how the path string is written do not
            // matter.
            Assert.Equal(new SyncPath(Path.Combine(root, "Work")), new SyncPath((string)exclude[1]));

            shown["Photos"].Excluded = false;
            var remove = Assert.Single(rig.SyncService.CallsTo("RemoveExclusions"));
            // Unchecking Photos removes exclusion 1 only. Exclusion 2, of Photos2, is not among
            // the ids removed.
            Assert.Equal(new[] { 1 }, remove[0]);
            Assert.Equal(new[] { 2 }, remove[1]);
        }
    }
}
