using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.Controls
{
    /// <summary>
    /// The text box for a free-text message (EmailControl's message to the recipients): it takes
    /// several lines and wraps them.
    /// </summary>
    internal class AdvancedTextBox : TextBox
    {
        public AdvancedTextBox()
        {
            this.AcceptsReturn = true;
            this.TextWrapping = TextWrapping.Wrap;
        }
    }
}
