/*
 * Shows the confirmation that a shared link has been copied. Constructing it with a view model
 * copies that view model's SharedLink URL to the clipboard at once and binds the view model as
 * DataContext. It also routes the view model's ReportError and ReportMessage events to
 * ErrorHelper, passing this window along. The OK button closes the window, and the Closed handler
 * removes both subscriptions.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;

namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    /// <summary>
    /// Interaction logic for CopyConfirmationWindow.xaml
    /// </summary>
    public partial class CopyConfirmationWindow : Window
    {
        /// <summary>
        /// Set only by the view-model constructor; it stays null when the parameterless constructor
        /// is used, which is why the Closed handler checks it.
        /// </summary>
        private readonly ISharedLinkViewModel viewModel;

        public CopyConfirmationWindow()
        {
            this.InitializeComponent();
        }

        public CopyConfirmationWindow(ISharedLinkViewModel sharedLinkViewModel)
            : this()
        {
            // The null check throws before either assignment, so the field and DataContext are set
            // together or not at all.
            this.DataContext = this.viewModel = sharedLinkViewModel ?? throw new ArgumentNullException(nameof(sharedLinkViewModel));
            Clipboard.SetText(sharedLinkViewModel.SharedLink.URL);

            sharedLinkViewModel.ReportError += this.ViewModel_ReportError;
            sharedLinkViewModel.ReportMessage += this.ViewModel_ReportMessage;

            this.Closed += this.CopyConfirmationWindow_Closed;
        }

        private void CopyConfirmationWindow_Closed(object sender, EventArgs e)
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
