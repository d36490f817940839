/*
 * Declares a mounted drive backed by a local cache: start, stop, reset and dispose, cache sizing
 * and clearing, favorites and background downloads, checks before modifying, creating or deleting,
 * deletion, directory listing, open-file queries and unmount events. Reads and writes of a file go
 * through an IFileReadWriter obtained from GetOrCreateFileReadWriter and released with
 * CloseFileReadWriterIfUnused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    public interface IDriveHandler : IDisposable
    {
        long EffectiveCacheSizeInBytes { get; }

        void StartState();
        void StopState();

        bool IsEnabled { get; }

        SyncPath SyncPath { get; }

        string VolumeLabel { get; }

        DriveState State { get; }
        
        void SetCacheSize(long cacheSizeInBytes);

        void RemoveFromCache(SyncPath syncPath, bool removeFromDirectoryListings);

        void RefreshDirectoryListing(SyncPath syncPath);

        bool IsItemVisibleToFileSystem(TrackedItem trackedItem);

        void ClearCache();

        void ClearCacheSync(bool onlySynced = false);

        void Reset();

        ulong Size { get; }
        ulong FreeSpace { get; }

        event EventHandler Unmounting;

        event EventHandler<EventArgs> Unmounted;

        void SetFavorite(SyncPath syncPath, bool enabled, bool isDirectory);

        void DownloadInBackground(TrackedFile trackedFile);

        bool IsInDownloads(TrackedFile trackedFile, out bool isForeground);

        void ClearFavorites();

        bool IsFileInCache(TrackedFile trackedFile, out long length);

        bool IsFolderInCache(TrackedFolder trackedFolder);

        TrackedFile HandleFileUnexcluded(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile, IFileAdapter fileAdapter = null);

        SyncPoint GetSyncPointByShortcutPath(SyncPath path);

        /// <summary>
        /// processId is nullable, so a caller with no known process can pass null.
        /// </summary>
        IFileReadWriter GetOrCreateFileReadWriter(TrackedFile trackedFile, int? processId);

        void CloseFileReadWriterIfUnused(TrackedFile trackedFile, bool forceCloseIfDownloading = false);

        bool CanModifyFile(SyncPath syncPath);

        bool CanModifyDirectory(SyncPath syncPath);

        bool CanCreateDirectory(SyncPath syncPath);

        bool CanDeleteFile(SyncPath syncPath);

        bool CanDeleteDirectory(SyncPath syncPath);

        /// <summary>
        /// Because the file is passed by ref, an implementation can replace the caller's variable,
        /// so callers should use it again after the call rather than an earlier copy.
        /// </summary>
        void DeleteFile(ref TrackedFile trackedFile);

        /// <summary>
        /// This overload takes the cache modifier and sync point explicitly and does not use a ref
        /// argument.
        /// </summary>
        void DeleteFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile);

        /// <summary>
        /// As with DeleteFile, ref lets the caller's folder variable be replaced.
        /// </summary>
        void DeleteFolder(ref TrackedFolder trackedFolder);

        void DeleteFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder);

        void UpdateLastWriteTimeForParentFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, SyncPath syncPath);

        IEnumerable<TrackedItem> ListDirectory(TrackedFolder trackedFolder, int? processId);

        /// <summary>
        /// Returns the root entries and, through the out parameter, a separate sequence of sync
        /// point links.
        /// </summary>
        IEnumerable<TrackedItem> ListRootDirectory(out IEnumerable<SyncPointLink> localSyncPointLinks);

        IEnumerable<Process> GetProcessesWithOpenFilesAndDirectories(TrackedItem trackedItem);

        IEnumerable<PathAndProcess> GetOpenFiles();

        bool IsFileOpenWithUncommittedChanges(TrackedFile trackedFile);
    }
}
