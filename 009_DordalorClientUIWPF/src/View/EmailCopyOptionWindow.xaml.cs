/*
 * Lets the user choose between copying and emailing a shared link. The choice arrives as
 * view-model events, not as button handlers in this code-behind. CopyFileLink, EmailFileLink and
 * SharedLinkEmailed each lead to a follow-up window, opened through ToggleWindows on the same view
 * model. Error and message events become dialogs owned by this window, and all five subscriptions
 * are dropped when it closes.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.UIExtensions;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View {
    /// <summary>
    /// Interaction logic for EmailCopyOptionWindow.xaml
    /// </summary>
    public partial class EmailCopyOptionWindow {
        /// <summary>
        /// Kept in a field so the close handler and the follow-up windows use the instance given to
        /// the constructor, not whatever DataContext holds later.
        /// </summary>
        private readonly ISharedLinkVM sharedLinkVM;

        public EmailCopyOptionWindow() {
            InitializeComponent();
        }

        public EmailCopyOptionWindow(ISharedLinkVM sharedLinkVM) : this() {
            DataContext = this.sharedLinkVM = sharedLinkVM;
            this.sharedLinkVM.ReportError += ViewModel_ReportError;
            this.sharedLinkVM.ReportMessage += ViewModel_ReportMessage;
            this.sharedLinkVM.CopyFileLink += viewModel_CopyFileLink;
            this.sharedLinkVM.EmailFileLink += viewModel_EmailFileLink;
            this.sharedLinkVM.SharedLinkEmailed += viewModel_SharedLinkEmailed;
            Closed += SecondLayerAuthenticationPassword_Closed;
        }

        private void ViewModel_ReportMessage(MessageEventArgs msgEventArg)
        {
            ErrorHelper.DisplayMessageToUser(msgEventArg, this);
        }

        private void ViewModel_ReportError(ErrorEventArgs errorEventArg)
        {
            ErrorHelper.DisplayErrorToUser(errorEventArg, this);
        }

        private void SecondLayerAuthenticationPassword_Closed(object sender, EventArgs e) {
            if (sharedLinkVM != null) {
                sharedLinkVM.ReportError -= ViewModel_ReportError;
                sharedLinkVM.ReportMessage -= ViewModel_ReportMessage;
                sharedLinkVM.CopyFileLink -= viewModel_CopyFileLink;
                sharedLinkVM.EmailFileLink -= viewModel_EmailFileLink;
                sharedLinkVM.SharedLinkEmailed -= viewModel_SharedLinkEmailed;
            }
        }

        /// <summary>
        /// The same view model is passed on, so the next window works with the link and state this
        /// one already holds.
        /// </summary>
        private void viewModel_SharedLinkEmailed() {
            this.ToggleWindows(new EmailConfirmationWindow(sharedLinkVM), true);
        }

        private void viewModel_CopyFileLink() {
            this.ToggleWindows(new CopyConfirmationWindow(sharedLinkVM), true);
        }

        private void viewModel_EmailFileLink() {
            this.ToggleWindows(new EmailSharedLinkWindow(sharedLinkVM), true);
        }
    }
}
