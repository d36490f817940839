using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Shows a ConfirmationDialogViewModel; its result is true when confirmed, false when cancelled.
    /// </summary>
    public partial class DialogWindow : Window
    {
        public DialogWindow(ConfirmationDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // Owner is set only to a loaded window, because WPF throws when Owner is a window that
            // has never been shown.
            if (viewModel.Owner != null && viewModel.Owner.IsLoaded)
                Owner = viewModel.Owner;
        }

        private void OnConfirm(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult also closes a window shown with ShowDialog.
            DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
