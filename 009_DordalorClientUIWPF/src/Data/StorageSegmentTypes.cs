namespace Dordalor.Client.UI.WPF.Data
{
    /// <summary>
    /// The parts of the local storage diagram.
    /// </summary>
    public enum LocalStorageSegmentType
    {
        DordalorFolders,
        SyncDriveFavorites,
        SyncDriveTrackedFiles,
        SyncDriveFreeSpace
    }

    /// <summary>
    /// The parts of the cloud storage diagram; segments are ordered by it.
    /// </summary>
    public enum StorageSegmentType
    {
    }
}
