namespace Dordalor.Client
{
    /// <summary>
    /// Immutable snapshot of the local space the sync points take (SyncService.GetLocalStorageSpaceInfo):
    /// the mapped folders, the drive's favorites and cached files, and the drive cache's free space.
    /// </summary>
    public sealed class LocalStorageSpaceInfo
    {
        public LocalStorageSpaceInfo(UsedStorageSpaceInfo dordalorFolders, UsedStorageSpaceInfo syncDriveFavorites, UsedStorageSpaceInfo syncDriveTrackedFiles, long syncDriveFreeSpace)
        {
            DordalorFolders = dordalorFolders;
            SyncDriveFavorites = syncDriveFavorites;
            SyncDriveTrackedFiles = syncDriveTrackedFiles;
            SyncDriveFreeSpace = syncDriveFreeSpace;
        }

        public UsedStorageSpaceInfo DordalorFolders { get; private set; }
        public UsedStorageSpaceInfo SyncDriveFavorites { get; private set; }
        public UsedStorageSpaceInfo SyncDriveTrackedFiles { get; private set; }
        public long SyncDriveFreeSpace { get; private set; }
    }
}
