using System;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Microsoft.Win32;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel.SharedLink
{
    /// <summary>
    /// View model of the shared-link windows for one file (UILocator.CreateShareLinkViewModel).
    /// It serves ISharedLinkViewModel, the windows that take it and 009's Module, which sets UILocator.CanGetShareFileUrl and GetShareFileUrl over 002's ShareStrategy: the
    /// link's protection is checked first, then the link is made (with the password, expiry and
    /// IRM role the company policy and the user chose) and copied or mailed; a failure is reported
    /// to the window through ReportError.
    /// </summary>
    public class SharedLinkViewModel : BindableObject, ISharedLinkViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SharedLinkViewModel));
        private bool passwordRequired;
        private bool isBusy;
        private IrmRoleType role = IrmRoleType.None;

        public SharedLinkViewModel(UILocator uiLocator, ServiceLocator serviceLocator, string path)
        {
            UILocator = uiLocator;
            ServiceLocator = serviceLocator;
            Path = path;
            SharedLink = new SharedLinkCommonViewModel { FilePath = path };

            var policy = serviceLocator.Sync.Session.CompanyPolicy;
            if (policy != null)
            {
                PasswordRequired = PasswordRequiredReadonly = policy.ShareLinkPasswordProtectedPolicy == ShareLinkPasswordProtectedPolicy.Enabled;
                LinkExpires = policy.ShareLinkExpirationPolicy == ShareLinkExpirationPolicy.Enabled ? policy.ShareLinkExpireInDays : 0;
                LoginRequiredByPolicy = policy.ShareLinkPolicy == ShareLinkPolicy.InternalOnly;
                IrmRolePermissionsList = policy.IrmPolicy?.RolePermissionsList;
            }
            IrmRolePermissionsList = IrmRolePermissionsList ?? new IrmRolePermissions[0];
            PasswordRequirements = policy != null
                ? new PasswordRequirementsViewModel(policy.ShareLinkPasswordComplexity, policy.ShareLinkPasswordLength)
                : new PasswordRequirementsViewModel();
            PasswordRequirements.PasswordDelegate = () => SharedLink.Password ?? string.Empty;
            EmailTokens = new ShareLinkEmailTokensViewModel(uiLocator, serviceLocator, path, !LoginRequiredByPolicy);
            RequiresStorageAuthentication = serviceLocator.Sync.SyncPointSet?.GetSyncPointForPath(new SyncPath(path))?.RequiresStorageAuthentication ?? false;

            GenerateAndCopyLinkCommand = new RelayCommand<object>(_ => GenerateSharedLink(() => CopyFileLink?.Invoke()), _ => !IsBusy);
            GenerateAndEmailLinkCommand = new RelayCommand<object>(_ => GenerateSharedLink(() => SendToEmailClientCommand.Execute(null)), _ => !IsBusy);
            SendToEmailClientCommand = new RelayAsyncCommand<object>(_ => SendToEmailClientAsync());
            SendEmailCommand = new RelayCommand<object>(_ =>
            {
                BeforeSendEmail?.Invoke();
                GenerateSharedLinkAsync(() => SharedLinkEmailed?.Invoke(), true);
            }, _ => !IsBusy);
            CopyToClipboard = new RelayCommand<object>(_ => CopyFileLink?.Invoke(), _ => !string.IsNullOrEmpty(SharedLink.URL));
        }

        public UILocator UILocator { get; }
        public ServiceLocator ServiceLocator { get; }
        public string Path { get; }
        public ShareLinkEmailTokensViewModel EmailTokens { get; }
        public SharedLinkCommonViewModel SharedLink { get; set; }
        public PasswordRequirementsViewModel PasswordRequirements { get; }
        public IrmRolePermissions[] IrmRolePermissionsList { get; }

        public bool LoginRequiredByPolicy { get; set; }

        public bool PasswordRequired
        {
            get { return passwordRequired; }
            set { SetValue(ref passwordRequired, value, "PasswordRequired"); }
        }

        public bool PasswordRequiredReadonly { get; set; }

        public bool IsBusinessUser => ServiceLocator.Settings.RegistrySettings.IsBusinessAccount;

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetValue(ref isBusy, value, "IsBusy"); }
        }

        /// <summary>True when the link is protected by a password, an expiry or an IRM role.</summary>
        public bool SecurityOn
        {
            get { return PasswordRequired || LinkExpires > 0 || role != IrmRoleType.None; }
            set { PasswordRequired = value || PasswordRequiredReadonly; }
        }

        public bool AllowSecurityOff => !PasswordRequiredReadonly;

        public bool RequiresStorageAuthentication { get; set; }

        public bool CanEmailWithDefaultMailClient
        {
            get
            {
                using (var command = Registry.ClassesRoot.OpenSubKey(@"mailto\shell\open\command"))
                {
                    return command != null;
                }
            }
        }

        public bool SendEmailToExternalUser => EmailTokens.HasExternalRecipients;

        public string ExternalUsers => string.Join(", ", EmailTokens.ContactTokens
            .Where(t => t.ContactType.HasFlag(ContactTypeEnum.ContactExternal)).Select(t => t.ContactId));

        /// <summary>Days until the link expires; 0 when it does not.</summary>
        public int LinkExpires { get; }

        public RelayCommand<object> GenerateAndCopyLinkCommand { get; }
        public RelayCommand<object> GenerateAndEmailLinkCommand { get; }
        public RelayAsyncCommand<object> SendToEmailClientCommand { get; }
        public RelayCommand<object> SendEmailCommand { get; }
        public RelayCommand<object> CopyToClipboard { get; }

        public event Action CopyFileLink;
        public event Action SharedLinkEmailed;
        public event Action<ErrorEventArgs> ReportError;
        public event Action<MessageEventArgs> ReportMessage;
        public event Action<bool> SecondLayerAuthenticationNextStep;
        public event Action BeforeSendEmail;
        public event Action BeforeEmailLinkSend;

        public ShareFileUrlStatus CanGenerateSharedLink()
        {
            return UILocator.CanGetShareFileUrl(Path);
        }

        /// <summary>Links with a password, an expiry or recipients are a business account's options.</summary>
        public bool CanShowSharedLinkOptions()
        {
            return IsBusinessUser;
        }

        /// <summary>
        /// A file that cannot get a link, or that the DLP or antivirus policy forbids to share, is
        /// refused with a message; a file the policy warns about is shared only if the user confirms.
        /// </summary>
        public async Task<bool> VerifyProtectionState()
        {
            var status = CanGenerateSharedLink();
            var cannotShare = status.HasFlag(ShareFileUrlStatus.NotPartOfASyncPoint) ? CanShareSyncPathStatus.Unknown
                : status.HasFlag(ShareFileUrlStatus.FileExcluded) ? CanShareSyncPathStatus.Excluded
                : status.HasFlag(ShareFileUrlStatus.FileUploadingError) ? CanShareSyncPathStatus.NotSubmitted
                : CanShareSyncPathStatus.True;
            if (cannotShare != CanShareSyncPathStatus.True)
            {
                UILocator.ShowCanNotShareSyncPointAlertWindow(cannotShare.GetUserFriendlyMessage(new SyncPath(Path), null), cannotShare);
                return false;
            }

            var check = ShareFileUrlStatus.CheckFileDlpProtection | ShareFileUrlStatus.CheckFileAvsProtection
                | ShareFileUrlStatus.NotAllowedDlpPolicyReaction | ShareFileUrlStatus.NotAllowedAvsPolicyReaction;
            if ((status & check) == 0)
            {
                return true;
            }

            var protection = new PolicyProtectionStatusResult((await Task.Run(() => UILocator.SyncService.GetProtectionStatus(Path))).ToList());
            if (status.HasFlag(ShareFileUrlStatus.NotAllowedDlpPolicyReaction) || status.HasFlag(ShareFileUrlStatus.NotAllowedAvsPolicyReaction)
                || protection.IsDlpProtected || protection.IsAvsProtected)
            {
                UILocator.ShowFileShareForbiddenDialog(Path, protection);
                return false;
            }

            return !(protection.IsDlpWarn || protection.IsAvsWarn) || UILocator.ShowShareFileConfirmation(Path, protection);
        }

        public void GenerateSharedLink(Action actionToPerform)
        {
            GenerateSharedLinkAsync(actionToPerform, false);
        }

        /// <summary>
        /// Makes the link off the UI thread, then runs actionToPerform; a failure is reported and
        /// actionToPerform does not run. With sendEmail the service mails it to the recipients.
        /// </summary>
        public async Task GenerateSharedLinkAsync(Action actionToPerform, bool sendEmail)
        {
            if (RequiresStorageAuthentication)
            {
                var authenticated = UILocator.PromptFor2ndLayerAuthIfNeeded(ServiceLocator.Sync.SyncPointSet.GetSyncPointForPath(new SyncPath(Path)));
                SecondLayerAuthenticationNextStep?.Invoke(authenticated);
                if (!authenticated)
                {
                    return;
                }
            }

            IsBusy = true;
            try
            {
                var tokens = sendEmail ? EmailTokens.ContactTokens.ToList() : new System.Collections.Generic.List<TokenViewModel>();
                var password = PasswordRequired ? (SharedLink.Password ?? string.Empty).ConvertStringToSecureString() : null;
                SharedLink.URL = await Task.Run(() => UILocator.GetShareFileUrl(Path,
                    tokens.Where(t => !t.IsGroup).Select(t => t.ContactId).ToList(),
                    tokens.Where(t => t.IsGroup).Select(t => Guid.Parse(t.ContactId)).ToList(),
                    password, SharedLink.EmailMessage, sendEmail, false, PasswordRequired,
                    LinkExpires > 0 ? ShareLinkExpirationPolicy.Enabled : ShareLinkExpirationPolicy.Disabled, LinkExpires,
                    role != IrmRoleType.None, role, ShareLinkType.ShareLink, LinkPermissionType.Read, ShareResourceType.File));
            }
            catch (Exception e)
            {
                log.Warn("Cannot create the shared link for " + Path, e);
                ReportError?.Invoke(new ErrorEventArgs { Message = e.Message, Exception = e });
                return;
            }
            finally
            {
                IsBusy = false;
            }

            actionToPerform();
        }

        /// <summary>Opens a new mail in the default mail client, the file's name as subject and the link as text.</summary>
        private Task SendToEmailClientAsync()
        {
            BeforeEmailLinkSend?.Invoke();
            UILocator.LaunchMail("?subject=" + Uri.EscapeDataString(SharedLink.FileName ?? string.Empty)
                + "&body=" + Uri.EscapeDataString(SharedLink.URL ?? string.Empty));
            SharedLinkEmailed?.Invoke();
            return Task.CompletedTask;
        }

        public void UpdateRoleText(IrmRoleType role)
        {
            this.role = role;
            RaisePropertyChanged("SecurityOn");
        }

        public void Dispose()
        {
            EmailTokens.Dispose();
        }
    }
}
