/*
 * Window contract whose ShowDialog returns a nullable bool, as WPF's Window.ShowDialog does.
 */
namespace Dordalor.Client.UI.WPF.View
{
    public interface IStorageEndpointAuthWindow
    {
        bool? ShowDialog();
    }
}
