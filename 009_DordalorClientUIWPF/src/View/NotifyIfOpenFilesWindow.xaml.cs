using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Lists the files still open in other programs, by program, before the client goes on.
    /// </summary>
    public partial class NotifyIfOpenFilesWindow : Window
    {
        public NotifyIfOpenFilesWindow(NotifyOpenFilesWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
