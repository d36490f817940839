/*
 * Entry point for file-system access: it classifies paths, returns file, directory and watcher
 * wrappers, and compares timestamps using an adjustable Precision. It also adjusts folder
 * permissions for SyncPath locations.
 */
using System;
using System.IO;
using Dordalor.Client.Cache;

namespace Dordalor.Client.IO
{
    public interface IFileSystem
    {
        FileAttributes GetAttributes(string path);
        bool IsDirectory(string path);
        bool IsFile(string path);
        IDirectory GetDirectory(string path);
        IDirectory GetDirectory(SyncPath syncPath);
        IFile GetFile(string path);
        IFileSystemWatcher GetWatcher(string path);
        bool AreEqual(DateTime dt1, DateTime dt2);
        TimeSpan Precision { get; set; }

        void RestrictDirectoryPermissions(SyncPath syncPath);
        bool FixSyncpointFolderPermissions(SyncPath syncPath);
    }
}
