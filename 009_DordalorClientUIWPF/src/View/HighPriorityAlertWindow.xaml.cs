using System.Windows;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// A high-priority alert: unlike the passing low-priority ones it shows at once, in the middle
    /// of the screen, and stays until the user closes it.
    /// </summary>
    public partial class HighPriorityAlertWindow : Window, IHighPriorityAlertWindow
    {
        public HighPriorityAlertWindow(AlertMessage alertMessage)
        {
            InitializeComponent();
            DataContext = alertMessage;
            Show();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
