/*
 * Window contract with only a modal ShowDialog, which returns a nullable result, and Close.
 */
namespace Dordalor.Client.UI.WPF.View.Setup
{
    public interface ISSOWindow
    {
        bool? ShowDialog();
        void Close();
    }
}
