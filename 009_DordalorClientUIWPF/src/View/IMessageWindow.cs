/*
 * View contract whose only member shows the message window.
 */
namespace Dordalor.Client.UI.WPF.View
{
    public interface IMessageWindow
    {
        void Show();
    }
}
