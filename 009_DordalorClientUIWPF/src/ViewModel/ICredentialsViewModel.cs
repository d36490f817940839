/*
 * Login form view model. It holds the email and an SSO flag, reads the password through a
 * delegate, and exposes flags a view can bind. It has validation methods and separate add, remove
 * and clear error methods for the email, password and custom-data fields.
 */
using System;
using System.Security;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ICredentialsViewModel
    {
        string Email { get; set; }

        bool SSO { get; set; }

        /// <summary>
        /// The password is read through a delegate that returns a SecureString, and the interface
        /// has no password string property.
        /// </summary>
        Func<SecureString> PasswordDelegate { get; set; }

        /// <summary>
        /// loginSilently defaults to false when a caller omits it.
        /// </summary>
        void Login(bool loginSilently = false);

        bool CanLogin { get; }

        bool IsEmailValid { get; }

        bool IsPasswordValid { get; }

        bool CanShowPassword { get; }

        void ResetPassword();

        void HaveNotAccount();

        bool ActionIsInProgress { get; }

        bool ActionCompleted { get; }

        bool ShowResetPassword { get; }

        event EventHandler OnSilentLoginFailed;

        void ValidateEmail();
        void ValidatePassword();
        void AddEmailError(string message);
        void AddPasswordError(string message);
        void AddCustomDataError(string message);
        void RemoveEmailError(string message);
        void RemovePasswordError(string message);
        void RemoveCustomDataError(string message);
        void ClearEmailErrors();
        void ClearPasswordErrors();
        void ClearCustomDataErrors();
        UILocator UILocator { get; }
    }
}
