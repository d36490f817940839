/*
 * Same shape as the directory check, asking whether a file may be created at path.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult CanCreateFileDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path,
        out int canCreate);
}
