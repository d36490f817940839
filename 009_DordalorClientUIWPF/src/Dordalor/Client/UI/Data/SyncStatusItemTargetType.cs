namespace Dordalor.Client.UI.Data
{
    /// <summary>
    /// Says whether a sync status item refers to a file or a folder.
    /// </summary>
    internal enum SyncStatusItemTargetType
    {
        File,
        Folder
    }
}
