/*
 * Classifies a sync status item as either an error or an exclusion.
 */
namespace Dordalor.Client.SyncStatus
{
  public enum SyncStatusItemType
  {
    Error = 0,
    Exclusion = 1
  }
}
