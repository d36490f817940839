/*
 * The reason reported when exit is cancelled, with None for no reason.
 */
namespace Dordalor.Client.Events
{
    public enum CancelExitReason
    {
        None,
        SyncDriveFilesOpened,
        UploadInProgress
    }
}
