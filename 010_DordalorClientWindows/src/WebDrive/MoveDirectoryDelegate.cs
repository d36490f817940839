/*
 * Cdecl callback moving a directory from oldPath to newPath; replacing is an int flag, and
 * fileAttributes describe the moved directory.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult MoveDirectoryDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string oldPath,
        [MarshalAs(UnmanagedType.LPWStr)] string newPath,
        int replacing,
        FileAttributes fileAttributes);
}
