using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel;
using CanMapAtPathStatus = Dordalor.Client.Sync.CanMapAtPathStatus;
using SyncPointViewToMapViewModel = Dordalor.Client.UI.WPF.ViewModel.Common.SyncPointViewToMapViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Setup;
using Dordalor.Client.UI.WPF.Windows;
using Xunit;
using Messages = Dordalor.Client.UI.WPF.Resources.Messages;
using ClientMessages = Dordalor.Client.Resources.Messages;
using RegionalOrchestrationLayer = Dordalor.Client.Sync.RegionalOrchestrationLayer;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Registering this computer in the setup window: sign-in, the computer's name and Dordalor
    /// folder, the folders to sync. The computer is registered only with a machine token the
    /// service handed back.
    /// </summary>
    public class SetupRegistrationTests : IDisposable
    {
        /// <summary>
        /// A root unique to each test instance keeps tests from sharing folders; Dispose deletes it
        /// with everything under it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "uia-setup-" + Guid.NewGuid().ToString("N"));
        private readonly SetupRig rig = new SetupRig();
        private readonly List<RegistrationStep> steps = new List<RegistrationStep>();
        private readonly Guid machineId = Guid.NewGuid();

        public SetupRegistrationTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "Documents"));
            // Paths here end in a separator, the same form Folder produces, so a chosen folder can
            // equal Documents exactly.
            rig.Platform.On("get_DocumentsPath", a => new SyncPath(Path.Combine(root, "Documents") + Path.DirectorySeparatorChar));
            // The home layer's id is 3, which the token request must receive. Any path containing
            // "locked" is reported as not writable. Each folder to sync maps to "Team" under the
            // given folder.
            rig.SyncService
                .On("GetHomeRegionalOrchestrationLayer", a => new RegionalOrchestrationLayer(3, "home", null, null, null, true, true))
                .On("HasWritePermissionAtPath", a => !((string)a[0]).Contains("locked"))
                .On("GetSyncPointPath", a => Path.Combine((string)a[1], "Team"));
            // PostMachines echoes the name of the first machine posted and hands back a token; the
            // computer registers only when that token is present.
            rig.Web
                .On("GetTokens", a => new[] { new Token { Id = "user-token" } })
                .On("PostMachines", a => new[] { new Machine { Id = machineId, Name = ((Machine[])a[2])[0].Name, Token = SetupRig.Secure("machine-token"), TokenExpiresInSeconds = 3600 } });
        }

        public void Dispose() => Directory.Delete(root, true);

        private SetupViewModel NewSetup()
        {
            var setup = new SetupViewModel(rig.ServiceLocator, rig.UILocator, false, RegistrationStep.Login);
            // Every navigation is recorded, so a test can check where setup went and that it went
            // nowhere.
            setup.NavigateTo += (sender, e) => steps.Add(e.Item);
            setup.Email = "ann@example.com";
            setup.PasswordDelegate = () => SetupRig.Secure("secret");
            return setup;
        }

        private string Folder(string name) => Path.Combine(root, name) + Path.DirectorySeparatorChar;

        [Fact]
        public void TheUserSignsInNamesTheComputerAndIsRegisteredThenChoosesTheFoldersToSync()
        {
            rig.SyncService.On("GetSyncPoints", a => new[] { SetupRig.Folder(5, "Team") });
            var setup = NewSetup();

            // Signing in navigates exactly once, to MapMachine, and asks for tokens with the home
            // layer's id.
            setup.Next(RegistrationStep.Login);
            Assert.Equal(RegistrationStep.MapMachine, steps.Single());
            Assert.Equal(3, rig.Web.CallsTo("GetTokens").Single()[0]);

            setup.MachineName = "Ann's PC";
            setup.DordalorFolderLocation = Folder("Dordalor");
            // Registering creates the Dordalor folder, posts the machine with the user's token and
            // stores credentials under the id the service returned.
            setup.Next(RegistrationStep.MapMachine);

            Assert.True(Directory.Exists(Folder("Dordalor")));
            Assert.Equal("user-token", rig.Web.CallsTo("PostMachines").Single()[0]);
            var credentials = rig.SyncService.CallsTo("UpdateCredentials").Single();
            Assert.Equal(machineId, credentials[0]);
            Assert.Equal(RegistrationStep.CustomSyncPoints, steps.Last());

            // Only checked folders are mapped; Team lands under the Dordalor folder.
            setup.SyncPointsToMap.Single().IsChecked = true;
            setup.Next(RegistrationStep.CustomSyncPoints);
            var map = rig.SyncService.CallsTo("Map").Single();
            Assert.Equal(Path.Combine(Folder("Dordalor"), "Team"), map[1]);
            Assert.Equal(RegistrationStep.TutorialStep1, steps.Last());

            // Finishing the last tutorial step ends setup.
            setup.Next(RegistrationStep.TutorialStep7);
            Assert.Equal(RegistrationStep.Done, steps.Last());
        }

        [Fact]
        public void TheSignInFieldsAreCheckedBeforeAnythingIsSent()
        {
            var setup = NewSetup();
            // Each of these fails: empty, no @, nothing before @, nothing after @, a space, two @.
            foreach (var bad in new[] { "", "ann", "@example.com", "ann@", "ann lee@example.com", "a@b@c" })
            {
                setup.Email = bad;
                Assert.False(setup.IsEmailValid, bad);
            }
            setup.Next(RegistrationStep.Login);
            Assert.Contains(Messages.SetupLogin_EmailInvalid, setup.EmailErrors);
            // An invalid address stops sign-in before any call reaches the web service.
            Assert.Empty(rig.Web.Calls);

            setup.Email = "ann@example.com";
            setup.PasswordDelegate = () => SetupRig.Secure("");
            // An empty password blocks sign-in unless SSO is on, which needs no password.
            Assert.False(setup.CanLogin);
            setup.SSO = true;
            Assert.True(setup.CanLogin);
        }

        [Fact]
        public void TheLogInButtonIsAskedAgainWhenThePasswordIsTyped()
        {
            var setup = NewSetup();
            var typed = "";
            setup.PasswordDelegate = () => SetupRig.Secure(typed);
            var changed = new List<string>();
            setup.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            typed = "s";
            // The password is read only through the delegate, so the view model cannot see typing;
            // clearing its errors must raise a change for CanLogin, or the button would never be
            // asked again.
            setup.ClearPasswordErrors();
            Assert.Contains(nameof(setup.CanLogin), changed);
            Assert.True(setup.CanLogin);
        }

        [Fact]
        public void AFolderToSyncMovesOnlyToAPickedFolderWhereItCanBeMapped()
        {
            string shown = null;
            // A pick that can be mapped moves the folder and shows no alert.
            rig.UILocator.ShowFolderBrowserDialog = (path, description) => new FolderBrowserDialogResult(true, Folder("picked"));
            rig.UILocator.ShowCanNotMapAtPathAlertWindow = (message, reason) => shown = message;
            rig.SyncService.On("CanMap", a => CanMapAtPathStatus.True);
            var item = new SyncPointViewToMapViewModel(rig.UILocator, SetupRig.Folder(5, "Team"));
            item.ChangeLocationCommand.Execute(null);
            Assert.Equal(Folder("picked"), item.Location);
            Assert.Null(shown);

            // A pick that cannot be mapped shows the alert and leaves the folder at the earlier
            // pick.
            rig.UILocator.ShowFolderBrowserDialog = (path, description) => new FolderBrowserDialogResult(true, Folder("other"));
            rig.SyncService.On("CanMap", a => CanMapAtPathStatus.Invalid);
            item.ChangeLocationCommand.Execute(null);
            Assert.Equal(Folder("picked"), item.Location);
            Assert.NotNull(shown);
        }

        [Fact]
        public void TheComputerNameAndFolderMustBeValidAndNothingRegistersWithoutASignIn()
        {
            var setup = NewSetup();
            // 31 characters are refused and 30 accepted.
            setup.MachineName = new string('x', 31);
            setup.ValidateMachineName();
            Assert.Contains(Messages.SetupConfiguration_MachineNameInvalid, setup.CustomDataErrors);
            setup.ClearCustomDataErrors();
            setup.MachineName = new string('x', 30);
            setup.ValidateMachineName();
            Assert.Empty(setup.CustomDataErrors);

            // An empty location is refused, and so is Documents itself as the location.
            setup.DordalorFolderLocation = "";
            setup.ValidateDordalorFolderLocation();
            Assert.Contains(Messages.SetupConfiguration_FolderLocationInvalid, setup.CustomDataErrors);
            setup.ClearCustomDataErrors();
            setup.DordalorFolderLocation = Folder("Documents");
            setup.ValidateDordalorFolderLocation();
            Assert.Contains(Messages.SetupConfiguration_FolderLocationEqualsSpecialSyncPointPath, setup.CustomDataErrors);
            setup.ClearCustomDataErrors();
            // A folder the user cannot write to blocks the step.
            setup.DordalorFolderLocation = Folder("locked");
            setup.ValidateDordalorFolderLocation();
            Assert.False(setup.CanContinueFromMachineMapStep);
            setup.ClearCustomDataErrors();

            // Inside a special folder is allowed, with a warning.
            setup.DordalorFolderLocation = Path.Combine(root, "Documents", "Dordalor") + Path.DirectorySeparatorChar;
            setup.ValidateDordalorFolderLocation();
            Assert.Empty(setup.CustomDataErrors);
            Assert.True(setup.CanContinueFromMachineMapStep);
            Assert.False(string.IsNullOrEmpty(setup.FolderLocationWarning));

            // Valid name and folder, but no sign-in yet: nothing is posted, nothing stored.
            Assert.False(setup.CanMapMachine);
            // The name and folder are valid, but there is no user token because sign-in never ran.
            setup.Next(RegistrationStep.MapMachine);
            Assert.Empty(rig.Web.CallsTo("PostMachines"));
            Assert.Empty(rig.SyncService.CallsTo("UpdateCredentials"));
        }

        [Fact]
        public void AFailedSignInKeepsTheUserAtTheSignInPageWithTheReason()
        {
            var setup = NewSetup();
            // A 401 shows the invalid-credentials message, moves nowhere and clears the progress
            // flag so the user can try again.
            rig.Web.On("GetTokens", a => { throw new WebErrorException(HttpStatusCode.Unauthorized); });
            setup.Next(RegistrationStep.Login);
            Assert.Empty(steps);
            Assert.Equal(new[] { Messages.SetupLogin_InvalidCredentials }, setup.CustomDataErrors);
            Assert.False(setup.ActionIsInProgress);

            // GetTokens still throws here, yet the no-email message appears, so the home-layer
            // lookup comes before the token request.
            rig.SyncService.On("GetHomeRegionalOrchestrationLayer", a => null);
            setup.ClearCustomDataErrors();
            setup.Next(RegistrationStep.Login);
            Assert.Equal(new[] { ClientMessages.SetupLogin_NoEmailFound }, setup.CustomDataErrors);
            Assert.Empty(steps);
        }

        [Fact]
        public void AFailedMachineRegistrationLeavesTheComputerUnregistered()
        {
            var setup = NewSetup();
            // Sign in first, so a user token exists for the registration.
            setup.Next(RegistrationStep.Login);
            setup.DordalorFolderLocation = Folder("Dordalor");

            // A refused registration shows an error and clears the progress flag.
            rig.Web.On("PostMachines", a => { throw new WebErrorException(HttpStatusCode.Conflict, "name taken"); });
            setup.Next(RegistrationStep.MapMachine);
            Assert.NotEmpty(setup.CustomDataErrors);
            Assert.False(setup.ActionIsInProgress);

            // A machine handed back without a token does not register either.
            rig.Web.On("PostMachines", a => new[] { new Machine { Id = machineId, Name = "PC" } });
            setup.ClearCustomDataErrors();
            setup.Next(RegistrationStep.MapMachine);
            // A machine with no token gets the generic unexpected-error message.
            Assert.Equal(new[] { ClientMessages.SetupLogin_UnexpectedError }, setup.CustomDataErrors);

            // Neither failure stores credentials, and the last navigation is still the one made by
            // sign-in.
            Assert.Empty(rig.SyncService.CallsTo("UpdateCredentials"));
            Assert.Equal(RegistrationStep.MapMachine, steps.Last());
        }
    }
}
