using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
    /// <summary>
    /// Popup section for a file nobody has locked (ViewTypeId.NotLocked). Written for issue 8 from
    /// 003's Module, which creates it through UILocator.CreateNoLockContentViewModel; it holds what the
    /// Module hands in.
    /// </summary>
    public class NoLockContentViewModel : InUsePopupContentViewModelBase
    {
        public NoLockContentViewModel(UILocator uiLocator, InUseState inUseState, FileInUse fileInUseLocal, bool isFileInUseRemotely, FileLockTriggeringAction triggeringAction)
            : base(ViewTypeId.NotLocked)
        {
            UILocator = uiLocator;
            InUseState = inUseState;
            FileInUseLocal = fileInUseLocal;
            IsFileInUseRemotely = isFileInUseRemotely;
            TriggeringAction = triggeringAction;
        }

        public UILocator UILocator { get; }
        public InUseState InUseState { get; }
        public FileInUse FileInUseLocal { get; }
        public bool IsFileInUseRemotely { get; }
        public FileLockTriggeringAction TriggeringAction { get; }
    }
}
