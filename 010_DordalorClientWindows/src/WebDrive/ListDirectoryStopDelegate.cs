/*
 * Cdecl callback ending the directory listing identified by listToken.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult ListDirectoryStopDelegate(
        IntPtr context,
        ListToken listToken);
}
