/*
 * Cdecl callback creating a directory at path, with its metadata passed as a WebDriveFileItem.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult CreateDirectoryDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path,
        WebDriveFileItem webDriveFileItem);
}
