using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Offers the available update; the view model runs the upgrade and asks the user before the
    /// window closes on a mandatory one.
    /// </summary>
    public partial class UpdateAvailableWindow : Window, IUpdateAvailableWindow
    {
        private readonly IUpdateAvailableViewModel viewModel;
        /// <summary>
        /// Set only for closes the view model asked for, which skip the warning.
        /// </summary>
        private bool closeRequested;

        public UpdateAvailableWindow(IUpdateAvailableViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Close += OnViewModelClose;
            // Unhooked on Closed so the view model does not keep the closed window alive.
            Closed += (sender, e) => viewModel.Close -= OnViewModelClose;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!closeRequested)
            {
                // Every other close, including Later and the title bar, passes the window to the
                // view model for its warning. This method never cancels the close itself.
                viewModel.WarnUserOnClose(this);
            }
            base.OnClosing(e);
        }

        private void OnViewModelClose()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The flag is set in the same posted action, just before Close, so the OnClosing
                // that Close triggers sees it.
                closeRequested = true;
                Close();
            }));
        }

        private void OnUpgradeClick(object sender, RoutedEventArgs e)
        {
            // The button is disabled so a second click cannot start a second upgrade. EnqueueClose
            // is handed to DoUpgrade.
            upgradeButton.IsEnabled = false;
            viewModel.DoUpgrade(viewModel.EnqueueClose, false);
        }

        private void OnLaterClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDetailsClick(object sender, RoutedEventArgs e)
        {
            // A mandatory update links to MandatoryUrl. A null or empty URL makes the click do
            // nothing.
            var url = viewModel.Mandatory ? viewModel.MandatoryUrl : viewModel.UpdateUrl;
            if (!string.IsNullOrEmpty(url))
            {
                Process.Start(url);
            }
        }
    }
}
