using System;
using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.Scan;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// Watches the folder of each locally mapped sync point, subfolders included, and tells the
    /// scanner of what changes there on the OS channels: a folder that appears or is renamed is
    /// noticed with its contents, a folder that changes by itself alone; any other path that
    /// appears, changes, goes or is renamed away is noticed as a file, whose folder is then
    /// scanned. Paths the exclusion set keeps from file-system events are passed over. When a
    /// watcher loses events (its buffer overflowed), its whole folder is noticed.
    /// </summary>
    public class SyncPointWatcher : BaseWatcher<IFileSystemWatcher>
    {
        protected override IFileSystemWatcher AddWatcher(string path)
        {
            var watcher = serviceLocator.IO.FileSystem.GetWatcher(path);
            watcher.IncludeSubdirectories = true;
            watcher.Created += OnChanged;
            watcher.Changed += OnChanged;
            watcher.Deleted += OnChanged;
            watcher.Renamed += OnRenamed;
            watcher.Error += (sender, e) => serviceLocator.OS.FolderNoticed.Publish(
                new FolderNoticed(new SyncPath(((IFileSystemWatcher)sender).Path), ScanType.Recursive));
            watcher.EnableRaisingEvents = true;
            return watcher;
        }

        protected override void RemoveWatcher(IFileSystemWatcher watcher)
        {
            watcher.EnableRaisingEvents = false;
            (watcher as IDisposable)?.Dispose();
        }

        protected override IFileSystemWatcher UpdateWatcher(IFileSystemWatcher watcher, string path)
        {
            watcher.EnableRaisingEvents = false;
            watcher.Path = path;
            watcher.EnableRaisingEvents = true;
            return watcher;
        }

        private void OnRenamed(object sender, RenamedEventArgs e)
        {
            Notice(e.OldFullPath, WatcherChangeTypes.Deleted);
            Notice(e.FullPath, e.ChangeType);
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            Notice(e.FullPath, e.ChangeType);
        }

        private void Notice(string path, WatcherChangeTypes changeType)
        {
            var syncPath = new SyncPath(path);
            if (serviceLocator.Exclude.ExclusionSet.IsExcludedFromFilesystemEvents(syncPath))
            {
                return;
            }
            if (!changeType.Has(WatcherChangeTypes.Deleted) && serviceLocator.IO.FileSystem.IsDirectory(path))
            {
                serviceLocator.OS.FolderNoticed.Publish(
                    new FolderNoticed(syncPath, changeType.Has(WatcherChangeTypes.Changed) ? ScanType.Shallow : ScanType.Recursive));
            }
            else
            {
                serviceLocator.OS.FileNoticed.Publish(syncPath);
            }
        }
    }
}
