using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Picking the subfolders of a sync point to exclude: the folder tree the exclusion window
    /// shows, each folder with its own and its inherited exclusion.
    /// </summary>
    public class FolderSelectionTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "uia-folders-" + Guid.NewGuid().ToString("N"));

        public FolderSelectionTests()
        {
            // Photos has two levels so inheritance can be seen. Work holds a file so file listing
            // can be checked.
            Directory.CreateDirectory(Path.Combine(root, "Photos", "2019"));
            Directory.CreateDirectory(Path.Combine(root, "Photos", "2020"));
            Directory.CreateDirectory(Path.Combine(root, "Work"));
            File.WriteAllText(Path.Combine(root, "Work", "notes.txt"), "n");
        }

        public void Dispose() => Directory.Delete(root, true);

        private static SubFolderViewModel Child(SubFolderViewModel parent, string name) =>
            parent.Items.OfType<SubFolderViewModel>().Single(i => i.Name == name);

        [Fact]
        public void TheTreeShowsEachFolderWithItsExclusionAndReportsTheUsersChoice()
        {
            var excluded = new HashSet<string> { Path.Combine(root, "Photos") };
            var changed = new List<string>();
            // Exclusion is decided by full path through the predicate. The callback receives each
            // folder whose box the user changes.
            var tree = new SubFolderViewModel(root, excluded.Contains, f => changed.Add(f.Name));

            var photos = Child(tree, "Photos");
            var work = Child(tree, "Work");
            Assert.True(photos.Excluded);
            Assert.False(work.Excluded);
            // The root counts as having excluded subfolders because its direct child Photos is
            // excluded.
            Assert.True(tree.HasExcludedSubFolders);
            Assert.Equal(new[] { "notes.txt" }, work.Items.OfType<FileViewModel>().Select(f => f.Name));

            work.Excluded = true;
            // Changing the box reports the folder exactly once and keeps the new value.
            Assert.Equal(new[] { "Work" }, changed);
            Assert.True(work.Excluded);
        }

        [Fact]
        public void ChildrenOfAnExcludedFolderShowTheExclusionAsInheritedAndOnlyDirectChildrenCount()
        {
            var excluded = new HashSet<string> { Path.Combine(root, "Photos", "2019") };
            // Without files, Work shows no items, since it holds only a file.
            var tree = new SubFolderViewModel(root, excluded.Contains, _ => { }, includeFiles: false);

            var photos = Child(tree, "Photos");
            Assert.True(photos.HasExcludedSubFolders);
            // Only direct children count: 2019 is excluded, so Photos reports it, but the root,
            // two levels up, does not.
            Assert.False(tree.HasExcludedSubFolders);
            Assert.False(Child(photos, "2020").IsExclusionInherited);
            Assert.Empty(Child(tree, "Work").Items);

            var whole = new SubFolderViewModel(root, new HashSet<string> { Path.Combine(root, "Photos") }.Contains, _ => { });
            Assert.True(Child(Child(whole, "Photos"), "2019").IsExclusionInherited);
            // Under an excluded Photos, 2019 shows the exclusion as inherited while its own
            // Excluded stays false.
            Assert.False(Child(Child(whole, "Photos"), "2019").Excluded);
        }
    }
}
