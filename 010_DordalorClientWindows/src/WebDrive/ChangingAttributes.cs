/*
 * Cdecl callback reporting that the item at path is getting the given file attributes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult ChangingAttributes(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path,
        FileAttributes fileAttributes);
}
