/*
 * Cdecl callback asking whether the directory at path may be deleted, answered through canDelete.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult CanDeleteDirectoryDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path,
        out int canDelete);
}
