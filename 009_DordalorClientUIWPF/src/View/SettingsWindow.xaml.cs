using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The account and client settings, with the links to the other settings windows.
    /// </summary>
    public partial class SettingsWindow : Window, ISettingsWindow
    {
        private readonly ISettingsViewModel viewModel;

        public SettingsWindow(ISettingsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestCloseWindow += OnRequestCloseWindow;
            // Initialize runs only after the close handler is hooked up, so a close requested
            // during it is not lost.
            viewModel.Initialize();
            // ContentRendered fires after the window's content is first drawn, so Shown runs once
            // the window is visible rather than at construction.
            ContentRendered += (sender, e) => viewModel.Shown();
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.RequestCloseWindow -= OnRequestCloseWindow;
            // OnClose runs before Dispose, while the view model still holds its resources.
            viewModel.OnClose();
            viewModel.Dispose();
            base.OnClosed(e);
        }

        private void OnRequestCloseWindow(object sender, EventArgs e)
        {
            // Posted to the dispatcher so Close runs on the UI thread, whatever thread raised the
            // request.
            Dispatcher.BeginInvoke(new Action(Close));
        }

        private void OnBandwidthClick(object sender, RoutedEventArgs e) => viewModel.OpenManageBandwidth(this);

        private void OnExcludedTypesClick(object sender, RoutedEventArgs e) => viewModel.OpenExcludedTypes(this);

        private void OnHelpClick(object sender, RoutedEventArgs e) => viewModel.GetHelp();

        private void OnFeedbackClick(object sender, RoutedEventArgs e) => viewModel.SendFeedback();

        private void OnSendLogFileClick(object sender, RoutedEventArgs e) => viewModel.SendLogFile();

        private void OnAboutClick(object sender, RoutedEventArgs e) => viewModel.About();

        private void OnCloseClick(object sender, RoutedEventArgs e) => Close();
    }
}
