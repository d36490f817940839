/*
 * Shared link view model. Protection settings such as login, password, security and storage
 * authentication are settable flags. Link generation goes through GenerateSharedLink. Copy and
 * email actions are commands, and results reach the view through events such as CopyFileLink,
 * SharedLinkEmailed, ReportError, ReportMessage and SecondLayerAuthenticationNextStep.
 * VerifyProtectionState checks the settings asynchronously.
 */
using System;
using System.Threading.Tasks;

using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel.SharedLink
{
    public interface ISharedLinkViewModel : IDisposable
    {
        UILocator UILocator { get; }

        bool LoginRequiredByPolicy { get; set; }

        bool PasswordRequired { get; set; }

        bool PasswordRequiredReadonly { get; set; }

        bool IsBusinessUser { get; }

        bool IsBusy { get; set; }

        bool SecurityOn { get; set; }

        bool RequiresStorageAuthentication { get; set; }

        bool CanEmailWithDefaultMailClient { get; }

        bool SendEmailToExternalUser { get; }

        string ExternalUsers { get; }

        int LinkExpires { get; }

        IrmRolePermissions[] IrmRolePermissionsList { get; }

        SharedLinkCommonViewModel SharedLink { get; set; }

        bool AllowSecurityOff { get; }

        RelayCommand<object> GenerateAndCopyLinkCommand { get; }

        RelayCommand<object> GenerateAndEmailLinkCommand { get; }

        /// <summary>
        /// The only async command in this interface; the other four are RelayCommand&lt;object&gt;.
        /// </summary>
        RelayAsyncCommand<object> SendToEmailClientCommand { get; }

        RelayCommand<object> SendEmailCommand { get; }

        RelayCommand<object> CopyToClipboard { get; }

        event Action CopyFileLink;

        event Action SharedLinkEmailed;

        event Action<ErrorEventArgs> ReportError;

        event Action<bool> SecondLayerAuthenticationNextStep;

        /// <summary>
        /// Returns void and takes an Action named actionToPerform, so results reach the caller only
        /// through that action or the events.
        /// </summary>
        void GenerateSharedLink(Action actionToPerform);

        /// <summary>
        /// Returns a ShareFileUrlStatus value instead of a bool.
        /// </summary>
        ShareFileUrlStatus CanGenerateSharedLink();

        bool CanShowSharedLinkOptions();

        /// <summary>
        /// Verifies that current shared link protection settings are valid.
        /// </summary>
        /// <returns>
        /// True if validation was successful, false otherwise.
        /// </returns>
        Task<bool> VerifyProtectionState();

        /// <summary>
        /// Carries MessageEventArgs, while ReportError carries ErrorEventArgs.
        /// </summary>
        event Action<MessageEventArgs> ReportMessage;

        PasswordRequirementsViewModel PasswordRequirements { get; }

        /// <summary>
        /// Takes an IrmRoleType.
        /// </summary>
        void UpdateRoleText(IrmRoleType role);

        event Action BeforeSendEmail;

        event Action BeforeEmailLinkSend;
    }
}
