/*
 * Values are reversed from SyncStatusItemOperationFilter, so casting between the two swaps the
 * direction.
 */
namespace Dordalor.Client.SyncStatus
{
  public enum SyncStatusItemOperation
  {
    Upload = 0,
    Download = 1
  }
}
