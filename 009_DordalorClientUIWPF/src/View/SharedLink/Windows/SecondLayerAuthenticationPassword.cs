/*
 * Asks for a second-layer password on a shared link, then moves on to a copy or email
 * confirmation. The constructor marks the view model as requiring a password, binds it as
 * DataContext and subscribes to four of its events. Error and message reports go to ErrorHelper,
 * while CopyFileLink and SharedLinkEmailed each create a confirmation window on the same view
 * model and pass it to ToggleWindows. Closing the window removes all four handlers.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
using Dordalor.Client.UI.WPF.Windows;

namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    /// <summary>
    /// Interaction logic for SecondLayerAuthenticationPassword.xaml
    /// </summary>
    public partial class SecondLayerAuthenticationPassword : Window
    {
        private readonly SharedLinkViewModel viewModel;

        public SecondLayerAuthenticationPassword()
        {
            this.InitializeComponent();
        }

        public SecondLayerAuthenticationPassword(SharedLinkViewModel sharedLinkViewModel)
            : this()
        {
            // Set before the view model becomes the DataContext, so bindings see the flag already
            // true when they attach; nothing in this window resets it, so the shared view model
            // keeps it after closing.
            sharedLinkViewModel.PasswordRequired = true;
            this.DataContext = this.viewModel = sharedLinkViewModel;

            this.viewModel.ReportError += this.ViewModel_ReportError;
            this.viewModel.ReportMessage += this.ViewModel_ReportMessage;
            this.viewModel.CopyFileLink += this.ViewModel_CopyFileLink;
            this.viewModel.SharedLinkEmailed += this.ViewModel_SharedLinkEmailed;
            this.Closed += this.SecondLayerAuthenticationPassword_Closed;
        }

        private void ViewModel_ReportMessage(MessageEventArgs msgEventArg)
        {
            ErrorHelper.DisplayMessageToUser(msgEventArg, this.viewModel.UILocator, this);
        }

        private void ViewModel_ReportError(ErrorEventArgs errorEventArg)
        {
            ErrorHelper.DisplayErrorToUser(errorEventArg, this.viewModel.UILocator, this);
        }

        private void SecondLayerAuthenticationPassword_Closed(object sender, EventArgs e)
        {
            if (this.viewModel != null)
            {
                this.viewModel.ReportError -= this.ViewModel_ReportError;
                this.viewModel.ReportMessage -= this.ViewModel_ReportMessage;

                this.viewModel.CopyFileLink -= this.ViewModel_CopyFileLink;
                this.viewModel.SharedLinkEmailed -= this.ViewModel_SharedLinkEmailed;
            }
        }

        private void ViewModel_SharedLinkEmailed()
        {
            this.ToggleWindows(new EmailConfirmationWindow(this.viewModel));
        }

        /// <summary>
        /// The copy confirmation receives this same view model, and its constructor copies the view
        /// model's link URL to the clipboard.
        /// </summary>
        private void ViewModel_CopyFileLink()
        {
            this.ToggleWindows(new CopyConfirmationWindow(this.viewModel));
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
