using System;
using System.ComponentModel;

namespace Dordalor.Client.UI.WPF.View.SharedLink
{
    /// <summary>
    /// Shared link window; Closing is cancellable, so a handler may keep the window open.
    /// </summary>
    public interface ISharedLinkWindow
    {
        void Show();
        Boolean Activate();
        event CancelEventHandler Closing;
    }

    /// <summary>
    /// Routed event handler whose arguments carry a payload of type T.
    /// </summary>
    public delegate void RoutedEventHandler<T>(object sender, RoutedEventArgs<T> e);
}
