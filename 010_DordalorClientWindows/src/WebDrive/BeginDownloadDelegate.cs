/*
 * Cdecl callback through which native code starts a file download at byte offset start under a
 * token.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    /// <summary>
    /// An instance marshaled to native code must stay referenced while native code holds the
    /// pointer, or the garbage collector may reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult BeginDownloadDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string filePath,
        WebDriveDownloadToken downloadToken,
        ulong start);
}
