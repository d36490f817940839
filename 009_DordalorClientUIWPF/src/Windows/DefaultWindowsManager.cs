/*
 * Window manager keyed by window type. Show and CloseAndShow pass typeof(TWindow) as the key to
 * the base class along with the factory, so all windows of one type share a single key.
 */
using System;
using System.Windows;

namespace Dordalor.Client.UI.WPF.Windows
{
    public sealed class DefaultWindowsManager : WindowsManager<Type>
    {

        public DefaultWindowsManager(int dispatcherThreadId) : base(dispatcherThreadId) { }

        public void Show<TWindow>(Func<TWindow> createWindow) where TWindow : Window
        {
            var key = typeof(TWindow);
            Show(key, createWindow);
        }

        public void CloseAndShow<TWindow>(Func<TWindow> createWindow) where TWindow : Window
        {
            var key = typeof(TWindow);
            CloseAndShow(key, createWindow);
        }
    }
}
