/*
 * Runs the registration wizard after sign-in: it loads the silent-onboarding policy, registers
 * this machine, lets the user pick which sync points to map, and steps through the tutorial
 * screens. Control moves through asynchronous delegate calls whose completions are wrapped by
 * uiLocator.Fiber.Handle. HandleObtainedCredentials fetches the policy, EndGetPolicy either maps
 * the machine silently or shows the machine screen, MapMachine and DoUpdateCredentials register
 * the machine and save its credentials, and EndUpdateCredentials sorts sync points into special
 * and custom lists. Every screen change goes through RaiseNavigateTo, which records currentStep
 * and fires NavigateTo. While mapMachineSilently is set, the failure paths clear it and fall back
 * to the MapMachine screen instead of leaving an error shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using log4net;
using Dordalor.Client.Api;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.RestExtensions;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Connectivity;
using Dordalor.Client.UI.WPF.Connectivity.ConnectionSettings;
using Dordalor.Client.UI.WPF.Managers;
using Dordalor.Client.UI.WPF.Model;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.Utilities;
using Dordalor.Client.Utilities;
using Dordalor.Client.Windows;
using user = Dordalor.Client.UI.WPF.Resources.Messages;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class RegisterVM : CredentialsVM, IRegisterVM
    {
        #region Fields
        protected static ILog log = LogManager.GetLogger(typeof(RegisterVM));
        /// <summary>
        /// Decides whether a chosen folder sits on a drive type that may hold sync points;
        /// CanMapSyncPointCheck reads it through the ExternalMappedDriveChecker property.
        /// </summary>
        readonly IExternalMappedDriveChecker externalMappedDriveChecker;
        /// <summary>
        /// Posts machines to the server. Its arguments are the machines, token.Id,
        /// HomeRegionalOrchestrationLayer.Id and domainInfo.DomainName, and it returns the machines
        /// the server sent back; EndPostMachines uses only the first one.
        /// </summary>
        protected readonly Func<Machine[], string, int, string, Machine[]> postMachinesFunc;
        private readonly IUIPlatform uiPlatform;
        private readonly IPlatform platform;
        /// <summary>
        /// Fetches the policy from token.Id and HomeRegionalOrchestrationLayer.Id; it runs
        /// asynchronously from HandleObtainedCredentials and finishes in EndGetPolicy.
        /// </summary>
        private readonly Func<string, int, Rest.Policy> getPolicyFunc;
        /// <summary>
        /// Set in EndGetPolicy, either from the fetched policy or from a fallback built when the
        /// fetch fails; it decides the silent mapping and the policy folder location.
        /// </summary>
        private Policy silentOnboardPolicy;
        private string baseComputerName;
        /// <summary>
        /// If a machine already exists in Cloud Portal we try to register another machine with incremental machinename
        /// eg. machinename-1. <see cref="MAX_ATTMPTS_TO_REGISTER_MACHINE_SILENTLY"/> indicate maximum number of attempts to perform that.
        /// </summary>
        private int mapMachineSilentlyAttempt;
        /// <summary>
        /// True only while the machine is being mapped without the machine screen; each failure
        /// path in silent mode clears it before navigating to RegistrationStep.MapMachine.
        /// </summary>
        private bool mapMachineSilently = false;
        /// <summary>
        /// When false, MapMachine posts nothing to the server and reuses the machine token and id
        /// already held in settings.
        /// </summary>
        private bool enableComputerName;
        private string machineName;
        /// <summary>
        /// Holds the root folder path with its trailing separator when it comes from the policy;
        /// EndGetPolicy writes this field directly, so no PropertyChanged is raised for that
        /// assignment.
        /// </summary>
        private string dordalorFolderLocation;
        /// <summary>
        /// Bound state for the continue button on the machine screen; IsDordalorFolderLocationValid
        /// writes it on every read.
        /// </summary>
        private bool canContinueFromMachineMapStep;
        private ObservableCollection<SyncPointToMapModel> specialSyncPoints;
        private ObservableCollection<SyncPointToMapModel> customSyncPoints;
        private ObservableCollection<SyncPointsSizeOnDriveModel> customSyncPointsOnDrive;
        /// <summary>
        /// Backing delegate for the NavigateTo event; the custom accessors swap it atomically so
        /// handlers can be added or removed from any thread.
        /// </summary>
        private EventHandler<EventArgs<RegistrationStep>> navigateTo;
        /// <summary>
        /// The last step passed to RaiseNavigateTo.
        /// </summary>
        private RegistrationStep currentStep;
        private bool isUserIRMType;
        #endregion

        public IExternalMappedDriveChecker ExternalMappedDriveChecker
        {
            get
            {
                return externalMappedDriveChecker;
            }
        }

        /// <summary>
        /// Called once credentials are in hand; it starts the policy fetch so the later steps can
        /// follow the silent-onboarding settings.
        /// </summary>
        protected override void HandleObtainedCredentials()
        {
            // The callback passed is the result of uiLocator.Fiber.Handle applied to EndGetPolicy,
            // and the token and orchestration layer ids are read when the call starts.
            getPolicyFunc.BeginInvoke(token.Id, HomeRegionalOrchestrationLayer.Id, uiLocator.Fiber.Handle(EndGetPolicy), null);
        }

        /// <summary>
        /// Completes the policy fetch, picks the root folder from the policy when it passes
        /// validation, and then starts either silent mapping or the machine screen.
        /// </summary>
        private void EndGetPolicy(IAsyncResult ar)
        {
            try
            {
                // EndInvoke rethrows any exception from the fetch, so the catch blocks below
                // handle both request and server failures.
                var p = getPolicyFunc.EndInvoke(ar);
                silentOnboardPolicy = new Policy(p);
            }
            catch (WebErrorException exception)
            {
                // Web errors are only logged as warnings; the fallback below keeps registration
                // going.
                log.WarnFormat("Could not get policy ({0}).", exception.StatusDescription);
                // A policy from an earlier fetch is kept if present; otherwise the fallback has
                // SilentOnboardPolicy.Disabled and SilentOnboardWinDefaultLocationPolicy.Disabled,
                // so the code below skips the policy location and shows the machine screen.
                silentOnboardPolicy = silentOnboardPolicy ?? new Policy(ClientAutoUpdatePolicy.SupportDisabled, ClientPreconfiguredPolicy.None, DesktopShareLinkFlowPolicy.LocalAndWeb, IncludeOwnerInFolderNamePolicy.Disabled, ShareLinkPasswordProtectedPolicy.Disabled, ShareLinkPasswordComplexity.OneLetterAndOneNumber, 6, ShareLinkExpirationPolicy.Disabled, 0, ShareLinkPolicy.Disabled, BandwidthRestrictionPolicy.Disabled, BandwidthRestrictionUploadPolicy.AutomaticRestrictions, 0, BandwidthRestrictionDownloadPolicy.AutomaticRestrictions, 0, SilentOnboardPolicy.Disabled, SilentOnboardDisplayMachineScreenPolicy.Disabled, SilentOnboardDisplayCustomFolderScreenPolicy.Disabled, SilentOnboardDisplayTutorialScreensPolicy.Disabled, SilentOnboardDefaultLocationPolicy.Disabled, SilentOnboardWinDefaultLocationPolicy.Disabled, "", SilentOnboardMacDefaultLocationPolicy.CustomDisplay, "");
            }
            catch (Exception exception)
            {
                log.Error("Could not get policy.", exception);
                // Same fallback as the web-error branch, for any other failure.
                silentOnboardPolicy = silentOnboardPolicy ?? new Policy(ClientAutoUpdatePolicy.SupportDisabled, ClientPreconfiguredPolicy.None, DesktopShareLinkFlowPolicy.LocalAndWeb, IncludeOwnerInFolderNamePolicy.Disabled, ShareLinkPasswordProtectedPolicy.Disabled, ShareLinkPasswordComplexity.OneLetterAndOneNumber, 6, ShareLinkExpirationPolicy.Disabled, 0, ShareLinkPolicy.Disabled, BandwidthRestrictionPolicy.Disabled, BandwidthRestrictionUploadPolicy.AutomaticRestrictions, 0, BandwidthRestrictionDownloadPolicy.AutomaticRestrictions, 0, SilentOnboardPolicy.Disabled, SilentOnboardDisplayMachineScreenPolicy.Disabled, SilentOnboardDisplayCustomFolderScreenPolicy.Disabled, SilentOnboardDisplayTutorialScreensPolicy.Disabled, SilentOnboardDefaultLocationPolicy.Disabled, SilentOnboardWinDefaultLocationPolicy.Disabled, "", SilentOnboardMacDefaultLocationPolicy.CustomDisplay, "");
            }
            // The policy location is used only when the Windows default location setting is
            // Enabled and its value is not blank.
            if (silentOnboardPolicy.SilentOnboardWinDefaultLocationPolicy == SilentOnboardWinDefaultLocationPolicy.Enabled)
            {
                if (!string.IsNullOrEmpty(silentOnboardPolicy.SilentOnboardWinDefaultLocationValue) && !string.IsNullOrWhiteSpace(silentOnboardPolicy.SilentOnboardWinDefaultLocationValue))
                {
                    try
                    {
                        // Environment variables are expanded, a trailing separator is added, and
                        // the result is made absolute; for example "%SystemDrive%\Sync" could
                        // become "C:\Sync\" on a machine whose system drive is C:.
                        var parameterPath = Path.GetFullPath(PathUtil.AppendSeparator(Environment.ExpandEnvironmentVariables(silentOnboardPolicy.SilentOnboardWinDefaultLocationValue)));
                        string reason;
                        // Three checks must all pass, in this order: characters and rooting, drive
                        // type, then the general folder rules; if any fails,
                        // dordalorFolderLocation keeps its earlier value. The reason text is
                        // ignored, so a folder inside Documents or Desktop still counts as valid
                        // here.
                        if (ValidateDordalorRootDirPathFromPolicy(parameterPath) && CanMapSyncPointCheck(parameterPath) && ValidateDordalorFolderLocation(parameterPath, out reason))
                        {
                            dordalorFolderLocation = parameterPath;
                        }
                    }
                    catch (Exception exception)
                    {
                        // Path expansion or validation throwing leaves the earlier location in
                        // place; only a warning is logged.
                        log.WarnFormat("Unable to set the default location from policy value {0}. {1}", silentOnboardPolicy.SilentOnboardWinDefaultLocationValue, exception.Message);
                    }
                }
            }
            // Silent mapping runs only when both settings are Enabled; any other combination goes
            // to the machine screen.
            if (silentOnboardPolicy.SilentOnboardPolicy == SilentOnboardPolicy.Enabled && silentOnboardPolicy.SilentOnboardDisplayMachineScreenPolicy == SilentOnboardDisplayMachineScreenPolicy.Enabled)
            {
                mapMachineSilently = true;
                machineName = baseComputerName; // suggest the default machine name
                // MapMachineSilently checks the folder and CanMapMachine, and it falls back to the
                // machine screen itself if either fails.
                MapMachineSilently();
            }
            else
            {
                mapMachineSilently = false;
                RaiseNavigateTo(RegistrationStep.MapMachine);
            }
        }

        /// <summary>
        /// Decides in MapMachine whether a new machine is posted to the server or the stored
        /// machine token and id are reused.
        /// </summary>
        public bool EnableComputerName
        {
            get
            {
                return enableComputerName;
            }
            set
            {
                enableComputerName = value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged on set so bound views refresh; the retry path in
        /// HandleMachineMapException also sets names through here.
        /// </summary>
        public string MachineName
        {
            get
            {
                return machineName;
            }
            set
            {
                machineName = value;
                PropertyChangedSafeCall(this, new PropertyChangedEventArgs("MachineName"));
            }
        }

        public string DordalorFolderLocation
        {
            get
            {
                return dordalorFolderLocation;
            }
            set
            {
                dordalorFolderLocation = value;
                PropertyChangedSafeCall(this, new PropertyChangedEventArgs("DordalorFolderLocation"));
            }
        }

        /// <summary>
        /// Raises PropertyChanged on set so the continue button refreshes.
        /// </summary>
        public bool CanContinueFromMachineMapStep
        {
            get
            {
                return canContinueFromMachineMapStep;
            }
            set
            {
                canContinueFromMachineMapStep = value;
                PropertyChangedSafeCall(this, new PropertyChangedEventArgs("CanContinueFromMachineMapStep"));
            }
        }

        /// <summary>
        /// Receives a user exception and does the necessary correlative.
        /// It is expected that this method should never re-throw, but rather handle the exception
        /// internally.
        /// </summary>
        private void HandleMachineMapException(Exception e)
        {
            // True only for a web error with HTTP 409 Conflict; every other failure leaves it
            // false and ends silent mapping.
            bool conflict = false;
            e.IfIs<WebErrorException>(webErrorException => conflict = webErrorException.StatusCode == HttpStatusCode.Conflict);
            log.Warn("Exception when mapping machine", e);
            ActionCompleted = false;
            Error = true;
            ErrorMessage = GetErrorMessage(e);
            ActionIsInProgress = false;
            // Outside silent mode, the error set above stays shown on the current screen.
            if (mapMachineSilently)
            {
                // The counter starts at 0 and grows by one per conflict, so the names tried are
                // base-0, base-1 and on up to base-20; once the counter reaches 21 the next
                // conflict falls back to the machine screen.
                if (conflict && mapMachineSilentlyAttempt <= MAX_ATTMPTS_TO_REGISTER_MACHINE_SILENTLY)
                {
                    MachineName = (baseComputerName + "-" + mapMachineSilentlyAttempt++);
                    // MapMachine resets Error and ErrorMessage before retrying, so the error set
                    // above is not seen by the user during a retry.
                    MapMachine();

                }
                else
                {// if mapping silently gets error navigate to map machine screen
                    // The error is cleared so the machine screen opens clean, and the name goes
                    // back to the base name for the user to edit.
                    Error = false;
                    ErrorMessage = null;
                    mapMachineSilently = false;
                    MachineName = baseComputerName;
                    RaiseNavigateTo(RegistrationStep.MapMachine);
                }
            }
        }

        /// <summary>
        /// Upper bound checked against mapMachineSilentlyAttempt with &lt;=, so it allows 21
        /// suffixed retries after the first conflict.
        /// </summary>
        private static readonly int MAX_ATTMPTS_TO_REGISTER_MACHINE_SILENTLY = 20;

        /// <summary>
        /// Starts machine mapping without the machine screen; any failed precondition sends the
        /// user to that screen with the error cleared.
        /// </summary>
        private void MapMachineSilently()
        {
            var syncPointLocationIsValid = false;
            string reason;
            // The folder must be on an allowed drive type and pass the general folder rules;
            // warnings in reason do not block silent mapping.
            if (CanMapSyncPointCheck(dordalorFolderLocation) && ValidateDordalorFolderLocation(dordalorFolderLocation, out reason))
            {
                syncPointLocationIsValid = true;
            }

            if (!syncPointLocationIsValid)
            {// if mapping silently gets error navigate to map machine screen
                Error = false;
                ErrorMessage = null;
                mapMachineSilently = false;
                MachineName = baseComputerName;
                RaiseNavigateTo(RegistrationStep.MapMachine);
                return;
            }
            // CanMapMachine also checks the machine name length, the token when enableComputerName
            // is set, and that no action is running.
            if (!CanMapMachine)
            {// if mapping silently gets error navigate to map machine screen
                Error = false;
                ErrorMessage = null;
                mapMachineSilently = false;
                MachineName = baseComputerName;
                RaiseNavigateTo(RegistrationStep.MapMachine);
            }
            else
            {
                MapMachine();
            }
        }

        /// <summary>
        /// Builds the machine record from MachineName and the platform's system name and version,
        /// makes sure the root folder exists with restricted permissions, and then registers the
        /// machine or reuses stored credentials.
        /// </summary>
        public void MapMachine()
        {
            var machine = new Machine
                              {
                                  Name = MachineName,
                                  SystemName = uiLocator.UIPlatform.SystemName,
                                  SystemVersion = uiLocator.UIPlatform.SystemVersion
                              };
            log.InfoFormat("Mapping machine: {0}", machine.Name);
            Error = false;
            ErrorMessage = string.Empty;
            // ActionIsInProgress stays true until a completion or error path clears it, which also
            // makes CanMapMachine return false meanwhile.
            ActionIsInProgress = true;

            SyncPath dordalorRootFolderPath;
            IDirectory dordalorRootFolder;
            try
            {
                dordalorRootFolderPath = new SyncPath(DordalorFolderLocation);
                dordalorRootFolder = serviceLocator.IO.FileSystem.GetDirectory(dordalorRootFolderPath);

                // The folder is created only when missing; an existing folder is reused as is.
                if (!dordalorRootFolder.Exists)
                {
                    dordalorRootFolder.Create();
                    log.InfoFormat("Created the Default Dordalor Folder \"{0}\"", dordalorRootFolderPath.OriginalPath);
                }

                // Permissions are restricted on every run, for new and existing folders alike; a
                // failure here is handled the same as a failed create.
                serviceLocator.Sync.SyncPointStrategy.RestrictFolderPermissions(dordalorRootFolderPath, true);
            }
            catch (Exception e)
            {
                log.Warn(string.Format("Can not create the Default Dordalor Folder at {0}", DordalorFolderLocation), e);
                Error = true;
                ErrorMessage = e.Message;
                ActionIsInProgress = false;
                // In silent mode a folder failure clears the error and shows the machine screen so
                // the user can pick another folder.
                if (mapMachineSilently)
                {
                    Error = false;
                    ErrorMessage = null;
                    mapMachineSilently = false;
                    MachineName = baseComputerName;
                    RaiseNavigateTo(RegistrationStep.MapMachine);
                }
                return;
            }
            // With enableComputerName false, no server call is made; the machine takes the token
            // and id stored in settings and goes straight to saving credentials.
            if (enableComputerName)
            {
                postMachinesFunc.BeginInvoke(new[] { machine }, token.Id, HomeRegionalOrchestrationLayer.Id, domainInfo.DomainName, uiLocator.Fiber.Handle(EndPostMachines), null);
            }
            else
            {
                machine.Token = settings.MachineToken;
                machine.Id = settings.MachineId;
                DoUpdateCredentials(machine);
            }
        }

        /// <summary>
        /// Verifies the machine, marks the unlink flag false, stores the chosen folder as the
        /// default sync point location and starts saving the credentials asynchronously.
        /// </summary>
        private void DoUpdateCredentials(Machine machine)
        {
            try
            {
                // A failed check throws into the catch below, which routes to
                // HandleMachineMapException so silent mode can fall back or retry.
                machine.Verify();
                settings.UnlinkInitiated = false;
                log.InfoFormat("Default syncpoint location: {0}", DordalorFolderLocation);
                // The default location is saved before credentials are updated, so it is set even
                // if the credential update later fails.
                uiLocator.UISettings.DefaultSyncPointLocation = new SyncPath(DordalorFolderLocation);

                updateCredentialsFunc.BeginInvoke(machine.Id, machine.Token, uiLocator.Fiber.Handle(EndUpdateCredentials), null);
            }
            catch (Exception e)
            {
                HandleMachineMapException(e);
            }
        }

        /// <summary>
        /// Completes the machine post and hands the first returned machine to DoUpdateCredentials.
        /// </summary>
        private void EndPostMachines(IAsyncResult ar)
        {
            try
            {
                // An empty result array throws here and reaches HandleMachineMapException as a
                // non-conflict error, ending silent mode.
                var machine = postMachinesFunc.EndInvoke(ar)[0];
                DoUpdateCredentials(machine);
            }

            catch (Exception e)
            {
                HandleMachineMapException(e);
            }
        }
        /// <summary>
        /// Completes the credential save, pauses syncing, sorts the account's sync points into the
        /// special and custom lists, loads the company policy and navigates to the next screen that
        /// applies.
        /// </summary>
        private void EndUpdateCredentials(IAsyncResult ar)
        {
            try
            {
                updateCredentialsFunc.EndInvoke(ar);
                ActionCompleted = true;
                SpecialSyncAdministratorMessage = user.UserMsg_RecommendedFolders;
                // Syncing stays paused until Done or Dispose resumes it.
                uiLocator.SyncService.Pause();
                var syncPoints = syncService.GetSyncPoints().ToArray();
                // For business accounts, every sync point whose type is not Dordalor goes to the
                // recommended list and the Dordalor ones go to the custom list. Other accounts get
                // everything in the custom list.
                if (settings.IsBusinessAccount)
                {
                    syncPoints.Where(sp => sp.Type != SyncPointType.Dordalor).
                        Select(sp => new SyncPointToMapModel(uiLocator, sp)).ToList().ForEach(recommendedSyncPoint => SpecialSyncPoints.Add(recommendedSyncPoint));
                    syncPoints.Where(sp => sp.Type == SyncPointType.Dordalor).
                        Select(sp => new SyncPointToMapModel(uiLocator, sp)).ToList().ForEach(optionalSyncPoint => CustomSyncPoints.Add(optionalSyncPoint));
                }
                else
                {
                    syncPoints.Select(sp => new SyncPointToMapModel(uiLocator, sp)).ToList().ForEach(syncPoint => CustomSyncPoints.Add(syncPoint));
                }
                Error = false;
                ErrorMessage = string.Empty;
                // The company policy is stored in policy, which HandleNavigateToCustomSyncPoints,
                // HandleNavigateToTutorial and IsSpecialSyncPointsPreconfigured read later.
                policy = syncService.GetCompanyPolicy();
                if (SpecialSyncPoints.Any())
                {
                    // With the Administrator preconfigured policy, special sync points are mapped
                    // without asking and the special screen is skipped.
                    if (policy.ClientPreconfiguredPolicy == ClientPreconfiguredPolicy.Administrator)
                    {
                        // The mapping thread is started and not awaited, so navigation below goes
                        // ahead while mapping runs; each failed map is logged and the loop moves
                        // on.
                        new Thread(() =>
                        {
                            foreach (var sp in SpecialSyncPoints)
                            {
                                try
                                {
                                    // Each special sync point goes to the path the platform gives
                                    // as its default, not a path chosen by the user.
                                    syncService.Map(sp.OriginalSyncPoint.Id, uiPlatform.GetDefaultPath(sp.OriginalSyncPoint));
                                }
                                catch (Exception exception)
                                {
                                    log.Warn(string.Format("Error mapping of syncpoint {0}({1})", sp.Name, sp.OriginalSyncPoint.Id), exception);
                                }
                            }
                        }).Start();
                        if (CustomSyncPoints.Any())
                        {
                            HandleNavigateToCustomSyncPoints();
                        }
                        else
                        {
                            HandleNavigateToTutorial();
                        }
                    }
                    else
                    {
                        // Without the Administrator policy the user picks which special sync
                        // points to map on their own screen.
                        RaiseNavigateTo(RegistrationStep.SpecialSyncPoints);
                    }
                }
                else if (CustomSyncPoints.Any())
                {
                    HandleNavigateToCustomSyncPoints();
                }
                else
                {
                    HandleNavigateToTutorial();
                }
            }
            catch (Exception e)
            {
                // Any failure in the steps above leaves the wizard on the current screen with the
                // exception message shown; the finally block still clears ActionIsInProgress.
                log.Error("Exeption when saving credentials", e);
                ActionCompleted = false;
                Error = true;
                ErrorMessage = e.Message;
            }
            finally
            {
                ActionIsInProgress = false;
            }
        }

        /// <summary>
        /// Skips the custom sync point screen, going to the tutorial decision, when silent
        /// onboarding and the custom folder screen setting are both Enabled; otherwise the screen
        /// is shown.
        /// </summary>
        private void HandleNavigateToCustomSyncPoints()
        {
            if (policy.SilentOnboardPolicy == SilentOnboardPolicy.Enabled && policy.SilentOnboardDisplayCustomFolderScreenPolicy == SilentOnboardDisplayCustomFolderScreenPolicy.Enabled)
            {
                HandleNavigateToTutorial();
            }
            else
            {
                RaiseNavigateTo(RegistrationStep.CustomSyncPoints);
            }
        }

        /// <summary>
        /// Goes straight to Done when silent onboarding and the tutorial screens setting are both
        /// Enabled; otherwise starts the tutorial at step 0.
        /// </summary>
        private void HandleNavigateToTutorial()
        {
            if(policy.SilentOnboardPolicy == SilentOnboardPolicy.Enabled && policy.SilentOnboardDisplayTutorialScreensPolicy == SilentOnboardDisplayTutorialScreensPolicy.Enabled)
            {
                RaiseNavigateTo(RegistrationStep.Done);
            }
            else
            {
                RaiseNavigateTo(RegistrationStep.TutorialStep0);
            }
        }

        public bool CanMapMachine
        {
            get
            {
                // The folder check here ignores the reason text, so a folder inside a special
                // folder still allows mapping; a token is needed only when a new machine will be
                // posted.
                return ValidateMacineName() && ValidateDordalorFolderLocation() && (!enableComputerName || token != null) && !ActionIsInProgress;
            }
        }

        /// <summary>
        /// Reading this property also sets Error and ErrorMessage, so bindings that read it update
        /// the shown error as a side effect.
        /// </summary>
        public bool IsMachineNameValid
        {
            get
            {
                if (!ValidateMacineName())
                {
                    Error = true;
                    ErrorMessage = user.SetupConfiguration_MachineNameInvalid;
                    return false;
                }
                else
                {
                    Error = false;
                    ErrorMessage = string.Empty;
                    return true;
                }
            }
        }

        protected bool ValidateMacineName()
        {
            // Valid names have 1 to 30 characters; a 31-character name fails and so does an empty
            // or null one.
            return !string.IsNullOrEmpty(MachineName) && (MachineName.Length <= 30);
        }
        /// <summary>
        /// Has three outcomes: an invalid folder shows its reason and returns false; a valid folder
        /// with no reason clears the error; a valid folder with a reason shows that reason as an
        /// error but still returns true. CanContinueFromMachineMapStep follows the return value.
        /// </summary>
        public bool IsDordalorFolderLocationValid
        {
            get
            {
                string reason;
                var valid = true;
                if (!ValidateDordalorFolderLocation(out reason))
                {
                    Error = true;
                    ErrorMessage = reason;
                    valid = false;
                }
                else
                {
                    if (string.IsNullOrEmpty(reason))
                    {
                        Error = false;
                        ErrorMessage = string.Empty;
                    }
                    else
                    {
                        Error = true;
                        ErrorMessage = reason;
                    }
                }
                CanContinueFromMachineMapStep = valid;
                return valid;
            }
        }

        private bool ValidateDordalorFolderLocation()
        {
            string dummy;
            return ValidateDordalorFolderLocation(DordalorFolderLocation, out dummy);
        }

        private bool ValidateDordalorFolderLocation(out string reason)
        {
            return ValidateDordalorFolderLocation(DordalorFolderLocation, out reason);
        }

        /// <summary>
        /// Checks the folder in order: not empty, not itself a special sync point path, writable,
        /// and then whether it lies under Documents, Desktop, Music, Favorites or Pictures. Only
        /// the first three can make it invalid; the last only fills reason with a warning.
        /// </summary>
        private bool ValidateDordalorFolderLocation(string dordalorFolderLocation, out string reason)
        {
            if (string.IsNullOrEmpty(dordalorFolderLocation))
            {
                reason = user.SetupConfiguration_FolderLocationInvalid;
                return false;
            }
            if
                (uiPlatform.SpecialSyncPointPaths.Any(path => PathUtil.AppendSeparator(path) == dordalorFolderLocation))
            {
                reason = user.SetupConfiguration_FolderLocationEqualsSpecialSyncPointPath;
                return false;
            }
            if (!syncService.HasWritePermissionAtPath(dordalorFolderLocation))
            {
                reason = string.Format(Client.Resources.Messages.CanMapAtPath_AccessDenied, dordalorFolderLocation);
                return false;
            }
            var path = new SyncPath(dordalorFolderLocation);
            // The path and the sequence produced by following ParentSyncPath from it are compared
            // with each special folder below; the first match in the listed order names the
            // ancestor.
            var parents = path.Flatten(syncPath => syncPath.ParentSyncPath).ToArray();
            var ancestor = string.Empty;
            var isSpecialSyncPointPathAncestor = true;

            if (parents.Contains(new SyncPath(platform.DocumentsPath)))
            {
                ancestor = user.SetupConfiguration_DocumentsFolder;
            }
            else if (parents.Contains(new SyncPath(platform.DesktopPath)))
            {
                ancestor = user.SetupConfiguration_DesktopFolder;
            }
            else if (parents.Contains(new SyncPath(platform.MusicPath)))
            {
                ancestor = user.SetupConfiguration_MusicFolder;
            }
            else if (parents.Contains(new SyncPath(platform.FavoritesPath)))
            {
                ancestor = user.SetupConfiguration_FavoritesFolder;
            }
            else if (parents.Contains(new SyncPath(platform.PicturesPath)))
            {
                ancestor = user.SetupConfiguration_PicturesFolder;
            }
            else
            {
                isSpecialSyncPointPathAncestor = false;
            }
            // Inside a special folder the result is still true; reason stays empty only when the
            // location flag in UISettings is set and the saved default location in settings equals
            // this path.
            if (isSpecialSyncPointPathAncestor)
            {
                var defaultLocationValueSet = uiLocator.UISettings.DefaultSyncPointLocationValueSet;
                var defaultLocationValueSameAsSelected = Equals(settings.DefaultSyncPointLocation, path);
                var isDefaultLocation = defaultLocationValueSet && defaultLocationValueSameAsSelected;
                if (isDefaultLocation)
                {
                    reason = string.Empty;
                }
                else
                {
                    reason = string.Format(user.SetupConfiguration_FolderLocationInsideSpecialSyncPointPath, ancestor);
                }
                return true;
            }
            reason = string.Empty;
            return true;
        }

        /// <summary>
        /// Accepts a policy path only if GetFullPath does not throw, it has no invalid path
        /// character, '*' or '?', and it is rooted; each rejection is logged as a warning and
        /// returns false.
        /// </summary>
        private bool ValidateDordalorRootDirPathFromPolicy(string value)
        {
            try
            {
                Path.GetFullPath(value);
                var invalidCharacters = new HashSet<char>(Path.GetInvalidPathChars());
                // Wildcards are added because GetInvalidPathChars does not include them.
                invalidCharacters.Add('*');
                invalidCharacters.Add('?');

                foreach (var invalidCharacter in invalidCharacters)
                {
                    if (value.Contains(invalidCharacter))
                    {
                        log.WarnFormat("Dordalor Root directory path contains an invalid character. Parameter value is {0}, invalid character is {1}", value, invalidCharacter);
                        return false;
                    }
                }

                if (!Path.IsPathRooted(value))
                {
                    log.WarnFormat("Syncplicty Root directory path is not rooted. Parameter value is {0}.", value);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                log.WarnFormat("Syncplicty Root directory path is not valid. Parameter value is {0}. Error details {1}", value, e.Message);
                return false;
            }
        }

        public bool ShouldShowSyncFolder
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Returns false until EndUpdateCredentials has loaded the company policy.
        /// </summary>
        public bool IsSpecialSyncPointsPreconfigured
        {
            get
            {
                if (policy == null)
                {
                    return false;
                }
                return policy.ClientPreconfiguredPolicy == ClientPreconfiguredPolicy.Administrator;
            }
        }

        /// <summary>
        /// list of special syncpoints that will be mapped automatically
        /// </summary>
        public ObservableCollection<SyncPointToMapModel> SpecialSyncPoints
        {
            get
            {
                if (specialSyncPoints == null)
                {
                    specialSyncPoints = new ObservableCollection<SyncPointToMapModel>();
                }
                return specialSyncPoints;
            }
        }

        /// <summary>
        /// Maps the special sync points the user ticked, then goes to the custom screen or the
        /// tutorial; the work is queued on uiLocator.Fiber.
        /// </summary>
        public void MapSpecialSyncPoints()
        {
            Error = false;
            ErrorMessage = string.Empty;
            uiLocator.Fiber.Enqueue(() =>
                 {
                     Action action = null;
                     // With no special sync points there is nothing to map, so navigation happens
                     // at once without the background step.
                     if (specialSyncPoints.Any())
                     {
                         action = () =>
                         {
                             // Only items with WillMap set are mapped; the rest are left alone.
                             var specialSyncPointsToMap = specialSyncPoints.Where(sp => sp.WillMap).ToArray();
                             if (specialSyncPointsToMap.Any())
                             {
                                 log.InfoFormat("Initial mapping of special syncpoints: {0}", string.Join(", ", specialSyncPointsToMap.Select(sp => string.Format("{0}({1})", sp.Name, sp.Id)).ToArray()));
                                 foreach (var sp in specialSyncPointsToMap)
                                 {
                                     try
                                     {
                                         // Each point goes to the path built from its chosen
                                         // Location; one failed map is logged and the rest still
                                         // run.
                                         syncService.Map(sp.Id, uiPlatform.GetSyncPointPath(sp.OriginalSyncPoint, sp.Location, ""));
                                     }
                                     catch (Exception exception)
                                     {
                                         log.Warn(string.Format("Error mapping of special syncpoint {0}({1})", sp.Name, sp.Id), exception);
                                     }
                                 }
                             }
                         };
                         ActionIsInProgress = true;
                         // The action runs through the delegate's asynchronous BeginInvoke, and
                         // EndMapSpecialSyncPoints runs through the Fiber.Handle wrapper when it
                         // finishes.
                         action.BeginInvoke(uiLocator.Fiber.Handle(EndMapSpecialSyncPoints), null);
                     }
                     else
                     {
                         if (CustomSyncPoints.Any())
                         {
                             HandleNavigateToCustomSyncPoints();
                         }
                         else
                         {
                             HandleNavigateToTutorial();
                         }
                     }
                 });
        }

        /// <summary>
        /// Navigates on after special mapping; the finally block clears ActionIsInProgress even if
        /// navigation throws.
        /// </summary>
        private void EndMapSpecialSyncPoints(IAsyncResult ar)
        {
            try
            {
                ActionCompleted = true;
                if (CustomSyncPoints.Any())
                {
                    HandleNavigateToCustomSyncPoints();
                }
                else
                {
                    HandleNavigateToTutorial();
                }
            }
            finally
            {
                ActionIsInProgress = false;
            }
        }

        public bool CanMapSpecialSyncPoints
        {
            get
            {
                return true;
            }
        }



        public ObservableCollection<SyncPointToMapModel> CustomSyncPoints
        {
            get
            {
                if (customSyncPoints == null)
                {
                    customSyncPoints = new ObservableCollection<SyncPointToMapModel>();
                }
                return customSyncPoints;
            }
        }

        /// <summary>
        /// Computed from customSyncPoints on first read and then cached, so items added to
        /// CustomSyncPoints later are not reflected here.
        /// </summary>
        public ObservableCollection<SyncPointsSizeOnDriveModel> CustomSyncPointsOnDrive
        {
            get
            {
                if (customSyncPointsOnDrive == null)
                {
                    customSyncPointsOnDrive = SyncPointSizeOnDriveCalculationAndValidation.RootDrivesListWithSpaceRequirements(customSyncPoints);
                }
                return customSyncPointsOnDrive;
            }
        }

        /// <summary>
        /// Maps the ticked special points together with the custom points that are both ticked and
        /// enabled, then moves to the tutorial.
        /// </summary>
        public void MapCustomSyncPoints()
        {
            Action action = () =>
                                {
                                    // Union drops items equal to ones already taken, so a point
                                    // present in both lists is mapped once.
                                    var selectedToMap = specialSyncPoints.Where(sp => sp.WillMap).Union(customSyncPoints.Where(sp => sp.WillMap && sp.Enabled)).ToArray();
                                    if (selectedToMap.Any())
                                    {
                                        log.InfoFormat("Initial mapping of syncpoints: {0}", string.Join(", ", selectedToMap.Select(sp => string.Format("{0}({1})", sp.Name, sp.Id)).ToArray()));
                                    }
                                    foreach (var sp in selectedToMap)
                                    {
                                        try
                                        {
                                            syncService.Map(sp.Id, uiPlatform.GetSyncPointPath(sp.OriginalSyncPoint, sp.Location, ""));
                                        }
                                        catch (Exception exception)
                                        {
                                            log.Warn(string.Format("Error mapping of syncpoint {0}({1})", sp.Name, sp.Id), exception);
                                        }
                                    }
                                };
            Error = false;
            ErrorMessage = string.Empty;
            ActionIsInProgress = true;
            // Mapping runs through the delegate's asynchronous BeginInvoke; EndMapCustomSyncPoints
            // runs through the Fiber.Handle wrapper when it finishes.
            action.BeginInvoke(uiLocator.Fiber.Handle(EndMapCustomSyncPoints), null);
        }

        /// <summary>
        /// Moves on to the tutorial decision; the finally block clears ActionIsInProgress even if
        /// navigation throws.
        /// </summary>
        private void EndMapCustomSyncPoints(IAsyncResult ar)
        {
            try
            {
                ActionCompleted = true;
                HandleNavigateToTutorial();
            }
            finally
            {
                ActionIsInProgress = false;
            }
        }

        public bool CanMapCustomSyncPoints
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Treats the run as an upgrade when the settings hold a non-empty previous
        /// ApplicationVersion.
        /// </summary>
        private static bool IsUpgrade()
        {
            return !string.IsNullOrEmpty(UI.WPF.Properties.Settings.Default.GetPreviousVersion("ApplicationVersion") as string);
        }

        /// <summary>
        /// Moves one tutorial step forward; any step not listed is ignored.
        /// </summary>
        public void Next(RegistrationStep currentTutorialStep)
        {
            switch (currentTutorialStep)
            {
                case RegistrationStep.TutorialStep0:
                    // On an upgrade, the tutorial ends after step 0 and skips steps 1 to 5.
                    RaiseNavigateTo(IsUpgrade() ? RegistrationStep.TutorialsComplete : RegistrationStep.TutorialStep1);
                    break;
                case RegistrationStep.TutorialStep1:
                    RaiseNavigateTo(RegistrationStep.TutorialStep2);
                    break;
                case RegistrationStep.TutorialStep2:
                    RaiseNavigateTo(RegistrationStep.TutorialStep3);
                    break;
                case RegistrationStep.TutorialStep3:
                    RaiseNavigateTo(RegistrationStep.TutorialStep4);
                    break;
                case RegistrationStep.TutorialStep4:
                    RaiseNavigateTo(RegistrationStep.TutorialStep5);
                    break;
                case RegistrationStep.TutorialStep5:
                    RaiseNavigateTo(RegistrationStep.Done);
                    break;
            }
        }

        /// <summary>
        /// Moves one tutorial step back; step 0 and any step not listed do nothing.
        /// </summary>
        public void Previous(RegistrationStep currentTutorialStep)
        {
            switch (currentTutorialStep)
            {
                case RegistrationStep.TutorialStep1:
                    RaiseNavigateTo(RegistrationStep.TutorialStep0);
                    break;
                case RegistrationStep.TutorialStep2:
                    RaiseNavigateTo(RegistrationStep.TutorialStep1);
                    break;
                case RegistrationStep.TutorialStep3:
                    RaiseNavigateTo(RegistrationStep.TutorialStep2);
                    break;
                case RegistrationStep.TutorialStep4:
                    RaiseNavigateTo(RegistrationStep.TutorialStep3);
                    break;
                case RegistrationStep.TutorialStep5:
                    RaiseNavigateTo(RegistrationStep.TutorialStep4);
                    break;
            }
        }

        /// <summary>
        /// Resumes syncing if it is paused, as EndUpdateCredentials leaves it, and then finishes
        /// the wizard.
        /// </summary>
        public void Done()
        {
            if (uiLocator.SyncService.GetTransferInformation().IsPaused)
            {
                uiLocator.SyncService.Resume();
            }
            RaiseNavigateTo(RegistrationStep.Done);
        }

        public bool CanDone
        {
            get
            {
                return true;
            }
        }

        public bool IsUserIRMType
        {
            get { return isUserIRMType; }
            set
            {
                isUserIRMType = value;
            }
        }
        public void Start(RegistrationStep registrationStep = RegistrationStep.Login)
        {
            uiLocator.Fiber.Enqueue(() => RaiseNavigateTo(registrationStep));
        }

        /// <summary>
        /// Add and remove build a new delegate from the current one and swap it in with
        /// Interlocked.CompareExchange, retrying if another thread changed navigateTo between the
        /// read and the swap.
        /// </summary>
        public event EventHandler<EventArgs<RegistrationStep>> NavigateTo
        {
            add
            {
                EventHandler<EventArgs<RegistrationStep>> handlerCopy;
                EventHandler<EventArgs<RegistrationStep>> newEventHandler;
                do
                {
                    handlerCopy = navigateTo;
                    newEventHandler = (EventHandler<EventArgs<RegistrationStep>>)Delegate.Combine(handlerCopy, value);
                } while (Interlocked.CompareExchange(ref navigateTo, newEventHandler, handlerCopy) != handlerCopy);
            }
            remove
            {
                EventHandler<EventArgs<RegistrationStep>> handlerCopy;
                EventHandler<EventArgs<RegistrationStep>> newEventHandler;
                do
                {
                    handlerCopy = navigateTo;
                    newEventHandler = (EventHandler<EventArgs<RegistrationStep>>)Delegate.Remove(handlerCopy, value);
                } while (Interlocked.CompareExchange(ref navigateTo, newEventHandler, handlerCopy) != handlerCopy);
            }
        }

        /// <summary>
        /// Records the step and fires NavigateTo; the handler is copied to a local first, so a
        /// concurrent removal cannot null it between the check and the call.
        /// </summary>
        protected void RaiseNavigateTo(RegistrationStep nextStep)
        {
            currentStep = nextStep;
            var handler = navigateTo;
            if (handler != null)
            {
                handler(this, new EventArgs<RegistrationStep>(nextStep));
            }
        }

        /// <summary>
        /// Resumes syncing if it is still paused and disposes every sync point model in both lists.
        /// </summary>
        public void Dispose()
        {
            if (uiLocator.SyncService.GetTransferInformation().IsPaused)
            {
                uiLocator.SyncService.Resume();
            }
            CustomSyncPoints.Concat(SpecialSyncPoints).DisposeAllSyncPointModels();
        }

        /// <summary>
        /// Allows only mounted network resources and mounted local disk drives; every other drive
        /// type returns false.
        /// </summary>
        public bool CanMapSyncPointCheck(string selectedPath)
        {
            switch (ExternalMappedDriveChecker.CheckDriveType(new SyncPath(selectedPath)))
            {
                case DriveTypes.MountedNetworkResources:
                case DriveTypes.MountedLocalDiskDrive:
                    return true;
            }
            return false;
        }
    }

}
