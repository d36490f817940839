using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Lets the user pick the sync points to convert to the sync drive.
    /// </summary>
    public partial class ConvertSyncPointsToSyncDriveView : Window
    {
        private readonly IConvertSyncPointsToSyncDriveViewModel viewModel;

        public ConvertSyncPointsToSyncDriveView(IConvertSyncPointsToSyncDriveViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseWindow += OnCloseWindow;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Unhooking here stops the view model from keeping the closed window alive or closing
            // it a second time.
            viewModel.CloseWindow -= OnCloseWindow;
            base.OnClosed(e);
        }

        private void OnCloseWindow()
        {
            // Posted rather than called, so Close runs on the window's own thread after the
            // CloseWindow raiser has returned.
            Dispatcher.BeginInvoke(new Action(Close));
        }
    }
}
