/*
 * Shows who holds a file lock and what the user can do about it. The constructor requires a
 * non-null lock and builds three commands: email the owner, open the file in Office Online, and
 * browse to the file-locking documentation. On initialization, UpdateLockedInformation asks the
 * sync service where the lock came from. It fills the four texts through UpdateMessages, and for
 * another user's lock it resolves the owner in the background with GetUserById. Setting LockOwner
 * re-evaluates whether the email command can run, so that command only becomes available once an
 * owner with an email address is known.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.WOPI;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Client.UI.WPF.ViewModel.FileLocking
{
    public class NonOwnerFileLockDetailsViewModel : ActiveBindableObject
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(NonOwnerFileLockDetailsViewModel));

        private readonly UILocator uiLocator;
        private readonly ServiceLocator serviceLocator;
        private readonly string filePath;
        private readonly FileLock fileLock;

        private User lockOwner;
        private bool isLockedByOfficeOnline;
        private bool areUserDetailsBeingRetrieved;
        private string lockedInformationText;
        private string userFullName;
        private string fileLockedDetailsText;
        private string lockOwnerEmail;
        private string openInOfficeOnlineHyperlinkText;

        public NonOwnerFileLockDetailsViewModel(UILocator uiLocator, ServiceLocator serviceLocator, string filePath, FileLock fileLock)
        {
            this.uiLocator = uiLocator;
            this.serviceLocator = serviceLocator;
            this.filePath = filePath;
            // Every branch of UpdateLockedInformation reads ExpiresAtUtc, so a missing lock is
            // rejected here rather than later.
            this.fileLock = fileLock ?? throw new ArgumentNullException(nameof(fileLock));

            // The title shows only the file name, not the full path.
            WindowTitle = string.Format(TitleMessages.WindowTitle_NonOwnerFileLockDetails, Path.GetFileName(this.filePath));

            // LockOwner is only set for another user's locks, so running this without a resolved owner
            // throws; CanExecuteSendEmailCommand is the guard for that.
            OpenDefaultEmailAppCommand = new RelayCommand(_ => uiLocator.LaunchMail(LockOwner.EmailAddress), CanExecuteSendEmailCommand);

            // CloseRequested is raised before the open request, so the dialog is asked to close
            // first.
            OpenInOfficeOnlineCommand = new RelayCommand(_ =>
            {
                CloseRequested?.Invoke();
                uiLocator.SyncService.RequestOpenFileInOfficeOnline(this.filePath, WopiOpenFileAction.OpenRightClickSubMenu);
            });

            BrowseToFileLockingPageCommand = new RelayCommand(_ => uiLocator.LaunchUrl(Urls.FileLocking_Documentation_Url));
        }

        /// <summary>
        /// The LockOwner setter casts this to IRelayCommand. A replacement command of another type
        /// would not receive CanExecuteChanged when the owner changes.
        /// </summary>
        public ICommand OpenDefaultEmailAppCommand { get; set; }

        public ICommand OpenInOfficeOnlineCommand { get; }

        public ICommand BrowseToFileLockingPageCommand { get; }

        public event Action CloseRequested;

        /// <summary>
        /// Base initialization runs first. The update is then awaited inside async void, so the
        /// caller cannot wait for the texts to be filled.
        /// </summary>
        protected override async void OnInitialize()
        {
            base.OnInitialize();
            await UpdateLockedInformation();
        }

        /// <summary>
        /// Fills the dialog texts according to who holds the lock. Only the other-user branch
        /// awaits, resolving the owner off the UI thread.
        /// </summary>
        internal async Task UpdateLockedInformation()
        {
            var lockOrigin = uiLocator.SyncService.GetFileLockOrigin(fileLock);
            switch (lockOrigin)
            {
                // The Office Online branch sets IsLockedByOfficeOnline, shows the expiry time and
                // the owning app's name, and always appends the edits warning to the details.
                case FileLockOrigin.OfficeOnline:
                    IsLockedByOfficeOnline = true;
                    string offlineWarning = string.Empty;
                    string openInOfficeOnlineHyperlinkText = string.Empty;
                    var expiresAtFormatted = serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(fileLock.ExpiresAtUtc);
                    var fileLockedInfoMessage = string.Format(Messages.LockFile_FileLockedUntilByOwnerApp, expiresAtFormatted, fileLock.OwnerAppName);
                    // The edit-now sentence and hyperlink text appear only when the result is
                    // exactly True. Otherwise both stay empty, and the details text ends in the
                    // warning followed by a space.
                    if (uiLocator.SyncService.CanOpenFileInOfficeOnline(filePath) == CanOpenFileInOfficeOnlineResult.True)
                    {
                        offlineWarning = Messages.FileLockingDetails_EditNowInOfficeOnline;
                        openInOfficeOnlineHyperlinkText = Messages.FileLockingDetails_EditNowInOfficeOnlineHyperlink;
                    }

                    var fileLockingDetailsMessageSuffix = Messages.FileLockingDetails_OfficeOnlineEditsWarning;

                    UpdateMessages(
                        userFullName: string.Empty,
                        lockOwnerEmail: string.Empty,
                        lockedInformationText: fileLockedInfoMessage,
                        fileLockedDetailsText: $"{fileLockingDetailsMessageSuffix} {offlineWarning}");
                    // Only this branch assigns the hyperlink text; the other branches leave it at
                    // its current value.
                    this.OpenInOfficeOnlineHyperlinkText = openInOfficeOnlineHyperlinkText;

                    break;
                // When the user locked the file on another device, no owner lookup is needed, so
                // the name and email stay empty.
                case FileLockOrigin.MeOnOtherDevice:
                    var newUntil = serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(fileLock.ExpiresAtUtc);
                    var lockedByUserTextSync = string.Format(Messages.LockFile_LockedOnOtherDeviceUntilByYou, newUntil);
                    var lockInfo = Messages.LockFileDetails_LockInfoMsg;
                    UpdateMessages(string.Empty, string.Empty, lockedByUserTextSync, lockInfo);
                    break;
                case FileLockOrigin.OtherUser:
                    var until = serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(fileLock.ExpiresAtUtc);
                    var lockedByUserText = string.Format(Messages.LockFile_LockedUntil, until);
                    // The generic locked-until text is shown first, so the dialog has content
                    // while the owner lookup runs.
                    UpdateMessages(string.Empty, string.Empty, lockedByUserText, Messages.LockFileDetails_LockInfoMsg);

                    // Cleared once the lookup is over, whether or not a name was found.
                    AreUserDetailsBeingRetrieved = true;
                    if (fileLock.OwnerUserId != null)
                    {
                        // GetUserById runs through Task.Run, and execution resumes on the captured
                        // context to set LockOwner. A null result is stored as well.
                        LockOwner = await Task.Run(() => GetUserById(fileLock.OwnerUserId.Value));

                        // If we can't resolve the user name, keep the generic lock message
                        if (!string.IsNullOrWhiteSpace(LockOwner?.ToFullUserNameString()))
                        {
                            // Owner-specific texts replace the generic ones only when a non-blank
                            // full name exists. LockOwner is assigned either way, so an owner with
                            // an email but no name still enables the email command.
                            var userFullName = string.Format(Messages.LockFile_LockedBy, LockOwner.FirstName, LockOwner.LastName);
                            var userEmail = LockOwner.EmailAddress;
                            var lockedUntilByMessage = string.Format(Messages.LockFile_LockedUntilBy, until);
                            var fileLockedDetailsUserText = string.Format(Messages.FileLockingDetails_AdditionalInformation, LockOwner.ToFullUserNameString() ?? LockOwner.EmailAddress);
                            UpdateMessages(userFullName, userEmail, lockedUntilByMessage, fileLockedDetailsUserText);
                        }
                    }
                    else
                    {
                        // With no owner id, the generic texts remain and LockOwner is left
                        // unchanged.
                        log.Error($"FileLock.OwnerUserId cannot be null when lock origin is {FileLockOrigin.OtherUser}.");
                    }

                    // Reached after either outcome of the lookup, so the retrieving flag is
                    // cleared on both paths that return normally.
                    AreUserDetailsBeingRetrieved = false;
                    break;
                default:
                    // In this case we just enable the default treatment, no matter what the lock is.
                    UpdateMessages(
                        userFullName: string.Empty,
                        lockOwnerEmail: string.Empty,
                        lockedInformationText: string.Format(Messages.LockFile_LockedUntil, serviceLocator.OS.DateTimeFormatter.ToLocalShortTimeString(fileLock.ExpiresAtUtc)),
                        fileLockedDetailsText: Messages.LockFileDetails_LockInfoMsg);
                    break;
            }
        }

        public User LockOwner
        {
            get => lockOwner;
            // The callback re-raises CanExecuteChanged so that the email command re-checks
            // CanExecuteSendEmailCommand against the new owner.
            private set => SetValue(ref lockOwner, value, () => (OpenDefaultEmailAppCommand as IRelayCommand)?.RaiseCanExecuteChanged());
        }

        public string WindowTitle { get; }

        public bool IsLockedByOfficeOnline
        {
            get => isLockedByOfficeOnline;
            private set => SetValue(ref isLockedByOfficeOnline, value);
        }

        public bool AreUserDetailsBeingRetrieved
        {
            get => areUserDetailsBeingRetrieved;
            private set => SetValue(ref areUserDetailsBeingRetrieved, value);
        }

        public string LockedInformationText
        {
            get => lockedInformationText;
            private set => SetValue(ref lockedInformationText, value);
        }

        public string UserFullName
        {
            get => userFullName;
            private set => SetValue(ref userFullName, value);
        }

        public string FileLockedDetailsText
        {
            get => fileLockedDetailsText;
            private set => SetValue(ref fileLockedDetailsText, value);
        }

        public string LockOwnerEmail
        {
            get => lockOwnerEmail;
            private set => SetValue(ref lockOwnerEmail, value);
        }

        public string OpenInOfficeOnlineHyperlinkText
        {
            get => openInOfficeOnlineHyperlinkText;
            private set => SetValue(ref openInOfficeOnlineHyperlinkText, value);
        }

        /// <summary>
        /// True only when an owner is set and has a non-empty email address.
        /// </summary>
        public bool CanExecuteSendEmailCommand(object parameter) => !string.IsNullOrEmpty(LockOwner?.EmailAddress);

        /// <summary>
        /// All four texts are always assigned, so each branch overwrites whatever an earlier call
        /// left behind.
        /// </summary>
        private void UpdateMessages(string userFullName, string lockOwnerEmail, string lockedInformationText, string fileLockedDetailsText)
        {
            UserFullName = userFullName;
            LockOwnerEmail = lockOwnerEmail;
            LockedInformationText = lockedInformationText;
            FileLockedDetailsText = fileLockedDetailsText;
        }

        private User GetUserById(Guid userId)
        {
            // Users are looked up within the sync point that contains the file. A path outside
            // every sync point is logged and yields null.
            var syncPoint = uiLocator.SyncService.GetSyncPointForPath(filePath);
            if (syncPoint == null)
            {
                log.Warn($"Cannot get info for user [Id:{userId}]. Reason: File '{filePath}' is not in syncpoint.");
                return null;
            }
            // The lookup is scoped by the sync point's RegionalOrchestrationLayerId; an
            // unsuccessful TryGetUserById also yields null.
            if (!uiLocator.SyncService.TryGetUserById(syncPoint.Id.RegionalOrchestrationLayerId, userId, out var user))
                return null;
            
            return user;
        }
    }
}
