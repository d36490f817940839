using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Confirms removing a sync point from this computer; ShowDialog returns true when the user
    /// confirms.
    /// </summary>
    public partial class SyncPointRemovalDialog : Window, ISyncPointRemovalDialog
    {
        private readonly ISyncPointRemovalViewModel viewModel;

        public SyncPointRemovalDialog(ISyncPointRemovalViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Close += OnViewModelClose;
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.Close -= OnViewModelClose;
            // The dialog owns the view model and disposes it once it has closed.
            viewModel.Dispose();
            base.OnClosed(e);
        }

        private void OnViewModelClose()
        {
            // Posted to the dispatcher so Close runs on the UI thread, whatever thread raised the
            // view model's Close.
            Dispatcher.BeginInvoke(new Action(Close));
        }

        private void OnRemoveClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
