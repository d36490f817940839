/*
 * Shows the owner lock-details view model in a window. It binds the view model as data context and
 * initializes it with the window, letting CloseRequested close the window. On close it
 * unsubscribes before uninitializing, so late close requests are ignored.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel.FileLocking;

namespace Dordalor.Client.UI.WPF.View.FileLocking
{
    /// <summary>
    /// Interaction logic for OwnerFileLockDetailsWindow.xaml
    /// </summary>
    public partial class OwnerFileLockDetailsWindow
    {
        private readonly OwnerFileLockDetailsViewModel viewModel;

        public OwnerFileLockDetailsWindow(OwnerFileLockDetailsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            InitializeComponent();

            this.DataContext = this.viewModel;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // A close request raised inside Initialize happens before the handler is attached and
            // is not seen.
            this.viewModel.Initialize();
            this.viewModel.CloseRequested += this.Close;
        }

        protected override void OnClosed(EventArgs e)
        {
            this.viewModel.CloseRequested -= this.Close;
            this.viewModel.Uninitialize();

            base.OnClosed(e);
        }
    }
}
