using System.Windows.Input;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
    /// <summary>
    /// Popup section for a file nobody has locked (ViewTypeId.NotLocked). 003's
    /// Module creates it through UILocator.CreateNoLockContentViewModel: for a file open
    /// on this machine that may be locked, it opens the lock dialog with the Module's triggering
    /// action.
    /// </summary>
    public class NoLockContentViewModel : InUsePopupContentViewModelBase
    {
        private readonly UILocator uiLocator;
        private readonly string path;
        private bool canLock;

        public NoLockContentViewModel(UILocator uiLocator, InUseState inUseState, FileInUse fileInUseLocal, bool isFileInUseRemotely, FileLockTriggeringAction triggeringAction)
            : base(ViewTypeId.NotLocked)
        {
            this.uiLocator = uiLocator;
            this.path = fileInUseLocal?.SyncPath.CalculateOriginalPath();
            InUseState = inUseState;
            IsFileInUseRemotely = isFileInUseRemotely;
            LockCommand = new RelayCommand(_ => uiLocator.CreateLockFileWindow(uiLocator.CreateLockFileDialogViewModel(path, triggeringAction)).Show(), _ => CanLock);
        }

        public InUseState InUseState { get; }

        public bool IsFileInUseRemotely { get; }

        /// <summary>
        /// Asked once when the section is shown; a file not open on this machine is not offered.
        /// </summary>
        public bool CanLock
        {
            get => canLock;
            private set => SetValue(ref canLock, value);
        }

        public ICommand LockCommand { get; }

        protected override void OnInitialize()
        {
            CanLock = path != null && uiLocator.SyncService.CanLockFile(path) == CanChangeFileLock.True;
        }
    }
}
