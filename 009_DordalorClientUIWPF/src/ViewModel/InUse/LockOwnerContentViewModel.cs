using System.Windows.Input;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
    /// <summary>
    /// Popup section shown to the owner of a file lock (ViewTypeId.LockOwner). 003's
    /// Module creates it through UILocator.CreateLockOwnerContentViewModel: it tells
    /// until when the lock holds, unlocks the file through the UnlockFileHandler (as the shell menu
    /// does) when the owner may, and opens the lock's details window.
    /// </summary>
    public class LockOwnerContentViewModel : InUsePopupContentViewModelBase
    {
        private readonly UILocator uiLocator;
        private readonly string path;
        private bool canUnlock;

        public LockOwnerContentViewModel(UILocator uiLocator, ServiceLocator serviceLocator, InUseState inUseState, FileInUse fileInUse, FileLock fileLock, FileLockTriggeringAction triggeringAction)
            : base(ViewTypeId.LockOwner)
        {
            this.uiLocator = uiLocator;
            this.path = fileInUse.SyncPath.CalculateOriginalPath();
            InUseState = inUseState;
            LockedInformationText = string.Format(Messages.LockFile_LockedUntilByYou, serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(fileLock.ExpiresAtUtc));
            UnlockCommand = new RelayCommand(_ => uiLocator.RunInBackground(() => uiLocator.UnlockFileHandler.HandleFileUnlockRequest(path, triggeringAction)), _ => CanUnlock);
            LockDetailsCommand = new RelayCommand(_ => uiLocator.ShowFileLockDetailsWindow(path, fileLock));
        }

        public InUseState InUseState { get; }

        public string LockedInformationText { get; }

        /// <summary>
        /// Asked once when the section is shown, as the owner's lock window does.
        /// </summary>
        public bool CanUnlock
        {
            get => canUnlock;
            private set => SetValue(ref canUnlock, value);
        }

        public ICommand UnlockCommand { get; }

        public ICommand LockDetailsCommand { get; }

        protected override void OnInitialize()
        {
            CanUnlock = uiLocator.SyncService.CanUnlockFile(path) == CanChangeFileLock.True;
        }
    }
}
