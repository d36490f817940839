/*
 * Display-only control with no code-behind logic beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for PasswordRequirementsControl.xaml
    /// </summary>
    public partial class PasswordRequirementsControl : UserControl
    {
        public PasswordRequirementsControl()
        {
            this.InitializeComponent();
        }
    }
}
