using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.UI.WPF.Interop
{
    /// <summary>
    /// Provides interop methods related to mouse operation.
    /// </summary>
    internal static class MouseInterop
    {
        /// <summary>
        /// Gets the cursor position.
        /// </summary>
        /// <param name="windowHandle">Window handle.</param>
        /// <returns>
        /// The <see cref="Point"/> defines cursor position with respect to top left corner of the screen.
        /// This does not depend upon monitor resolution. This values should never be negative.
        /// </returns>
        public static Point GetCursorPosition(IntPtr windowHandle)
        {
            NativeMethods.POINT point;
            // On failure this throws Win32Exception with the last error. CursorSnapAnimation
            // catches it and falls back.
            if (!NativeMethods.GetCursorPos(out point))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            var scaleFactor = MonitorInterop.GetScaleFactor(windowHandle);
            // Both coordinates are scaled by the same factor, e.g. (200, 100) at 1.25 gives (250,
            // 125).
            return new Point(point.x * scaleFactor, point.y * scaleFactor);
        }
    }
}
