using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.RestExtensions;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using user = Dordalor.Client.UI.WPF.Resources.Messages;
using ClientMessages = Dordalor.Client.Resources.Messages;
using Token = Dordalor.Client.Rest.Token;

namespace Dordalor.Client.UI.WPF.ViewModel.Setup
{
    /// <summary>
    /// Registration of this computer, as the setup window runs it: sign-in (password or single
    /// sign-on), the computer's name and Dordalor folder, the folders to sync and the tutorial.
    /// The computer counts as registered only once the service has handed back a machine token and
    /// it is stored (ISyncService.UpdateCredentials); until then the program does not run.
    /// </summary>
    public class SetupViewModel : BindableObject, ISetupViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SetupViewModel));

        /// <summary>
        /// If a machine already exists under the name, silent registration tries name-0, name-1 ...
        /// up to this many times.
        /// </summary>
        private static readonly int MAX_ATTMPTS_TO_REGISTER_MACHINE_SILENTLY = 20;
        private static readonly int MAX_MACHINE_NAME_LENGTH = 30;

        private readonly ServiceLocator serviceLocator;
        private readonly ISettings settings;
        private readonly string baseComputerName;
        private readonly bool enableComputerName;
        private readonly List<string> emailErrors = new List<string>();
        private readonly List<string> passwordErrors = new List<string>();
        private readonly List<string> customDataErrors = new List<string>();

        /// <summary>
        /// The sign-in token. It is null until a sign-in succeeds, cleared again by LoginFailed,
        /// and needed to post a new machine.
        /// </summary>
        private Token token;
        private int homeRegionalOrchestrationLayerId;
        private Rest.Policy policy;
        /// <summary>
        /// True only while registration runs from policy without the computer page. Any failure
        /// that isn't a retry clears it.
        /// </summary>
        private bool mapMachineSilently;
        /// <summary>
        /// Counts the numbered names tried. It is never reset, so a later silent registration goes
        /// on from the last number.
        /// </summary>
        private int mapMachineSilentlyAttempt;
        private string email;
        private bool sso;
        private string machineName;
        private string dordalorFolderLocation;
        private bool actionIsInProgress;
        private bool actionCompleted;
        private bool canContinueFromMachineMapStep;
        private string folderLocationWarning;

        public SetupViewModel(ServiceLocator serviceLocator, UILocator uiLocator, bool tryLoginSilently, RegistrationStep initialStep)
        {
            this.serviceLocator = serviceLocator;
            UILocator = uiLocator;
            settings = serviceLocator.Settings.RegistrySettings;
            TryLoginSilently = tryLoginSilently;
            InitialStep = initialStep;
            // A computer that holds a machine token keeps it; a new one is posted to the service.
            enableComputerName = !settings.IsRegistered();
            email = settings.Email;
            sso = settings.DefaultRegistrationMode == RegistrationMode.SingleSignOn;
            // Silent retries append their number to this base, never to a name already numbered.
            baseComputerName = string.IsNullOrEmpty(settings.Computer) ? Environment.MachineName : settings.Computer;
            machineName = baseComputerName;
            // The stored default always ends with a separator. No stored default leaves it empty,
            // and an empty location fails validation.
            dordalorFolderLocation = settings.DefaultSyncPointLocation == null ? string.Empty : settings.DefaultSyncPointLocation.AppendSeparator();
        }

        public UILocator UILocator { get; }

        private ISyncService SyncService => UILocator.SyncService;

        public string Title => TitleMessages.WindowTitle_Install;

        /// <summary>
        /// A silent attempt starts minimized and not on top. An interactive setup stays in front.
        /// </summary>
        public bool IsMinimized => TryLoginSilently;

        public bool Topmost => !TryLoginSilently;

        public bool TryLoginSilently { get; }

        public RegistrationStep InitialStep { get; }

        public RegistrationStep CurrentStep { get; private set; }

        #region Credentials

        public string Email
        {
            get { return email; }
            set { SetValue(ref email, value, null, new[] { nameof(CanLogin), nameof(IsEmailValid) }); }
        }

        public bool SSO
        {
            get { return sso; }
            set { SetValue(ref sso, value, null, new[] { nameof(CanLogin), nameof(CanShowPassword), nameof(ShowResetPassword) }); }
        }

        public Func<SecureString> PasswordDelegate { get; set; }

        /// <summary>
        /// An address with a name before and a domain after a single @, without spaces.
        /// </summary>
        public bool IsEmailValid
        {
            get
            {
                var value = Email?.Trim();
                if (string.IsNullOrEmpty(value) || value.Any(char.IsWhiteSpace))
                {
                    return false;
                }
                var at = value.IndexOf('@');
                // "a@b" passes. "@b", "a@", "a@b@c" and "a b@c" fail. Only the ends are trimmed,
                // so " a@b " passes.
                return at > 0 && at == value.LastIndexOf('@') && at < value.Length - 1;
            }
        }

        public bool IsPasswordValid
        {
            get
            {
                var password = PasswordDelegate?.Invoke();
                return password != null && password.Length > 0;
            }
        }

        /// <summary>
        /// Single sign-on needs no password here, only a valid e-mail.
        /// </summary>
        public bool CanLogin => !ActionIsInProgress && IsEmailValid && (SSO || IsPasswordValid);

        public bool CanShowPassword => !SSO;

        public bool ShowResetPassword => !SSO;

        public bool ActionIsInProgress
        {
            get { return actionIsInProgress; }
            // One flag blocks both sign-in and registration, so neither request can start while
            // the other runs.
            private set { SetValue(ref actionIsInProgress, value, null, new[] { nameof(CanLogin), nameof(CanMapMachine) }); }
        }

        public bool ActionCompleted
        {
            get { return actionCompleted; }
            private set { SetValue(ref actionCompleted, value); }
        }

        public event EventHandler OnSilentLoginFailed;

        public IEnumerable<string> EmailErrors => emailErrors;

        public IEnumerable<string> PasswordErrors => passwordErrors;

        public IEnumerable<string> CustomDataErrors => customDataErrors;

        public bool HasErrors => emailErrors.Any() || passwordErrors.Any() || customDataErrors.Any();

        public string ErrorMessage => string.Join(Environment.NewLine, emailErrors.Concat(passwordErrors).Concat(customDataErrors));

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
            if (!SSO && !IsPasswordValid)
            {
                AddPasswordError(user.SetupLogin_PasswordEmpty);
            }
        }

        public void AddEmailError(string message) => AddError(emailErrors, message);
        public void AddPasswordError(string message) => AddError(passwordErrors, message);
        public void AddCustomDataError(string message) => AddError(customDataErrors, message);
        public void RemoveEmailError(string message) => RemoveError(emailErrors, message);
        public void RemovePasswordError(string message) => RemoveError(passwordErrors, message);
        public void RemoveCustomDataError(string message) => RemoveError(customDataErrors, message);
        public void ClearEmailErrors() => ClearErrors(emailErrors);
        /// <summary>
        /// The sign-in page calls this on every change of the password, which the view model does
        /// not hold, so the Log in button is told to look at it again.
        /// </summary>
        public void ClearPasswordErrors()
        {
            ClearErrors(passwordErrors);
            RaisePropertyChanged(nameof(CanLogin));
        }
        public void ClearCustomDataErrors() => ClearErrors(customDataErrors);

        private void AddError(List<string> errors, string message)
        {
            // A message already listed isn't added twice. When nothing changed, no change is
            // raised.
            if (!errors.Contains(message))
            {
                errors.Add(message);
                RaiseErrorsChanged();
            }
        }

        private void RemoveError(List<string> errors, string message)
        {
            if (errors.Remove(message))
            {
                RaiseErrorsChanged();
            }
        }

        private void ClearErrors(List<string> errors)
        {
            if (errors.Any())
            {
                errors.Clear();
                RaiseErrorsChanged();
            }
        }

        private void RaiseErrorsChanged()
        {
            RaisePropertyChanged(nameof(HasErrors));
            RaisePropertyChanged(nameof(ErrorMessage));
        }

        public void ResetPassword()
        {
            UILocator.Launcher.LaunchUrl(serviceLocator.ServerUrls.WwwWebsiteBaseUrl);
        }

        public void HaveNotAccount()
        {
            UILocator.Launcher.LaunchUrl(serviceLocator.ServerUrls.WwwWebsiteBaseUrl);
        }

        /// <summary>
        /// Signs in with the e-mail and password, or through the single sign-on page. A silent
        /// attempt (single sign-on without showing the page first) that fails raises
        /// OnSilentLoginFailed and leaves the user at the sign-in page.
        /// </summary>
        public void Login(bool loginSilently = false)
        {
            // A silent attempt skips validation. The e-mail may be empty then, and the attempt
            // always uses single sign-on.
            if (!loginSilently)
            {
                ValidateEmail();
                ValidatePassword();
                if (!CanLogin)
                {
                    return;
                }
            }
            ClearCustomDataErrors();
            ActionIsInProgress = true;
            // Email may be null in a silent attempt, hence the null-conditional.
            var loginEmail = Email?.Trim();
            var useSso = SSO || loginSilently;
            // Read on the UI thread. With single sign-on no password is read at all.
            var password = useSso ? null : PasswordDelegate();

            UILocator.RunInBackground(() =>
            {
                try
                {
                    // With no e-mail, the regions are not loaded first, and the home region comes
                    // from what is already known.
                    if (!string.IsNullOrEmpty(loginEmail))
                    {
                        SyncService.LoadRegionalOrchestrationLayersDuringInstallation(loginEmail);
                    }
                    var home = SyncService.GetHomeRegionalOrchestrationLayer();
                    // No home region means the e-mail was not found. The message matches the
                    // sign-in mode.
                    if (home == null)
                    {
                        throw new LoginException(useSso ? ClientMessages.SetupLogin_NoEmailFound_SSO : ClientMessages.SetupLogin_NoEmailFound);
                    }
                    if (useSso)
                    {
                        // The single sign-on dialog has to be shown from the UI fiber. Returning
                        // here skips the password request.
                        UILocator.Fiber.Enqueue(() => LoginWithSso(loginEmail, home.Id, loginSilently));
                        return;
                    }
                    var tokens = serviceLocator.Sync.WebServicesClient.GetTokens(home.Id, loginEmail, password, Domain, null);
                    // Only the first token is used. With none, HandleObtainedCredentials reports
                    // an unexpected error.
                    UILocator.Fiber.Enqueue(() => HandleObtainedCredentials(loginEmail, home.Id, tokens.FirstOrDefault()));
                }
                catch (Exception e)
                {
                    // Every failure is handled on the UI fiber, silent or not.
                    UILocator.Fiber.Enqueue(() => LoginFailed(e, loginSilently));
                }
            });
        }

        private string Domain => serviceLocator.DomainInfo?.DomainName;

        private void LoginWithSso(string loginEmail, int regionalOrchestrationLayerId, bool loginSilently)
        {
            var ssoViewModel = UILocator.CreateSsoViewModel(loginSilently);
            var dialog = UILocator.CreateSSODialog(ssoViewModel, TitleMessages.WindowTitle_Install_Login);
            Token ssoToken = null;
            Exception failure = null;
            // All handlers are attached before Register and the dialog, so no outcome is missed.
            ssoViewModel.Completed += (sender, e) => ssoToken = e.Item;
            ssoViewModel.Aborted += (sender, e) => failure = e.Item;
            ssoViewModel.TooManyPasswordFailures += (sender, e) => failure = e.Item;
            // Switching to the password leaves neither a token nor a failure, so LoginFailed
            // returns without an error.
            ssoViewModel.UsePassword += (sender, e) => SSO = false;
            ssoViewModel.Register(loginEmail, serviceLocator.ServerUrls.SSOParameters);
            // Blocks until the dialog closes, so ssoToken and failure are final below.
            dialog.ShowDialog();

            if (ssoToken != null)
            {
                HandleObtainedCredentials(loginEmail, regionalOrchestrationLayerId, ssoToken);
            }
            else
            {
                LoginFailed(failure, loginSilently);
            }
        }

        /// <summary>
        /// A failed sign-in leaves the user at the sign-in page with the reason.
        /// </summary>
        private void LoginFailed(Exception e, bool loginSilently)
        {
            ActionIsInProgress = false;
            ActionCompleted = false;
            // Clearing the token makes CanMapMachine false for a new machine until a later sign-in
            // succeeds.
            token = null;
            if (loginSilently)
            {
                // A silent failure shows no error. The user is left at the sign-in page.
                log.Info("Silent login failed", e);
                OnSilentLoginFailed?.Invoke(this, EventArgs.Empty);
                return;
            }
            if (e == null)
            {
                // The single sign-on page was closed or the user chose the password instead.
                return;
            }
            log.Warn("Login failed", e);
            AddCustomDataError(GetLoginErrorMessage(e));
        }

        /// <summary>
        /// Checked in this order: LoginException keeps its message; 401 or 403 means invalid
        /// credentials; WebException, NoConnectionException or status 0 means offline; anything
        /// else is unexpected. RecoverTokenViewModel uses it too.
        /// </summary>
        internal static string GetLoginErrorMessage(Exception e)
        {
            if (e is LoginException)
            {
                return e.Message;
            }
            var webError = e as WebErrorException;
            if (webError != null && (webError.StatusCode == HttpStatusCode.Unauthorized || webError.StatusCode == HttpStatusCode.Forbidden))
            {
                return user.SetupLogin_InvalidCredentials;
            }
            if (e is WebException || e is NoConnectionException || (webError != null && webError.StatusCode == 0))
            {
                return ClientMessages.UsrMsg_OfflineNetworkConnection;
            }
            return ClientMessages.SetupLogin_UnexpectedError;
        }

        /// <summary>
        /// Its message is already worded for the user and is shown as it is.
        /// </summary>
        private sealed class LoginException : Exception
        {
            public LoginException(string message) : base(message) { }
        }

        /// <summary>
        /// With a sign-in token the company's policy decides whether the computer registers
        /// silently (its name and folder from the policy) or the user fills in the computer page.
        /// </summary>
        private void HandleObtainedCredentials(string loginEmail, int regionalOrchestrationLayerId, Token obtainedToken)
        {
            // A token without an Id is reported as an error in the window, even after a silent
            // attempt.
            if (obtainedToken == null || string.IsNullOrEmpty(obtainedToken.Id))
            {
                LoginFailed(new LoginException(ClientMessages.SetupLogin_UnexpectedError), false);
                return;
            }
            token = obtainedToken;
            homeRegionalOrchestrationLayerId = regionalOrchestrationLayerId;
            // The e-mail is stored as soon as a token is obtained, before the computer is
            // registered.
            settings.Email = loginEmail;

            UILocator.RunInBackground(() =>
            {
                Rest.Policy obtainedPolicy = null;
                try
                {
                    obtainedPolicy = serviceLocator.Sync.WebServicesClient.GetPolicy(token.Id, homeRegionalOrchestrationLayerId);
                }
                catch (Exception e)
                {
                    // Without a policy nothing is done silently: the user sees every page.
                    log.Warn("Could not get policy.", e);
                }
                // Runs with a null policy too, so the flow always goes on.
                UILocator.Fiber.Enqueue(() => EndGetPolicy(obtainedPolicy));
            });
        }

        private void EndGetPolicy(Rest.Policy obtainedPolicy)
        {
            policy = obtainedPolicy;
            // Cleared before CanMapMachine is read below, because a running request makes it
            // false.
            ActionIsInProgress = false;
            ActionCompleted = true;
            if (policy != null && policy.SilentOnboardWinDefaultLocationPolicy == SilentOnboardWinDefaultLocationPolicy.Enabled
                && !string.IsNullOrWhiteSpace(policy.SilentOnboardWinDefaultLocationValue))
            {
                try
                {
                    // Environment variables are expanded, a separator is appended and the path is
                    // made full. For example, "%SystemDrive%\Data" becomes "C:\Data\" when the
                    // system drive is C:.
                    var parameterPath = Path.GetFullPath(PathUtil.AppendSeparator(Environment.ExpandEnvironmentVariables(policy.SilentOnboardWinDefaultLocationValue)));
                    string reason;
                    // The policy location replaces the stored default only when it lies on a fixed
                    // drive and is valid. Otherwise the stored default stays.
                    if (CanMapSyncPointCheck(parameterPath) && ValidateDordalorFolderLocation(parameterPath, out reason))
                    {
                        DordalorFolderLocation = parameterPath;
                    }
                }
                catch (Exception exception)
                {
                    log.WarnFormat("Unable to set the default location from policy value {0}. {1}", policy.SilentOnboardWinDefaultLocationValue, exception.Message);
                }
            }
            if (policy != null && policy.SilentOnboardPolicy == SilentOnboardPolicy.Enabled
                && policy.SilentOnboardDisplayMachineScreenPolicy == SilentOnboardDisplayMachineScreenPolicy.Hide)
            {
                mapMachineSilently = true;
                // A silent registration starts from the base name, whatever the computer page
                // holds.
                MachineName = baseComputerName;
                // When the name or the folder doesn't qualify, the user gets the computer page
                // instead.
                if (CanMapMachine)
                {
                    MapMachine();
                    return;
                }
                mapMachineSilently = false;
            }
            RaiseNavigateTo(RegistrationStep.MapMachine);
        }

        #endregion

        #region Computer name and Dordalor folder

        public string MachineName
        {
            get { return machineName; }
            set { SetValue(ref machineName, value, null, new[] { nameof(CanMapMachine) }); }
        }

        public string DordalorFolderLocation
        {
            get { return dordalorFolderLocation; }
            set { SetValue(ref dordalorFolderLocation, value, null, new[] { nameof(CanMapMachine) }); }
        }

        public bool CanContinueFromMachineMapStep
        {
            get { return canContinueFromMachineMapStep; }
            private set { SetValue(ref canContinueFromMachineMapStep, value); }
        }

        /// <summary>
        /// Set when the folder is allowed but lies inside one of the user's special folders.
        /// </summary>
        public string FolderLocationWarning
        {
            get { return folderLocationWarning; }
            private set { SetValue(ref folderLocationWarning, value); }
        }

        /// <summary>
        /// Registration needs a valid name and folder, no request running, and a sign-in token
        /// whenever a new machine is posted.
        /// </summary>
        public bool CanMapMachine
        {
            get
            {
                string reason;
                // A warning in reason doesn't block; only an invalid folder does.
                return IsMachineNameValid(MachineName) && ValidateDordalorFolderLocation(DordalorFolderLocation, out reason)
                    && (!enableComputerName || token != null) && !ActionIsInProgress;
            }
        }

        private static bool IsMachineNameValid(string name)
        {
            // A machine name must have 1 to 30 characters. Content is not checked here.
            return !string.IsNullOrEmpty(name) && name.Length <= MAX_MACHINE_NAME_LENGTH;
        }

        public void ValidateMachineName()
        {
            // Adds the error only. The error list isn't cleared here; MapMachine clears it.
            if (!IsMachineNameValid(MachineName))
            {
                AddCustomDataError(user.SetupConfiguration_MachineNameInvalid);
            }
        }

        public void ValidateDordalorFolderLocation()
        {
            string reason;
            var valid = ValidateDordalorFolderLocation(DordalorFolderLocation, out reason);
            if (!valid)
            {
                AddCustomDataError(reason);
            }
            // When valid, reason holds only the inside-a-special-folder warning or is empty.
            FolderLocationWarning = valid ? reason : string.Empty;
            CanContinueFromMachineMapStep = valid;
        }

        /// <summary>
        /// Invalid: empty, one of the user's special folders itself, or not writable. Inside a
        /// special folder is valid, with a warning in reason (none when it is the stored default).
        /// </summary>
        private bool ValidateDordalorFolderLocation(string location, out string reason)
        {
            reason = string.Empty;
            if (string.IsNullOrEmpty(location))
            {
                reason = user.SetupConfiguration_FolderLocationInvalid;
                return false;
            }
            var platform = serviceLocator.Platform;
            // Special folders this platform doesn't report are left out of both checks.
            var specialFolders = new[]
            {
                Tuple.Create(platform.DocumentsPath, user.SetupConfiguration_DocumentsFolder),
                Tuple.Create(platform.DesktopPath, user.SetupConfiguration_DesktopFolder),
                Tuple.Create(platform.MusicPath, user.SetupConfiguration_MusicFolder),
                Tuple.Create(platform.FavoritesPath, user.SetupConfiguration_FavoritesFolder),
                Tuple.Create(platform.PicturesPath, user.SetupConfiguration_PicturesFolder),
            }.Where(f => f.Item1 != null).ToArray();
            var path = new SyncPath(location);
            // The folder may lie inside a special folder, but it may not be one.
            if (specialFolders.Any(f => f.Item1.Equals(path)))
            {
                reason = user.SetupConfiguration_FolderLocationEqualsSpecialSyncPointPath;
                return false;
            }
            if (!SyncService.HasWritePermissionAtPath(location))
            {
                reason = string.Format(ClientMessages.CanMapAtPath_AccessDenied, location);
                return false;
            }
            var parents = path.Flatten(syncPath => syncPath.ParentSyncPath).ToArray();
            // The first special folder among the ancestors names the warning.
            var ancestor = specialFolders.FirstOrDefault(f => parents.Contains(f.Item1));
            // A location equal to the stored default gets no warning.
            if (ancestor != null && !Equals(settings.DefaultSyncPointLocation, path))
            {
                reason = string.Format(user.SetupConfiguration_FolderLocationInsideSpecialSyncPointPath, ancestor.Item2);
            }
            return true;
        }

        /// <summary>
        /// Sync points may be mapped on fixed drives only (the drive checker counts every drive as
        /// fixed when external drives are allowed).
        /// </summary>
        public bool CanMapSyncPointCheck(string selectedPath)
        {
            return serviceLocator.ExternalMappedDriveChecker.CheckDriveType(new SyncPath(selectedPath)) == DriveTypes.Fixed;
        }

        public event EventHandler OnShowCanNotMapSyncPoints;

        /// <summary>
        /// Creates the Dordalor folder, then registers the machine (or reuses the stored one) and
        /// stores its token. A failure leaves the computer unregistered at the computer page.
        /// </summary>
        public void MapMachine()
        {
            // Checked before anything is created. A failure only raises the event.
            if (!CanMapSyncPointCheck(DordalorFolderLocation))
            {
                OnShowCanNotMapSyncPoints?.Invoke(this, EventArgs.Empty);
                return;
            }
            log.InfoFormat("Mapping machine: {0}", MachineName);
            ClearCustomDataErrors();
            ActionIsInProgress = true;
            // Location and name are taken on the UI thread and used from the background.
            var location = DordalorFolderLocation;
            var machine = new Machine
            {
                Name = MachineName,
                SystemName = UILocator.UIPlatform.SystemName,
                SystemVersion = UILocator.UIPlatform.SystemVersion
            };

            UILocator.RunInBackground(() =>
            {
                try
                {
                    var rootFolder = new SyncPath(location);
                    // The folder is created and locked down before the service hears of the
                    // machine, so a folder failure never leaves a machine posted.
                    Directory.CreateDirectory(rootFolder.CalculateOriginalPath());
                    serviceLocator.Sync.SyncPointStrategy.RestrictFolderPermissions(rootFolder, true);
                }
                catch (Exception e)
                {
                    log.Warn(string.Format("Can not create the Default Dordalor Folder at {0}", location), e);
                    // False: a folder failure is never retried with another name.
                    UILocator.Fiber.Enqueue(() => HandleMachineMapException(e, false));
                    return;
                }
                try
                {
                    var registered = machine;
                    if (enableComputerName)
                    {
                        // One machine is posted and the first result is used. A 409 here, when the
                        // name is taken, drives the silent retry.
                        registered = serviceLocator.Sync.WebServicesClient.PostMachines(token.Id, homeRegionalOrchestrationLayerId, new[] { machine }, Domain)[0];
                    }
                    else
                    {
                        // A computer already registered reuses its stored Id and token instead of
                        // posting.
                        registered.Id = settings.MachineId;
                        registered.Token = settings.MachineToken;
                    }
                    // No machine token, no registration.
                    if (registered.Id == Guid.Empty || registered.Token == null || registered.Token.Length == 0)
                    {
                        throw new LoginException(ClientMessages.SetupLogin_UnexpectedError);
                    }
                    // Settings are written only after the token check passes. UpdateCredentials
                    // comes last, so a failure before it leaves the computer unregistered.
                    settings.UnlinkInitiated = false;
                    settings.Computer = registered.Name ?? machine.Name;
                    UILocator.UISettings.DefaultSyncPointLocation = new SyncPath(location);
                    // Zero or less means the token doesn't expire. For example, 3600 means one
                    // hour from now in UTC.
                    var validUntil = registered.TokenExpiresInSeconds > 0 ? DateTime.UtcNow.AddSeconds(registered.TokenExpiresInSeconds) : DateTime.MaxValue;
                    SyncService.UpdateCredentials(registered.Id, registered.Token, validUntil);
                    UILocator.Fiber.Enqueue(EndUpdateCredentials);
                }
                catch (Exception e)
                {
                    UILocator.Fiber.Enqueue(() => HandleMachineMapException(e, true));
                }
            });
        }

        /// <summary>
        /// Silent registration retries a name already taken (HTTP 409) with a numbered name, and
        /// gives up to the computer page on any other failure; otherwise the reason is shown.
        /// </summary>
        private void HandleMachineMapException(Exception e, bool nameMayBeTheProblem)
        {
            log.Warn("Exception when mapping machine", e);
            ActionIsInProgress = false;
            ActionCompleted = false;
            var conflict = (e as WebErrorException)?.StatusCode == HttpStatusCode.Conflict;
            if (mapMachineSilently)
            {
                // Numbers start at 0, so a name taken every time is retried as name-0 through
                // name-20. The next conflict gives up.
                if (nameMayBeTheProblem && conflict && mapMachineSilentlyAttempt <= MAX_ATTMPTS_TO_REGISTER_MACHINE_SILENTLY)
                {
                    // Post-increment: the name uses the current number, then the counter moves on.
                    MachineName = baseComputerName + "-" + mapMachineSilentlyAttempt++;
                    MapMachine();
                    return;
                }
                mapMachineSilently = false;
                MachineName = baseComputerName;
                RaiseNavigateTo(RegistrationStep.MapMachine);
                return;
            }
            // A LoginException or a non-web failure, such as the folder not being created, shows
            // its own message. Web errors are worded by GetLoginErrorMessage.
            AddCustomDataError(e is LoginException || !(e is WebErrorException) ? e.Message : GetLoginErrorMessage(e));
        }

        #endregion

        #region Folders to sync

        public ObservableCollection<SyncPointViewToMapViewModel> SpecialSyncPointsToMap { get; } = new ObservableCollection<SyncPointViewToMapViewModel>();

        public ObservableCollection<SyncPointViewToMapViewModel> SyncPointsToMap { get; } = new ObservableCollection<SyncPointViewToMapViewModel>();

        /// <summary>
        /// Registered: sync stays paused through the folder and tutorial pages. A business
        /// account's special folders are recommended (checked), the rest offered.
        /// </summary>
        private void EndUpdateCredentials()
        {
            ActionIsInProgress = false;
            ActionCompleted = true;
            // Stays paused until Done or Dispose resumes it.
            SyncService.Pause();
            // Only folders not yet mapped, explicitly or implicitly, are offered.
            var syncPoints = SyncService.GetSyncPoints().Where(sp => !sp.State.IsMappedOrImplicitlyMapped()).ToArray();
            foreach (var sp in syncPoints)
            {
                // Only a business account gets special folders checked and listed apart.
                // Everything else goes to the custom list unchecked.
                var recommended = settings.IsBusinessAccount && sp.Type.IsSpecialSyncPointType();
                var item = new SyncPointViewToMapViewModel(UILocator, sp) { IsChecked = recommended };
                (recommended ? SpecialSyncPointsToMap : SyncPointsToMap).Add(item);
            }
            if (SpecialSyncPointsToMap.Any())
            {
                if (policy != null && policy.ClientPreconfiguredPolicy == ClientPreconfiguredPolicy.AllMachinesArePreconfigured)
                {
                    // Folders the administrator preconfigured are mapped without asking.
                    var preconfigured = SpecialSyncPointsToMap.ToArray();
                    // Mapped in the background with the request flag unset, while the pages move
                    // on. A failure is only logged.
                    UILocator.RunInBackground(() => MapAll(preconfigured));
                    NavigateToCustomSyncPointsOrTutorial();
                }
                else
                {
                    RaiseNavigateTo(RegistrationStep.SpecialSyncPoints);
                }
            }
            else
            {
                NavigateToCustomSyncPointsOrTutorial();
            }
        }

        private void NavigateToCustomSyncPointsOrTutorial()
        {
            if (SyncPointsToMap.Any() && !(policy != null && policy.SilentOnboardPolicy == SilentOnboardPolicy.Enabled
                && policy.SilentOnboardDisplayCustomFolderScreenPolicy == SilentOnboardDisplayCustomFolderScreenPolicy.Hide))
            {
                RaiseNavigateTo(RegistrationStep.CustomSyncPoints);
            }
            else
            {
                NavigateToTutorial();
            }
        }

        private void NavigateToTutorial()
        {
            if (policy != null && policy.SilentOnboardPolicy == SilentOnboardPolicy.Enabled
                && policy.SilentOnboardDisplayTutorialScreensPolicy == SilentOnboardDisplayTutorialScreensPolicy.Hide)
            {
                Done();
            }
            else
            {
                RaiseNavigateTo(RegistrationStep.TutorialStep1);
            }
        }

        /// <summary>
        /// Maps the checked folders at their chosen locations; a folder that fails is logged and
        /// the others go on.
        /// </summary>
        private void MapChecked(IEnumerable<SyncPointViewToMapViewModel> list, Action then)
        {
            // Taken on the UI fiber, before the background work, so later checks don't change what
            // is mapped.
            var toMap = list.Where(sp => sp.IsChecked && sp.Enabled).ToArray();
            ActionIsInProgress = true;
            UILocator.RunInBackground(() =>
            {
                MapAll(toMap);
                UILocator.Fiber.Enqueue(() =>
                {
                    ActionIsInProgress = false;
                    then();
                });
            });
        }

        private void MapAll(IEnumerable<SyncPointViewToMapViewModel> syncPoints)
        {
            foreach (var sp in syncPoints)
            {
                try
                {
                    // An empty name maps each folder under its own name.
                    SyncService.Map(sp.Id, SyncService.GetSyncPointPath(sp.Id, sp.Location, ""));
                }
                catch (Exception exception)
                {
                    log.Warn(string.Format("Error mapping of syncpoint {0}({1})", sp.Name, sp.Id), exception);
                }
            }
        }

        #endregion

        #region Steps

        /// <summary>
        /// Changed only through the compare-exchange loops below, so handlers added or removed from
        /// several threads are all kept.
        /// </summary>
        private EventHandler<EventArgs<RegistrationStep>> navigateTo;

        public event EventHandler<EventArgs<RegistrationStep>> NavigateTo
        {
            add
            {
                EventHandler<EventArgs<RegistrationStep>> handlerCopy;
                // If another thread changed the field between the read and the exchange, the loop
                // retries with the new value.
                do
                {
                    handlerCopy = navigateTo;
                } while (Interlocked.CompareExchange(ref navigateTo, (EventHandler<EventArgs<RegistrationStep>>)Delegate.Combine(handlerCopy, value), handlerCopy) != handlerCopy);
            }
            remove
            {
                EventHandler<EventArgs<RegistrationStep>> handlerCopy;
                do
                {
                    handlerCopy = navigateTo;
                } while (Interlocked.CompareExchange(ref navigateTo, (EventHandler<EventArgs<RegistrationStep>>)Delegate.Remove(handlerCopy, value), handlerCopy) != handlerCopy);
            }
        }

        private void RaiseNavigateTo(RegistrationStep nextStep)
        {
            // Set before the handlers run, so they already see the new step.
            CurrentStep = nextStep;
            navigateTo?.Invoke(this, new EventArgs<RegistrationStep>(nextStep));
        }

        /// <summary>
        /// Shows the first page; at the sign-in page a silent single sign-on is tried when asked.
        /// </summary>
        public void Start(RegistrationStep registrationStep = RegistrationStep.Login)
        {
            // Navigation, and any silent sign-in, always start on the UI fiber.
            UILocator.Fiber.Enqueue(() =>
            {
                RaiseNavigateTo(registrationStep);
                if (registrationStep == RegistrationStep.Login && TryLoginSilently)
                {
                    Login(true);
                }
            });
        }

        public void ProcessState(RegistrationStep step, Action<object> setupFrameNavigateAction)
        {
            var page = UILocator.CreateSetupPage(step, this);
            if (page != null)
            {
                setupFrameNavigateAction(page);
            }
        }

        public void Next(RegistrationStep step)
        {
            switch (step)
            {
                case RegistrationStep.Login:
                    Login();
                    break;
                case RegistrationStep.MapMachine:
                    ValidateMachineName();
                    ValidateDordalorFolderLocation();
                    if (CanMapMachine)
                    {
                        MapMachine();
                    }
                    break;
                case RegistrationStep.SpecialSyncPoints:
                    MapChecked(SpecialSyncPointsToMap, NavigateToCustomSyncPointsOrTutorial);
                    break;
                case RegistrationStep.CustomSyncPoints:
                    MapChecked(SyncPointsToMap, NavigateToTutorial);
                    break;
                // The last tutorial page and Done both finish setup and resume the sync.
                case RegistrationStep.TutorialStep7:
                case RegistrationStep.Done:
                    Done();
                    break;
                default:
                    // Tutorial pages 1 to 6 move to the next value. This relies on the tutorial
                    // steps being consecutive.
                    if (step >= RegistrationStep.TutorialStep1 && step < RegistrationStep.TutorialStep7)
                    {
                        RaiseNavigateTo(step + 1);
                    }
                    break;
            }
        }

        public void Previous(RegistrationStep step)
        {
            // Back works only between tutorial pages. The first tutorial page has no previous
            // page.
            if (step > RegistrationStep.TutorialStep1 && step <= RegistrationStep.TutorialStep7)
            {
                RaiseNavigateTo(step - 1);
            }
        }

        /// <summary>
        /// Resumes the sync that was paused after registering.
        /// </summary>
        public void Done()
        {
            ResumeIfPaused();
            RaiseNavigateTo(RegistrationStep.Done);
        }

        private void ResumeIfPaused()
        {
            // Done and Dispose both call this. A sync that isn't paused is not touched.
            if (SyncService.GetTransferInformation().IsPaused)
            {
                SyncService.Resume();
            }
        }

        /// <summary>
        /// The window may not close while a request runs.
        /// </summary>
        public void HandleClosingWindow(CancelEventArgs e)
        {
            if (ActionIsInProgress)
            {
                e.Cancel = true;
            }
        }

        public void Dispose()
        {
            ResumeIfPaused();
            // Items in both lists are disposed, mapped or not.
            SpecialSyncPointsToMap.Concat(SyncPointsToMap).DisposeAllSyncPointModels();
        }

        #endregion
    }
}
