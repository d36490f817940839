using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dordalor.Client;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Setup;
using Xunit;
using RegionalOrchestrationLayer = Dordalor.Client.Sync.RegionalOrchestrationLayer;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The IRM edition's setup (004 SetupWindow, opened by 005's MainWindow at every start): the
    /// window makes the setup view model, starts it at its first step and, at each step the model
    /// navigates to, shows that step's page, whose button asks the model for the next step; Done
    /// closes the window.
    /// </summary>
    public class SetupIrmTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "uia-irm-" + Guid.NewGuid().ToString("N"));
        private readonly SetupRig rig = new SetupRig();

        public SetupIrmTests() => Directory.CreateDirectory(root);

        public void Dispose() => Directory.Delete(root, true);

        [Fact]
        public void AComputerWhoseTokenTheServiceRefusedSignsInAgainAndKeepsItsMachine()
        {
            var machineId = Guid.NewGuid();
            var machineToken = SetupRig.Secure("machine-token");
            rig.Settings.Object.MachineId = machineId;
            rig.Settings.Object.MachineToken = machineToken;
            rig.SyncService
                .On("GetHomeRegionalOrchestrationLayer", a => new RegionalOrchestrationLayer(3, "home", null, null, null, true, true))
                .On("HasWritePermissionAtPath", a => true);
            rig.Web.On("GetTokens", a => new[] { new Token { Id = "user-token" } });

            // As SetupWindow makes it when its check of the stored token fails.
            var setup = new SetupViewModel(rig.ServiceLocator, rig.UILocator, false, RegistrationStep.Login);
            var steps = new List<RegistrationStep>();
            setup.NavigateTo += (sender, e) =>
            {
                steps.Add(e.Item);
                if (e.Item == RegistrationStep.MapMachine)
                {
                    setup.DordalorFolderLocation = Path.Combine(root, "Dordalor") + Path.DirectorySeparatorChar;
                }
                if (e.Item != RegistrationStep.Login && e.Item != RegistrationStep.Done)
                {
                    setup.Next(e.Item);
                }
            };
            setup.Email = "ann@example.com";
            setup.PasswordDelegate = () => SetupRig.Secure("secret");

            setup.Start(setup.InitialStep);
            setup.Next(RegistrationStep.Login);

            Assert.Equal(new[] { RegistrationStep.Login, RegistrationStep.MapMachine }
                .Concat(Enumerable.Range(0, 7).Select(i => RegistrationStep.TutorialStep1 + i))
                .Concat(new[] { RegistrationStep.Done }), steps);
            Assert.Empty(rig.Web.CallsTo("PostMachines"));
            var credentials = rig.SyncService.CallsTo("UpdateCredentials").Single();
            Assert.Equal(machineId, credentials[0]);
            Assert.Same(machineToken, credentials[1]);
            Assert.True(Directory.Exists(Path.Combine(root, "Dordalor")));
        }
    }
}
