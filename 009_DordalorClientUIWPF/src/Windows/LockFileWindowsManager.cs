/*
 * Opens one lock-related window per file path on top of the keyed window map in WindowsManager:
 * the lock dialog, the owner or non-owner lock details, or the Office Online warning. Each public
 * method first asks TryToShowExistingWindow whether a window of the wanted type already sits under
 * the path. If it does, that window is brought forward. Otherwise any window of another type there
 * is closed, and a fresh view model and window are built through the UILocator and registered via
 * Show. Every path ends in the base Show, which asserts the dispatcher thread, so these methods
 * must run on the UI thread.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Client.UI.WPF.Windows
{
    public sealed class LockFileWindowsManager : WindowsManager<string>
    {
        private readonly UILocator uiLocator;

        public LockFileWindowsManager(UILocator uiLocator, int dispatcherThreadId) 
            : base(dispatcherThreadId)
        {
            this.uiLocator = uiLocator;
        }

        public void ShowLockFileWindow(string path)
        {
            if (TryToShowExistingWindow<View.FileLocking.LockFileWindow>(path))
            {
                return;
            }

            // This is built only after the existing-window check failed, so the base Show finds no
            // entry under the path and registers this window; the lambda just hands back the
            // instance already made.
            var viewModel = uiLocator.CreateLockFileDialogViewModel(path, FileLockTriggeringAction.WinClientShellMenu);
            var window = uiLocator.CreateLockFileWindow(viewModel);
            Show(path, () => window);
        }

        public void ShowFileLockDetailsWindow(string path, FileLock fileLock)
        {
            // Lock origins of the current user, on this device or another, get the owner details;
            // every other origin falls to the non-owner view.
            var origin = uiLocator.SyncService.GetFileLockOrigin(fileLock);
            if (origin == FileLockOrigin.MeOnThisDevice || origin == FileLockOrigin.MeOnOtherDevice)
            {
                ShowOwnerFileLockDetailsWindow(path, fileLock);
            }
            else
            {
                ShowNonOwnerFileLockDetailsWindow(path, fileLock);
            }
        }

        public void ShowFileLockOfficeOnlineWarnDialog(string path, WOPI.WopiOpenFileAction action)
        {
            // Only an already open warning dialog is reused; any other window under this path
            // is closed first so the new one takes its slot in the map.
            if (TryToShowExistingWindow<View.FileLocking.OpeningLockedFileInOfficeOnlineWindow>(path))
            {
                return;
            }

            var viewModel = uiLocator.CreateOpenLockedFileInOfficeOnlineViewModel(path, action);
            var window = uiLocator.CreateOpenLockedFileInOfficeOnlineWindow(viewModel);
            Show(path, () => window);
        }

        private void ShowOwnerFileLockDetailsWindow(string path, FileLock fileLock)
        {
            if (TryToShowExistingWindow<View.FileLocking.OwnerFileLockDetailsWindow>(path))
            {
                return;
            }

            // Only the owner variant receives the shell-menu triggering action.
            var viewModel = uiLocator.CreateOwnerFileLockDetailsViewModel(path, fileLock, FileLockTriggeringAction.WinClientShellMenu);
            var fileLockDetailsWindow = uiLocator.CreateOwnerFileLockDetailsWindow(viewModel);
            Show(path, () => fileLockDetailsWindow);
        }

        private void ShowNonOwnerFileLockDetailsWindow(string path, FileLock fileLock)
        {
            if (TryToShowExistingWindow<View.FileLocking.NonOwnerFileLockDetailsWindow>(path))
            {
                return;
            }

            var viewModel = uiLocator.CreateNonOwnerFileLockDetailsViewModel(path, fileLock);
            var fileLockDetailsWindow = uiLocator.CreateNonOwnerFileLockDetailsWindow(viewModel);
            Show(path, () => fileLockDetailsWindow);
        }

        private bool TryToShowExistingWindow<TWindowType>(string path)
        {
            if (TryGetWindow(path, out var window))
            {
                // The type test lets one path switch between, say, a lock dialog and a details
                // window; a window of the matching type is reused as is.
                if (window is TWindowType)
                {
                    Show(path, () => window);
                    return true;
                }

                // Close window and form a new one of correct type.
                window.Close();
            }

            // False tells the caller to build the replacement; the Closed handler registered by
            // the base drops the old entry, so the new window can take the key.
            return false;
        }
    }
}
