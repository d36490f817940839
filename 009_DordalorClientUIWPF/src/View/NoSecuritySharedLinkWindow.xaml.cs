/*
 * Binds a shared-link window to the given view model. While the window is open, that view model's
 * error and message events are shown as dialogs owned by this window. Both handlers are removed
 * when the window closes.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.UIExtensions;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View {
    /// <summary>
    /// Interaction logic for NoSecuritySharedLinkWindow.xaml
    /// </summary>
    public partial class NoSecuritySharedLinkWindow {

        public NoSecuritySharedLinkWindow() {
            InitializeComponent();
        }

        public NoSecuritySharedLinkWindow(ISharedLinkVM sharedLinkVM) : this() {
            DataContext = sharedLinkVM;
            sharedLinkVM.ReportError += ViewModel_ReportError;
            sharedLinkVM.ReportMessage += ViewModel_ReportMessage;
            Closed += NoSecuritySharedLinkWindow_Closed;
        }

        /// <summary>
        /// The view model is read back from DataContext; the null check means a window built with
        /// the parameterless constructor closes without error.
        /// </summary>
        private void NoSecuritySharedLinkWindow_Closed(object sender, EventArgs e) {
            var sharedLinkVM = DataContext as ISharedLinkVM;
            if (sharedLinkVM != null) {
                sharedLinkVM.ReportError -= ViewModel_ReportError;
                sharedLinkVM.ReportMessage -= ViewModel_ReportMessage;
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
