using System.Threading.Tasks;
using System.Windows;
using Dordalor.Client.UI.WPF.View.SharedLink.Windows;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;

namespace Dordalor.Client.UI.WPF.View.SharedLink
{
    /// <summary>
    /// Picks the first window of the shared-link flow for a file (UILocator.CreateSharedLinkWindow):
    /// none when the file's protection state does not allow a link, the plain window when no link
    /// options can be shown, the password step when the link needs one, else the email-or-copy
    /// choice.
    /// </summary>
    public static class SharedLinkWindow
    {
        public static async Task<Window> CreateSharedLinkWindow(SharedLinkViewModel viewModel)
        {
            if (!await viewModel.VerifyProtectionState())
            {
                return null;
            }

            if (!viewModel.CanShowSharedLinkOptions())
            {
                return new NoSecuritySharedLinkWindow(viewModel);
            }

            if (viewModel.PasswordRequired)
            {
                return new SecondLayerAuthenticationPassword(viewModel);
            }

            return new EmailCopyOptionWindow(viewModel);
        }
    }
}
