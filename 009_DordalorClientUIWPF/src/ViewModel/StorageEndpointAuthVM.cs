/*
 * View model for a dialog that authenticates the user against a storage endpoint for a sync point.
 * `Authenticate` reads the endpoint's authentication method and either sends a confirmation code
 * first or raises an event telling the view which control to show. Commands bound by the view run
 * the send operations asynchronously, with `ActionIsInProgress` disabling the commands while a
 * send runs. Send failures are reported through `Error` and `ErrorMessage`. The view must supply
 * the password delegates before the authenticate commands query whether they can execute, and it
 * supplies callbacks for the confirmation windows.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using log4net;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Model;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public partial class StorageEndpointAuthVM : BaseViewModel, IStorageEndpointAuthVM
    {
        static ILog log = LogManager.GetLogger(typeof(StorageEndpointAuthVM));

        /// <summary>
        /// Thrown by `Authenticate` when the endpoint reports an authentication method it has no
        /// branch for.
        /// </summary>
        public class AuthException : Exception
        {
            public AuthException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Pulsed in the `finally` block of both send completions, so a thread blocked in
        /// `Monitor.Wait` on this object wakes once a send has ended, whatever its outcome.
        /// </summary>
        public object sync = new object();

        readonly UILocator uiLocator;
        readonly StorageEndpoint storageEndpoint;
        /// <summary>
        /// Supplies the storage endpoint id and sync point id passed to each confirmation code
        /// request, plus the company name.
        /// </summary>
        readonly SyncPoint syncPointNeedingAuth;


        /// <summary>
        /// Supplied by the view, which reads the password text on demand rather than pushing it
        /// into a bound property.
        /// </summary>
        Func<string> passwordDelegate;
        Func<string> confirmPasswordDelegate;
        string confirmationCode;

        readonly SyncPointModel syncPoint;


        /// <summary>
        /// Nothing shown here sets this flag; `SuccessfullyAuthenticated` exposes it read-only.
        /// </summary>
        bool successfullyAuthenticated = false;
        bool actionIsInProgress = false;

        bool invalidConfirmationCode = false;
        bool invalidPassword = false;

        bool passwordsDoNotMatch;

        bool error = false;
        string errorMessage;

        bool validationError;
        string validationErrorMessage;

        /// <summary>
        /// Invoked after a confirmation code is sent through the reset-password command, before the
        /// view switches to the confirmation code control.
        /// </summary>
        Action showResetPasswordWindowCallback;
        Action showResendConfirmationCodeWindowCallback;

        readonly PasswordRequirementsModel passwordRequirements;

        readonly DelegateCommand validateConfirmationCodeCommand;
        readonly DelegateCommand authenticateWithPasswordCommand;
        readonly DelegateCommand authenticateWithConfirmationCodeCommand;
        readonly DelegateCommand resendConfirmationCodeCommand;
        /// <summary>
        /// The public property keeps this same spelling, so bindings must use it as written.
        /// </summary>
        readonly DelegateCommand resetPasswordCommnad;

        readonly DelegateCommand closeCommand;

        public event EventHandler Close;
        public event EventHandler SwitchToPasswordAuthControl;
        public event EventHandler SwitchToConfirmationCodeAuthControl;
        public event EventHandler SwitchToNewPasswordControl;


        public StorageEndpointAuthVM(UILocator uiLocator, StorageEndpoint storageEndpoint, SyncPoint syncPointNeedingAuth)
        {
            // In the designer this returns before any field is assigned, so design-time instances
            // such as the mock built with null arguments never touch the null locator or sync
            // point, and all commands stay null.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            this.uiLocator = uiLocator;
            this.storageEndpoint = storageEndpoint;
            this.syncPointNeedingAuth = syncPointNeedingAuth;

            this.syncPoint = new SyncPointModel(uiLocator, syncPointNeedingAuth);
            passwordRequirements = new PasswordRequirementsModel(syncPointNeedingAuth);

            // Each command's `CanExecute` re-reads the current state, including
            // `actionIsInProgress`, so every command except resend is disabled while a send runs.
            authenticateWithPasswordCommand = new DelegateCommand(o => AuthenticateWithPassword(), o => CanAuthenticateWithPassword);
            authenticateWithConfirmationCodeCommand = new DelegateCommand(o => AuthenticateWithConfirmationCode(), o => CanAuthenticateWithConfirmationCode);
            validateConfirmationCodeCommand = new DelegateCommand(o => ValidateConfirmationCode(), o => CanValidateConfirmationCode);
            // Reset password reuses the send path with `showConfirmationWindow` set to true, so
            // the reset window callback runs before the switch to the confirmation code control.
            resetPasswordCommnad = new DelegateCommand(o => SendConfirmationCodeAndSwitch(true), o => !actionIsInProgress);
            resendConfirmationCodeCommand = new DelegateCommand(o => ResendConfirmationCode(), o => CanResendConfirmationCode);

            closeCommand = new DelegateCommand(o => Close.SafeCall(this, EventArgs.Empty), o => !actionIsInProgress);

        }

        /// <summary>
        /// Chooses the first step from the endpoint's method. With a confirmation code method, a
        /// code is sent first and the control switches only after a successful send. For a new
        /// password method, the view goes straight to the confirmation code control without
        /// sending. For a password method, the view shows the password control.
        /// </summary>
        public void Authenticate()
        {
            switch (storageEndpoint.AuthenticationMethod)
            {
                case AuthenticationMethod.AuthenticateWithConfirmationCode:
                    SendConfirmationCodeAndSwitch();
                    break;
                case AuthenticationMethod.AuthenticateWithNewPassword:
                    SwitchToConfirmationCodeAuthControl.SafeCall(this, EventArgs.Empty);
                    break;
                case AuthenticationMethod.AuthenticateWithAPassword:
                    SwitchToPasswordAuthControl.SafeCall(this, EventArgs.Empty);
                    break;
                default:
                    log.WarnFormat("Can't handle storageEndpoint.AuthenticationMethod: {0}", storageEndpoint.AuthenticationMethod);
                    // Any method value without a case is logged and then thrown, so the caller
                    // must handle `AuthException`.
                    throw new AuthException(string.Format("Can't handle storageEndpoint.AuthenticationMethod: {0}", storageEndpoint.AuthenticationMethod));
            }            
        }

        public Func<string> PasswordDelegate
        {
            get
            {
                return passwordDelegate;
            }
            set
            {
                passwordDelegate = value;
                // Forwarded so the password requirements model checks the same live password text
                // that the authenticate commands read.
                passwordRequirements.PasswordDelegate = value;
            }
        }

        public Func<string> ConfirmPasswordDelegate
        {
            get
            {
                return confirmPasswordDelegate;
            }
            set
            {
                confirmPasswordDelegate = value;                
            }
        }

        public string ConfirmationCode
        {
            get
            {
                return confirmationCode;
            }
            set
            {
                confirmationCode = value;
            }
        }

        public string CompanyName
        {
            get
            {
                return syncPointNeedingAuth.OwnerCompanyName;
            }
        }

        public string UserEmail { 
            get
            {
                return uiLocator.UISettings.Email;
            }
        }

        public string SVANavigateUri
        {
            get
            {
                return Urls.SVAEndUserGuide_NavigateUri;
            }
        }


        public SyncPointModel SyncPoint
        {
            get { 
                return syncPoint; 
            }
        }

        public bool SuccessfullyAuthenticated
        {
            get
            {
                return successfullyAuthenticated;
            }
        }        

        public bool ActionIsInProgress
        {
            get
            {
                return actionIsInProgress;
            }
            private set
            {
                actionIsInProgress = value;
                RaisePropertyChanged(() => ActionIsInProgress);
            }
        }

        public bool InvalidConfirmationCode
        {
            get
            {
                return invalidConfirmationCode;
            }
            private set
            {
                invalidConfirmationCode = value;
                RaisePropertyChanged(() => InvalidConfirmationCode);
            }
        }

        public bool InvalidPassword
        {
            get
            {
                return invalidPassword;
            }
            private set
            {
                invalidPassword = value;
                RaisePropertyChanged(() => InvalidPassword);
            }
        }

        public bool PasswordsDoNotmatch
        {
            get
            {
                return passwordsDoNotMatch;
            }
            private set
            {
                passwordsDoNotMatch = value;
                RaisePropertyChanged(() => PasswordsDoNotmatch);
            }
        }

        /// <summary>
        /// Merges two error sources. An explicit error wins, and a validation error shows only when
        /// no explicit error is set. For example, `error`=false with `validationError`=true returns
        /// true, and `error`=true returns true whatever the validation state is.
        /// </summary>
        public bool Error
        {
            get
            {
                if (error == false && validationError == true)
                {
                    return validationError;
                }

                return error;
            }
            set
            {
                error = value;
                RaisePropertyChanged(() => Error);
            }
        }

        public string ErrorMessage
        {
            // Mirrors the `Error` getter: with `error` false and `validationError` true, the
            // validation message is returned; otherwise `errorMessage` is returned, even if it is
            // stale.
            get
            {
                if (error == false && validationError == true)
                {
                    return validationErrorMessage;
                }

                return errorMessage;
            }
            set
            {
                errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// Write-only. Clearing it also clears the validation message. It raises a change for
        /// `Error`, not for itself, because `Error` is the property that reports the merged state.
        /// </summary>
        bool ValidationError
        {
            set
            {
                validationError = value;
                if (value == false)
                {
                    validationErrorMessage = string.Empty;
                }
                RaisePropertyChanged(() => Error);                
            }
        }

        /// <summary>
        /// Raises a change for `ErrorMessage`, because that getter is what exposes this text to the
        /// view.
        /// </summary>
        string ValidationErrorMessage
        {
            set
            {
                validationErrorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public Action ShowResetPasswordWindowCallback
        {
            get
            {
                return showResetPasswordWindowCallback;
            }
            set
            {
                showResetPasswordWindowCallback = value;
            }
        }

        public Action ShowResendConfirmationCodeWindowCallback
        {
            get
            {
                return showResendConfirmationCodeWindowCallback;
            }
            set
            {
                showResendConfirmationCodeWindowCallback = value;
            }
        }

        public PasswordRequirementsModel PasswordRequirements
        {
            get
            {
                return passwordRequirements;
            }
        }

        public DelegateCommand ValidateConfirmationCodeCommand
        {
            get
            {
                return validateConfirmationCodeCommand;
            }
        }

        bool CanValidateConfirmationCode
        {
            get
            {
                return !actionIsInProgress && !string.IsNullOrEmpty(confirmationCode);
            }
        }

        public DelegateCommand AuthenticateWithPasswordCommand
        {
            get
            {
                return authenticateWithPasswordCommand;
            }
        }

        bool CanAuthenticateWithPassword
        {
            get
            {
                // Invokes `passwordDelegate` directly, so the view must assign `PasswordDelegate`
                // before the command's `CanExecute` is first evaluated.
                return !actionIsInProgress && !string.IsNullOrEmpty(passwordDelegate());
            }
        }

        public DelegateCommand AuthenticateWithConfirmationCodeCommand
        {
            get
            {
                return authenticateWithConfirmationCodeCommand; 
            }
        }

        bool CanAuthenticateWithConfirmationCode
        {
            get
            {
                // Both password delegates must be assigned first. The command is enabled only when
                // neither field is empty; whether the two entries match is not checked here.
                return !actionIsInProgress && !string.IsNullOrEmpty(passwordDelegate()) && !string.IsNullOrEmpty(confirmPasswordDelegate());
            }
        }

        public DelegateCommand ResendConfirmationCodeCommand
        {
            get
            {
                return resendConfirmationCodeCommand;
            }
        }

        /// <summary>
        /// Requests a new confirmation code email without switching controls. It clears the
        /// invalid-code flag and the explicit error first, so a stale message is not left showing
        /// while the request runs.
        /// </summary>
        void ResendConfirmationCode()
        {
            // Wrapped in a delegate so `BeginInvoke` can run the service call asynchronously.
            Action<Guid, SyncPointId> sendConfirmationCode = (storageEndpointId, syncPointId) => uiLocator.SyncService.SendExternalUserConfirmationCodeEmail(storageEndpointId, syncPointId);

            ActionIsInProgress = true;
            InvalidConfirmationCode = false;
            Error = false;


            // The completion callback is routed through `uiLocator.Fiber.Handle`. `EndInvoke`
            // inside it rethrows any exception the service call raised, which the catch blocks
            // below turn into messages.
            sendConfirmationCode.BeginInvoke(syncPointNeedingAuth.StorageEndpointId, syncPointNeedingAuth.Id, uiLocator.Fiber.Handle(ar =>
            {
                try
                {
                    sendConfirmationCode.EndInvoke(ar);
                    // Cleared before the callback so the resend window opens with the commands
                    // re-enabled; `finally` clears it again on every path.
                    ActionIsInProgress = false;
                    showResendConfirmationCodeWindowCallback.SafeCall();
                }
                catch (NoConnectionException e)
                {
                    log.Warn(e.Message);
                    Error = true;
                    ErrorMessage = Messages.CouldNotConnect;
                }
                catch (StorageEndpointWebServicesClient.CantSendConfirmationCode cantSendConfirmationCode)
                {
                    log.Error(string.Format("Exception sending confirmation code, storage endpoint: {0}", storageEndpoint),
                              cantSendConfirmationCode);
                    Error = true;
                    ErrorMessage = Messages.UnableToSendConfirmationCode;
                }
                catch (Exception e)
                {
                    log.Error(string.Format("Exception resending confirmation code storate endpoint: {0}", storageEndpoint), e);
                    Error = true;
                    ErrorMessage = Messages.UnknownError;
                }
                finally
                {
                    ActionIsInProgress = false;
                    lock (sync)
                    {
                        System.Threading.Monitor.PulseAll(sync);
                    }
                }
            }), null);
        }

         bool CanResendConfirmationCode
        {
            get
            {
                return !ActionIsInProgress;
            }
        }

        public DelegateCommand ResetPasswordCommnad
        {
            get
            {
                return resetPasswordCommnad;
            }
        }

        /// <summary>
        /// Sends a confirmation code and, on success, raises `SwitchToConfirmationCodeAuthControl`.
        /// `Authenticate` calls it with the default of false. The reset password command passes
        /// true, which additionally clears the busy flag and invokes the reset password window
        /// callback before the switch.
        /// </summary>
        void SendConfirmationCodeAndSwitch(bool showConfirmationWindow = false)
        {
            Action<Guid, SyncPointId> sendConfirmationCode = (storageEndpointId, syncPointId) => uiLocator.SyncService.SendExternalUserConfirmationCodeEmail(storageEndpointId, syncPointId);

            ActionIsInProgress = true;
            // Clears the invalid-password flag and explicit error so the password control does not
            // keep showing a previous failure while the code is sent.
            InvalidPassword = false;
            Error = false;

            sendConfirmationCode.BeginInvoke(syncPointNeedingAuth.StorageEndpointId, syncPointNeedingAuth.Id, uiLocator.Fiber.Handle(ar =>
            {
                try
                {
                    sendConfirmationCode.EndInvoke(ar);
                    if (showConfirmationWindow)
                    {
                        ActionIsInProgress = false;
                        showResetPasswordWindowCallback.SafeCall();
                    }
                    this.SwitchToConfirmationCodeAuthControl.SafeCall(this, EventArgs.Empty);
                }
                catch (NoConnectionException e)
                {
                    log.Warn(e.Message);
                    Error = true;
                    ErrorMessage = Messages.CouldNotConnect;
                }
                catch (StorageEndpointWebServicesClient.CantSendConfirmationCode cantSendConfirmationCode)
                {
                    log.Error(string.Format("Exception sending confirmation code, storage endpoint: {0}", storageEndpoint),
                              cantSendConfirmationCode);
                    Error = true;
                    ErrorMessage = Messages.UnableToSendConfirmationCode;
                    // The box's text comes from the getter, which returns `errorMessage` here
                    // because `error` has just been set.
                    System.Windows.MessageBox.Show(ErrorMessage, 
                        Messages.UnableToSendConfirmationCodeTitle, 
                        System.Windows.MessageBoxButton.OK, 
                        System.Windows.MessageBoxImage.Error);
                    // Closes the dialog after the user dismisses the box, since authentication
                    // cannot proceed without a code.
                    Close.SafeCall(this, EventArgs.Empty);
                }
                catch (Exception e)
                {
                    log.Error(string.Format("Exception sending confirmation code, storage endpoint: {0}", storageEndpoint), e);
                    Error = true;
                    ErrorMessage = Messages.UnknownError;
                }
                finally
                {
                    // Runs on success and on every handled failure, so the commands are re-enabled
                    // and waiters on `sync` are always woken.
                    ActionIsInProgress = false;
                    lock (sync)
                    {
                        System.Threading.Monitor.PulseAll(sync);
                    }
                }
            }), null);
        }

        public DelegateCommand CloseCommand
        {
            get
            {
                return closeCommand;
            }
        }

    }
}
