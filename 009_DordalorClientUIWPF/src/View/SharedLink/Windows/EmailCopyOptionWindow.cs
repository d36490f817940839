/*
 * Lets the user choose between emailing and copying a shared link, then hands off to the matching
 * confirmation window. The view model is the DataContext, and ReportError and ReportMessage go to
 * ErrorHelper. Its CopyFileLink and SharedLinkEmailed events each build a confirmation window on
 * the same view model and pass it to ToggleWindows. All four subscriptions are removed when the
 * window closes.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
using Dordalor.Client.UI.WPF.Windows;

namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    /// <summary>
    /// Interaction logic for EmailCopyOptionWindow.xaml
    /// </summary>
    public partial class EmailCopyOptionWindow : Window
    {
        private readonly SharedLinkViewModel viewModel;

        public EmailCopyOptionWindow()
        {
            this.InitializeComponent();
        }

        public EmailCopyOptionWindow(SharedLinkViewModel sharedLinkViewModel)
            : this()
        {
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

        /// <summary>
        /// Removes every handler added in the constructor, including the two navigation events. A
        /// later CopyFileLink or SharedLinkEmailed raised on the shared view model therefore does
        /// not open another confirmation from this closed window.
        /// </summary>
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

        /// <summary>
        /// The new window gets the same view model instance, so the link and the state entered here
        /// carry over to the confirmation.
        /// </summary>
        private void ViewModel_SharedLinkEmailed()
        {
            this.ToggleWindows(new EmailConfirmationWindow(this.viewModel));
        }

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
