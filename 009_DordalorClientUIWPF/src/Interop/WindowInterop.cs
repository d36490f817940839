using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.UI.WPF.Interop
{
    /// <summary>
    /// Provides interop methods related to Window operation.
    /// </summary>
    internal static class WindowInterop
    {
        private const int WM_NCACTIVATE = 0x0086;
        private const int MA_NOACTIVATE = 3;

        /// <summary>
        /// Gets the window client area.
        /// </summary>
        /// <param name="handle">Window or desktop handle.</param>
        /// <returns>
        /// The <see cref="Rect" /> struct that receives the screen coordinates of the upper-left
        /// and lower-right corners of the window.
        /// </returns>
        public static Rect GetClientArea(IntPtr handle)
        {
            NativeMethods.WINDOWINFO windowInfo = new NativeMethods.WINDOWINFO();
            // Next line is absolutely critical. Missing which causes subsequent call to fail.
            windowInfo.cbSize = (uint)Marshal.SizeOf(typeof(NativeMethods.WINDOWINFO));
            if (!NativeMethods.GetWindowInfo(handle, ref windowInfo))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // Width and height come from the scaled edges. Example: left 10 and right 110 at
            // factor 1.5 give x 15 and width 150.
            var factor = MonitorInterop.GetScaleFactor(handle);
            return new Rect(
                windowInfo.rcClient.left * factor,
                windowInfo.rcClient.top * factor,
                (windowInfo.rcClient.right * factor) - (windowInfo.rcClient.left * factor),
                (windowInfo.rcClient.bottom * factor) - (windowInfo.rcClient.top * factor));
        }

        /// <summary>
        /// Sets the activatable state of window.
        /// </summary>
        /// <param name="handleSource">Window handle source.</param>
        /// <param name="state">State as boolean. <c>True</c> for activable state.</param>
        public static void SetActivatableState(HwndSource handleSource, bool state)
        {
            if (handleSource == null)
            {
                throw new ArgumentNullException("handleSource");
            }

            // The same static method is added and removed, so the hook passed to RemoveHook
            // matches the one added earlier.
            if (state)
            {
                handleSource.RemoveHook(HwndSourceHook);
            }
            else
            {
                handleSource.AddHook(HwndSourceHook);
            }
        }

        /// <summary>
        /// Marking these messages handled stops WPF's own processing of them. MA_NOACTIVATE is the
        /// WM_MOUSEACTIVATE reply that keeps a click from activating the window.
        /// </summary>
        private static IntPtr HwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case NativeConstants.WM_MOUSEACTIVATE:
                case WM_NCACTIVATE:
                case NativeConstants.WM_ACTIVATE:
                    handled = true;
                    return new IntPtr(MA_NOACTIVATE);
            }

            // Any other message is left unhandled and passes on to WPF.
            return IntPtr.Zero;
        }
    }
}
