using System.Collections;
using System.Collections.Generic;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Drive {
  /// <summary>
  /// Service locator for various drive services 
  /// </summary>
  public class DriveLocator {
    /// <summary>
    /// Event raised when drive is unable to be mounted
    /// </summary>
    public IChannel<DriveMountFailureException> MountError { get; set; } = new NamedChannel<DriveMountFailureException>(Invariants.__Const_DriveLocator_MountErrorChannel);

    /// <summary>
    /// Event raised when drive was mounted
    /// </summary>
    public IChannel<object> Mounted { get; set; } = new NamedChannel<object>(Invariants.__Const_DriveLocator_MountedChannel);

    /// <summary>
    /// Event raised when file in cache was pinned
    /// </summary>
    public IChannel<TrackedFile> FileFavorited { get; set; } = new NamedChannel<TrackedFile>(Invariants.__Const_DriveLocator_FileFavoritedChannel);

    /// <summary>
    /// Event raised when file in cache was un-pinned
    /// </summary>
    public IChannel<TrackedFile> FileUnfavorited { get; set; } = new NamedChannel<TrackedFile>(Invariants.__Const_DriveLocator_FileUnFavoritedChannel);

    /// <summary>
    /// Event raised when folder in cache was pinned
    /// </summary>
    public IChannel<TrackedFolder> FolderFavorited { get; set; } = new NamedChannel<TrackedFolder>(Invariants.__Const_DriveLocator_FolderFavoritedChannel);

    /// <summary>
    /// Event raised when folder in cache was un-pinned
    /// </summary>
    public IChannel<TrackedFolder> FolderUnfavorited { get; set; } = new NamedChannel<TrackedFolder>(Invariants.__Const_DriveLocator_FolderUnfavoritedChannel);

    /// <summary>
    /// Event raised when change were made to folder in cache
    /// </summary>
    public IChannel<SyncPath> FolderNoticed { get; set; } = new NamedChannel<SyncPath>(Invariants.__Const_DriveLocator_FolderNoticedChannel);

    /// <summary>
    /// Event raised when change were made to file in cache
    /// </summary>
    public IChannel<SyncPath> FileNoticed { get; set; } = new NamedChannel<SyncPath>(Invariants.__Const_DriveLocator_FileNoticedChannel);

    /// <summary>
    /// Event raised when file in cache was closed
    /// </summary>
    public IChannel<TrackedFile> FileClosed { get; set; } = new NamedChannel<TrackedFile>(Invariants.__Const_DriveLocator_FileClosedChannel);

    /// <summary>
    /// Event raised when file in cache(not local) was removed from cache
    /// </summary>
    public IChannel<TrackedFile> FileRemovedFromCache { get; set; } = new NamedChannel<TrackedFile>(Invariants.__Const_DriveLocator_FileRemovedFromCacheChannel);

    /// <summary>
    /// Event raised when folder in cache(not local) was accessed
    /// </summary>
    public IChannel<TrackedFolder> FolderAccessed { get; set; } = new NamedChannel<TrackedFolder>(Invariants.__Const_DriveLocator_FolderAccessedChannel);

    /// <summary>
    /// Event raised when sync point list for link manager changes
    /// </summary>
    public IChannel<object> SyncPointLinksChanged { get; set; } = new NamedChannel<object>(Invariants.__Const_DriveLocator_SyncPointLinksChangedChannel);

    /// <summary>
    /// Event raised when sync point is added to link manager
    /// </summary>
    public IChannel<SyncPointLink> SyncPointLinkAdded { get; set; } = new NamedChannel<SyncPointLink>(Invariants.__Const_DriveLocator_SyncPointLinkAddedChannel);

    /// <summary>
    /// Event raised when sync point is removed from link manager
    /// </summary>
    public IChannel<SyncPointLink> SyncPointLinkRemoved { get; set; } = new NamedChannel<SyncPointLink>(Invariants.__Const_DriveLocator_SyncPointLinkRemovedChannel);

    /// <summary>
    /// Event raised when sync point is hide/unhide from link manager
    /// </summary>
    public IChannel<object> LinksVisibilitySettingsChanged { get; set; } = new NamedChannel<object>(Invariants.__Const_DriveLocator_LinksVisibilitySettingsChangedChannel);

    /// <summary>
    /// Event raised when file chunk was downloaded.
    /// </summary>
    public IChannel<TrackedFile> FileChunkDownloaded { get; set; } = new NamedChannel<TrackedFile>(Invariants.__Const_DriveLocator_FileChunkDownloadedChannel);

    /// <summary>
    /// Drive handler
    /// </summary>
    public IDriveHandler DriveHandler { get; set; }

    /// <summary>
    /// Drive cache manager
    /// </summary>
    public IDriveCacheManager DriveCacheManager { get; set; }

    /// <summary>
    /// Drive sync point link manager
    /// </summary>
    public ISyncPointLinkManager SyncPointLinkManager { get; set; }

    /// <summary>
    /// Drive thumbnail service
    /// </summary>
    public IThumbnailsService ThumbnailsService { get; set; }

    /// <summary>
    /// File chunk downloading service
    /// </summary>
    public IFileChunkService FileChunkService { get; set; }

    /// <summary>
    /// Thumbnail generation strategy.
    /// </summary>
    public IThumbnailsStrategy ThumbnailsStrategy { get; set; }

    /// <summary>
    /// Cache for image thumbnail files.
    /// </summary>
    public IThumbnailsCache<ThumbnailImageCacheItem> ImageFileThumbnailsCache { get; set; }

    /// <summary>
    /// Cache for Office thumbnail files.
    /// </summary>
    public IThumbnailsCache<ThumbnailOfficeCacheItem> OfficeFileThumbnailsCache { get; set; }

    /// <summary>
    /// Provider for thread safe file readers.
    /// </summary>
    public IFileReadWriterProvider FileReadWriterProvider { get; set; }

    /// <summary>
    /// Service that compresses and decompresses data.
    /// </summary>
    public IDataCompressor DataCompressor { get; set; }

    /// <summary>
    /// Drive shell watcher
    /// </summary>
    public IShellWatcher ShellWatcher { get; set; }

    /// <summary>
    /// Every enumeration re-reads the properties, so it yields their current values, and null for
    /// any that are unset. The order is fixed: handler, cache manager, link manager, shell watcher,
    /// reader provider, thumbnail strategy. The channels and the thumbnail services, caches, chunk
    /// service and compressor are not yielded, so adding a service here changes what every caller
    /// of Objects receives.
    /// </summary>
    public IEnumerable Objects {
      get {
        yield return DriveHandler;
        yield return DriveCacheManager;
        yield return SyncPointLinkManager;
        yield return ShellWatcher;
        yield return FileReadWriterProvider;
        yield return ThumbnailsStrategy;
      }
    }
  }
}
