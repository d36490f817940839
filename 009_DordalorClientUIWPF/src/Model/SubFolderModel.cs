/*
 * Builds a tree of folder and file nodes by reading the directory on disk recursively, and marks
 * each folder excluded using a supplied predicate. Each child folder is told at construction
 * whether its parent was excluded. Setting Excluded raises PropertyChanged and then passes the
 * changed node to the supplied callback. Folders or files that fail to load are logged and left
 * out of the tree.
 */
namespace Dordalor.Client.UI.WPF.Model
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using log4net;

    public class SubFolderModel : TreeViewModel, INotifyPropertyChanged
    {
        private readonly Action<SubFolderModel> notifyStateUpdateAction;
        private bool isExclusionInherited;
        private readonly string path;
        private bool excluded;
        private readonly ObservableCollection<TreeViewModel> items;
        private readonly ILog log = LogManager.GetLogger(typeof(SubFolderModel));
        public SubFolderModel(
            string path,
            Func<string, bool> isExcludedExactlyFunc,
            Action<SubFolderModel> notifyStateUpdateAction)
            : base(System.IO.Path.GetFileName(path))
        {
            this.path = PathUtil.AppendSeparator(path);
            // The predicate gets the path as passed in, without the separator appended on the line
            // above.
            this.excluded = isExcludedExactlyFunc(path);
            this.notifyStateUpdateAction = notifyStateUpdateAction;

            this.items = new ObservableCollection<TreeViewModel>();
            // This call is outside any try, so an unreadable root throws from the constructor. For
            // a nested folder the parent's catch below logs it, and that whole subtree is skipped.
            var dirs = Directory.GetDirectories(path);
            foreach (var d in dirs)
            {
                try
                {
                    var item = new SubFolderModel(d, isExcludedExactlyFunc, notifyStateUpdateAction);
                    // Set only here. The Excluded setter does not update existing children.
                    item.isExclusionInherited = this.excluded;
                    this.items.Add(item);
                }
                catch (Exception ex)
                {
                    this.log.Warn(string.Format("Can not add directory {0}", d), ex);
                }
            }

            var files = Directory.GetFiles(path);
            foreach (var f in files)
            {
                try
                {
                    this.items.Add(new FileModel(f));
                }
                catch (Exception ex)
                {
                    this.log.Warn(string.Format("Can not add file {0}", f), ex);
                }
            }
        }

        public string Path
        {
            get
            {
                return this.path;
            }
        }

        public bool Excluded
        {
            get
            {
                return this.excluded;
            }

            set
            {
                this.excluded = value;
                this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Excluded"));
                // The event and callback fire on every assignment, even when the value is
                // unchanged.
                this.notifyStateUpdateAction(this);
            }
        }

        public bool HasExcludedSubFolders
        {
            get
            {
                // Looks only at direct child folders and their own flag. Deeper descendants and
                // inherited exclusion are not counted.
                return this.items.Any(item => item is SubFolderModel && ((SubFolderModel)item).excluded);
            }

        }
        public ObservableCollection<TreeViewModel> Items
        {
            get { return this.items; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsExclusionInherited
        {
            get
            {
                return this.isExclusionInherited;
            }

            set
            {
                // The event is raised only when the value actually changes.
                if (value != this.isExclusionInherited)
                {
                    this.isExclusionInherited = value;
                    this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("IsExclusionInherited"));
                }
            }
        }
    }
}
