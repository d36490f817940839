/*
 * Shows a confirmation window bound to an ISharedLinkVM and turns the view model's ReportError and
 * ReportMessage events into message boxes owned by this window. The handlers are attached in the
 * view-model constructor and detached again when the window closes.
 */
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Interaction logic for EmailConfirmationWindow.xaml
    /// </summary>
    public partial class EmailConfirmationWindow : Window
    {
        /// <summary>
        /// Used when no view model is supplied; no events are wired.
        /// </summary>
        public EmailConfirmationWindow()
        {
            InitializeComponent();
        }

        public EmailConfirmationWindow(ISharedLinkVM sharedLinkVM)
            : this()
        {
            DataContext = sharedLinkVM;
            sharedLinkVM.ReportError += ViewModel_ReportError;
            sharedLinkVM.ReportMessage += ViewModel_ReportMessage;
            // Detaching on close lets the view model drop its references to this window.
            this.Closed += EmailConfirmationWindow_Closed;
        }

        private void EmailConfirmationWindow_Closed(object sender, System.EventArgs e)
        {
            var viewModel = this.DataContext as ISharedLinkVM;
            if (viewModel != null)
            {
                viewModel.ReportError -= ViewModel_ReportError;
                viewModel.ReportMessage -= ViewModel_ReportMessage;
            }
        }

        private void ViewModel_ReportMessage(MessageEventArgs msgEventArg)
        {
            msgEventArg.DisplayMessageToUser(this);
        }

        private void ViewModel_ReportError(ErrorEventArgs errorEventArg)
        {
            errorEventArg.DisplayErrorToUser(this);
        }
    }
}
