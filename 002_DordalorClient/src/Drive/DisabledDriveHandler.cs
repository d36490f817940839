/*
 * Drive handler for when the drive feature is off: nearly every member is a no-op or returns an
 * empty, false, null or zero result. The one real action is StartState, which deletes the drive
 * cache folder if it still exists, logging a warning first and an error if deletion fails.
 * Initialize must run before StartState, because StartState reads paths and the file system
 * through the stored service locator. Actions passed to IgnoreMoves and RunWithReentrantLoggingOff
 * are run at once on the caller's thread. Event subscriptions are discarded, so Unmounting and
 * Unmounted never reach a handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using log4net;

namespace Dordalor.Client.Drive;

public class DisabledDriveHandler : IDriveHandler, IInitializable
{
    private static readonly ILog log = LogManager.GetLogger(typeof(DisabledDriveHandler));

    /// <summary>
    /// Set only by Initialize; StartState before Initialize throws NullReferenceException.
    /// </summary>
    private ServiceLocator serviceLocator;

    public void Initialize(ServiceLocator serviceLocator)
    {
        this.serviceLocator = serviceLocator;
    }

    public void StartState()
    {
        // The cache path string is wrapped in a SyncPath so the file system adapter can return a
        // directory adapter for it.
        var driveFolderAdapter =
            this.serviceLocator.IO.FileSystemAdapter.GetDirectory(new SyncPath(this.serviceLocator.Paths.DriveCachePath));
        if (driveFolderAdapter.Exists)
        {
            log.Warn($"Drive cache folder {this.serviceLocator.Paths.DriveCachePath} exists but drive is disabled.");
            // Deletion errors are logged and swallowed, so StartState always returns normally.
            try
            {
                driveFolderAdapter.RecursiveDelete();
            }
            catch (Exception e)
            {
                log.Error($"Failed to delete {this.serviceLocator.Paths.DriveCachePath}", e);
            }
        }
    }

    public void StopState()
    {
    }

    /// <summary>
    /// Get-only auto-property that is never assigned, so it keeps DriveState's default value.
    /// </summary>
    public DriveState State
    {
        get;
    }

    public bool IsEnabled
    {
        get { return false; }
    }

    /// <summary>
    /// Returns null rather than an empty path, so callers must check for null.
    /// </summary>
    public SyncPath SyncPath
    {
        get { return null; }
    }

    public string VolumeLabel
    {
        get { return string.Empty; }
    }

    public ulong Size
    {
        get { return 0; }
    }

    public ulong FreeSpace
    {
        get { return 0; }
    }

    public long EffectiveCacheSizeInBytes
    {
        // Reports a fixed 10 and discards any assigned value; SetCacheSize likewise ignores its
        // input.
        get { return 10; }
        set { }
    }

    public bool ClearCacheOnUnmount
    {
        get { return false; }
        set { }
    }

    /// <summary>
    /// Empty accessors drop every handler, so no subscriber is ever called.
    /// </summary>
    public event EventHandler Unmounting
    {
        add { }
        remove { }
    }

    public event EventHandler<EventArgs> Unmounted
    {
        add { }
        remove { }
    }

    public void SetCacheSize(long cacheSizeInBytes)
    {
    }

    public void IgnoreMoves(SyncPath oldSyncPath, Action action)
    {
        // We don't care about the moves when disabled since client would not be user to make them anyway.
        action();
    }

    public void SetFavorite(SyncPath syncPath, bool enabled, bool isDirectory = false)
    {
    }

    public void DownloadInBackground(TrackedFile trackedFile)
    {
    }

    public void RemoveFromCache(SyncPath syncPath, bool removeFromDirectoryListings)
    {
    }

    public void RefreshDirectoryListing(SyncPath syncPath)
    {
    }

    public void ClearFavorites()
    {
    }

    public void ClearCache()
    {
    }

    public void ClearCacheSync(bool onlySynced = false)
    {
    }

    /// <summary>
    /// The out length must be assigned, so it is set to 0 alongside the false result.
    /// </summary>
    public bool IsFileInCache(TrackedFile trackedFile, out long length)
    {
        length = 0;
        return false;
    }

    public bool IsFileInCache(IFileAdapter fileAdapter)
    {
        return false;
    }

    public bool IsInDownloads(TrackedFile trackedFile, out bool isForeground)
    {
        isForeground = false;
        return false;
    }

    public bool IsFolderInCache(TrackedFolder trackedFolder)
    {
        return false;
    }

    public bool IsItemVisibleToFileSystem(TrackedItem trackedItem)
    {
        return false;
    }

    /// <summary>
    /// Returns the same trackedFile unchanged; the cache modifier and file adapter are not used.
    /// </summary>
    public TrackedFile HandleFileUnexcluded(ISyncDataCacheModifier syncDataCacheModifier, TrackedFile trackedFile,
        IFileAdapter fileAdapter = null)
    {
        return trackedFile;
    }

    public SyncPoint GetSyncPointByShortcutPath(SyncPath path)
    {
        return null;
    }

    /// <summary>
    /// The nullable context covers only this signature and is restored right after.
    /// </summary>
    public
#nullable enable
        IFileReadWriter?
        GetOrCreateFileReadWriter(TrackedFile trackedFile, int? processId)
    {
        return null;
    }
#nullable restore

    /// <summary>
    /// Every Can* check returns false, so each modify, create or delete request is refused.
    /// </summary>
    public bool CanModifyFile(SyncPath syncPath)
    {
        return false;
    }

    public bool CanModifyDirectory(SyncPath syncPath)
    {
        return false;
    }

    public bool CanCreateDirectory(SyncPath syncPath)
    {
        return false;
    }

    public bool CanDeleteFile(SyncPath syncPath)
    {
        return false;
    }

    public bool CanDeleteDirectory(SyncPath syncPath)
    {
        return false;
    }

    /// <summary>
    /// The ref argument is left as the caller passed it.
    /// </summary>
    public void DeleteFile(ref TrackedFile trackedFile)
    {
    }

    public void DeleteFolder(ref TrackedFolder trackedFolder)
    {
    }

    public void UpdateLastWriteTimeForParentFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, SyncPath syncPath)
    {
    }

    public void UpdateFolderLastWriteTime(SyncPath syncPath, ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint)
    {
    }
    
    public void CloseFileReadWriterIfUnused(TrackedFile trackedFile, bool forceCloseIfDownloading = false)
    {
    }

    public IEnumerable<TrackedItem> ListDirectory(TrackedFolder trackedFolder, int? processId)
    {
        return Enumerable.Empty<TrackedItem>();
    }

    /// <summary>
    /// The out sequence is set to an empty enumerable, so callers can enumerate it without a null
    /// check.
    /// </summary>
    public IEnumerable<TrackedItem> ListRootDirectory(out IEnumerable<SyncPointLink> localSyncPointLinks)
    {
        localSyncPointLinks = Enumerable.Empty<SyncPointLink>();
        return Enumerable.Empty<TrackedItem>();
    }

    /// <summary>
    /// Defaults to true; nothing in this class reads it, and RunWithReentrantLoggingOff leaves it
    /// unchanged.
    /// </summary>
    public bool IsReentrantLoggingOn { get; set; } = true;

    public void RunWithReentrantLoggingOff(Action action)
    {
        // A null action is rejected even though the handler does nothing else.
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        action();
    }

    public void Reset()
    {
    }

    public void Dispose()
    {
    }


    public void DeleteFile(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFile trackedFile)
    {
    }

    public void DeleteFolder(ISyncDataCacheModifier syncDataCacheModifier, SyncPoint syncPoint, TrackedFolder trackedFolder)
    {
    }

    /// <summary>
    /// Iterator that ends at once, yielding an empty sequence when enumerated.
    /// </summary>
    public IEnumerable<Process> GetProcessesWithOpenFilesAndDirectories(TrackedItem trackedItem)
    {
        yield break;
    }

    public bool IsFileOpenWithUncommittedChanges(TrackedFile trackedFile)
    {
        return false;
    }

    public IEnumerable<PathAndProcess> GetOpenFiles()
    {
        return Enumerable.Empty<PathAndProcess>();
    }
}
