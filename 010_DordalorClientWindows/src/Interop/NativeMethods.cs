using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.Interop
{
    /// <summary>
    /// Win32 functions that this assembly's interop classes call (IniFileWrapper,
    /// SafeWindowsHookHandle).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool UnhookWindowsHookEx(IntPtr hhk);
    }
}
