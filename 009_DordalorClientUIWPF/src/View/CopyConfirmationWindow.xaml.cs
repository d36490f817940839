/*
 * Shows a confirmation window that copies a shared link's URL to the clipboard as soon as it is
 * built with a view model. While the window is open, the view model's error and message events are
 * shown as dialogs owned by this window. Those handlers are removed when the window closes.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View {
    /// <summary>
    /// Interaction logic for CopyConfirmationWindow.xaml
    /// </summary>
    public partial class CopyConfirmationWindow {

        public CopyConfirmationWindow() {
            InitializeComponent();
        }

        public CopyConfirmationWindow(ISharedLinkVM sharedLinkVM) : this() {
            DataContext = sharedLinkVM;
            var viewModel = DataContext as ISharedLinkVM;
            // The copy happens during construction, before the window is shown, so SharedLink must
            // already be set on the view model.
            Clipboard.SetText(viewModel.SharedLink.URL);
            sharedLinkVM.ReportError += ViewModel_ReportError;
            sharedLinkVM.ReportMessage += ViewModel_ReportMessage;
            Closed += CopyConfirmationWindow_Closed;
        }

        /// <summary>
        /// Detaching stops a view model that outlives this window from still routing its reports to
        /// this window.
        /// </summary>
        private void CopyConfirmationWindow_Closed(object sender, EventArgs e) {
            var viewModel = DataContext as ISharedLinkVM;
            if (viewModel != null) {
                viewModel.ReportError -= ViewModel_ReportError;
                viewModel.ReportMessage -= ViewModel_ReportMessage;
            }
        }

        private void ViewModel_ReportMessage(MessageEventArgs msgEventArg) {
            ErrorHelper.DisplayMessageToUser(msgEventArg, this);
        }

        private void ViewModel_ReportError(ErrorEventArgs errorEventArg) {
            ErrorHelper.DisplayErrorToUser(errorEventArg, this);
        }
    }
}
