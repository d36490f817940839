using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.Controls {
    /// <summary>
    /// Interaction logic for ErrorContainer.xaml
    /// </summary>
    public partial class ErrorContainer : UserControl {
        public ErrorContainer() {
            // Loads the XAML markup; errorText stays null until this runs.
            this.InitializeComponent();
        }

    }



}
