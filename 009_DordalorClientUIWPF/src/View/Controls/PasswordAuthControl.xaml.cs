/*
 * Single-password step of storage endpoint authentication: the view model becomes the DataContext
 * and reads the password through a delegate on demand.
 */
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for PasswordAuthControl.xaml
    /// </summary>
    public partial class PasswordAuthControl : UserControl
    {
        public PasswordAuthControl()
        {
            this.InitializeComponent();
        }

        public PasswordAuthControl(IStorageEndpointAuthViewModel storageEndpointAuthViewModel)
        {
            this.InitializeComponent();

            this.DataContext = storageEndpointAuthViewModel;

            storageEndpointAuthViewModel.PasswordDelegate = () => this.passwordBox.Password;

            // Help-link clicks pass the link's absolute URI to the view model's Navigate, so
            // opening it is left to the view model.
            this.hyperlinkNavigatePasswordHelp.RequestNavigate += (s, e) =>
            {
                storageEndpointAuthViewModel.Navigate(e.Uri.AbsoluteUri);
            };

        }
    }
}
