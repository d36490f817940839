/*
 * Authentication view model with three views it can switch to through events: password,
 * confirmation code and new password. Both passwords are read through Func<string> delegates, and
 * the confirmation code is a settable string. DelegateCommands validate, authenticate, resend,
 * reset and close. Errors show as separate flags plus HasErrors and ErrorContent.
 */
using System;

using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IStorageEndpointAuthViewModel
    { 
        /// <summary>
        /// The view assigns these delegates; the interface has no password string property.
        /// </summary>
        Func<string> PasswordDelegate { get; set; }

        Func<string> ConfirmPasswordDelegate { get; set; }

        string ConfirmationCode { get; set; }

        bool ActionIsInProgress { get; }

        event EventHandler Close;
        event EventHandler SwitchToPasswordAuthControl;
        event EventHandler SwitchToConfirmationCodeAuthControl;
        event EventHandler SwitchToNewPasswordControl;

        /// <summary>
        /// Three separate error flags: an invalid code, an invalid password, and passwords that do
        /// not match.
        /// </summary>
        bool InvalidConfirmationCode { get; }

        bool InvalidPassword { get; }

        bool PasswordsDoNotmatch { get; }

        PasswordRequirementsViewModel PasswordRequirements { get; }

        bool SuccessfullyAuthenticated{ get; }

        bool HasErrors { get; set; }

        string ErrorContent { get; set; }

        string CompanyName { get; }

        string UserEmail { get; }

        string SVANavigateUri { get; }

        SyncPointViewModel SyncPoint { get; }

        DelegateCommand ValidateConfirmationCodeCommand { get; }
        DelegateCommand AuthenticateWithConfirmationCodeCommand { get; }
        DelegateCommand AuthenticateWithPasswordCommand { get; }
        DelegateCommand ResendConfirmationCodeCommand { get; }
        DelegateCommand ResetPasswordCommnad { get; }
        DelegateCommand CloseCommand { get; }

        void Navigate(string uri);

        void Authenticate();

        /// <summary>
        /// Settable Action callbacks for the reset-password and resend-code windows.
        /// </summary>
        Action ShowResetPasswordWindowCallback { get; set; }

        Action ShowResendConfirmationCodeWindowCallback { get; set; }
    }
}
