/*
 * Cdecl callback uploading the item at path, together with its cache path and file attributes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult UploadDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path,
        [MarshalAs(UnmanagedType.LPWStr)] string cachePath,
        FileAttributes fileAttributes);
}
