using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The sub-folders of a sync point, each with a box that excludes it from syncing.
    /// </summary>
    public partial class FolderExclusionsWindow : Window, IFolderExclusionsWindow
    {
        private readonly IFolderExclusionsViewModel viewModel;

        public FolderExclusionsWindow(IFolderExclusionsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestCloseWindow += OnRequestCloseWindow;
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.RequestCloseWindow -= OnRequestCloseWindow;
            // The window owns the view model: closing disposes it, which ends its sync point
            // subscriptions, so it is not reused after close.
            viewModel.Dispose();
            base.OnClosed(e);
        }

        private void OnRequestCloseWindow(object sender, EventArgs e)
        {
            // Posted to the dispatcher so Close runs on the UI thread, whatever thread raised the
            // request.
            Dispatcher.BeginInvoke(new Action(Close));
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
