/*
 * File counterpart of the directory delete check; the answer comes back through canDelete.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult CanDeleteFileDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path,
        out int canDelete);
}
