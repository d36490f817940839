/*
 * Result of checking whether a sync point may be modified.
 */
namespace Dordalor.Client.Sync
{
    public enum CanModifySyncPointResult
    {
        True,
        Offline,
        ReadOnly,
        NotFound,
        Excluded
    }
}
