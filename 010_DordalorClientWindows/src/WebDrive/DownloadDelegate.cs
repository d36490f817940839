/*
 * Cdecl callback performing the download identified by a download token.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult DownloadDelegate(
        IntPtr context,
        WebDriveDownloadToken downloadToken);
}
