/*
 * Cdecl callback asking whether the file at filePath has changed, answered through the changed
 * int.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult CheckChangedDelegate(
    IntPtr context,
    [MarshalAs(UnmanagedType.LPWStr)] string filePath,
    out int changed);
}
