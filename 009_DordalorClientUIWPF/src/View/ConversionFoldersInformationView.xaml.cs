/*
 * Binds a dialog window to its view model and closes it from either button, with only OK reporting
 * success.
 */
using System.Windows;
using Dordalor.Client.Log;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    public partial class ConversionFoldersInformationView : Window
    {
        public ConversionFoldersInformationView(ConversionFoldersInformationViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            cancelButton.Click += (s, e) => this.Close();
            okButton.Click += (s, e) =>
            {
                // Cancel leaves DialogResult unset, so a ShowDialog caller gets true only from
                // this button.
                DialogResult = true;
                this.Close();                
            };
        }
    }
}
