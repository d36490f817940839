/*
 * Drives the dialog that authenticates the user against a storage endpoint for one sync point.
 * Authenticate picks the first step from the endpoint's authentication method: it either raises a
 * switch event the view handles or first sends a confirmation code email. Commands wrap each
 * action and are disabled while a request is running; the view supplies the password text through
 * delegates. Code sends run off the calling thread. Their completion, routed through the locator's
 * fiber, sets error state for the bound view, clears the busy flag and pulses the sync object for
 * any waiter.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Retlang.Core;
using log4net;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public partial class StorageEndpointAuthViewModel : BindableObject, IStorageEndpointAuthViewModel
    {
        /// <summary>
        /// Builds child view models for the sync point and its password rules, then wires each
        /// command to its action. Every command's can-execute check includes the busy flag, so no
        /// other command can run while a request is out.
        /// </summary>
        public StorageEndpointAuthViewModel(UILocator uiLocator, StorageEndpoint storageEndpoint, SyncPoint syncPointNeedingAuth)
        {
            this.uiLocator = uiLocator;
            this.storageEndpoint = storageEndpoint;
            this.syncPointNeedingAuth = syncPointNeedingAuth;
            SyncPoint = new SyncPointViewModel(uiLocator, syncPointNeedingAuth);
            PasswordRequirements = new PasswordRequirementsViewModel(syncPointNeedingAuth);

            AuthenticateWithPasswordCommand = new DelegateCommand(o => AuthenticateWithPassword(), o => CanAuthenticateWithPassword);
            AuthenticateWithConfirmationCodeCommand = new DelegateCommand(o => AuthenticateWithConfirmationCode(), o => CanAuthenticateWithConfirmationCode);
            ValidateConfirmationCodeCommand = new DelegateCommand(o => ValidateConfirmationCode(), o => CanValidateConfirmationCode);
            // Password reset reuses the confirmation-code flow with showConfirmationWindow set, so
            // the user is told a code was sent before the view switches.
            ResetPasswordCommnad = new DelegateCommand(o => SendConfirmationCodeAndSwitch(true), o => !actionIsInProgress);
            ResendConfirmationCodeCommand = new DelegateCommand(o => ResendConfirmationCode(), o => CanResendConfirmationCode);
            // The command only raises Close for the hosting window. Because it is disabled while
            // an action runs, the dialog cannot be closed through it mid-request.
            CloseCommand = new DelegateCommand(o =>
            {
                if (Close != null)
                {
                    Close(this, EventArgs.Empty);
                }
            }, o => !actionIsInProgress);
        }

        /// <summary>
        /// Thrown by Authenticate when the endpoint reports an authentication method that has no
        /// matching view.
        /// </summary>
        public class AuthException : Exception
        {
            public AuthException(string message) : base(message) { }
        }

        /// <summary>
        /// RequiresConfirmationCode sends a new code email and switches views once the send
        /// succeeds. HasConfirmationCode goes straight to code entry, and Password goes to the
        /// password view. The switch events are raised only when a handler is attached. Any other
        /// value is logged and thrown as AuthException, so callers must be ready to catch it.
        /// </summary>
        public void Authenticate()
        {
            switch (storageEndpoint.AuthenticationMethod)
            {
                case AuthenticationMethod.RequiresConfirmationCode:
                    SendConfirmationCodeAndSwitch();
                    break;
                case AuthenticationMethod.HasConfirmationCode:
                    if (SwitchToConfirmationCodeAuthControl != null)
                    {
                        SwitchToConfirmationCodeAuthControl(this, EventArgs.Empty);
                    }
                    break;
                case AuthenticationMethod.Password:
                    if (SwitchToPasswordAuthControl != null)
                    {
                        SwitchToPasswordAuthControl(this, EventArgs.Empty);
                    }
                    break;
                default:
                    log.WarnFormat("Can't handle storageEndpoint.AuthenticationMethod: {0}", storageEndpoint.AuthenticationMethod);
                    throw new AuthException(string.Format("Can't handle storageEndpoint.AuthenticationMethod: {0}", storageEndpoint.AuthenticationMethod));
            }
        }

        private readonly UILocator uiLocator;
        private readonly StorageEndpoint storageEndpoint;
        private readonly SyncPoint syncPointNeedingAuth;

        private Func<string> passwordDelegate;
        /// <summary>
        /// Setting the delegate also passes it to PasswordRequirements, so both read the same
        /// password source. The can-execute checks invoke it directly, so it has to be assigned
        /// before the commands are queried.
        /// </summary>
        public Func<string> PasswordDelegate
        {
            get
            {
                return passwordDelegate;
            }
            set
            {
                passwordDelegate = value;
                PasswordRequirements.PasswordDelegate = value;
            }
        }

        /// <summary>
        /// Read only by CanAuthenticateWithConfirmationCode. Like PasswordDelegate, it is invoked
        /// on every can-execute query.
        /// </summary>
        public Func<string> ConfirmPasswordDelegate { get; set; }

        private static readonly ILog log = LogManager.GetLogger(typeof(StorageEndpointAuthViewModel));
        /// <summary>
        /// Monitor object pulsed after each code send completes. It is internal so other code in
        /// the assembly can wait on it.
        /// </summary>
        internal readonly object sync = new object();

        public string ConfirmationCode { get; set; }

        public string CompanyName
        {
            get { return syncPointNeedingAuth.OwnerCompanyName; }
        }

        public string UserEmail
        {
            get
            {
                // Read from the UI settings on each access, not captured at construction.
                return uiLocator.UISettings.Email;
            }
        }

        public string SVANavigateUri => Urls.SVAEndUserGuide_NavigateUri;

        public SyncPointViewModel SyncPoint { get; private set; }

        public bool SuccessfullyAuthenticated { get; private set; }

        private bool actionIsInProgress = false;
        /// <summary>
        /// The setter goes through SetValue so bound controls update. The can-execute checks read
        /// the backing field directly.
        /// </summary>
        public bool ActionIsInProgress
        {
            get
            {
                return actionIsInProgress;
            }
            private set
            {
                SetValue(ref actionIsInProgress, value);
            }
        }

        private bool invalidConfirmationCode = false;
        public bool InvalidConfirmationCode
        {
            get
            {
                return invalidConfirmationCode;
            }
            private set
            {
                SetValue(ref invalidConfirmationCode, value);
            }
        }

        private bool invalidPassword = false;
        public bool InvalidPassword
        {
            get
            {
                return invalidPassword;
            }
            private set
            {
                SetValue(ref invalidPassword, value);
            }
        }

        private bool passwordsDoNotMatch = false;
        public bool PasswordsDoNotmatch
        {
            get
            {
                return passwordsDoNotMatch;
            }
            private set
            {
                SetValue(ref passwordsDoNotMatch, value);
            }
        }

        private bool error = false;

        /// <summary>
        /// Combines request errors with validation errors, and the getter reduces to error ||
        /// validationError. For example, error false with validationError true yields true, and
        /// error true yields true either way. The setter changes only the error flag.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return (error == false && validationError) ? validationError : error;
            }
            set
            {
                SetValue(ref error, value);
            }
        }

        private string errorMessage;

        /// <summary>
        /// Returns errorMessage whenever error is set. Only when error is false and a validation
        /// error exists does it return the validation message instead. With both flags false it
        /// returns errorMessage, which may still hold an earlier text.
        /// </summary>
        public string ErrorContent
        {
            get
            {
                return (error == false && validationError) ? validationErrorMessage : errorMessage;
            }
            set
            {
                SetValue(ref errorMessage, value);
            }
        }

        private bool validationError = false;

        /// <summary>
        /// Clearing the flag also empties the validation message. HasErrors is re-announced because
        /// its getter depends on this field.
        /// </summary>
        private bool ValidationError
        {
            set
            {
                this.validationError = value;

                if (value == false)
                {
                    validationErrorMessage = string.Empty;
                }

                RaisePropertyChanged(nameof(HasErrors));
            }
        }

        private string validationErrorMessage;

        private string ValidationErrorMessage
        {
            get
            {
                return validationErrorMessage;
            }
            set
            {
                // The extra callback re-announces ErrorContent, because ErrorContent may currently
                // be returning this message.
                SetValue(ref validationErrorMessage, value, () => RaisePropertyChanged(nameof(ErrorContent)));
            }
        }

        #region IViewModel implementation

        public event EventHandler Close;
        public event EventHandler SwitchToPasswordAuthControl;
        public event EventHandler SwitchToConfirmationCodeAuthControl;
        public event EventHandler SwitchToNewPasswordControl;

        #endregion

        #region UI Interactions

        /// <summary>
        /// Invoked after a reset-password code email has been sent successfully, so the view can
        /// tell the user a code is on its way.
        /// </summary>
        public Action ShowResetPasswordWindowCallback { get; set; }

        public Action ShowResendConfirmationCodeWindowCallback { get; set; }

        public PasswordRequirementsViewModel PasswordRequirements { get; }

        public DelegateCommand ValidateConfirmationCodeCommand { get; }

        public void Navigate(string url)
        {
            uiLocator.LaunchUrl(url);
        }

        private bool CanValidateConfirmationCode
        {
            get
            {
                return !actionIsInProgress && !string.IsNullOrEmpty(ConfirmationCode);
            }
        }

        public DelegateCommand AuthenticateWithPasswordCommand { get; }
        /// <summary>
        /// Requires a non-empty password from the view. The command evaluates it on demand, so it
        /// reflects the field's current text.
        /// </summary>
        private bool CanAuthenticateWithPassword
        {
            get
            {
                return !actionIsInProgress && !string.IsNullOrEmpty(passwordDelegate());
            }
        }

        public DelegateCommand AuthenticateWithConfirmationCodeCommand { get; }
        /// <summary>
        /// Both password fields must be non-empty. Whether they match is not checked here.
        /// </summary>
        private bool CanAuthenticateWithConfirmationCode
        {
            get
            {
                return !actionIsInProgress && !string.IsNullOrEmpty(passwordDelegate()) && !string.IsNullOrEmpty(ConfirmPasswordDelegate());
            }
        }

        public DelegateCommand ResendConfirmationCodeCommand { get; }

        /// <summary>
        /// Sends a fresh code email without changing views. The code and error flags are cleared
        /// first, so stale messages disappear while the request runs.
        /// </summary>
        private void ResendConfirmationCode()
        {
            Action<Guid, SyncPointId> sendConfirmationCode = (storageEndpointId, syncPointId) => uiLocator.SyncService.SendExternalUserConfirmationCodeEmail(storageEndpointId, syncPointId);

            ActionIsInProgress = true;
            InvalidConfirmationCode = false;
            HasErrors = false;

            // BeginInvoke runs the send on a thread-pool thread, and the completion callback is
            // wrapped by uiLocator.Fiber.Handle before being passed in. EndInvoke inside that
            // callback rethrows any exception from the send, so the catch blocks below can map it
            // to a message.
            sendConfirmationCode.BeginInvoke(syncPointNeedingAuth.StorageEndpointId, syncPointNeedingAuth.Id,
                uiLocator.Fiber.Handle(ar =>
                {
                    try
                    {
                        sendConfirmationCode.EndInvoke(ar);

                        // Cleared before the callback runs, so the dialog is usable when the
                        // resend window opens. The finally block clears it again on every path.
                        ActionIsInProgress = false;

                        if (ShowResendConfirmationCodeWindowCallback != null)
                        {
                            ShowResendConfirmationCodeWindowCallback();
                        }
                    }
                    catch (NoConnectionException ex)
                    {
                        // A lost connection is logged only as a warning, and the user sees the
                        // could-not-connect text.
                        log.Warn(ex.Message);
                        HasErrors = true;
                        ErrorContent = Messages.CouldNotConnect;
                    }
                    catch (StorageEndpointWebServicesClient.CantSendConfirmationCode e)
                    {
                        log.Error(String.Format("Exception sending confirmation code, storage endpoint: {0}", storageEndpoint), e);
                        HasErrors = true;
                        ErrorContent = Messages.UnableToSendConfirmationCode;
                    }
                    catch (Exception e)
                    {
                        log.Error(String.Format("Exception resending confirmation code storate endpoint: {0}", storageEndpoint), e);
                        HasErrors = true;
                        ErrorContent = Messages.UnknownError;
                    }
                    finally
                    {
                        ActionIsInProgress = false;
                    }

                    // haha, just in case, trigger continuation if this operation was executed synchronously.
                    lock (sync)
                    {
                        // Wakes every thread blocked in Monitor.Wait on sync, so a caller waiting
                        // for this send can continue.
                        System.Threading.Monitor.PulseAll(sync);
                    }
                })
                ,
                null
            );
        }

        private bool CanResendConfirmationCode
        {
            get
            {
                return !actionIsInProgress;
            }
        }

        public DelegateCommand ResetPasswordCommnad { get; }

        /// <summary>
        /// Sends a confirmation code, and SwitchToConfirmationCodeAuthControl is raised only if the
        /// send succeeds. With showConfirmationWindow true, the busy flag is dropped and the
        /// reset-password callback runs before the switch. Otherwise the flag stays set until the
        /// finally block.
        /// </summary>
        private void SendConfirmationCodeAndSwitch(bool showConfirmationWindow = false)
        {
            Action<Guid, SyncPointId> sendConfirmationCode = (storageEndpointId, syncPointId) => uiLocator.SyncService.SendExternalUserConfirmationCodeEmail(storageEndpointId, syncPointId);

            ActionIsInProgress = true;
            InvalidPassword = false;
            HasErrors = false;

            sendConfirmationCode.BeginInvoke(syncPointNeedingAuth.StorageEndpointId, syncPointNeedingAuth.Id,
                uiLocator.Fiber.Handle(ar =>
                {
                    try
                    {
                        sendConfirmationCode.EndInvoke(ar);

                        if (showConfirmationWindow)
                        {
                            ActionIsInProgress = false;

                            // offer confirmation code to user in the UI.
                            ShowResetPasswordWindowCallback?.Invoke();
                        }

                        if (SwitchToConfirmationCodeAuthControl != null)
                        {
                            SwitchToConfirmationCodeAuthControl(this, EventArgs.Empty);
                        }
                    }
                    catch (NoConnectionException ex)
                    {
                        log.Warn(ex.Message);
                        HasErrors = true;
                        ErrorContent = Messages.CouldNotConnect;
                    }
                    catch (StorageEndpointWebServicesClient.CantSendConfirmationCode e)
                    {
                        // A refused send ends the dialog: the error is shown in a modal message
                        // window and then Close is raised. The resend path instead keeps the
                        // dialog open with an inline error.
                        log.Error(String.Format("Exception sending confirmation code, storage endpoint: {0}", storageEndpoint), e);
                        HasErrors = true;
                        ErrorContent = Messages.UnableToSendConfirmationCode;
                        uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(ErrorContent, TitleMessages.UnableToSendConfirmationCodeTitle));
                        Close?.Invoke(this, EventArgs.Empty);
                    }
                    catch (Exception e)
                    {
                        // Any other failure leaves the dialog open with a generic error text.
                        log.Error(String.Format("Exception sending confirmation code, storage endpoint: {0}", storageEndpoint), e);
                        HasErrors = true;
                        ErrorContent = Messages.UnknownError;
                    }
                    finally
                    {
                        ActionIsInProgress = false;
                    }

                    // haha, just in case, trigger continuation if this operation was executed synchronously.
                    lock (sync)
                    {
                        System.Threading.Monitor.PulseAll(sync);
                    }
                })
                ,
                null
            );
        }

        public DelegateCommand CloseCommand { get; }

        #endregion
    }

    #region Mock

    /// <summary>
    /// Design-time view model. Outside the designer its constructor throws NotSupportedException,
    /// so it can only be used in design mode. It hides CompanyName and PasswordRequirements with a
    /// settable name and sample requirement data.
    /// </summary>
    public class StorageEndpointAuthViewModelMock : StorageEndpointAuthViewModel
    {
        public StorageEndpointAuthViewModelMock():base(null,null,null)
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            throw new NotSupportedException();
        }

        private string companyName;
        /// <summary>
        /// Declared new so bindings through this type get a settable name instead of the base
        /// property, which reads from the sync point.
        /// </summary>
        public new string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                SetValue(ref companyName, value);
            }
        }

        public new PasswordRequirementsViewModel PasswordRequirements
        {
            get
            {
                // Builds a fresh view model on each read with a fixed sample password. Validate is
                // called before it is returned, so the requirements display already has results to
                // show.
                var viewModel = new PasswordRequirementsViewModel(ShareLinkPasswordComplexity.Default, 7)
                {
                    PasswordDelegate = () => "1234567Q"
                };
                viewModel.Validate();
                return viewModel;
            }
        }
    }

    #endregion
}
