/*
 * Subscribes to sync point events and shows a dialog for a single SyncPoint.
 */
using Dordalor.Client.Sync;

namespace Dordalor.Client.UI.WPF.Windows
{
    public interface INewSyncpointWindowManager
    {
        void SubscribeSyncPointEvents();

        void ShowDialog(SyncPoint syncPoint);
    }
}
