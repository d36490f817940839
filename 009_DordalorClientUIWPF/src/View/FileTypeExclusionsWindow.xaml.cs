using System;
using System.Windows;
using Dordalor.Client.UI.WPF.Model;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The file types excluded from syncing: the user adds and removes extensions (the ones the
    /// policy makes mandatory cannot be removed); Save commits them and closes the window.
    /// </summary>
    public partial class FileTypeExclusionsWindow : Window, IFileTypeExclusionsWindow
    {
        private readonly IFileTypeExclusionsViewModel viewModel;

        public FileTypeExclusionsWindow(IFileTypeExclusionsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            viewModel.PreviewCommit += OnPreviewCommit;
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.PreviewCommit -= OnPreviewCommit;
            base.OnClosed(e);
        }

        private void OnPreviewCommit(object sender, EventArgs e)
        {
            // The exclusions are being saved: the dialog is done.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsVisible && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                {
                    DialogResult = true;
                }
                else
                {
                    Close();
                }
            }));
        }

        private void OnAddClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(viewModel.Extension))
            {
                viewModel.Add(viewModel.Extension);
            }
        }

        private void OnRemoveClick(object sender, RoutedEventArgs e)
        {
            if (exclusionsListBox.SelectedItem is FileTypeExclusionModel exclusion && !exclusion.Mandatory)
            {
                viewModel.Remove(exclusion);
            }
        }
    }
}
