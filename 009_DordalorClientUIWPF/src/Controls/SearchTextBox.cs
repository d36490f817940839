using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.Controls
{
    /// <summary>
    /// The search box of the folder toolbar and the contact list; the window that holds it hands
    /// it the locator of its view model.
    /// </summary>
    internal class SearchTextBox : TextBox
    {
        internal UILocator uiLocator;
    }
}
