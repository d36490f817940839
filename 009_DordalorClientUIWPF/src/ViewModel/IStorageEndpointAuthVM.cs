/*
 * Storage endpoint authentication view model contract with two routes, a confirmation code and a
 * password. Each route has its own commands, validity flags and view-switch event, and there is an
 * in-progress flag and an error message.
 */
using System;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IStorageEndpointAuthVM
    {
        /// <summary>
        /// Passwords are read through delegates instead of string properties. Both delegates are
        /// settable, so the view can supply them.
        /// </summary>
        Func<string> PasswordDelegate { get; set; }
        Func<string> ConfirmPasswordDelegate { get; set; }
        string ConfirmationCode { get; set; }

        bool ActionIsInProgress { get; }
        bool InvalidConfirmationCode { get; }
        bool InvalidPassword { get; }
        bool PasswordsDoNotmatch { get; }
        PasswordRequirementsModel PasswordRequirements { get; }
        bool Error { get; set; }
        string ErrorMessage { get; set; }

        string CompanyName { get; }
        string UserEmail { get; }
        string SVANavigateUri { get; }

        SyncPointModel SyncPoint { get; }

        DelegateCommand ValidateConfirmationCodeCommand { get; }
        DelegateCommand AuthenticateWithConfirmationCodeCommand { get; }
        DelegateCommand AuthenticateWithPasswordCommand { get; }
        DelegateCommand ResendConfirmationCodeCommand { get; }
        DelegateCommand ResetPasswordCommnad { get; }
        DelegateCommand CloseCommand { get; }

        void Authenticate();

        /// <summary>
        /// The owner assigns these callbacks to show the reset-password and resend-code windows,
        /// which pair with the matching commands above.
        /// </summary>
        Action ShowResetPasswordWindowCallback { get; set; }
        Action ShowResendConfirmationCodeWindowCallback { get; set; }

        event EventHandler Close;
        event EventHandler SwitchToPasswordAuthControl;
        event EventHandler SwitchToConfirmationCodeAuthControl;
        event EventHandler SwitchToNewPasswordControl;

        bool SuccessfullyAuthenticated { get; }
    }
}
