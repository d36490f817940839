using System;
using System.Threading.Tasks;
using Dordalor.Client.Sync;
using ClientMessages = Dordalor.Client.Resources.Messages;

namespace Dordalor.Client.UI.WPF.ViewModel.FileLocking
{
    // The lock attempt of LockFileDialogViewModel (its LockFileCommand), which the other part of
    // the partial class names; it follows the owner's UpdateLockAsync.
    public partial class LockFileDialogViewModel
    {
        /// <summary>
        /// Locks the file for the selected interval and closes the dialog; a lock held by someone
        /// else goes to DisplayFileLockInfo, any other failure shows the unexpected-error text.
        /// </summary>
        private async Task LockFileAsync(object parameter)
        {
            try
            {
                ErrorMessage = null;
                LockInProgress = true;
                if (!uiLocator.SyncService.GetTransferInformation().IsConnected)
                {
                    ShowOfflineErrorMessage();
                    return;
                }

                TimeSpan interval = SelectedInterval.Interval;
                await Task.Run(() => uiLocator.SyncService.LockFile(filePath, interval, FileLockTriggeringAction));
                CloseRequested?.Invoke();
            }
            catch (FileLockException e) when (e.Reason.IsLockedBySomeoneElse())
            {
                log.Warn($"Cannot lock file '{filePath}'. Reason: {e.Reason}", e);
                await DisplayFileLockInfo();
            }
            catch (Exception e)
            {
                log.Warn("Unexpected error occurred when locking the file '" + filePath + "'", e);
                ErrorMessage = ClientMessages.FileLock_UnexpectedError;
            }
            finally
            {
                LockInProgress = false;
            }
        }
    }
}
