using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    /// <summary>
    /// View model of the participants window of one sync point. Written for issue 8 from
    /// ManageSyncPointParticipantsWindowsManager, which creates it; so far it holds what the manager
    /// hands in. CanManageParticipants and the window's bindings are not written yet.
    /// </summary>
    public class ManageSyncPointParticipantsViewModel : BindableObject
    {
        public ManageSyncPointParticipantsViewModel(UILocator uiLocator, SyncPoint syncPoint)
        {
            UILocator = uiLocator;
            SyncPoint = syncPoint;
        }

        public UILocator UILocator { get; }
        public SyncPoint SyncPoint { get; }
    }
}
