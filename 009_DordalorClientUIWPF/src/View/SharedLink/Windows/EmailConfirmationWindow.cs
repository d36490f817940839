/*
 * Shows the confirmation after a shared link has been emailed. The view-model constructor sets the
 * view model as DataContext and routes its ReportError and ReportMessage events to ErrorHelper
 * with this window, and the OK button closes it.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;

namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    /// <summary>
    /// Interaction logic for EmailConfirmationWindow.xaml
    /// </summary>
    public partial class EmailConfirmationWindow : Window
    {
        private readonly ISharedLinkViewModel viewModel;

        public EmailConfirmationWindow()
        {
            this.InitializeComponent();
        }

        public EmailConfirmationWindow(ISharedLinkViewModel sharedLinkViewModel) : this()
        {
            // There is no null check here; with a null argument the first event subscription below
            // throws a NullReferenceException.
            this.DataContext = this.viewModel = sharedLinkViewModel;

            sharedLinkViewModel.ReportError += this.ViewModel_ReportError;
            sharedLinkViewModel.ReportMessage += this.ViewModel_ReportMessage;

            this.Closed += this.EmailConfirmationWindow_Closed;
        }

        /// <summary>
        /// Detaches both handlers so the view model no longer holds this window or calls into it
        /// after closing; this is skipped when the parameterless constructor left the field null.
        /// </summary>
        private void EmailConfirmationWindow_Closed(object sender, EventArgs e)
        {
            if (this.viewModel != null)
            {
                this.viewModel.ReportError -= this.ViewModel_ReportError;
                this.viewModel.ReportMessage -= this.ViewModel_ReportMessage;
            }
        }

        private void ViewModel_ReportMessage(MessageEventArgs msgEventArg)
        {
            ErrorHelper.DisplayMessageToUser(msgEventArg, this.viewModel.UILocator, this);
        }

        private void ViewModel_ReportError(ErrorEventArgs errorEventArg)
        {
            ErrorHelper.DisplayErrorToUser(errorEventArg, this.viewModel.UILocator, this);
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
