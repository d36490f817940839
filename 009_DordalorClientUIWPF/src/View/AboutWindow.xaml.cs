using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Shows the program's version, copyright and licence text.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow(IAboutViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
