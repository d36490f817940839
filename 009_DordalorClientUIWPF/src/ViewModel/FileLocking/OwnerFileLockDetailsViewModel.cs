/*
 * Backs the window in which the owner of a file lock extends the lock by a chosen interval or
 * releases it. The constructor requires a lock, builds the fixed interval choices, and gives both
 * commands CanExecute checks that block them while either operation runs. OnInitialize shows the
 * given lock's expiry and asks whether unlocking is allowed. Extending tries UpdateFileLock and
 * falls back to LockFile when the file is not locked; failures become ErrorMessage and
 * ErrorMessageCaption values, mostly through ShowCloudError, and a lock held by someone else
 * closes this window and opens the lock settings dialog when a cached lock is found.
 */
namespace Dordalor.Client.UI.WPF.ViewModel.FileLocking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using log4net;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Sync;
    using Dordalor.Client.UI.WPF.Formatters;
    using Dordalor.Client.UI.WPF.Framework;
    using Dordalor.Client.UI.WPF.Resources;
    using SyncPath = Dordalor.Client.Cache.SyncPath;

    public class OwnerFileLockDetailsViewModel : ActiveBindableObject
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OwnerFileLockDetailsViewModel));

        private readonly UILocator uiLocator;

        private readonly ServiceLocator serviceLocator;

        private readonly string filePath;

        private readonly FileLock fileLock;
        
        /// <summary>
        /// Passed unchanged to every UnlockFile, UpdateFileLock and LockFile call made here.
        /// </summary>
        public Rest.FileLockTriggeringAction FileLockTriggeringAction { get; }

        private string lockedInformationText;

        private string errorMessageCaption;

        private string errorMessage;

        private bool unlockInProgress;

        private bool lockUpdateInProgress;

        private bool isUpdateLockDurationSelected;

        /// <summary>
        /// Starts true; choosing an interval turns it off and the end of every update attempt turns
        /// it back on.
        /// </summary>
        private bool isCloseButtonActive = true;

        /// <summary>
        /// Stays false until OnInitialize gets an answer from the sync service.
        /// </summary>
        private bool canUnlock;

        /// <summary>
        /// Starts true; only a SyncPointReadonly error sets it to false, and nothing here sets it
        /// back.
        /// </summary>
        private bool canUpdateLock = true;

        public OwnerFileLockDetailsViewModel(
            UILocator uiLocator,
            ServiceLocator serviceLocator,
            string filePath,
            FileLock fileLock,
            Rest.FileLockTriggeringAction fileLockTriggeringAction)
        {
            this.uiLocator = uiLocator;
            this.serviceLocator = serviceLocator;
            this.filePath = filePath;
            // A null lock throws at once, since OnInitialize reads its expiry.
            this.fileLock = fileLock ?? throw new ArgumentNullException(nameof(fileLock));
            this.FileLockTriggeringAction = fileLockTriggeringAction;
            this.WindowTitle = string.Format(
                TitleMessages.WindowTitle_OwnerFileLockDetails,
                new SyncPath(filePath).OriginalName);

            // Choices of 5 and 20 minutes, 1 and 2 hours. OrderBy is deferred, so each enumeration
            // sorts again, but the array is built once and yields the same instances.
            this.Intervals = new[]
            {
                new LockTimeInterval(TimeSpan.FromMinutes(5)),
                new LockTimeInterval(TimeSpan.FromMinutes(20)),
                new LockTimeInterval(TimeSpan.FromHours(1)),
                new LockTimeInterval(TimeSpan.FromHours(2))
            }.OrderBy(x => x.Interval);

            // Each command can run only when no unlock or lock update is in progress and its own
            // Can flag is set.
            this.UpdateLockCommand = new RelayAsyncCommand<object>(this.UpdateLockAsync, this.CanExecuteUpdateLockCommand);
            this.UnlockCommand = new RelayAsyncCommand<object>(this.UnlockAsync, this.CanExecuteUnlockCommand);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Shows the lock passed to the constructor; it is not fetched again here.
            this.UpdateLockedInformation();

            // True only for CanChangeFileLock.True; every other answer disables the unlock
            // command.
            this.CanUnlock = this.uiLocator.SyncService.CanUnlockFile(this.filePath) == CanChangeFileLock.True;
        }

        private void UpdateLockedInformation()
        {
            this.ErrorMessage = null;
            this.ErrorMessageCaption = null;
            // The lock's UTC expiry is shown as a local short time.
            var lockExpirationTimeString = this.serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(this.fileLock.ExpiresAtUtc);
            this.LockedInformationText = string.Format(
                Messages.LockFile_LockedUntilByYou,
                lockExpirationTimeString);
        }

        public ICommand UpdateLockCommand { get; }

        public ICommand UnlockCommand { get; }

        public string WindowTitle { get; }

        public string LockedInformationText
        {
            get
            {
                return this.lockedInformationText;
            }

            private set
            {
                this.SetValue(ref this.lockedInformationText, value);
            }
        }

        public string ErrorMessageCaption
        {
            get
            {
                return this.errorMessageCaption;
            }

            private set
            {
                this.SetValue(ref this.errorMessageCaption, value);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            private set
            {
                this.SetValue(ref this.errorMessage, value);
            }
        }

        public bool UnlockInProgress
        {
            get
            {
                return this.unlockInProgress;
            }

            private set
            {
                this.SetValue(ref this.unlockInProgress, value);
            }
        }

        public bool LockUpdateInProgress
        {
            get
            {
                return this.lockUpdateInProgress;
            }

            private set
            {
                this.SetValue(ref this.lockUpdateInProgress, value);
                // Each change also re-runs SetShouldUpdateLockButtonBeEnabled, which can only
                // switch the button on.
                this.SetShouldUpdateLockButtonBeEnabled();
            }
        }

        public bool IsUpdateLockDurationSelected
        {
            get
            {
                return this.isUpdateLockDurationSelected;
            }

            private set
            { 
                this.SetValue(ref this.isUpdateLockDurationSelected, value);
                this.SetShouldUpdateLockButtonBeEnabled();
            }
        }

        public bool IsCloseButtonActive
        {
            get
            {
                return this.isCloseButtonActive;
            }

            private set
            {
                this.SetValue(ref this.isCloseButtonActive, value);
            }
        }

        public bool CanUnlock
        {
            get
            {
                return this.canUnlock;
            }

            private set
            {
                this.SetValue(ref this.canUnlock, value);
            }
        }

        public bool CanUpdateLock
        {
            get
            {
                return this.canUpdateLock;
            }

            private set
            {
                this.SetValue(ref this.canUpdateLock, value);
            }
        }

        public IEnumerable<LockTimeInterval> Intervals { get; }

        public LockTimeInterval SelectedInterval
        {
            get
            {
                return this.selectedInterval;
            }

            set
            {
                this.SetValue(ref this.selectedInterval, value);

                // Only a non-null value changes the two flags; setting null, as UpdateLockAsync
                // does at its end, leaves them as they are.
                if (this.selectedInterval != null)
                {
                    this.IsUpdateLockDurationSelected = true;
                    this.IsCloseButtonActive = false;
                }
            }
        }

        public event Action CloseRequested;

        private bool CanExecuteUpdateLockCommand(object obj)
        {
            // Both commands are blocked while either operation runs, so an unlock and a lock
            // update never overlap through these commands.
            return !this.LockUpdateInProgress && !this.UnlockInProgress && this.CanUpdateLock;
        }

        private bool CanExecuteUnlockCommand(object obj)
        {
            return !this.LockUpdateInProgress && !this.UnlockInProgress && this.CanUnlock;
        }

        private LockTimeInterval selectedInterval;

        private bool shouldUpdateLockButtonBeEnabled;

        public bool ShouldUpdateLockButtonBeEnabled
        {
            get
            {
                return this.shouldUpdateLockButtonBeEnabled;
            }

            set
            {
                this.SetValue(ref this.shouldUpdateLockButtonBeEnabled, value,
                    () => RaisePropertyChanged("ShouldUpdateLockButtonBeEnabled"));
            }
        }

        /// <summary>
        /// Only ever enables: picking an interval sets IsUpdateLockDurationSelected, which turns
        /// the button on here. Turning it off happens only through direct assignments in
        /// UpdateLockAsync.
        /// </summary>
        private void SetShouldUpdateLockButtonBeEnabled()
        {
            if (this.IsUpdateLockDurationSelected || this.LockUpdateInProgress)
            {
                this.ShouldUpdateLockButtonBeEnabled = true;
            }
        }

        /// <summary>
        /// Clears earlier errors, marks the unlock as running, checks connectivity, then unlocks on
        /// the thread pool; on success the window just asks to close and opens no file.
        /// </summary>
        private async Task UnlockAsync(object a)
        {
            try
            {
                this.ErrorMessage = null;
                this.ErrorMessageCaption = null;

                this.UnlockInProgress = true;

                // Offline: no unlock is attempted; finally still clears UnlockInProgress.
                if (!this.uiLocator.SyncService.GetTransferInformation().IsConnected)
                {
                    this.ShowOfflineErrorMessage();
                    return;
                }

                await Task.Run(() => this.uiLocator.SyncService.UnlockFile(this.filePath, this.FileLockTriggeringAction));

                this.CloseRequested?.Invoke();
            }
            catch (CantUnlockFileException e) when (e.Reason == CanChangeFileLock.FileNotSynced)
            {
                log.Warn("File '" + this.filePath + "' cannot be unlocked as it is not synced.");
                this.ErrorMessage = Client.Resources.Messages.FileUnlock_CantUnlockNotSyncedFile;
            }
            catch (CantUnlockFileException e) when(e.Reason == CanChangeFileLock.NotLocked)
            {
                // A file that is already unlocked counts as success, so the window closes.
                log.Info("File '" + this.filePath + "' was not locked.");
                this.CloseRequested?.Invoke();
            }
            catch (FileLockException e)
                when(e.Reason.IsLockedBySomeoneElse())
            {
                log.Warn($"Cannot unlock file '{this.filePath}'. Reason: {e.Reason}", e);
                // With a cached lock the window closes first and then the lock settings dialog
                // opens for that lock; without one an error is shown.
                if (this.uiLocator.SyncService.TryGetCachedFileLock(this.filePath, out var fileLock))
                {
                    this.CloseRequested?.Invoke();
                    this.uiLocator.SyncService.DisplayLockSettingsDialog(this.filePath, fileLock);
                }
                else
                {
                    this.ErrorMessage = Client.Resources.Messages.FileUnlock_FileLockedElsewhere;
                }
            }
            catch (FileLockException e)
            {
                // Remaining lock errors are mapped by reason, with unlock wording.
                this.ShowCloudError(FileLockOperation.UnlockFile, e);
            }
            catch (Exception e)
            {
                // Anything else is logged and shown as a generic unlock error.
                this.ShowUnexpectedUnlockError(e);
            }
            finally
            {
                this.UnlockInProgress = false;
            }
        }

        /// <summary>
        /// SelectedInterval must be set before this runs, because its Interval is read inside the
        /// Task.Run delegate.
        /// </summary>
        private async Task UpdateLockAsync(object a)
        {
            try
            {
                this.ErrorMessage = null;
                this.ErrorMessageCaption = null;
                this.LockUpdateInProgress = true;
                // Must follow the line above: setting LockUpdateInProgress to true has just
                // switched the button on through SetShouldUpdateLockButtonBeEnabled, and this
                // switches it off for the duration.
                this.ShouldUpdateLockButtonBeEnabled = false;

                // Offline: nothing is sent; the finally block still restores the close button and
                // clears the selected interval.
                if (!this.uiLocator.SyncService.GetTransferInformation().IsConnected)
                {
                    this.ShowOfflineErrorMessage();
                    return;
                }

                // Yields the lock from whichever call succeeds, the update or the fallback
                // LockFile.
                var updatedFileLock = await Task.Run(() =>
                {
                    try
                    {
                        return this.uiLocator.SyncService.UpdateFileLock(
                            this.filePath,
                            this.SelectedInterval.Interval,
                            this.FileLockTriggeringAction);
                    }
                    catch (CantUpdateFileLockException e) when (e.Reason == CanChangeFileLock.NotLocked)
                    {
                        // A lock that expired or vanished is not an error: a new lock with the
                        // same interval is requested, and failures from that call reach the outer
                        // catch blocks.
                        log.Info($"Trying to lock a file \"{this.filePath}\" after the lock update failed.");

                        return this.uiLocator.SyncService.LockFile(
                            this.filePath,
                            this.SelectedInterval.Interval,
                            this.FileLockTriggeringAction);
                    }
                });

                // A null result leaves the previous expiry text on screen.
                if (updatedFileLock != null)
                {
                    var lockExpirationTimeString = this.serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(updatedFileLock.ExpiresAtUtc);
                    this.LockedInformationText = string.Format(
                        Messages.LockFile_LockedUntilByYou,
                        lockExpirationTimeString);
                }
            }
            catch (FileLockException e)
                when(e.Reason.IsLockedBySomeoneElse())
            {
                log.Warn($"Cannot lock file '{this.filePath}'. Reason: {e.Reason}", e);
                // Same handling as for unlock: close and open the lock settings dialog when a
                // cached lock exists, otherwise show the lock-specific message.
                if (this.uiLocator.SyncService.TryGetCachedFileLock(this.filePath, out var fileLock))
                {
                    this.CloseRequested?.Invoke();
                    this.uiLocator.SyncService.DisplayLockSettingsDialog(this.filePath, fileLock);
                }
                else
                {
                    this.ErrorMessage = Client.Resources.Messages.FileLock_FileLockedElsewhere;
                }
            }
            catch (FileLockException e)
            {
                // Remaining lock errors are mapped by reason, with lock wording.
                this.ShowCloudError(FileLockOperation.LockFile, e);
            }
            catch (Exception e)
            {
                this.ShowUnexpectedUpdateLockError(e);
            }
            finally
            {
                // Order matters. Clearing LockUpdateInProgress re-enables the button, because
                // IsUpdateLockDurationSelected is still true; clearing SelectedInterval changes no
                // flags; so the final false assignment must come last to leave the button off.
                this.IsCloseButtonActive = true;
                this.LockUpdateInProgress = false;
                this.SelectedInterval = null;
                this.ShouldUpdateLockButtonBeEnabled = false;
            }
        }

        private void ShowOfflineErrorMessage()
        {
            this.ErrorMessage = Client.Resources.Messages.UsrMsg_OfflineNetworkConnection;
        }

        /// <summary>
        /// Maps a lock error reason to an ErrorMessage and caption; the operation picks between
        /// lock and unlock wording. Both fields were cleared when the operation began, so a case
        /// that sets only one leaves the other empty.
        /// </summary>
        private void ShowCloudError(FileLockOperation fileLockOperation, FileLockException exception)
        {
            switch (exception.Reason)
            {
                // Example: a NetworkError while locking shows CantLockFile_NetworkError; while
                // unlocking, CantUnlockFile_NetworkError; for any other operation nothing is
                // shown.
                case CanChangeFileLock.NetworkError when fileLockOperation == FileLockOperation.LockFile:
                    this.ErrorMessage = Client.Resources.Messages.CantLockFile_NetworkError;
                    break;
                case CanChangeFileLock.NetworkError when fileLockOperation == FileLockOperation.UnlockFile:
                    this.ErrorMessage = Client.Resources.Messages.CantUnlockFile_NetworkError;
                    break;
                case CanChangeFileLock.NetworkError:
                    break;
                case CanChangeFileLock.ServerCommunicationError:
                    this.ErrorMessage = Client.Resources.Messages.FileLockingError_TryAgainLater;

                    if (fileLockOperation == FileLockOperation.LockFile)
                        this.ErrorMessageCaption =
                            Client.Resources.Messages.FileLockingErrorCaption_UnableToUpdateLock_UnknownError;
                    else if (fileLockOperation == FileLockOperation.UnlockFile)
                        this.ErrorMessageCaption =
                            Client.Resources.Messages.FileLockingErrorCaption_UnableToUnlock_UnknownError;

                    break;

                case CanChangeFileLock.FileNotInCloud:
                    this.ErrorMessage = Client.Resources.Messages.FileLockingError_FileRemoved;

                    if (fileLockOperation == FileLockOperation.LockFile)
                        this.ErrorMessageCaption = Client.Resources.Messages.FileLockingErrorCaption_UnableToUpdateLock;
                    else if (fileLockOperation == FileLockOperation.UnlockFile)
                        this.ErrorMessageCaption = Client.Resources.Messages.FileLockingErrorCaption_UnableToUnlock;

                    break;

                case CanChangeFileLock.SyncPointReadonly:
                    // Disables the update command for the rest of this window's life, and the
                    // update caption is used even when the failure came from an unlock.
                    this.CanUpdateLock = false;
                    this.ErrorMessage = Client.Resources.Messages.FileLockingError_FileInReadonlyFolder;
                    this.ErrorMessageCaption = Client.Resources.Messages.FileLockingErrorCaption_UnableToUpdateLock;
                    break;

                case CanChangeFileLock.NotPartOfASyncPoint:
                    this.ErrorMessage = Client.Resources.Messages.FileLockingError_NotDordalorFolder;

                    if (fileLockOperation == FileLockOperation.LockFile)
                        this.ErrorMessageCaption = Client.Resources.Messages.FileLockingErrorCaption_UnableToUpdateLock;
                    else if (fileLockOperation == FileLockOperation.UnlockFile)
                        this.ErrorMessageCaption = Client.Resources.Messages.FileLockingErrorCaption_UnableToUnlock;

                    break;

                case CanChangeFileLock.SyncPointPaused:
                    // Only a caption is set here, so ErrorMessage stays null.
                    if (fileLockOperation == FileLockOperation.LockFile)
                        this.ErrorMessageCaption =
                            Client.Resources.Messages.FileLockingErrorCaption_UnableToUpdateLock_UnknownError;
                    else if (fileLockOperation == FileLockOperation.UnlockFile)
                        this.ErrorMessageCaption =
                            Client.Resources.Messages.FileLockingErrorCaption_UnableToUnlock_UnknownError;
                    break;
                default:
                    // Reasons with no mapping are logged and shown as the unexpected error of the
                    // matching operation.
                    if (fileLockOperation == FileLockOperation.LockFile)
                        this.ShowUnexpectedUpdateLockError(exception);
                    else if (fileLockOperation == FileLockOperation.UnlockFile)
                        this.ShowUnexpectedUnlockError(exception);


                    break;
            }
        }

        /// <summary>
        /// Shows the generic unlock message and logs the exception as a warning.
        /// </summary>
        private void ShowUnexpectedUnlockError(Exception e)
        {
            this.ErrorMessage = Client.Resources.Messages.FileUnlock_UnexpectedError;
            log.Warn("Unexpected error occurred when unlocking the file '" + this.filePath + "'", e);
        }

        /// <summary>
        /// Shows the generic lock message and logs the exception as a warning.
        /// </summary>
        private void ShowUnexpectedUpdateLockError(Exception e)
        {
            this.ErrorMessage = Client.Resources.Messages.FileLock_UnexpectedError;
            log.Warn("Unexpected error occurred when locking the file '" + this.filePath + "'", e);
        }
    }
}
