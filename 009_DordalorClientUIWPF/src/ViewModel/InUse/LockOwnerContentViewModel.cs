using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
    /// <summary>
    /// Popup section shown to the owner of a file lock (ViewTypeId.LockOwner). Written for issue 8
    /// from 003's Module, which creates it through UILocator.CreateLockOwnerContentViewModel; it holds
    /// what the Module hands in.
    /// </summary>
    public class LockOwnerContentViewModel : InUsePopupContentViewModelBase
    {
        public LockOwnerContentViewModel(UILocator uiLocator, ServiceLocator serviceLocator, InUseState inUseState, FileInUse fileInUse, FileLock fileLock, FileLockTriggeringAction triggeringAction)
            : base(ViewTypeId.LockOwner)
        {
            UILocator = uiLocator;
            ServiceLocator = serviceLocator;
            InUseState = inUseState;
            FileInUse = fileInUse;
            FileLock = fileLock;
            TriggeringAction = triggeringAction;
        }

        public UILocator UILocator { get; }
        public ServiceLocator ServiceLocator { get; }
        public InUseState InUseState { get; }
        public FileInUse FileInUse { get; }
        public FileLock FileLock { get; }
        public FileLockTriggeringAction TriggeringAction { get; }
    }
}
