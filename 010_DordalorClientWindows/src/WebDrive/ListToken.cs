using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    /// <summary>
    /// Opaque handle the native drive gives for a directory listing (ListDirectory, ListDirectoryAddItem, ListDirectoryStop); it crosses the native boundary as a pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ListToken
    {
        private readonly IntPtr handle;
    }
}
