/*
 * Keeps at most one window per key. Windows are created lazily, stored in a dictionary and dropped
 * from it when they close, so a later request builds a fresh one. Callers pass a factory, which
 * runs only when no window is registered under the key. Every show method checks the dispatcher
 * thread first, since the dictionary has no locking.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Interop;

namespace Dordalor.Client.UI.WPF.Windows
{
    /// <summary>
    /// Base class for windows per single instance managers. 
    /// All window operation methods should be called on UI thread only.
    /// </summary>
    public abstract class WindowsManager<TKey>
        where TKey : class
    {
        readonly int dispatcherThreadId;
        readonly Dictionary<TKey, Window> windows = new Dictionary<TKey, Window>();

        protected WindowsManager(int dispatcherThreadId)
        {
            this.dispatcherThreadId = dispatcherThreadId;
        }

        protected void Show(TKey key, Func<Window> createWindow)
        {
            AssertIsUIThread();

            // An existing window is brought forward and focused, and createWindow is not called.
            if (!TryGetWindow(key, out var window))
            {
                window = CreateAndRegisterWindow(key, createWindow);
                window.ShowAndActivate();
            }
            else
            {
                window.BringWindowToTop();
                window.Activate();
            }
        }

        protected void ShowDialog(TKey key, Func<Window> createWindow)
        {
            AssertIsUIThread();

            // A modal request replaces any open window under the key rather than reusing it;
            // ShowDialogActivated blocks until the new window closes.
            if (TryGetWindow(key, out var window))
            {
                window.Close();
            }

            var additionalWindow = CreateAndRegisterWindow(key, createWindow);
            additionalWindow.ShowDialogActivated();
        }

        protected void CloseAndShow<TWindow>(TKey key, Func<TWindow> createWindow)
            where TWindow : Window
        {
            AssertIsUIThread();

            if (TryGetWindow(key, out var window))
            {
                window.Close();
            }

            // The close removes the entry through its Closed handler, so Show creates a new
            // window; Func<TWindow> passes as Func<Window> because Func is covariant and TWindow
            // is a reference type.
            Show(key, createWindow);
        }

        protected bool TryGetWindow(TKey key, out Window window)
        {
            // This check is not thread-asserted; a null key throws from the dictionary.
            return windows.TryGetValue(key, out window);
        }

        void AssertIsUIThread()
        {
            if (Thread.CurrentThread.ManagedThreadId != dispatcherThreadId)
            {
                throw new WrongThreadException($"WindowsManager method should not be called under thread: [Id: {Thread.CurrentThread.ManagedThreadId}, Name: {Thread.CurrentThread.Name}]. Instead use UI tread.");
            }
        }

        Window CreateAndRegisterWindow(TKey key, Func<Window> createWindow)
        {
            var window = createWindow();
            // The window is registered before it is shown, replacing any entry under the key; the
            // Closed handler then removes the key, so closing frees the slot.
            windows[key] = window;
            window.Closed += (s, e) => windows.Remove(key);
            return window;
        }
    }
}
