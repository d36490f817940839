using System.Windows;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Shown while the computer is being unlinked; whoever opens it closes it when that is done.
    /// </summary>
    public partial class UnlinkingWindow : Window
    {
        public UnlinkingWindow()
        {
            InitializeComponent();
        }
    }
}
