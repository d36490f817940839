/*
 * Cdecl callback deleting the item at path and reporting the outcome as a result code.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult DeleteDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path);
}
