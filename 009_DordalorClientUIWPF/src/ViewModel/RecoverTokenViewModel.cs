using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using log4net;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.ViewModel.Setup;
using user = Dordalor.Client.UI.WPF.Resources.Messages;
using ClientMessages = Dordalor.Client.Resources.Messages;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The expired-credentials window's model: with the account's e-mail and password the service
    /// renews this computer's machine token (PutMachine with renewToken), the token is stored
    /// (ISyncService.UpdateCredentials), the session logs in again and MachineMapped fires. A
    /// failure leaves the old credentials and tells the user why. Closing the window without
    /// signing in quits the program, which can't sync without them.
    /// </summary>
    public class RecoverTokenViewModel : BindableObject, IRecoverTokenViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RecoverTokenViewModel));

        private readonly ServiceLocator serviceLocator;
        private readonly List<string> emailErrors = new List<string>();
        private readonly List<string> passwordErrors = new List<string>();
        private readonly List<string> customDataErrors = new List<string>();
        private string email;
        private bool actionIsInProgress;
        private bool actionCompleted;

        public RecoverTokenViewModel(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            this.serviceLocator = serviceLocator ?? throw new ArgumentNullException(nameof(serviceLocator));
            UILocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            // Filled in from the stored e-mail so the user usually only types the password.
            email = Settings.Email;
        }

        public UILocator UILocator { get; }

        private ISettings Settings => serviceLocator.Settings.RegistrySettings;

        public event Action MachineMapped;

        public event EventHandler OnSilentLoginFailed;

        public string Email
        {
            get { return email; }
            set { SetValue(ref email, value, null, new[] { nameof(CanLogin), nameof(IsEmailValid) }); }
        }

        public bool SSO { get; set; }

        public Func<SecureString> PasswordDelegate { get; set; }

        public bool IsEmailValid
        {
            get
            {
                var value = Email?.Trim();
                var at = value?.IndexOf('@') ?? -1;
                // "a@b" passes. "@b", "a@", "a@@b" and "a b@c" fail. Only the ends are trimmed, so
                // " a@b " passes.
                return at > 0 && at == value.LastIndexOf('@') && at < value.Length - 1 && !value.Any(char.IsWhiteSpace);
            }
        }

        /// <summary>
        /// The password is read through the delegate on every call. A missing delegate or a null
        /// result makes the comparison null, which counts as false.
        /// </summary>
        public bool IsPasswordValid => PasswordDelegate?.Invoke()?.Length > 0;

        /// <summary>
        /// Reads the password, so it must be raised again whenever the password may have changed;
        /// Change does that.
        /// </summary>
        public bool CanLogin => !ActionIsInProgress && IsEmailValid && IsPasswordValid;

        public bool CanShowPassword => true;

        public bool ShowResetPassword => true;

        public bool ActionIsInProgress
        {
            get { return actionIsInProgress; }
            private set { SetValue(ref actionIsInProgress, value, null, new[] { nameof(CanLogin) }); }
        }

        public bool ActionCompleted
        {
            get { return actionCompleted; }
            private set { SetValue(ref actionCompleted, value); }
        }

        public string ErrorMessage => string.Join(Environment.NewLine, emailErrors.Concat(passwordErrors).Concat(customDataErrors));

        public void Login(bool loginSilently = false)
        {
            ValidateEmail();
            ValidatePassword();
            if (!CanLogin)
            {
                return;
            }
            ClearCustomDataErrors();
            ActionIsInProgress = true;
            // Email and the password are read on the UI thread, before the background work starts.
            var loginEmail = Email.Trim();
            var password = PasswordDelegate();
            // The stored machine Id is kept. Only its token is renewed.
            var machine = new Machine { Id = Settings.MachineId, Name = Settings.Computer, SystemName = UILocator.UIPlatform.SystemName, SystemVersion = UILocator.UIPlatform.SystemVersion };

            UILocator.RunInBackground(() =>
            {
                try
                {
                    var home = UILocator.SyncService.GetHomeRegionalOrchestrationLayer();
                    // The last argument asks the service to renew the token of the existing
                    // machine.
                    var renewed = serviceLocator.Sync.WebServicesClient.PutMachine(home.Id, loginEmail, password, machine.Id, machine, serviceLocator.DomainInfo?.DomainName, true);
                    // An empty token counts as a failure, so the stored credentials are never
                    // overwritten with nothing.
                    if (renewed?.Token == null || renewed.Token.Length == 0)
                    {
                        throw new InvalidOperationException("The service handed back no machine token");
                    }
                    // Zero or less means the token doesn't expire, stored as DateTime.MaxValue.
                    // For example, 3600 means one hour from now in UTC.
                    var validUntil = renewed.TokenExpiresInSeconds > 0 ? DateTime.UtcNow.AddSeconds(renewed.TokenExpiresInSeconds) : DateTime.MaxValue;
                    // Stored before ReLogin. If ReLogin throws, the renewed token is still kept,
                    // but the window reports a failure.
                    UILocator.SyncService.UpdateCredentials(machine.Id, renewed.Token, validUntil);
                    serviceLocator.Sync.Session.ReLogin();
                    // Bound properties and the event change only on the UI fiber.
                    UILocator.Fiber.Enqueue(() =>
                    {
                        ActionIsInProgress = false;
                        ActionCompleted = true;
                        MachineMapped?.Invoke();
                    });
                }
                catch (Exception e)
                {
                    log.Warn("Could not renew the machine token", e);
                    UILocator.Fiber.Enqueue(() =>
                    {
                        ActionIsInProgress = false;
                        // Errors are worded the same way as in the setup window.
                        AddCustomDataError(SetupViewModel.GetLoginErrorMessage(e));
                        if (loginSilently)
                        {
                            // A silent attempt also shows the error in the window, besides raising
                            // the event.
                            OnSilentLoginFailed?.Invoke(this, EventArgs.Empty);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Closing the window quits the program.
        /// </summary>
        public Task<bool> UserClosed() => UILocator.Quit();

        public void ResetPassword() => UILocator.Launcher.LaunchUrl(serviceLocator.ServerUrls.WwwWebsiteBaseUrl);

        public void HaveNotAccount() => UILocator.Launcher.LaunchUrl(serviceLocator.ServerUrls.WwwWebsiteBaseUrl);

        public void ValidateEmail()
        {
            ClearEmailErrors();
            if (!IsEmailValid)
            {
                AddEmailError(user.SetupLogin_EmailInvalid);
            }
        }

        public void ValidatePassword()
        {
            ClearPasswordErrors();
            if (!IsPasswordValid)
            {
                AddPasswordError(user.SetupLogin_PasswordEmpty);
            }
        }

        public void AddEmailError(string message) => Change(() => emailErrors.Add(message));
        public void AddPasswordError(string message) => Change(() => passwordErrors.Add(message));
        public void AddCustomDataError(string message) => Change(() => customDataErrors.Add(message));
        public void RemoveEmailError(string message) => Change(() => emailErrors.Remove(message));
        public void RemovePasswordError(string message) => Change(() => passwordErrors.Remove(message));
        public void RemoveCustomDataError(string message) => Change(() => customDataErrors.Remove(message));
        public void ClearEmailErrors() => Change(emailErrors.Clear);
        public void ClearPasswordErrors() => Change(passwordErrors.Clear);
        public void ClearCustomDataErrors() => Change(customDataErrors.Clear);

        /// <summary>
        /// The password is read through the delegate, so each change of the errors (the window
        /// clears them as the password is typed) also tells whether signing in is possible now.
        /// </summary>
        private void Change(Action change)
        {
            change();
            RaisePropertyChanged(nameof(ErrorMessage));
            RaisePropertyChanged(nameof(CanLogin));
        }
    }
}
