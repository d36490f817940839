using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dordalor.Client.Windows.Interop
{
    /// <summary>
    /// Win32 functions that this assembly's classes call (IniFileWrapper, SafeWindowsHookHandle,
    /// SystemLocaleSettingsManager).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

        /// <summary>LOCALE_NAME_MAX_LENGTH (winnls.h), the terminating null included.</summary>
        private const int LOCALE_NAME_MAX_LENGTH = 85;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetUserDefaultLocaleName")]
        private static extern int GetUserDefaultLocaleName(StringBuilder lpLocaleName, int cchLocaleName);

        /// <summary>The user's default locale name (for example "en-US"); throws Win32Exception on failure.</summary>
        internal static string GetUserDefaultLocaleName()
        {
            var localeName = new StringBuilder(LOCALE_NAME_MAX_LENGTH);
            if (GetUserDefaultLocaleName(localeName, LOCALE_NAME_MAX_LENGTH) == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            return localeName.ToString();
        }
    }
}
