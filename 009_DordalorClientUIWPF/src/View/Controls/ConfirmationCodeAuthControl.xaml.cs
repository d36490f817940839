/*
 * Hosts the confirmation-code step of storage endpoint authentication; the view-model constructor
 * makes it the DataContext, while the parameterless one sets none and relies on whatever
 * DataContext is inherited.
 */
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for ConfirmationCodeAuthControl.xaml
    /// </summary>
    public partial class ConfirmationCodeAuthControl : UserControl
    {
        public ConfirmationCodeAuthControl()
        {
            this.InitializeComponent();
            
        }

        public ConfirmationCodeAuthControl(IStorageEndpointAuthViewModel storageEndpointAuthViewModel)
        {
            this.InitializeComponent();

            this.DataContext = storageEndpointAuthViewModel;
        }
    }
}
