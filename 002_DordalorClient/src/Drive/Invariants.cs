namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Fixed names of the drive: its channels' names and the texts of its fixed messages.
    /// </summary>
    internal static class Invariants
    {
        /// <summary>
        /// The {0} placeholder needs exactly one format argument.
        /// </summary>
        public const string ReadWriterCacheFilePathDisposed = "The read-writer of cache file {0} is disposed.";
        /// <summary>
        /// Every channel name is "Drive." followed by the event name. Keep new names in that form
        /// and distinct from the rest.
        /// </summary>
        public const string __Const_DriveLocator_FileChunkDownloadedChannel = "Drive.FileChunkDownloaded";
        public const string __Const_DriveLocator_FileClosedChannel = "Drive.FileClosed";
        public const string __Const_DriveLocator_FileFavoritedChannel = "Drive.FileFavorited";
        public const string __Const_DriveLocator_FileNoticedChannel = "Drive.FileNoticed";
        public const string __Const_DriveLocator_FileRemovedFromCacheChannel = "Drive.FileRemovedFromCache";
        public const string __Const_DriveLocator_FileUnFavoritedChannel = "Drive.FileUnFavorited";
        public const string __Const_DriveLocator_FolderAccessedChannel = "Drive.FolderAccessed";
        public const string __Const_DriveLocator_FolderFavoritedChannel = "Drive.FolderFavorited";
        public const string __Const_DriveLocator_FolderNoticedChannel = "Drive.FolderNoticed";
        public const string __Const_DriveLocator_FolderUnfavoritedChannel = "Drive.FolderUnfavorited";
        public const string __Const_DriveLocator_LinksVisibilitySettingsChangedChannel = "Drive.LinksVisibilitySettingsChanged";
        public const string __Const_DriveLocator_MountErrorChannel = "Drive.MountError";
        public const string __Const_DriveLocator_MountedChannel = "Drive.Mounted";
        public const string __Const_DriveLocator_SyncPointLinkAddedChannel = "Drive.SyncPointLinkAdded";
        public const string __Const_DriveLocator_SyncPointLinkRemovedChannel = "Drive.SyncPointLinkRemoved";
        public const string __Const_DriveLocator_SyncPointLinksChangedChannel = "Drive.SyncPointLinksChanged";
    }
}
