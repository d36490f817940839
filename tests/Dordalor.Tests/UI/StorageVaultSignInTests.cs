using System;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Xunit;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Signing in to a storage vault (the second layer of authentication): a refused password is
    /// marked and the window stays; a new password is sent only when it matches its confirmation.
    /// </summary>
    public class StorageVaultSignInTests
    {
        private readonly SetupRig rig = new SetupRig();
        /// <summary>
        /// A vault that signs in by password. Its address uses the reserved .invalid domain, and
        /// the service is faked.
        /// </summary>
        private readonly StorageEndpoint vault = new StorageEndpoint(Guid.NewGuid(), "vault", 1, default(TransferHttpProtocolVersion), new[] { "https://vault.invalid" },
            AuthenticationMethod.Password, false, false, null, default(CertificateAuthenticationStatus), null, false);

        private StorageEndpointAuthViewModel NewSignIn(string password, string confirmation = null)
        {
            var viewModel = new StorageEndpointAuthViewModel(rig.UILocator, vault, SetupRig.Folder(8, "Vaulted"));
            // The view model reads the passwords through these delegates.
            viewModel.PasswordDelegate = () => password;
            viewModel.ConfirmPasswordDelegate = () => confirmation;
            return viewModel;
        }

        private static void Run(DelegateCommand command, StorageEndpointAuthViewModel viewModel)
        {
            // The command finishes its work in the background. The test waits up to ten seconds
            // for ActionIsInProgress to drop, and fails if it does not.
            command.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => !viewModel.ActionIsInProgress, 10000));
        }

        [Fact]
        public void ARefusedPasswordIsMarkedAndTheRightOneSignsIn()
        {
            rig.SyncService.On("ObtainAndSetStorageEndpointTokenViaPassword", a =>
            {
                // a[0] is the vault's id and a[1] is the password.
                if ((string)a[1] != "right") throw new InvalidPasswordException("bad password");
                return null;
            });
            var closed = 0;
            var wrong = NewSignIn("wrong");
            wrong.Close += (s, e) => closed++;
            Run(wrong.AuthenticateWithPasswordCommand, wrong);
            Assert.True(wrong.InvalidPassword);
            Assert.False(wrong.SuccessfullyAuthenticated);
            // A refused password leaves the window open.
            Assert.Equal(0, closed);

            var right = NewSignIn("right");
            right.Close += (s, e) => closed++;
            Run(right.AuthenticateWithPasswordCommand, right);
            Assert.True(right.SuccessfullyAuthenticated);
            // The window is told to close just after the sign-in stops being in progress.
            Assert.True(SpinWait.SpinUntil(() => closed == 1, 10000));
            // Index 1 is the second call, the one with the right password. The first call was the
            // refused one.
            Assert.Equal(vault.Id, rig.SyncService.CallsTo("ObtainAndSetStorageEndpointTokenViaPassword")[1][0]);
        }

        [Fact]
        public void OnlyAValidConfirmationCodeLeadsToTheNewPassword()
        {
            rig.SyncService.On("ValidateConfirmationCode", a => (string)a[1] == "777");
            var switched = 0;
            var viewModel = NewSignIn(null);
            viewModel.SwitchToNewPasswordControl += (s, e) => switched++;
            // The fake accepts only "777", so this code is refused.
            viewModel.ConfirmationCode = "111";
            Run(viewModel.ValidateConfirmationCodeCommand, viewModel);
            Assert.True(viewModel.InvalidConfirmationCode);
            Assert.Equal(0, switched);

            viewModel.ConfirmationCode = "777";
            Run(viewModel.ValidateConfirmationCodeCommand, viewModel);
            Assert.False(viewModel.InvalidConfirmationCode);
            Assert.Equal(1, switched);
        }

        [Fact]
        public void ANewPasswordThatDoesNotMatchItsConfirmationIsNotSent()
        {
            var viewModel = NewSignIn("Secret-12345", "Secret-12346");
            viewModel.ConfirmationCode = "777";
            // No wait is needed here. The mismatch is marked as soon as Execute returns, and the
            // service is never asked.
            viewModel.AuthenticateWithConfirmationCodeCommand.Execute(null);
            Assert.True(viewModel.PasswordsDoNotmatch);
            Assert.Empty(rig.SyncService.CallsTo("ObtainAndSetStorageEndpointTokenViaConfirmationCode"));
        }
    }
}
