/*
 * Displays a shared link that has no extra security. The view model becomes the DataContext, its
 * ReportError and ReportMessage events are shown through ErrorHelper with this window passed in,
 * and the Close button closes it.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;

namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    /// <summary>
    /// Interaction logic for NoSecuritySharedLinkWindow.xaml
    /// </summary>
    public partial class NoSecuritySharedLinkWindow : Window
    {
        private readonly ISharedLinkViewModel viewModel;

        public NoSecuritySharedLinkWindow()
        {
            this.InitializeComponent();
        }

        public NoSecuritySharedLinkWindow(ISharedLinkViewModel sharedLinkViewModel) : this()
        {
            // The field and DataContext receive the same instance; there is no null check, so a
            // null argument throws at the next line.
            this.DataContext = this.viewModel = sharedLinkViewModel;
            sharedLinkViewModel.ReportError += this.ViewModel_ReportError;
            sharedLinkViewModel.ReportMessage += this.ViewModel_ReportMessage;

            this.Closed += this.NoSecuritySharedLinkWindow_Closed;
        }

        /// <summary>
        /// Removing the handlers on close stops the view model from keeping this window reachable
        /// and from raising reports into it; the field is null only after the parameterless
        /// constructor.
        /// </summary>
        private void NoSecuritySharedLinkWindow_Closed(object sender, EventArgs e)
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

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
