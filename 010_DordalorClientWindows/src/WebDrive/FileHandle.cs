using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    /// <summary>
    /// Opaque handle the native drive gives for a file opened by BeginRead (Read, EndRead); it crosses the native boundary as a pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FileHandle
    {
        private readonly IntPtr handle;
    }
}
