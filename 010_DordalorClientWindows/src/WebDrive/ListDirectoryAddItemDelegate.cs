/*
 * Cdecl callback yielding the next item of the listing identified by listToken through the out
 * parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult ListDirectoryAddItemDelegate(
        IntPtr context,
        ListToken listToken,
        out WebDriveFileItem fileItem);
}
