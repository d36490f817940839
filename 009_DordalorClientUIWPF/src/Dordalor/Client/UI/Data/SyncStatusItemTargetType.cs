/*
 * Two kinds of target a sync status item can name: a file or a folder.
 */
namespace Dordalor.Client.UI.Data
{
    public enum SyncStatusItemTargetType
    {
        File,
        Folder
    }
}
