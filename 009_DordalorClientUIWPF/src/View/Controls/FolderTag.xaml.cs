using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for FolderTag.xaml
    /// </summary>
    public partial class FolderTag : UserControl
    {
        /// <summary>
        /// Parameterless constructor only loads the XAML; this control has no code-behind logic.
        /// </summary>
        public FolderTag()
        {
            this.InitializeComponent();
        }
    }
}
