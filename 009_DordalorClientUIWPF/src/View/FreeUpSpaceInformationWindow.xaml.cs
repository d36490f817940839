using System.Windows;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Tells the user how to free up space on this computer.
    /// </summary>
    public partial class FreeUpSpaceInformationWindow : Window
    {
        public FreeUpSpaceInformationWindow()
        {
            InitializeComponent();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
