using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows
{
    /// <summary>
    /// This class encapsulates low level INI-file operations such as setting values by platform-agnostic API.
    /// Current implementation uses corresponding Windows API (see <see cref="https://msdn.microsoft.com/en-us/library/ms724332(v=vs.85).aspx"/>)
    /// Known limitations:
    /// - any changes written in INI-file using <see cref="NativeMethods.WritePrivateProfileString"/> will be overwritten if FileExplorer will exit after that;
    /// - values cannot be stored asynchronously;
    /// - values cannot exceed 4 K ;
    /// - comments inside INI file (lines starting with semicolons) are not supported.
    /// </summary>
    internal sealed class IniFileWrapper
    {
        private readonly string filePath;

        public IniFileWrapper(string filePath)
        {
            // Checked in the constructor so a null path fails here rather than inside the native
            // call.
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            this.filePath = filePath;
        }

        /// <summary>
        /// Writes value in INI-file.
        /// Current implementation uses <see cref="NativeMethods.WritePrivateProfileString"/>.
        /// </summary>
        /// <param name="section">Section of file to operate with.</param>
        /// <param name="key">Key to write value to.</param>
        /// <param name="value">Value to write.</param>
        /// <exception cref="ArgumentNullException"><paramref name="section"/> or <paramref name="key"/> is <see langword="null"/>.</exception>
        /// <exception cref="Win32Exception">Value cannot be set due to underlying API error.</exception>
        public void WriteValue(string section, string key, string value)
        {
            if (section == null)
            {
                throw new ArgumentNullException(nameof(section));
            }

            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            // A null value is allowed through to the API; only section and key are required.
            if (!NativeMethods.WritePrivateProfileString(section, key, value, filePath))
            {
                // Must be read straight after the native call, before any other call can overwrite
                // the last error code.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
