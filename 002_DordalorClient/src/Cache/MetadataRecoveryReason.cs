namespace Dordalor.Client.Cache
{
    /// <summary>
    /// The reason why metadata is set to not have loaded.
    /// </summary>
    public enum MetaDataRecoveryReason : byte
    {
        /// <summary>
        /// A folder metadata version doesn't match the folder version in the map file.  That folder needs to have its metadata reloaded
        /// during CheckRequiredLoadedMetadata.
        /// </summary>
        MapSyncPoint,

        /// <summary>
        /// Metadata itself is in a damaged state and requires reloading.
        /// </summary>
        MetadataError,

        /// <summary>
        /// Metadata deemed incomplete due to insufficient logic to catch up partial metadata.
        /// </summary>
        CatchUpMetadata,

        /// <summary>
        /// The folder has recently been restored
        /// </summary>
        FolderRestored,
        
        /// <summary>
        /// An accoount needs a metadata upgrade.
        /// </summary>
        UpgradeMetadata,

        /// <summary>
        /// The metadata has not yet been loaded.
        /// </summary>
        MetadataNotLoaded,

        /// <summary>
        /// The metadata has been purged in the past and now requires reloading.
        /// </summary>
        MetadataPurged,

        /// <summary>
        /// Folders was favorited and now requires reloading.
        /// </summary>
        FavoritedFolder,

        /// <summary>
        /// Metadata files have been loaded at shorter depth and require a load of deeper level files.
        /// </summary>
        MetadataPartiallyLoaded,

        /// <summary>
        /// The sync point's metadata has not been loaded, or the sync point is empty; forces an initial sync.
        /// </summary>
        SyncPointNotLoadedOrEmpty,

        /// <summary>
        /// Part of the sync point's metadata has not been loaded (its subfolders were).
        /// </summary>
        SyncPointPartiallyNotLoadedOrEmpty,

        /// <summary>
        /// A streamed drive sync point: its root is marked and its metadata is loaded when accessed.
        /// </summary>
        NativeSDKAccessRequired,
        /// <summary>
        /// The metadata was left unloaded by the metadata streaming policy.
        /// </summary>
        SkippedMetaDataNotLoaded,
        /// <summary>
        /// The metadata was left unloaded by the metadata streaming policy and is to be repaired.
        /// </summary>
        RepairMetaDataNotLoaded,
        /// <summary>
        /// Why the metadata isn't loaded is not known.
        /// </summary>
        Unknown
    }
}
