using Dordalor.Client.Rest;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// One sync point mapped on an external drive, as the external sync points window lists it.
    /// </summary>
    public class ExternalSyncPointsModel
    {
        private readonly SyncPoint syncPoint;
        private readonly UILocator uiLocator;

        public ExternalSyncPointsModel(SyncPoint syncPoint, UILocator uiLocator)
        {
            this.syncPoint = syncPoint;
            this.uiLocator = uiLocator;
        }

        public string Name => this.syncPoint.Name;

        public string Path => this.syncPoint.Path;

        /// <summary>
        /// The sync point's remote-wipe policy is on: the delete-mode window lists it.
        /// </summary>
        public bool IsRemoteWipeForShareFolders => this.syncPoint.RemoteWipeSyncpointPolicy == RemoteWipeSyncpointPolicy.Enabled;
    }
}
