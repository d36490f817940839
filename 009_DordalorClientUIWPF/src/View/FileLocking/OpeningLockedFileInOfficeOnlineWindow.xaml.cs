/*
 * Shows the view model for opening a locked file in Office Online in a window. The view model is
 * bound as data context and initialized with the window, and its CloseRequested event closes the
 * window. Closing detaches the handler, then uninitializes the view model.
 */
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;
using System;
using System.Windows;

namespace Dordalor.Client.UI.WPF.View.FileLocking
{
    /// <summary>
    /// Interaction logic for OpeningLockedFileInOfficeOnlineWindow.xaml.
    /// </summary>
    public partial class OpeningLockedFileInOfficeOnlineWindow
    {
        private readonly OpeningLockedFileInOfficeOnlineViewModel viewModel;

        public OpeningLockedFileInOfficeOnlineWindow(OpeningLockedFileInOfficeOnlineViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            InitializeComponent();

            this.DataContext = this.viewModel;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Initialize runs before the subscription below, so a close request raised inside
            // Initialize would not close the window.
            this.viewModel.Initialize();
            this.viewModel.CloseRequested += Close;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Detaching first keeps a close request raised during Uninitialize from calling Close
            // on a window that is already closing.
            this.viewModel.CloseRequested -= Close;
            this.viewModel.Uninitialize();

            base.OnClosed(e);
        }
    }
}
