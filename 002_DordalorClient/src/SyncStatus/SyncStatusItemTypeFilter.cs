/*
 * Unlike the item type enum, this filter splits exclusions into user and admin kinds.
 */
namespace Dordalor.Client.SyncStatus
{
  public enum SyncStatusItemTypeFilter
  {
    Errors = 0,
    UserExclusions = 1,
    AdminExclusions = 2,
  }
}
