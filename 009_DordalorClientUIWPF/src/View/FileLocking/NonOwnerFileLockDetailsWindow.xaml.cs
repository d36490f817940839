/*
 * Shows the non-owner lock-details view model in a window. The view model becomes the data
 * context, is initialized once the window is initialized, and can close the window through its
 * CloseRequested event. On close, the window uninitializes the view model and then detaches from
 * it.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;

namespace Dordalor.Client.UI.WPF.View.FileLocking
{
    /// <summary>
    /// Interaction logic for NonOwnerFileLockDetailsWindow.xaml
    /// </summary>
    public partial class NonOwnerFileLockDetailsWindow
    {
        private readonly NonOwnerFileLockDetailsViewModel viewModel;

        public NonOwnerFileLockDetailsWindow(NonOwnerFileLockDetailsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            InitializeComponent();

            this.DataContext = this.viewModel;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Subscribing before Initialize means any close request raised during initialization
            // already reaches the window.
            this.viewModel.CloseRequested += this.Close;
            this.viewModel.Initialize();
        }

        protected override void OnClosed(EventArgs e)
        {
            // The view model is uninitialized while still subscribed, and only then detached.
            this.viewModel.Uninitialize();
            this.viewModel.CloseRequested -= this.Close;

            base.OnClosed(e);
        }
    }
}
