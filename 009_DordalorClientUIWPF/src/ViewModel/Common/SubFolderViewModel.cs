/*
 * Builds a bindable tree of a directory's contents eagerly, with the constructor recursing into
 * every subdirectory and optionally adding a FileViewModel for each file. Each folder's exclusion
 * is read once from isExcludedExactlyFunc, and each child records its parent's exact exclusion as
 * IsExclusionInherited. All nodes share the same state-update callback, which fires whenever a
 * node's Excluded is set.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using log4net;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public class SubFolderViewModel : TreeViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (SubFolderViewModel));
        private readonly Action<SubFolderViewModel> notifyStateUpdateAction;

        private bool isExclusionInherited;
        private bool excluded;

        public SubFolderViewModel(string path, Func<string, bool> isExcludedExactlyFunc, Action<SubFolderViewModel> notifyStateUpdateAction, bool includeFiles = true) :
            base(System.IO.Path.GetFileName(path))
        {
            // The name handed to the base was taken from the raw path before the separator is
            // appended, since GetFileName on a path ending in a separator yields an empty string.
            Path = path.AppendSeparator();
            excluded = isExcludedExactlyFunc(path);
            this.notifyStateUpdateAction = notifyStateUpdateAction;
            Items = new ObservableCollection<TreeViewModel>();

            foreach (var subPath in Directory.GetDirectories(path))
            {
                // A subdirectory whose subtree cannot be built is logged and skipped, and the
                // remaining siblings are still added.
                try
                {
                    // The object initializer runs after the child's constructor, so a grandchild
                    // receives the child's exact exclusion, not the child's inherited flag.
                    var item = new SubFolderViewModel(subPath, isExcludedExactlyFunc, notifyStateUpdateAction, includeFiles) { isExclusionInherited = excluded };
                    Items.Add(item);
                }
                catch (Exception e)
                {
                    log.Warn("Can not add directory " + subPath, e);
                }
            }

            // With includeFiles false the tree holds folders only, at every depth, because the
            // flag is passed down to each child.
            if (!includeFiles)
                return;

            foreach (var subPath in Directory.GetFiles(path))
            {
                try
                {
                    Items.Add(new FileViewModel(subPath));
                }
                catch (Exception e)
                {
                    log.Warn("Can not add file " + subPath, e);
                }
            }
        }

        public string Path { get; private set; }

        public bool Excluded
        {
            get { return excluded; }
            set
            {
                SetValue(ref excluded, value);
                // The shared callback receives this node on every set, after SetValue has run.
                notifyStateUpdateAction(this);
            }
        }

        public bool HasExcludedSubFolders
        {
            get
            {
                // Looks only at direct children and their exact exclusion flag; files, inherited
                // flags and deeper levels are not considered.
                return Items.Any(item =>
                {
                    var itemAsSubfolderViewModel = item as SubFolderViewModel;
                    return itemAsSubfolderViewModel != null && itemAsSubfolderViewModel.excluded;
                });
            }
        }

        public ObservableCollection<TreeViewModel> Items { get; private set; }

        public bool IsExclusionInherited
        {
            get { return isExclusionInherited; }
            set { SetValue(ref isExclusionInherited, value); }
        }
    }
}
