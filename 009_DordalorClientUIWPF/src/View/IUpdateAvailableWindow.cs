/*
 * The window operations an update prompt needs: showing, closing, and a cancelable Closing event.
 */
using System.ComponentModel;

namespace Dordalor.Client.UI.WPF.View
{
    public interface IUpdateAvailableWindow
    {
        void Show();
        void Close();

        event CancelEventHandler Closing;
    }
}
