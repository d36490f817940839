/*
 * Mapping states use implicit numbering, so Unmapped is zero and therefore the default value.
 */
namespace Dordalor.Client.Sync
{
  public enum SyncPointState
  {
    Unmapped,
    MappedLocally,
    ImplicitlyMappedLocally,
    MappedInDrive,
    ImplicitlyMappedInDrive,
    RemoteWiping
  }
}
