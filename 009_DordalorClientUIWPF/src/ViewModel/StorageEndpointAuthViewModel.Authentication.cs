using System;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The three sign-ins the storage vault window's commands run: with the password, checking a
    /// confirmation code, and setting a new password with a valid code.
    /// </summary>
    public partial class StorageEndpointAuthViewModel
    {
        private void AuthenticateWithPassword()
        {
            var password = passwordDelegate();
            InvalidPassword = false;
            RunAuthentication(() => uiLocator.SyncService.ObtainAndSetStorageEndpointTokenViaPassword(storageEndpoint.Id, password),
                () => InvalidPassword = true);
        }

        /// <summary>
        /// The new password must meet the vault's rules and match its confirmation before the code
        /// and password are sent.
        /// </summary>
        private void AuthenticateWithConfirmationCode()
        {
            var password = passwordDelegate();
            PasswordRequirements.Validate();
            PasswordsDoNotmatch = password != ConfirmPasswordDelegate();
            if (!PasswordRequirements.IsValid || PasswordsDoNotmatch)
            {
                return;
            }

            var confirmationCode = ConfirmationCode;
            InvalidConfirmationCode = false;
            RunAuthentication(() => uiLocator.SyncService.ObtainAndSetStorageEndpointTokenViaConfirmationCode(storageEndpoint.Id, confirmationCode, password),
                () => InvalidConfirmationCode = true);
        }

        /// <summary>
        /// A valid code moves on to the new password screen; an invalid one is marked.
        /// </summary>
        private void ValidateConfirmationCode()
        {
            var confirmationCode = ConfirmationCode;
            Func<bool> validate = () => uiLocator.SyncService.ValidateConfirmationCode(storageEndpoint.Id, confirmationCode);

            ActionIsInProgress = true;
            InvalidConfirmationCode = false;
            HasErrors = false;

            validate.BeginInvoke(uiLocator.Fiber.Handle(ar =>
            {
                try
                {
                    if (validate.EndInvoke(ar))
                    {
                        SwitchToNewPasswordControl?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        InvalidConfirmationCode = true;
                    }
                }
                catch (Exception e)
                {
                    ShowError(e);
                }
                finally
                {
                    Finished();
                }
            }), null);
        }

        /// <summary>
        /// Runs the sign-in off the UI fiber; success closes the window as authenticated, a
        /// rejected password or code calls markInvalid.
        /// </summary>
        private void RunAuthentication(Action authenticate, Action markInvalid)
        {
            ActionIsInProgress = true;
            HasErrors = false;

            authenticate.BeginInvoke(uiLocator.Fiber.Handle(ar =>
            {
                try
                {
                    authenticate.EndInvoke(ar);
                    SuccessfullyAuthenticated = true;
                    ActionIsInProgress = false;
                    Close?.Invoke(this, EventArgs.Empty);
                }
                catch (InvalidPasswordException e)
                {
                    log.Warn(e.Message);
                    markInvalid();
                }
                catch (Exception e)
                {
                    ShowError(e);
                }
                finally
                {
                    Finished();
                }
            }), null);
        }

        private void ShowError(Exception e)
        {
            HasErrors = true;
            if (e is NoConnectionException)
            {
                log.Warn(e.Message);
                ErrorContent = Messages.CouldNotConnect;
            }
            else
            {
                log.Error(String.Format("Exception authenticating, storage endpoint: {0}", storageEndpoint), e);
                ErrorContent = Messages.UnknownError;
            }
        }

        private void Finished()
        {
            ActionIsInProgress = false;
            lock (sync)
            {
                System.Threading.Monitor.PulseAll(sync);
            }
        }
    }
}
