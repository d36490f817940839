/*
 * Answers yes or no to whether a given sync point may be wiped.
 */
using Dordalor.Client.Sync.Serialized;

namespace Dordalor.Client.Delete
{
    public interface IRemoteWipeStrategy
    {
        bool CanWipeSyncPoint(SyncPoint syncPoint);
    }
}
