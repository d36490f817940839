/*
 * Drives the window shown when a file about to be opened in Office Online is locked. On
 * initialization it reads the cached lock; with none it opens the file as unlocked and asks to
 * close, otherwise it fills the lock text, secondary text and owner details according to where the
 * lock came from, and records a WopiFileLockCase. The commands then open the file with that
 * recorded case, unlock it first and open it as LockOwnerUnlockAndOpen, start an email to the lock
 * owner, or just close. Every route that opens the file goes through CloseDialogAndOpenFile, which
 * raises CloseRequested after handing the file to the sync service.
 */
namespace Dordalor.Client.UI.WPF.ViewModel.FileLocking
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using log4net;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Rest;
    using Dordalor.Client.Sync;
    using Dordalor.Client.UI.WPF.Framework;
    using Dordalor.Client.UI.WPF.Resources;
    using Dordalor.Client.WOPI;

    public class OpeningLockedFileInOfficeOnlineViewModel : ActiveBindableObject
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OpeningLockedFileInOfficeOnlineViewModel));

        private readonly UILocator uiLocator;

        private readonly ServiceLocator serviceLocator;

        private readonly string filePath;

        private readonly WopiOpenFileAction wopiOpenFileAction;

        /// <summary>
        /// Kept as the default for locks held by other users, because the default branch of
        /// UpdateLockedInformation never changes it; the two lock-by-me branches switch it to
        /// LockOwnerViewOnly.
        /// </summary>
        private WopiFileLockCase fileLockCase = WopiFileLockCase.NonLockOwnerViewOnly;

        private bool isLockOwner;

        private string errorMessage;

        private bool unlockInProgress;

        private string lockInformationText;

        private string userFullName;

        private string lockOwnerEmail;

        private string secondaryText;

        private bool areUserDetailsBeingRetrieved;

        public OpeningLockedFileInOfficeOnlineViewModel(
            UILocator uiLocator,
            ServiceLocator serviceLocator,
            string filePath,
            WopiOpenFileAction action)
        {
            this.uiLocator = uiLocator;
            this.serviceLocator = serviceLocator;
            this.filePath = filePath;
            this.wopiOpenFileAction = action;
            this.WindowTitle = Messages.WindowTitle_LockedFileOpenedInOfficeOnline;
            this.IsLockOwner = false;
            this.FileName = System.IO.Path.GetFileName(this.filePath);
            // The lambda reads fileLockCase when the command runs, not now, so it uses the case
            // chosen by UpdateLockedInformation.
            this.OpenAsReadOnlyCommand = new RelayCommand(_ => this.CloseDialogAndOpenFile(this.fileLockCase));
            this.UnlockAndOpenCommand = new RelayAsyncCommand<object>(this.UnlockAndOpenCommandHandler);
            // LockOwnerEmail stays null when the lock has no owner id or the user lookup fails.
            this.OpenDefaultEmailAppCommand = new RelayCommand(_ => this.uiLocator.LaunchMail(this.LockOwnerEmail));
            this.CloseWindowCommand = new RelayCommand(_ => this.CloseRequested?.Invoke());
        }

        /// <summary>
        /// Being async void, this returns to its caller at the first real await inside
        /// UpdateLockedInformation; the owner details fill in later.
        /// </summary>
        protected override async void OnInitialize()
        {
            base.OnInitialize();
            await this.UpdateLockedInformation();
        }

        public event Action CloseRequested;

        public string WindowTitle { get; }

        public string FileName { get; }

        public bool IsLockOwner
        {
            get
            {
                return this.isLockOwner;
            }

            private set
            {
                this.SetValue(ref this.isLockOwner, value);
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

        public string LockInformationText
        {
            get
            {
                return this.lockInformationText;
            }

            private set
            {
                this.SetValue(ref this.lockInformationText, value);
            }
        }

        public string UserFullName
        {
            get
            {
                return this.userFullName;
            }

            private set
            {
                this.SetValue(ref this.userFullName, value);
            }
        }

        public string LockOwnerEmail
        {
            get
            {
                return this.lockOwnerEmail;
            }

            private set
            {
                this.SetValue(ref this.lockOwnerEmail, value);
            }
        }

        public string SecondaryText
        {
            get
            {
                return this.secondaryText;
            }

            private set
            {
                this.SetValue(ref this.secondaryText, value);
            }
        }

        public bool AreUserDetailsBeingRetrieved
        {
            get
            {
                return this.areUserDetailsBeingRetrieved;
            }

            private set
            {
                this.SetValue(ref this.areUserDetailsBeingRetrieved, value);
            }
        }

        internal async Task UpdateLockedInformation()
        {
            // With no cached lock the file opens as Unlocked and the window asks to close without
            // showing any lock details.
            if (!this.uiLocator.SyncService.TryGetCachedFileLock(this.filePath, out var fileLock))
            {
                this.CloseDialogAndOpenFile(WopiFileLockCase.Unlocked);
                return;
            }
            // True only when the sync service answers CanChangeFileLock.True; any other answer
            // counts as not owner.
            this.IsLockOwner = this.uiLocator.SyncService.CanUpdateFileLock(this.filePath) == CanChangeFileLock.True;

            var lockExpirationTimeString = this.serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(fileLock.ExpiresAtUtc);

            // Example: a lock by me on this device shows the unlock-and-open hint; one on another
            // device shows the collaborative text; any other origin keeps NonLockOwnerViewOnly and
            // tries to name the owner.
            switch (this.uiLocator.SyncService.GetFileLockOrigin(fileLock))
            {
                case FileLockOrigin.MeOnThisDevice:
                    this.LockInformationText = string.Format(
                        Messages.LockFile_FileLockedUntilByYou,
                        lockExpirationTimeString);
                    this.SecondaryText = Messages.LockFile_UnlockAndOpenInfo;
                    this.fileLockCase = WopiFileLockCase.LockOwnerViewOnly;
                    break;
                case FileLockOrigin.MeOnOtherDevice:
                    this.LockInformationText = string.Format(
                        Messages.LockFile_FileLockedOnOtherDeviceUntilByYou,
                        lockExpirationTimeString);
                    this.SecondaryText = Messages.LockFile_CollaborativeEditingInOfficeOnline_NoUserInfo;
                    this.fileLockCase = WopiFileLockCase.LockOwnerViewOnly;
                    break;
                default:
                    this.LockInformationText = string.Format(
                        Messages.LockFile_FileLockedUntilBy,
                        lockExpirationTimeString);
                    this.SecondaryText = Messages.LockFile_CollaborativeEditingInOfficeOnline_NoUserInfo;

                    // Without an owner id the NoUserInfo text stays and no lookup is made.
                    if (fileLock.OwnerUserId.HasValue)
                    {
                        // Set before the lookups and cleared once they are over, whether or not a
                        // full name is found.
                        this.AreUserDetailsBeingRetrieved = true;
                        // The lookup runs on the thread pool through Task.Run; a null result
                        // leaves LockOwnerEmail null.
                        var user = await Task.Run(() => this.GetUserById(fileLock.OwnerUserId.Value));
                        this.LockOwnerEmail = user?.EmailAddress;

                        // The same lookup runs again to get the full name; a null user or blank
                        // name leaves UserFullName unset and the NoUserInfo secondary text in
                        // place.
                        var lockOwnerUser = await Task.Run(() => this.GetUserById(fileLock.OwnerUserId.Value));
                        var lockOwnerFullName = lockOwnerUser?.ToFullUserNameString();

                        if (!string.IsNullOrWhiteSpace(lockOwnerFullName))
                        {
                            this.UserFullName = string.Format(
                                Messages.LockFile_FileLockeOwner,
                                lockOwnerFullName);
                            this.SecondaryText = string.Format(
                                Messages.LockFile_CollaborativeEditingInOfficeOnlineInfo,
                                lockOwnerFullName,
                                lockExpirationTimeString);
                        }

                        this.AreUserDetailsBeingRetrieved = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns null when the path belongs to no sync point or TryGetUserById fails; only the
        /// first case is logged.
        /// </summary>
        private User GetUserById(Guid userId)
        {
            var syncpoint = this.uiLocator.SyncService.GetSyncPointForPath(this.filePath);
            if (syncpoint == null)
            {
                log.Warn($"Can not get info for user [Id:{userId}]. Reason: file '{this.filePath}' is not in syncpoint.");
                return null;
            }

            // The user is looked up under the sync point's RegionalOrchestrationLayerId together
            // with the user id.
            var canObtainUserInformation = this.uiLocator.SyncService.TryGetUserById(
                syncpoint.Id.RegionalOrchestrationLayerId,
                userId,
                out var user);
            if (!canObtainUserInformation)
            {
                return null;
            }

            return user;
        }

        public ICommand UnlockAndOpenCommand { get; }

        public ICommand OpenAsReadOnlyCommand { get; }

        public ICommand OpenDefaultEmailAppCommand { get; }

        public ICommand CloseWindowCommand { get; }

        /// <summary>
        /// Clears the old error, marks the unlock as running, checks connectivity, unlocks on the
        /// thread pool and then opens the file as LockOwnerUnlockAndOpen; the finally block clears
        /// UnlockInProgress on every exit, including the offline return.
        /// </summary>
        private async Task UnlockAndOpenCommandHandler(object a)
        {
            try
            {
                this.ErrorMessage = null;
                this.UnlockInProgress = true;

                // Offline: no unlock is attempted and the window stays open with the offline
                // message.
                if (!this.uiLocator.SyncService.GetTransferInformation().IsConnected)
                {
                    this.ShowOfflineErrorMessage();
                    return;
                }

                await Task.Run(() => this.uiLocator.SyncService.UnlockFile(
                    this.filePath,
                    FileLockTriggeringAction.UserRequested));

                this.CloseDialogAndOpenFile(WopiFileLockCase.LockOwnerUnlockAndOpen);
            }
            catch (CantUnlockFileException e) when (e.Reason == CanChangeFileLock.NotLocked)
            {
                // A file that turns out not to be locked counts as success and opens as Unlocked.
                log.Info("File '" + this.filePath + "' was not locked.");
                this.CloseDialogAndOpenFile(WopiFileLockCase.Unlocked);
            }
            catch (CantUnlockFileException e) when(e.Reason == CanChangeFileLock.FileNotSynced)
            {
                log.Warn("File '" + this.filePath + "' cannot be unlocked as it is not synced.");
                // The window stays open so the user sees why the unlock was refused.
                this.ErrorMessage = Client.Resources.Messages.FileUnlock_CantUnlockNotSyncedFile;
            }
            catch (FileLockException e)
                when(e.Reason == CanChangeFileLock.NetworkError)
            {
                this.ErrorMessage = Client.Resources.Messages.CantUnlockFile_NetworkError;
                log.Warn("A network error occurred while unlocking a file '" + this.filePath + "'", e);
            }
            catch (Exception e)
            {
                // Any other failure is logged with its exception and shown as a generic unlock
                // error.
                log.Warn("Error when unlocking the file '" + this.filePath + "'", e);
                this.ErrorMessage = Client.Resources.Messages.FileUnlock_UnexpectedError;
            }
            finally
            {
                this.UnlockInProgress = false;
            }
        }

        private void CloseDialogAndOpenFile(WopiFileLockCase wopiFileLockCase)
        {
            // Uses the action given at construction together with the chosen lock case.
            this.uiLocator.SyncService.OpenFileInOfficeOnline(
                this.filePath,
                this.wopiOpenFileAction,
                wopiFileLockCase);

            // Raised only after the open call returns; if that call throws, the window is not
            // asked to close.
            this.CloseRequested?.Invoke();
        }

        private void ShowOfflineErrorMessage()
        {
            this.ErrorMessage = Client.Resources.Messages.UsrMsg_OfflineNetworkConnection;
        }
    }
}
