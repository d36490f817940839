using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.UI.WPF.Interop
{
    /// <summary>
    /// Provides interop methods related to the monitor a window is on.
    /// </summary>
    internal static class MonitorInterop
    {
        private const double DefaultDpi = 96.0;

        /// <summary>
        /// Gets the factor that turns physical pixels of the window's monitor into device
        /// independent units (1.0 at 96 dpi, 0.5 at 192 dpi). Where the monitor's dpi cannot be
        /// read, 1.0.
        /// </summary>
        public static double GetScaleFactor(IntPtr windowHandle)
        {
            var monitor = NativeMethods.MonitorFromWindow(windowHandle, NativeMethods.MONITOR_DEFAULTTONEAREST);
            try
            {
                uint dpiX, dpiY;
                if (monitor != IntPtr.Zero
                    && NativeMethods.GetDpiForMonitor(monitor, NativeMethods.MDT_EFFECTIVE_DPI, out dpiX, out dpiY) == 0
                    && dpiX > 0)
                {
                    return DefaultDpi / dpiX;
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }

            return 1.0;
        }

        /// <summary>
        /// Gets the size of the work area (the monitor less the task bar) of the window's monitor,
        /// in physical pixels.
        /// </summary>
        public static Size GetWorkAreaSize(HANDLE windowHandle)
        {
            var monitor = NativeMethods.MonitorFromWindow((IntPtr) windowHandle, NativeMethods.MONITOR_DEFAULTTONEAREST);
            var info = new NativeMethods.MONITORINFO();
            info.cbSize = (uint) Marshal.SizeOf(typeof(NativeMethods.MONITORINFO));
            if (!NativeMethods.GetMonitorInfo(monitor, ref info))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            return new Size(info.rcWork.right - info.rcWork.left, info.rcWork.bottom - info.rcWork.top);
        }
    }
}
