/*
 * File variant of the move callback, which adds an isInCache int flag beside replacing and the
 * file attributes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult MoveFileDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string oldPath,
        [MarshalAs(UnmanagedType.LPWStr)] string newPath,
        int replacing,
        int isInCache,
        FileAttributes fileAttributes);
}
