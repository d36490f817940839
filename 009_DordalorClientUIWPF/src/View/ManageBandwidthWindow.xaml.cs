using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The user's bandwidth limits per network type; each rate is checked as the user leaves its box.
    /// </summary>
    public partial class ManageBandwidthWindow : Window, IManageBandwidthWindow
    {
        private readonly IManageBandwidthViewModel viewModel;

        public ManageBandwidthWindow(IManageBandwidthViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestCloseWindow += OnRequestCloseWindow;
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.RequestCloseWindow -= OnRequestCloseWindow;
            // Disposing ends the view model's subscription to policy profile changes.
            viewModel.Dispose();
            base.OnClosed(e);
        }

        private void OnRequestCloseWindow(object sender, EventArgs e)
        {
            // Posted to the dispatcher so Close runs on the UI thread, whatever thread raised the
            // request.
            Dispatcher.BeginInvoke(new Action(Close));
        }

        /// <summary>
        /// The view model checks the upload rate of every network row, not just the box that lost
        /// focus, resetting any rate that is not a positive number to its saved value.
        /// </summary>
        private void OnUploadRateLostFocus(object sender, RoutedEventArgs e)
        {
            viewModel.ValidateUploadRate();
        }

        private void OnDownloadRateLostFocus(object sender, RoutedEventArgs e)
        {
            viewModel.ValidateDownloadRate();
        }
    }
}
