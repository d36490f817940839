/*
 * DownloadAndUpload is a value of its own, not a combination of flags.
 */
namespace Dordalor.Client.SyncStatus
{
  public enum SyncStatusItemOperationFilter
  {
    Download = 0,
    Upload = 1,
    DownloadAndUpload = 2
  }
}
