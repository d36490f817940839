namespace Dordalor.Client.UI.WPF.Model
{
    /// <summary>
    /// How a folder is drawn in the folder lists: the user's own sync point or a sub folder of one,
    /// shared or not, or a folder shared by someone else, read-only or read-write.
    /// </summary>
    public enum SyncPointIcon
    {
        InternalSyncpoint,
        InternalSyncpointShared,
        InternalSubfolder,
        InternalSubfolderShared,
        ExternalSubfolderSharedRead,
        ExternalSubfolderSharedReadWrite
    }
}
